/*
 * Loads, verifies and answers queries about a signed XML licence, all through static state. The
 * type initializer loads an embedded licence once and records whether it verified;
 * LoadLicense(Uri) reads a resource and hands its text to LoadLicense(string). That method parses
 * the children of the license element into a dictionary, checks an RSA signature with SHA-1 over
 * the text before the signature tag, and only on success copies a permission flag and begin and
 * end dates into fields. IsPermitted and GetLicenseText read that state later. Any failure clears
 * the values, so an unverified licence leaves nothing loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using ZalmeNia;
using ZalmeNia.Core;
using ZalmeNia.Network;

namespace ZalmeNia.Core
{
    internal sealed class LicenseManager
    {
        /// <summary>
        /// Maps each child element name under license to its value; it stays filled only while the
        /// last loaded licence passed its signature check, and every query below reads from it.
        /// </summary>
        private static Dictionary<string, string> values;
        private static string licenseText;
        /// <summary>
        /// Parsed on the first LoadLicense(string) call and reused by later calls.
        /// </summary>
        private static RsaPublicKey publicKey;
        /// <summary>
        /// Set only by ApplyLicenseValues; IsPermitted consults it when the type value does not
        /// grant access by itself.
        /// </summary>
        private static bool permissionFlag;
        private static DateTime? beginDate;
        private static DateTime? endDate;
        private static bool defaultLicenseLoaded;

        internal static DateTime? BeginDate
        {
            get { return LicenseManager.beginDate; }
            private set { LicenseManager.beginDate = value; }
        }

        internal static DateTime? EndDate
        {
            get { return LicenseManager.endDate; }
            private set { LicenseManager.endDate = value; }
        }

        internal static bool DefaultLicenseLoaded
        {
            get { return LicenseManager.defaultLicenseLoaded; }
            private set { LicenseManager.defaultLicenseLoaded = value; }
        }

        static LicenseManager()
        {
            values = new Dictionary<string, string>();
            licenseText = null;
            publicKey = null;
            permissionFlag = false;
            // Runs once per AppDomain; the result records whether the embedded default licence
            // verified.
            LicenseManager.DefaultLicenseLoaded = LicenseManager.LoadLicense(eval_a4.eval_b("ZalmeNia/Core/License.xml"));
        }
        internal static bool LoadLicense(Uri uri)
        {
            StreamResourceInfo streamResourceInfo;
            try
            {
                streamResourceInfo = Application.GetResourceStream(uri);
            }
            catch
            {
                // A resource that is not there throws here; it loads no licence, like a failed
                // check, instead of failing the type initializer.
                return false;
            }
            if (streamResourceInfo != null && streamResourceInfo.Stream != null)
            {
                // Rewinds the resource stream so the whole text is read even if the stream is not
                // at its start.
                streamResourceInfo.Stream.Position = 0L;
                StreamReader streamReader = new StreamReader(streamResourceInfo.Stream);
                return LicenseManager.LoadLicense(streamReader.ReadToEnd());
            }
            return false;
        }
        internal static bool LoadLicense(string license)
        {
            bool result;
            try
            {
                // Reading the key resource sits inside the try, so a missing key resource also
                // ends in the failure branch.
                StreamReader streamReader = new StreamReader(Application.GetResourceStream(eval_a4.eval_b("ZalmeNia/Core/PublicKey.xml")).Stream);
                string xmlString = streamReader.ReadToEnd();
                if (LicenseManager.publicKey == null)
                {
                    LicenseManager.publicKey = RsaPublicKey.FromXmlString(xmlString);
                }
                // Old values are cleared first so a new parse never mixes with the previous
                // licence.
                LicenseManager.values.Clear();
                LicenseManager.licenseText = null;
                LicenseManager.licenseText = license;
                XmlReader xmlReader = XmlReader.Create(new StringReader(license));
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "license")
                    {
                        while (xmlReader.Read())
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                // The name of each start tag maps to the value of the node read
                                // right after it, which is its text for a plain text element; a
                                // repeated name keeps the last value.
                                string name = xmlReader.Name;
                                xmlReader.Read();
                                LicenseManager.values[name] = xmlReader.Value;
                            }
                            else if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "license")
                            {
                                break;
                            }
                        }
                    }
                }
                string version = LicenseManager.GetValue("licenseVersion");
                string signature = LicenseManager.GetValue("signature");
                if (version == "1.0" && signature != null)
                {
                    // The signed text is everything before the last signature tag, minus its first
                    // 9 characters (the length of "<license>" when the text opens with that tag),
                    // with line feeds removed so they do not change the hash; with no signature
                    // tag, LastIndexOf gives -1, Substring throws and the catch rejects the
                    // licence.
                    string signedText = LicenseManager.licenseText.Substring(0, LicenseManager.licenseText.LastIndexOf("<signature>")).Substring(9).Replace("\n", "");
                    SHA1Managed sha1 = new SHA1Managed();
                    // A signature that is not valid Base64 throws here and is rejected by the
                    // catch.
                    bool verified = RsaHelper.VerifyData(Encoding.UTF8.GetBytes(signedText), LicenseManager.publicKey, sha1, Convert.FromBase64String(signature));
                    sha1.Clear();
                    if (verified)
                    {
                        // Values are applied only after verification, so unverified content never
                        // changes the flag or the dates.
                        LicenseManager.ApplyLicenseValues();
                        result = true;
                        return result;
                    }
                }
                // A version other than 1.0, a missing signature or a failed check all leave no
                // licence loaded.
                LicenseManager.licenseText = null;
                LicenseManager.values.Clear();
                result = false;
            }
            catch
            {
                LicenseManager.licenseText = null;
                LicenseManager.values.Clear();
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Reads the flag and the two dates from the verified values; the key names are stored
        /// Base64-encoded and decoded at run time.
        /// </summary>
        private static void ApplyLicenseValues()
        {
            string text = LicenseManager.GetValue(LicenseManager.DecodeBase64("cGVybWlzc2lvbkdJUw=="));
            // Only the exact, case-sensitive text true sets the flag; any other text or a missing
            // key clears it.
            LicenseManager.permissionFlag = (text != null && "true" == text);
            text = LicenseManager.GetValue(LicenseManager.DecodeBase64("YmVnaW5EYXRl"));
            if (string.IsNullOrEmpty(text))
            {
                LicenseManager.BeginDate = null;
            }
            else
            {
                DateTime value;
                // A non-empty begin date that does not parse leaves the earlier BeginDate in
                // place.
                if (DateTime.TryParse(text, out value))
                {
                    LicenseManager.BeginDate = value;
                }
            }
            // The end date follows the same rules: empty clears it, unparsable text leaves the
            // earlier value.
            text = LicenseManager.GetValue(LicenseManager.DecodeBase64("ZW5kRGF0ZQ=="));
            if (string.IsNullOrEmpty(text))
            {
                LicenseManager.EndDate = null;
                return;
            }
            DateTime value2;
            if (DateTime.TryParse(text, out value2))
            {
                LicenseManager.EndDate = value2;
            }
        }
        /// <summary>
        /// Returns true when now is at or before the begin date, or at or after the end date,
        /// compared in local time; with neither date set it returns false. For example, a begin
        /// date one day ahead gives true until that moment passes.
        /// </summary>
        internal static bool IsOutOfDateRange()
        {
            DateTime now = DateTime.Now;
            DateTime? begin = BeginDate;
            if (begin.HasValue)
            {
                DateTime dateTime = BeginDate.Value;
                if (dateTime.CompareTo(now) >= 0)
                {
                    return true;
                }
            }
            DateTime? end = EndDate;
            if (end.HasValue)
            {
                return EndDate.Value.CompareTo(now) <= 0;
            }
            return false;
        }
        /// <summary>
        /// Throws FormatException for text that is not valid Base64; callers here pass fixed
        /// literals.
        /// </summary>
        internal static string DecodeBase64(string text)
        {
            byte[] bytes = Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }
        /// <summary>
        /// Returns null, not an exception, for a key absent from the loaded licence.
        /// </summary>
        internal static string GetValue(string key)
        {
            string result = null;
            LicenseManager.values.TryGetValue(key, out result);
            return result;
        }
        internal static bool IsPermitted
        {
            get
            {
                // The date range is checked first, so a licence outside its dates is refused even
                // if its type value would grant access; otherwise a type value of "1" grants
                // access, and failing that the stored flag decides.
                if (LicenseManager.IsOutOfDateRange())
                {
                    return false;
                }
                if (LicenseManager.GetValue(LicenseManager.DecodeBase64("bGljZW5zZVR5cGU=")) == "1")
                {
                    return true;
                }
                return LicenseManager.permissionFlag;
            }
        }
        internal static string GetLicenseText()
        {
            // With no verified licence the values are empty, so a fixed encoded notice is returned
            // instead of the licence text.
            if (LicenseManager.values.Count == 0)
            {
                return LicenseManager.DecodeBase64("VFdhdmVyIEV2YWx1YXRpb24gVmVyc2lvbg==");
            }
            return LicenseManager.licenseText;
        }
        /// <summary>
        /// Hit testing is off so this text never catches clicks meant for the elements beneath it.
        /// </summary>
        internal static TextBlock CreateEvaluationText()
        {
            return new TextBlock
            {
                FontSize = 12.0,
                FontWeight = FontWeights.Bold,
                Foreground = eval_a4.eval_c(Colors.Cyan),
                Effect = new DropShadowEffect(),
                Text = LicenseManager.DecodeBase64("VFdhdmVyIEV2YWx1YXRpb24gVmVyc2lvbg=="),
                IsHitTestVisible = false
            };
        }
        /// <summary>
        /// A smaller, fainter variant for caller-supplied text; its colour comes from a fixed ARGB
        /// value, and it is also not hit-testable.
        /// </summary>
        internal static TextBlock CreateText(string text)
        {
            return new TextBlock
            {
                FontSize = 9.0,
                Foreground = eval_a4.eval_c(Utils.CreateColor(4278194351u)),
                Effect = new DropShadowEffect
                {
                    ShadowDepth = 2.0,
                    Opacity = 0.3
                },
                Text = text,
                IsHitTestVisible = false
            };
        }
    }
}
