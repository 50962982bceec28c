using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using App.HardwareInfo;
using Xunit;
using Strings = Resources2.Strings;

namespace Program.Tests
{
    public class IniDocumentTests
    {
        private static ColorTools.ByteSource Load(string text)
        {
            return new ColorTools.ByteSource(new StringReader(text));
        }

        [Fact]
        public void LoadsSectionsAndReadsAKeyBack()
        {
            // A comment before the first section is allowed. Spaces around "=" are trimmed, and
            // sections can be reached by name or by position.
            ColorTools.ByteSource document = Load("; top\n[first]\nname=alpha\n\n[second]\ncount = 3\n");

            Assert.Equal(2, document.Sections().Count);
            Assert.Equal("3", document.Sections()["second"].GetValue("count"));
            Assert.Equal("alpha", document.Sections()[0].GetValue("name"));
        }

        [Fact]
        public void ReadsCommentsQuotedValuesAndBlankLinesInPlace()
        {
            // The four entries are name, quoted, the own-line comment and the blank line. The
            // blank line's comment is null, and the quotes are stripped while the inner space
            // stays.
            ColorTools.ConfigNode section = Load("[main] ; about main\r\nname = alpha ; trailing\r\nquoted=\"a b\"\r\n; own line\r\n\r\n").Sections()["main"];

            Assert.Equal("about main", section.GetComment());
            Assert.Equal("alpha", section.GetValue("name"));
            Assert.Equal("trailing", section.GetEntryAt(0).GetComment());
            Assert.Equal("a b", section.GetValue("quoted"));
            Assert.Equal(4, section.GetEntryCount());
            Assert.Equal(ColorTools.TokenKind.Comment, section.GetEntryAt(2).GetKind());
            Assert.Equal("own line", section.GetEntryAt(2).GetComment());
            Assert.Null(section.GetEntryAt(3).GetComment());
            // A trailing comment on the last line is still read when no newline follows it.
            Assert.Equal("note", Load("[a] ; head\nk=v ; note").Sections()["a"].GetEntryAt(0).GetComment());
            Assert.Equal("head", Load("[a] ; head").Sections()["a"].GetComment());
            Assert.Equal("tail", Load("[a]\nk=v\n; tail").Sections()["a"].GetEntryAt(1).GetComment());
        }

        [Fact]
        public void ARepeatedSectionReplacesTheEarlierOne()
        {
            // The replacement goes to the end, so "b" becomes first and the earlier keys are gone.
            ColorTools.ConfigReader sections = Load("[a]\nold=1\n[b]\n[a]\nnew=2\n").Sections();

            Assert.Equal(2, sections.Count);
            Assert.Equal("b", sections[0].Name);
            Assert.Null(sections["a"].GetValue("old"));
            Assert.Equal("2", sections["a"].GetValue("new"));
        }

        [Fact]
        public void ColonAndStrictStylesSplitAndAcceptKeysAsTheySay()
        {
            // The colon style splits at the first ':' and keeps '=' and ';' in the value. The
            // strict style gives a bare key an empty value.
            ColorTools.ConfigNode colon = new ColorTools.ByteSource(new StringReader("[s]\nkey: a=b ; kept\n"), ColorTools.ParseState.ColonSeparated).Sections()["s"];
            ColorTools.ConfigNode strict = new ColorTools.ByteSource(new StringReader("[s]\nflag\nkey=v\n"), ColorTools.ParseState.Strict).Sections()["s"];

            Assert.Equal("a=b ; kept", colon.GetValue("key"));
            Assert.Equal("", strict.GetValue("flag"));
            Assert.Equal("v", strict.GetValue("key"));
        }

        [Fact]
        public void ReadingErrorsGiveTheLineAndColumnOfTheFault()
        {
            // Columns are 1-based and point one past the line's end: "[abc" gives column 5, "bad"
            // gives column 4.
            ColorTools.ConfigException header = Assert.Throws<ColorTools.ConfigException>(() => Load("; one\n[abc\nx=1\n"));
            ColorTools.ConfigException key = Assert.Throws<ColorTools.ConfigException>(() => Load("[s]\nx=1\nbad\n"));

            Assert.Equal(2, header.LineNumber());
            Assert.Equal(5, header.ColumnNumber());
            Assert.Equal(3, key.LineNumber());
            Assert.Equal(4, key.ColumnNumber());
            Assert.NotNull(key.Message);
            // A key before any section header is an error.
            Assert.Throws<ColorTools.ConfigException>(() => Load("k=v\n[s]\n"));
            SerializationInfo info = new SerializationInfo(typeof(ColorTools.ConfigException), new FormatterConverter());
            key.GetObjectData(info, new StreamingContext());
            // GetObjectData must store the column and the line under their own names.
            Assert.Equal(4, info.GetInt32(Strings.Get(2848)));
            Assert.Equal(3, info.GetInt32(Strings.Get(2872)));
        }

