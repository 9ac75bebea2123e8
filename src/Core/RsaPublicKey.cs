/*
 * Holds an RSA public key as raw modulus and exponent bytes, parsed from RSAKeyValue XML with
 * Base64 Modulus and Exponent elements.
 */
namespace ZalmeNia.Core;

using System;
using System.Xml;
using System.Security.Cryptography;
using System.IO;

internal class RsaPublicKey
{
    public byte[] Modulus = null;
    public byte[] Exponent = null;

    /// <summary>
    /// Returns null instead of throwing for empty input, a missing element or malformed XML or
    /// Base64.
    /// </summary>
    public static RsaPublicKey FromXmlString(string xml)
    {
      if (string.IsNullOrEmpty(xml))
      {
        return null;
      }
      try
      {
				using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
        {
          if (!reader.ReadToFollowing("RSAKeyValue"))
          {
                        return null;
          }
          if ((reader.LocalName != "Modulus") && !reader.ReadToFollowing("Modulus"))
          {
                        return null;
          }
          string modulus = reader.ReadElementContentAsString();
          // After reading Modulus the reader may already sit on Exponent, so searching forward
          // would skip it.
          if ((reader.LocalName != "Exponent") && !reader.ReadToFollowing("Exponent"))
          {
                        return null;
          }
          string exponent = reader.ReadElementContentAsString();
          return new RsaPublicKey { Modulus = Convert.FromBase64String(modulus), Exponent = Convert.FromBase64String(exponent) };
        }
      }
      catch
      {
      }
      return null;
    }
}
