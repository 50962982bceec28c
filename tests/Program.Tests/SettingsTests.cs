using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using App.HardwareInfo;
using Xunit;
using Strings = Resources2.Strings;

namespace Program.Tests
{
    public class SettingsTests
    {
        private static string Key(int id, string value)
        {
            return Strings.Get(id) + "=" + value + "\n";
        }

        private static string Document(string first, string second, string third)
        {
            return "[" + Strings.Get(5814) + "]\n" + first + Key(8742, "False") + Key(9114, "True")
                + "[" + Strings.Get(9178) + "]\n" + Key(9208, "False") + Key(9412, "True") + Key(10118, "False") + second
                + "[" + Strings.Get(11388) + "]\n" + Key(11858, "255128000") + Key(11918, "000000255") + third;
        }

        private static ColorTools.ByteSource Load(string text)
        {
            return new ColorTools.ByteSource(new StringReader(text));
        }

        [Fact]
        public void LoadsTheThreeSectionsIntoTheFields()
        {
            RSAParameters key = new RSACryptoServiceProvider(1024).ExportParameters(false);
            string xml = "<k><" + Strings.Get(1790) + ">" + Convert.ToBase64String(key.Modulus) + "</" + Strings.Get(1790) + ">"
                + "<" + Strings.Get(1808) + ">" + Convert.ToBase64String(key.Exponent) + "</" + Strings.Get(1808) + "></k>";
            ColorTools.AppSettings settings = new ColorTools.AppSettings();
            settings.AllowDrag = false;
            settings.StartedAt = new DateTime(2001, 2, 3);
            settings.LoadSettings(Load(Document(
                Key(5850, "True") + Key(6424, "maybe") + Key(7656, "nine") + Key(8842, xml) + Key(9056, "a|1|b|2|c"),
                Key(11174, "Runtime_Minutes") + Key(10296, Strings.Get(12276)) + Key(10652, "20240229") + Key(11338, "20241331"),
                "")));

            Assert.True(settings.ShowToolbar);
            Assert.True(settings.ShowStatusBar);
            Assert.False(settings.AllowDrag);
            Assert.Equal(9, settings.MaxRecentItems);
            Assert.Equal(new DateTime(2024, 2, 29), settings.LastSavedAt);
            Assert.Equal(new DateTime(2001, 2, 3), settings.StartedAt);
            Assert.Equal(Color.FromArgb(255, 128, 0), settings.HeaderColor);
            Assert.Equal(Color.FromArgb(0, 0, 255), settings.AccentColor);
            Assert.Equal(ColorTools.LicenseTypes.ExportFormat.Runtime_Minutes, settings.DefaultFormat);
            Assert.Equal(ColorTools.LicenseTypes.ExportFormat.Trial_Days, settings.PreferredFormat);
            Assert.Equal(2, settings.OptionMap.Count);
            Assert.Equal("2", settings.OptionMap["b"]);
            Assert.Equal(key.Modulus, settings.Connection.Key.ExportParameters(false).Modulus);
        }

        [Fact]
        public void AMissingUnguardedKeyThrows()
        {
            Assert.Throws<ArgumentNullException>(() => new ColorTools.AppSettings().LoadSettings(Load(Document(Key(9056, ""), "", ""))));
        }

        [Fact]
        public void SwitchesKeepTheirFirstValueAndDefaultWhenBare()
        {
            string split = Strings.Get(2646);
            ColorTools.ConfigMap switches = new ColorTools.ConfigMap(new[]
            {
                "stray", split + "a", "one" + Strings.Get(2678), split + "a", "two", split + "flag", split + "b" + split + "inline", split + "last",
            });

            Assert.Equal("one" + Strings.Get(2716), switches.GetValue("a"));
            Assert.Equal(Strings.Get(2724), switches.GetValue("flag"));
            Assert.Equal("inline", switches.GetValue("b"));
            Assert.Equal(Strings.Get(2724), switches.GetValue("last"));
            Assert.Null(switches.GetValue("stray"));
        }
    }
}
