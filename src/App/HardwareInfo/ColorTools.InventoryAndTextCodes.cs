/*
 * Gathers a few hardware properties through WMI into a ByteSource and turns the resulting bytes
 * into a formatted fingerprint string, and it also offers small helpers that encrypt and decrypt
 * dates, strings and byte arrays as text. Each helper writes its input into a MemoryStream,
 * rewinds it, and hands it to a fresh ColorTools instance or to AppSettings for encryption or
 * decryption. The result is then formatted byte by byte, or as Base64.
 */
using System;
using System.IO;
using System.Management;

namespace App.HardwareInfo
{
    internal sealed partial class ColorTools
    {
        /// <summary>
        /// Runs three separate WMI queries. Each one keeps only the first instance it returns (the
        /// break) and adds it as one ConfigNode section. Each query has its own try block, so a
        /// class that fails or has no instances simply leaves its section out while the others are
        /// still collected.
        /// </summary>
        internal static ByteSource CollectInventory()
        {
            ByteSource inventory = new ByteSource();

            try
            {
                ManagementClass managementClass = new ManagementClass(Resources2.Strings.GetString(740));
                ManagementObjectCollection instances = managementClass.GetInstances();
                foreach (ManagementObject item in instances)
                {
                    ConfigNode node = new ConfigNode(Resources2.Strings.GetString(764));
                    CopyProperty(node, item, Resources2.Strings.GetString(776));
                    CopyProperty(node, item, Resources2.Strings.GetString(804));
                    CopyProperty(node, item, Resources2.Strings.GetString(822));
                    // The node is added only after every CopyProperty call succeeds, so a property
                    // lookup that throws drops the whole section rather than adding a partial one.
                    inventory.Sections().Add(node);
                    break;
                }
            }
            catch
            {
            }

            try
            {
                ManagementClass managementClass = new ManagementClass(Resources2.Strings.GetString(860));
                ManagementObjectCollection instances = managementClass.GetInstances();
                foreach (ManagementObject item in instances)
                {
                    ConfigNode node = new ConfigNode(Resources2.Strings.GetString(894));
                    CopyProperty(node, item, Resources2.Strings.GetString(776));
                    inventory.Sections().Add(node);
                    break;
                }
            }
            catch
            {
            }

            try
            {
                ManagementClass managementClass = new ManagementClass(Resources2.Strings.GetString(908));
                ManagementObjectCollection instances = managementClass.GetInstances();
                foreach (ManagementObject item in instances)
                {
                    ConfigNode node = new ConfigNode(Resources2.Strings.GetString(942));
                    CopyProperty(node, item, Resources2.Strings.GetString(776));
                    CopyProperty(node, item, Resources2.Strings.GetString(28));
                    CopyProperty(node, item, Resources2.Strings.GetString(964));
                    inventory.Sections().Add(node);
                    break;
                }
            }
            catch
            {
            }

            return inventory;
        }

        internal static byte[] CollectSystemInventory()
        {
            return CollectInventory().GetBytes();
        }

        private static void CopyProperty(ConfigNode node, ManagementObject source, string name)
        {
            // A null property value is stored as an empty string. A property name the object does
            // not have throws here, and the caller's catch absorbs it.
            object value = source.Properties[name].Value;
            node.Put(name, value == null ? "" : value.ToString(), "");
        }

        /// <summary>
        /// Builds the string by formatting each inventory byte with the same resource format that
        /// ToHexString uses. For an empty inventory it returns an empty string.
        /// </summary>
        public string GetHexFingerprint()
        {
            byte[] data = CollectSystemInventory();
            string result = "";
            for (int i = 0; i < data.Length; i++)
            {
                result = string.Concat(result, data[i].ToString(Resources2.Strings.GetString(1632)));
            }
            return result;
        }

