using System;
using System.IO;
using App.HardwareInfo;
using Xunit;
using Strings = Resources2.Strings;

namespace Program.Tests
{
    // The readers cache what they read for the process, so every test here shares one repository,
    // set before the first read.
    public class HardwareTests
    {
        static HardwareTests()
        {
            // A unique file per run keeps parallel or earlier runs from sharing a repository.
            string path = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N") + ".wmi");
            // Each entry tests a reading rule. BOARD-77 is padded and must come back trimmed. The
            // instance marked False is passed over for the CPU-42 one. Only ID-5 of the path is
            // used. Of two instances of one class, only the first counts.
            File.WriteAllLines(path, new[]
            {
                "[" + Strings.Get(908) + "]", Strings.Get(964) + "=1.07", Strings.Get(776) + "=Bios", Strings.Get(28) + "=Maker",
                "[" + Strings.Get(1192) + "]", Strings.Get(1254) + "=DRIVE0", Strings.Get(1140) + "=Fixed", Strings.Get(1308) + "=",
                "[" + Strings.Get(1336) + "]", Strings.Get(1406) + "=DRIVE0", Strings.Get(1308) + "= BOARD-77 ",
                "[" + Strings.Get(1492) + "]", Strings.Get(1562) + "=False", Strings.Get(1584) + "=SKIPPED",
                "[" + Strings.Get(1492) + "]", Strings.Get(1562) + "=True", Strings.Get(1584) + "=CPU-42",
                "[" + Strings.Get(1450) + "]", Strings.Get(1308) + "=DISK-9",
                "[" + Strings.Get(1018) + "]", Strings.Get(1052) + @"=\\.\PHYSICAL\ID-5", Strings.Get(1140) + "=OK",
                "[" + Strings.Get(740) + "]", Strings.Get(776) + "=First", Strings.Get(804) + "=B", Strings.Get(822) + "=C",
                "[" + Strings.Get(740) + "]", Strings.Get(776) + "=Second", Strings.Get(804) + "=B", Strings.Get(822) + "=C",
            });
            // The variable is read on every query, but the readers cache, so it must be set before
            // any test reads.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", path);
        }

        [Fact]
        public void SegmentsJoinTheIdentifiersForTheFlagsInTheirFixedOrder()
        {
            string separator = Strings.Get(990);
            // Identifiers always appear in this order, with the separator only between present
            // ones.
            Assert.Equal("1.07" + separator + "BOARD-77" + separator + "CPU-42" + separator + "DISK-9", ColorTools.BuildFirstSegment(true, true, true, true));
            Assert.Equal("BOARD-77" + separator + "DISK-9", ColorTools.BuildSecondSegment(true, false, false, true));
            Assert.Equal("1.07" + separator + "ID-5", ColorTools.BuildThirdSegment(true, false, false, true));
            Assert.Equal("CPU-42" + separator + "ID-5", ColorTools.BuildFourthSegment(false, false, true, true));
            // With no flags set, the result is empty, not a lone separator.
            Assert.Equal("", ColorTools.BuildFirstSegment(false, false, false, false));
        }

        [Fact]
        public void EveryCodeRunsThroughForEveryFlagPattern()
        {
            AllCodes();
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string repository = Environment.GetEnvironmentVariable("WMI_REPOSITORY");
            // A missing file gives no instances, so the fresh domain checks every code with empty
            // caches and no hardware data.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", missing);
            try
            {
                FreshDomain.Run(AllCodes);
            }
            finally
            {
                // Restore the variable so later tests in this process keep the shared repository.
                Environment.SetEnvironmentVariable("WMI_REPOSITORY", repository);
            }
        }

        private static void AllCodes()
        {
            for (int flags = 0; flags < 16; flags++)
            {
                bool first = (flags & 1) != 0, second = (flags & 2) != 0, third = (flags & 4) != 0, fourth = (flags & 8) != 0;
                // The length is 20 plus four separators for all 16 flag patterns, so it never
                // depends on which identifiers exist.
                Assert.Equal(20 + 4 * Strings.Get(990).Length, ColorTools.ColorCodec.BuildCode(first, second, third, fourth).Length);
                Assert.NotEmpty(ColorTools.ColorCodec.BuildCodeVariant(first, second, third, fourth));
                Assert.NotEmpty(ColorTools.ColorCodec.BuildCodeFallback(first, second, third, fourth));
                Assert.NotEmpty(ColorTools.ColorCodec.ComputeLegacyCode(first, second, third, fourth));
                Assert.NotEmpty(ColorTools.ColorCodec.ComputeModernCode(first, second, third, fourth));
                Assert.NotEmpty(ColorTools.ColorCodec.ComputeAlternateCode(first, second, third, fourth));
            }
        }

        [Fact]
        public void ValidateCodeAcceptsThisMachinesCodeAndRefusesOthers()
        {
            string code = ColorTools.ColorCodec.ComputeLegacyCode(true, true, true, true);
            Assert.True(ColorTools.ColorCodec.ValidateCode(code, true, true, true, true));
            // Changing only the first character must be enough to fail validation.
            Assert.False(ColorTools.ColorCodec.ValidateCode("X" + code.Substring(1), true, true, true, true));
            Assert.False(ColorTools.ColorCodec.ValidateCode(null, false, false, false, false));
            // A 15-character code is refused even with every flag off.
            Assert.False(ColorTools.ColorCodec.ValidateCode("0123456789ABCDE", false, false, false, false));
        }

        [Fact]
        public void InventoryHoldsTheFirstInstanceOfEachClassThatHasOne()
        {
            ColorTools.ByteSource inventory = ColorTools.CollectInventory();

            // Only classes with an instance give a section. Indexing an absent one gives null.
            Assert.Equal(2, inventory.Sections().Count);
            Assert.Equal("First", inventory.Sections()[Strings.Get(764)].GetValue(Strings.Get(776)));
            Assert.Equal("Maker", inventory.Sections()[Strings.Get(942)].GetValue(Strings.Get(28)));
            Assert.Null(inventory.Sections()[Strings.Get(894)]);

            byte[] bytes = inventory.GetBytes();
            // Each inventory byte takes as many fingerprint characters as string 1632 has.
            Assert.Equal(bytes.Length, new ColorTools().GetHexFingerprint().Length / Strings.Get(1632).Length);
            string file = Path.GetTempFileName();
            ColorTools.WriteInventoryToFile(file);
            Assert.Equal(bytes, File.ReadAllBytes(file));
        }
    }
}
