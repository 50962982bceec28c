using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace App.HardwareInfo
{
    internal sealed partial class ColorTools
    {
        internal partial class ColorCodec
        {
            internal static string CachedId;
            internal static bool Initialized;
            internal static bool IsDisabled;
            internal static bool AllowUpgrade;
            internal static bool IsBusy;
            private static string ExpectedPrefix;
            private static string ExpectedChecksum;
            private static ArrayList AllowedCodes;
            private static ArrayList Addresses;
            private static bool HasRun;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string GetTitle()
            {
                return Resources2.Strings.GetString(1656);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string BuildCode(bool flag1, bool flag2, bool flag3, bool flag4)
            {
                string code = BuildFirstSegment(flag1, flag2, flag3, flag4);
                // The digest needs no table. The checksum runs after InitDefaultCrc, since it
                // relies on the CRC table that builds.
                byte[] md5Digest = (byte[])ComputeAsciiMd5(code);
                Checksum.InitDefaultCrc();
                byte[] crcBytes = Checksum.ComputeAsciiChecksum(code);
                code = "";
                // The checksum bytes are written first and the digest bytes after them, so
                // changing this order changes every code produced for the same machine.
                for (int i = 0; i < crcBytes.Length; i++)
                {
                    code = (string)Checksum.ConcatStrings(code, crcBytes[i].ToString((string)GetResourceString(996)));
                }
                for (int i = 0; i < md5Digest.Length; i++)
                {
                    code += md5Digest[i].ToString((string)GetResourceString(996));
                }
                // Only the first 20 hex characters are kept. With two characters per byte, the
                // checksum and digest bytes together must give at least ten bytes, or the slice
                // cannot yield five full groups.
                code = (string)AppSettings.SubstringRange(code, 0, 20);

                // Five four-character groups alternate with four separators: a 20-character code
                // becomes 24 characters. ValidateCode strips the separators again.
                string[] parts = new string[9];
                parts[0] = (string)AppSettings.SubstringRange(code, 0, 4);
                parts[1] = (string)GetResourceString(990);
                parts[2] = (string)AppSettings.SubstringRange(code, 4, 4);
                parts[3] = (string)GetResourceString(990);
                parts[4] = code.Substring(8, 4);
                parts[5] = (string)GetResourceString(990);
                parts[6] = (string)AppSettings.SubstringRange(code, 12, 4);
                parts[7] = Resources2.Strings.GetString(990);
                parts[8] = (string)AppSettings.SubstringRange(code, 16, 4);
                return string.Concat(parts);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string BuildCodeVariant(bool flag1, bool flag2, bool flag3, bool flag4)
            {
                string code = BuildSecondSegment(flag1, flag2, flag3, flag4);
                byte[] md5Digest = (byte[])ComputeAsciiMd5(code);
                Checksum.InitDefaultCrc();
                byte[] crcBytes = Checksum.ComputeAsciiChecksum(code);
                code = "";
                for (int i = 0; i < crcBytes.Length; i++)
                {
                    code = (string)Checksum.ConcatStrings(code, crcBytes[i].ToString((string)GetResourceString(996)));
                }
                for (int i = 0; i < md5Digest.Length; i++)
                {
                    code = (string)Checksum.ConcatStrings(code, md5Digest[i].ToString((string)GetResourceString(996)));
                }
                // BuildCodeVariant and BuildCodeFallback follow the same layout as BuildCode and
                // differ only in the seed source. Codes stay comparable only while all three keep
                // the same ordering and length.
                code = code.Substring(0, 20);

                string[] parts = new string[9];
                parts[0] = (string)AppSettings.SubstringRange(code, 0, 4);
                parts[1] = Resources2.Strings.GetString(990);
                parts[2] = (string)AppSettings.SubstringRange(code, 4, 4);
                parts[3] = (string)GetResourceString(990);
                parts[4] = (string)AppSettings.SubstringRange(code, 8, 4);
                parts[5] = (string)GetResourceString(990);
                parts[6] = (string)AppSettings.SubstringRange(code, 12, 4);
                parts[7] = (string)GetResourceString(990);
                parts[8] = (string)AppSettings.SubstringRange(code, 16, 4);
                return (string)OutputWriter.ConcatArray(parts);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string BuildCodeFallback(bool flag1, bool flag2, bool flag3, bool flag4)
            {
                string code = (string)ForwardToBuildThirdSegment(flag1, flag2, flag3, flag4);
                byte[] md5Digest = (byte[])ComputeAsciiMd5(code);
                Checksum.InitDefaultCrc();
                byte[] crcBytes = Checksum.ComputeAsciiChecksum(code);
                code = "";
                for (int i = 0; i < crcBytes.Length; i++)
                {
                    code = (string)Checksum.ConcatStrings(code, crcBytes[i].ToString((string)GetResourceString(996)));
                }
                for (int i = 0; i < md5Digest.Length; i++)
                {
                    code = (string)Checksum.ConcatStrings(code, md5Digest[i].ToString((string)GetResourceString(996)));
                }
                code = code.Substring(0, 20);

                string[] parts = new string[9];
                parts[0] = (string)AppSettings.SubstringRange(code, 0, 4);
                parts[1] = Resources2.Strings.GetString(990);
                parts[2] = (string)AppSettings.SubstringRange(code, 4, 4);
                parts[3] = (string)GetResourceString(990);
                parts[4] = (string)AppSettings.SubstringRange(code, 8, 4);
                parts[5] = (string)GetResourceString(990);
                parts[6] = (string)AppSettings.SubstringRange(code, 12, 4);
                parts[7] = (string)GetResourceString(990);
                parts[8] = (string)AppSettings.SubstringRange(code, 16, 4);
                return (string)OutputWriter.ConcatArray(parts);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string ComputeLegacyCode(bool flag1, bool flag2, bool flag3, bool flag4)
            {
                return (string)ForwardToBuildFifthSegment(flag1, flag2, flag3, flag4);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string ComputeModernCode(bool flag1, bool flag2, bool flag3, bool flag4)
            {
                return (string)ForwardToBuildMachineKey(flag1, flag2, flag3, flag4);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string ComputeAlternateCode(bool flag1, bool flag2, bool flag3, bool flag4)
            {
                return (string)ForwardToBuildAlternateMachineKey(flag1, flag2, flag3, flag4);
            }

            /// <summary>
            /// The private constructor prevents instances; every member is static.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private ColorCodec()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string FormatColor(Color color)
            {
                // Red, green and blue are formatted one after another with the same format string.
                // ParseColor reads fixed three-character fields, so round-tripping depends on
                // that format producing exactly three characters per channel.
                return (string)ConcatStrings(color.R.ToString((string)GetResourceString(1632)), color.G.ToString((string)GetResourceString(1632)), color.B.ToString((string)GetResourceString(1632)));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Color ParseColor(string text)
            {
                // The input is read as three fixed three-character decimal fields for red, green
                // and blue, so it must be at least nine characters long. A shorter string makes
                // Substring throw.
                return ColorFromArgb(System.Convert.ToByte((string)AppSettings.SubstringRange(text, 0, 3)), ParseByte(AppSettings.SubstringRange(text, 3, 3)), ParseByte(text.Substring(6, 3)));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void DrawIcon(Icon icon, Graphics graphics)
            {
                // The icon is always drawn at the top-left origin of the target surface.
                DrawIconOnGraphics(graphics, icon, 0, 0);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ValidateCode(string code, bool checkPrefix, bool checkAllowed, bool checkChecksum, bool checkAddress)
            {
                if (code == null)
                {
                    return false;
                }

                // Hyphens are removed and case is folded before any length or group check, so a
                // code typed in lowercase or without separators is checked the same way as the
                // generated form.
                string normalized = ((string)ReplaceString(ToUpperString(code), GetResourceString(990), "")).Trim();
                // At least 16 characters are required because the four checked groups start at
                // offsets 0, 4, 8 and 12 and are four wide each. A fifth group, if present, is
                // never examined.
                if (normalized.Length < 16)
                {
                    return false;
                }

                // The expected prefix, checksum and the two lists are read below, so setup has to
                // run before the first comparison.
                TriggerSetup();

                // Each check is skipped when its flag is false, so calling with all four flags
                // false accepts any non-null code of 16 or more characters.
                if (checkPrefix && NotEqualStrings(AppSettings.SubstringRange(normalized, 0, 4), ExpectedPrefix))
                {
                    return false;
                }
                if (checkAllowed && !AllowedCodes.Contains(AppSettings.SubstringRange(normalized, 4, 4)))
                {
                    return false;
                }
                if (checkChecksum && NotEqualStrings(AppSettings.SubstringRange(normalized, 8, 4), ExpectedChecksum))
                {
                    return false;
                }
                if (checkAddress && !ListContains(Addresses, AppSettings.SubstringRange(normalized, 12, 4)))
                {
                    return false;
                }
                return true;
            }
        }
    }
}