        public static string EncodeDateToken(DateTime date)
        {
            byte[] parts = new byte[4];
            // Both bytes come from the formatted year, which must be at least four characters
            // long. For example, if the year formats as "2024", parts[0] is 20 and parts[1] is 24.
            parts[0] = Convert.ToByte(date.Year.ToString(Resources2.Strings.GetString(1640)).Substring(0, 2));
            parts[1] = Convert.ToByte(date.Year.ToString(Resources2.Strings.GetString(1640)).Substring(2, 2));
            parts[2] = Convert.ToByte(date.Month);
            parts[3] = Convert.ToByte(date.Day);
            return EncryptToText(parts);
        }

        public static DateTime DecodeDateToken(string token)
        {
            // The token is read as groups of three decimal digits, one byte per group; for example
            // "012255" gives bytes 12 and 255. Trailing characters beyond a multiple of three are
            // ignored, and a group above 255 or with non-digits makes Convert.ToByte throw.
            byte[] parts = new byte[token.Length / 3];
            for (int i = 0; i < token.Length / 3; i++)
            {
                parts[i] = Convert.ToByte(token.Substring(i * 3, 3));
            }

            MemoryStream stream = new MemoryStream();
            stream.Write(parts, 0, parts.Length);
            stream.Position = 0L;

            ColorTools tools = new ColorTools();
            parts = (byte[])AppSettings.DecryptWithBuiltInKey(tools, stream, true);

            string yearFormat = Resources2.Strings.GetString(1648);
            // The two year bytes are formatted and concatenated back into a year, and bytes 2 and
            // 3 become month and day. The decrypted array needs at least four bytes, and the
            // values must form a valid date, or this line throws.
            return new DateTime(Convert.ToInt32(string.Concat(parts[0].ToString(yearFormat), parts[1].ToString(yearFormat))), parts[2], parts[3]);
        }

        public static string ToHexString(byte[] data)
        {
            string result = "";
            for (int i = 0; i < data.Length; i++)
            {
                result += data[i].ToString(Resources2.Strings.GetString(1632));
            }
            return result;
        }

        public static string EncryptToText(byte[] data)
        {
            MemoryStream stream = new MemoryStream();
            stream.Write(data, 0, data.Length);
            // Rewinding is required because Write leaves the position at the end, and
            // EncryptStream would otherwise read nothing.
            stream.Position = 0L;
            ColorTools tools = new ColorTools();
            return ToHexString(tools.EncryptStream(stream, true));
        }

        public static string EncryptToTrimmedBase64(string text, byte[] key)
        {
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                // Each char maps to one byte, so any character above 255 throws an
                // OverflowException. The same mapping is used in EncryptToBase64 and
                // EncryptStringToText.
                bytes[i] = Convert.ToByte(text[i]);
            }

            MemoryStream stream = new MemoryStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0L;

            ColorTools tools = new ColorTools();
            byte[] result = (byte[])AppSettings.EncryptWithKey(tools, stream, key, true);
            // Differs from EncryptToBase64 only in that it goes through AppSettings.ToBase64String
            // and then ColorCodec.TrimString.
            return (string)ColorCodec.TrimString(AppSettings.ToBase64String(result));
        }

        public static string EncryptToBase64(string text, byte[] key)
        {
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                bytes[i] = Convert.ToByte(text[i]);
            }

            MemoryStream stream = new MemoryStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0L;

            ColorTools tools = new ColorTools();
            byte[] result = (byte[])AppSettings.EncryptWithKey(tools, stream, key, true);
            return Convert.ToBase64String(result);
        }

        public static string DecryptFromBase64(string text, byte[] key)
        {
            byte[] bytes = Convert.FromBase64String(text);

            MemoryStream stream = new MemoryStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0L;

            ColorTools tools = new ColorTools();
            byte[] decrypted = (byte[])AppSettings.DecryptWithKey(tools, stream, key, true);

            string result = "";
            for (int i = 0; i < decrypted.Length; i++)
            {
                // Each decrypted byte becomes one char, reversing the char-to-byte mapping used by
                // the encrypt helpers.
                result += (char)decrypted[i];
            }
            return result;
        }

        public static string EncryptStringToText(string text)
        {
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                bytes[i] = Convert.ToByte(text[i]);
            }
            return EncryptToText(bytes);
        }
    }
}
