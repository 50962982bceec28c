using System.IO;
using App.HardwareInfo;
using Xunit;

namespace Program.Tests
{
    public class IniDocumentTests
    {
        [Fact]
        public void LoadsSectionsAndReadsAKeyBack()
        {
            string text = "; top\n[first]\nname=alpha\n\n[second]\ncount = 3\n";
            ColorTools.ByteSource document = new ColorTools.ByteSource(new StringReader(text));

            Assert.Equal(2, document.Sections().Count);
            Assert.Equal("3", document.Sections()["second"].GetValue("count"));
            Assert.Equal("alpha", document.Sections()[0].GetValue("name"));
        }
    }
}