        [Fact]
        public void SectionEditsKeepTheirRules()
        {
            // Put replaces the value and comment in place. AddGenerated adds "Param0", which
            // GetNames leaves out. Upsert with no comment gives "b" the section's comment.
            // Removing a missing key does nothing.
            ColorTools.ConfigNode section = new ColorTools.ConfigNode("s", "section comment");
            section.Put("a", "1", "first");
            section.AddGenerated("note");
            section.Upsert("b", "2");
            section.Put("a", "10", "changed");
            section.Upsert("b", "20");
            section.Remove("absent");

            Assert.Equal(new[] { "a", "b" }, section.GetNames());
            Assert.Equal("10", section.GetValue("a"));
            Assert.Equal("changed", section.GetEntryAt(0).GetComment());
            Assert.Equal("section comment", section.GetEntryAt(2).GetComment());
            Assert.True(section.Contains("Param0"));
            section.Remove("a");
            Assert.False(section.Contains("a"));
        }

        [Fact]
        public void SectionListAddsRemovesAndEnumeratesInOrder()
        {
            ColorTools.ConfigReader sections = new ColorTools.ConfigReader();
            sections.Add(new ColorTools.ConfigNode("z"));
            sections.Add(new ColorTools.ConfigNode("a"));
            sections.Add(new ColorTools.ConfigNode("m"));
            // Section names must be unique; adding a second "a" throws.
            Assert.Throws<ArgumentException>(() => sections.Add(new ColorTools.ConfigNode("a")));
            sections.Remove("a");

            ArrayList names = new ArrayList();
            foreach (DictionaryEntry entry in sections)
            {
                names.Add(entry.Key);
            }
            ColorTools.ConfigNode[] copy = new ColorTools.ConfigNode[3];
            // Copying starts at index 1, so copy[0] stays null.
            sections.CopySectionsTo(copy, 1);

            Assert.Equal(new object[] { "z", "m" }, names.ToArray());
            Assert.Same(sections["m"], sections[1]);
            Assert.Same(sections["z"], copy[1]);
            Assert.Same(sections["m"], copy[2]);
        }

        [Fact]
        public void OrderedMapKeepsPositionsAndRefusesIndexesOutOfRange()
        {
            ColorTools.OrderedMap map = new ColorTools.OrderedMap();
            map.Add("b", 2);
            // Insert accepts an index up to Count, which appends. Anything beyond that throws, as
            // does SetValueAt at Count.
            map.Insert(0, "a", 1);
            map.Insert(2, "c", 3);
            map["a"] = 10;
            map.SetValueAt(1, 20);

            Assert.Equal(new object[] { "a", "b", "c" }, new ArrayList(map.Keys).ToArray());
            Assert.Equal(new object[] { 10, 20, 3 }, new ArrayList(map.Values).ToArray());
            Assert.Equal(20, map["b"]);
            Assert.Throws<ArgumentOutOfRangeException>(() => map.SetValueAt(3, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => map.Insert(4, "d", 4));
            map.Remove("a");
            Assert.Equal(new object[] { "b", "c" }, new ArrayList(map.Keys).ToArray());
        }

        [Fact]
        public void WriteToAndSaveToWriteCommentsThenEachSectionInOrder()
        {
            ColorTools.ByteSource document = Load("; top\n[a] ; about\nk=v ; note\n; own\n\n[b]\nx=1\n");
            StringWriter text = new StringWriter();
            document.WriteTo(text);

            string space = Strings.Get(320);
            // Writing normalises the layout: CRLF line ends, the space string around "=" and
            // before ";", blank lines kept and own-line comments kept.
            string expected = ";" + space + "top\r\n"
                + Strings.Get(3292) + "a" + Strings.Get(3298) + space + ";" + space + "about\r\n"
                + "k" + space + "=" + space + "v" + space + ";" + space + "note\r\n"
                + ";" + space + "own\r\n"
                + "\r\n"
                + Strings.Get(3292) + "b" + Strings.Get(3298) + "\r\n"
                + "x" + space + "=" + space + "1\r\n";
            Assert.Equal(expected, text.ToString());

            string path = Path.GetTempFileName();
            document.SaveTo(path);
            Assert.Equal(expected, File.ReadAllText(path));
        }

        [Fact]
        public void OutputWriterGuardsItsStateIndentsAndQuotes()
        {
            StringWriter text = new StringWriter();
            ColorTools.OutputWriter writer = new ColorTools.OutputWriter(text);
            writer.WriteEmptyLine();
            // A key/value before any section start is refused.
            Assert.Throws<InvalidOperationException>(() => writer.WriteKeyValue("k", "v"));
            writer.IndentLevel = 4;
            // Only the last indent setting counts (two spaces), and the blank line written earlier
            // is not indented.
            writer.IndentLevel = 2;
            writer.WriteSectionStart("s");
            writer.QuoteValues = true;
            writer.WriteKeyValue("k", "v");
            writer.Close();
            // Dispose after Close is allowed, but any later write throws.
            writer.Dispose();

            Assert.Throws<InvalidOperationException>(() => writer.WriteSectionStart("t"));
            string space = Strings.Get(320);
            Assert.Equal("\r\n  " + Strings.Get(3292) + "s" + Strings.Get(3298) + "\r\n  k" + space + "=" + space + "\"v\"\r\n", text.ToString());
        }
    }
}
