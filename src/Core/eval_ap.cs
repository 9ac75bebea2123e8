using System;
using System.IO;
using System.Xml;

namespace ZalmeNia.Core
{
	/// <summary>
	/// 用于描述 RSA 密钥的 Modulus 以及私钥的 D。
	/// </summary>
	internal class eval_ap
	{
		#region Public Field

		/// <summary>
		/// RSA 公钥的 Modulus
		/// </summary>
		public byte[] eval_a;

		/// <summary>
		/// RSA 私钥的 D
		/// </summary>
		public byte[] byte_0;

		#endregion

		#region 静态方法

		/// <summary>
		/// 把 XML 字符串转换为 RSA 公钥(Modulus)和私钥(D)
		/// </summary>
		/// <param name="xml">RSA 密钥的 XML 描述</param>
		/// <returns>如果字符串有误，退回 null;否则退回 RSA公钥(Modulus)和私钥(D)</returns>
		public static eval_ap eval_b(string xml)
		{
			// Null or empty input returns null without parsing.
			if (string.IsNullOrEmpty(xml))
			{				
				return null;
			}

			// Malformed XML or invalid Base64 is caught, and the method returns null.
			try
			{
				using(XmlReader reader = XmlReader.Create(new StringReader(xml)))
				{
					if (!reader.ReadToFollowing("RSAKeyValue"))				
					{
						return null; 
					}

					// ReadToFollowing leaves the reader on RSAKeyValue, so the element name is
					// checked before searching forward. Modulus must come before D.
					if (reader.LocalName != "Modulus" 
						&& !reader.ReadToFollowing("Modulus")) 
					{
						 return null; 
					}
					string str_Modulus = reader.ReadElementContentAsString();

					if (reader.LocalName != "D"
						&& !reader.ReadToFollowing("D"))
					{
						return null;
					}
					string str_D = reader.ReadElementContentAsString();
				
					return new eval_ap()
					{
						eval_a = Convert.FromBase64String(str_Modulus),
						byte_0 = Convert.FromBase64String(str_D)
					};
				}
			}
			catch
			{
				return null;
			}
		}
		#endregion			
	}
}
