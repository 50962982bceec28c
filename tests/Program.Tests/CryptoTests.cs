using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using App.HardwareInfo;
using Xunit;
using Strings = Resources2.Strings;

namespace Program.Tests
{
    public class CryptoTests
    {
        private static readonly byte[] Data = Encoding.ASCII.GetBytes("The quick brown fox");

        [Fact]
        public void Sha256HelpersHashTheirOwnEncodings()
        {
            SHA256 sha = SHA256.Create();

            // The expected hex is the standard SHA-256 test vector for "abc". The helpers differ
            // only in letter case, hashing UTF-16 bytes, or hashing the reversed string as ASCII.
            Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", ColorTools.ComputeSha256Text("abc"));
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", ColorTools.ComputeSha256Encoded("abc"));
            Assert.Equal(sha.ComputeHash(Encoding.Unicode.GetBytes("abc")), ColorTools.ComputeSha256Bytes("abc"));
            Assert.Equal(sha.ComputeHash(Encoding.ASCII.GetBytes("cba")), ColorTools.ComputeSha256Reversed("abc"));
        }

        [Fact]
        public void CrcRefusesBeforeItsTableAndKeepsTheFirstPolynomial()
        {
            // The CRC table is process-wide, so the check that fails before any table exists needs
            // a domain where it was never built.
            FreshDomain.Run(CrcInFreshDomain);
        }

        private static void CrcInFreshDomain()
        {
            // No InitCrc has run in this domain yet, so computing must throw rather than use an
            // empty table.
            Assert.Throws<InvalidOperationException>(() => ColorTools.Checksum.ComputeChecksum(new byte[1]));
            ColorTools.Checksum.InitCrc(0xEDB88320u);
            // A second InitCrc is ignored; the polynomial from the first call stays.
            ColorTools.Checksum.InitCrc(0x04C11DB7u);

            Assert.Equal(0xEDB88320u, ColorTools.Checksum.Polynomial);
            // These bytes are 0xCBF43926, the standard CRC-32 check value for "123456789", least
            // significant byte first.
            Assert.Equal(new byte[] { 0x26, 0x39, 0xF4, 0xCB }, ColorTools.Checksum.GetChecksumBytes("123456789", Encoding.ASCII));
        }

        [Fact]
        public void EncryptsWithTheCallersKeyAsAesCbcDoes()
        {
            // Fixed seeds keep the key and IV the same on every run.
            byte[] key = new byte[32], iv = new byte[16];
            new Random(7).NextBytes(key);
            new Random(8).NextBytes(iv);
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            // Aes defaults to PKCS7 padding, so the library must match plain AES-256-CBC with
            // PKCS7.
            byte[] expected = aes.CreateEncryptor(key, iv).TransformFinalBlock(Data, 0, Data.Length);

            Assert.Equal(expected, new ColorTools().EncryptBytesWithKey(Data, iv, key));
        }

        [Fact]
        public void TheBuiltInPlaceholderKeyTakesTheErrorPath()
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            try
            {
                // The built-in key is refused, so EncryptBytes must log through Trace and return
                // one zero byte instead of throwing.
                Assert.Equal(new byte[1], new ColorTools().EncryptBytes(Data, false));
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            Assert.StartsWith(Strings.Get(702) + "0" + Strings.Get(320), log.ToString());
        }

        [Fact]
        public void DecryptingFailuresReachTheCaller()
        {
            string path = Path.GetTempFileName();
            // Five bytes cannot be valid ciphertext. Both calls must let the
            // CryptographicException reach the caller.
            File.WriteAllBytes(path, new byte[5]);

            Assert.Throws<CryptographicException>(() => new ColorTools().DecryptFileToText(path));
            Assert.Throws<CryptographicException>(() => ColorTools.DecryptFromBase64(Convert.ToBase64String(new byte[5]), new byte[32]));
        }

        [Fact]
        public void ColoursReadThreeDecimalFields()
        {
            Color color = ColorTools.ColorCodec.ParseColor("255128000");

            Assert.Equal(new byte[] { 255, 128, 0 }, new[] { color.R, color.G, color.B });
            // Eight digits leave the last field short, which must throw rather than give a colour.
            Assert.Throws<ArgumentOutOfRangeException>(() => ColorTools.ColorCodec.ParseColor("25512800"));
            Assert.Equal(Strings.Get(1632) + Strings.Get(1632) + Strings.Get(1632), ColorTools.ColorCodec.FormatColor(color));
        }

        [Fact]
        public void DrawsTheIconAtTheTopLeftCorner()
        {
            Bitmap square = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(square))
            {
                graphics.Clear(Color.Red);
            }
            Icon icon = Icon.FromHandle(square.GetHicon());
            Bitmap target = new Bitmap(48, 48);
            using (Graphics graphics = Graphics.FromImage(target))
            {
                graphics.Clear(Color.White);
                ColorTools.ColorCodec.DrawIcon(icon, graphics);
            }

            // (1,1) shows the icon sits at the top-left. (30,30) stays white, so the 16-pixel icon
            // is not stretched over the 48-pixel target.
            Assert.Equal(Color.Red.ToArgb(), target.GetPixel(1, 1).ToArgb());
            Assert.Equal(Color.White.ToArgb(), target.GetPixel(30, 30).ToArgb());
        }

        [Fact]
        public void RsaChecksTheFrameworksMd5Signatures()
        {
            RSACryptoServiceProvider framework = new RSACryptoServiceProvider(1024);
            RSAParameters key = framework.ExportParameters(true);
            // SignData with MD5 gives a PKCS#1 v1.5 signature that CustomRsa must accept.
            byte[] signature = framework.SignData(Data, MD5.Create());
            ColorTools.CustomRsa rsa = new ColorTools.CustomRsa();
            rsa.ImportParameters(key);
            RSAParameters exported = rsa.ExportParameters(true);

            Assert.Equal(key.Modulus, exported.Modulus);
            Assert.Equal(key.Exponent, exported.Exponent);
            Assert.Equal(key.P, exported.P);
            Assert.True(rsa.VerifyDataSignature(Data, signature));
            Assert.False(rsa.VerifyDataSignature(Encoding.ASCII.GetBytes("The quick brown cat"), signature));
            // A 64-byte signature is shorter than the 128-byte modulus and must give false, not an
            // exception.
            Assert.False(rsa.VerifyDataSignature(Data, new byte[64]));
        }

        [Fact]
        public void RsaReadsAnXmlKeyAndTryVerifyAnswersFalseWhereVerifyingThrows()
        {
            RSACryptoServiceProvider framework = new RSACryptoServiceProvider(1024);
            RSAParameters key = framework.ExportParameters(false);
            // Only two public values are given, so this key can verify but not sign.
            string xml = "<key><" + Strings.Get(1790) + ">" + Convert.ToBase64String(key.Modulus) + "</" + Strings.Get(1790) + ">"
                + "<" + Strings.Get(1808) + ">" + Convert.ToBase64String(key.Exponent) + "</" + Strings.Get(1808) + "></key>";
            ColorTools.CustomRsa rsa = new ColorTools.CustomRsa();
            rsa.FromXmlString(xml);

            Assert.True(ColorTools.AsymmetricKeyHolder.TryVerify(rsa, Data, framework.SignData(Data, MD5.Create())));
            // A CustomRsa with no key cannot verify, and TryVerify must turn that into false.
            Assert.False(ColorTools.AsymmetricKeyHolder.TryVerify(new ColorTools.CustomRsa(), Data, new byte[128]));
        }
    }
}
