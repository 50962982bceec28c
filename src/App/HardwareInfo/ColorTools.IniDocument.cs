/*
 * Holds an INI-style configuration document in memory and wraps the text writer meant to emit it.
 * ConfigReader keeps sections (ConfigNode) in an OrderedMap under their names, so a section can be
 * fetched by name or by index. Each ConfigNode keeps its entries (ConfigSetting) the same way,
 * mixing real keys with generated comment or blank entries that only GetNames tells apart by kind.
 * OutputWriter wraps a TextWriter, keeps its indent as a prebuilt run of spaces, and records when
 * it has been closed.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace App.HardwareInfo
{
    internal sealed partial class ColorTools
    {
        /// <summary>
        /// Close moves a writer to Closed; a new writer starts at Start because that is the enum's
        /// zero value.
        /// </summary>
        internal enum WriterState { Start, Comment, Section, Closed }

        // The reader marks comment and blank lines Empty; the document reads them as Comment.
        internal enum TokenKind { Section, Key, Empty, Comment = Empty }

        internal enum ReaderState { Initial, Interactive, EndOfFile, Closed }

        internal enum ParseState { Standard, ColonSeparated, Strict }

        internal partial class OutputWriter : IDisposable
        {
            private Boolean quoteValues;
            private WriterState state;
            private char commentDelimiter;
            private char keyValueSeparator;
            private TextWriter writer;
            private String lineEnding;
            /// <summary>
            /// Always holds exactly IndentLevel spaces, rebuilt by the IndentLevel setter so the
            /// indent is not rebuilt on each use.
            /// </summary>
            private StringBuilder cachedIndent;
            /// <summary>
            /// Stays null unless the wrapped writer is a StreamWriter, so callers must check
            /// BaseStream before using it.
            /// </summary>
            private Stream baseStream;
            private Boolean disposed;
            private int indentLevel;

            public int IndentLevel
            {
                get
                {
                    return indentLevel;
                }
                set
                {
                    // A negative level is rejected before any field changes, so the previous level
                    // and indent stay in force.
                    if (value < 0)
                    {
                        throw new ArgumentException("недопустимый параметр уровня отступа");
                    }
                    indentLevel = value;
                    // The builder is emptied in place and refilled; setting 3 after 5 leaves "   "
                    // rather than appending to the old five spaces.
                    this.cachedIndent.Remove(0, this.cachedIndent.Length);
                    Int32 spaceCount = 0;
                    while (spaceCount < value)
                    {
                        this.cachedIndent.Append(' ');
                        spaceCount++;
                    }
                }
            }

            public Boolean QuoteValues
            {
                get
                {
                    return quoteValues;
                }
                set
                {
                    quoteValues = value;
                }
            }

            public WriterState State
            {
                get
                {
                    return state;
                }
            }

            public char CommentDelimiter
            {
                get
                {
                    return commentDelimiter;
                }
                set
                {
                    commentDelimiter = value;
                }
            }

            public char KeyValueSeparator
            {
                get
                {
                    return keyValueSeparator;
                }
                set
                {
                    keyValueSeparator = value;
                }
            }

            public Stream BaseStream
            {
                get
                {
                    return baseStream;
                }
            }

            public OutputWriter(TextWriter targetWriter)
            {
                // Only a StreamWriter exposes a stream, so any other TextWriter, such as a
                // StringWriter, leaves BaseStream null.
                StreamWriter targetStreamWriter = targetWriter as StreamWriter;
                if (targetStreamWriter != null)
                {
                    baseStream = targetStreamWriter.BaseStream;
                }
                // Defaults are '=' between key and value and ';' before a comment. Both can be
                // changed later through their properties.
                this.keyValueSeparator = '=';
                // Lines end in CRLF, and no property changes it.
                this.lineEnding = "\r\n";
                this.cachedIndent = new StringBuilder();
                this.commentDelimiter = ';';
                this.writer = targetWriter;
            }

            public void Close()
            {
                // The state is set only after the inner writer closes, so if Close throws, State
                // still reports the earlier value.
                this.writer.Close();
                state = WriterState.Closed;
            }

            public void Flush()
            {
                this.writer.Flush();
            }

            public override String ToString()
            {
                // Delegates to the wrapped writer; for a StringWriter this returns the text
                // written so far.
                return this.writer.ToString();
            }
        }

        /// <summary>
        /// Set of sections keyed by section name, exposed through the non-generic ICollection
        /// members of its OrderedMap.
        /// </summary>
        internal class ConfigReader : ICollection, IEnumerable
        {
            private OrderedMap sections;

            public ConfigNode this[Int32 sectionPosition]
            {
                get
                {
                    // The cast assumes every value in the map is a ConfigNode, which Add keeps
                    // true.
                    return (ConfigNode)sections.GetValueAt(sectionPosition);
                }
            }

            public ConfigNode this[string sectionName]
            {
                get
                {
                    return (ConfigNode)sections[sectionName];
                }
            }

            public Int32 Count { get { return sections.Count; } }
            public Object SyncRoot { get { return sections.SyncRoot; } }
            public Boolean IsSynchronized { get { return sections.IsSynchronized; } }

            public void Add(ConfigNode newSection)
            {
                // Duplicate names are refused before insertion, so an existing section is never
                // replaced by one with the same name.
                if (sections.Contains(newSection.Name))
                {
                    throw new ArgumentException("Параметр PhpAssemblyAction содержит повторяющийся ключ");
                }
                this.sections.Add(newSection.Name, newSection);
            }

            public void Remove(string sectionName)
            {
                sections.Remove(sectionName);
            }

            public void CopyTo(Array targetArray, Int32 arrayIndex)
            {
                // Copies the map's own items, whereas CopySectionsTo copies only its ConfigNode
                // values.
                sections.CopyTo(targetArray, arrayIndex);
            }

            public void CopySectionsTo(ConfigNode[] targetArray, Int32 arrayIndex)
            {
                sections.Values.CopyTo(targetArray, arrayIndex);
            }
            public IEnumerator GetEnumerator()
            {
                // Enumerates the underlying map as it is, not its Values collection.
                return sections.GetEnumerator();
            }

            public ConfigReader()
            {
                sections = new OrderedMap();
            }
        }

        internal sealed partial class ConfigNode
        {
            /// <summary>
            /// Entries keyed by name, holding both real keys and the comment or blank entries that
            /// AddGenerated creates.
            /// </summary>
            private OrderedMap itemTable;
            /// <summary>
            /// The section's own comment, written after its header.
            /// </summary>
            private string sectionComment;
            /// <summary>
            /// Starts at zero, so the first generated entry is "Param0".
            /// </summary>
            private Int32 generatedCount;
            private string name;

            public string Name { get { return name; } }

            public ConfigNode(string sectionName) : this(sectionName, null)
            {
            }

            public ConfigNode(string sectionName, string comment)
            {
                name = sectionName;
                sectionComment = comment;
                itemTable = new OrderedMap();
            }

            /// <summary>
            /// The value stored under the key, or null when the section has no such entry.
            /// </summary>
            public string GetValue(string keyName)
            {
                // The lookup gives null for a missing key, the same rule Contains relies on, so no
                // exception reaches the caller.
                ConfigSetting setting = (ConfigSetting)itemTable[keyName];
                return (setting == null) ? null : setting.GetValue();
            }

            public Int32 GetEntryCount()
            {
                return itemTable.Count;
            }

            public ConfigSetting GetEntryAt(Int32 entryIndex)
            {
                return (ConfigSetting)itemTable.GetValueAt(entryIndex);
            }

            public string GetComment()
            {
                return sectionComment;
            }

            public string[] GetNames()
            {
                // Collects names first because the count of Key entries is not known until every
                // entry has been checked.
                ArrayList foundNames = new ArrayList();
                ConfigSetting setting;
                for (Int32 entryIndex = 0; entryIndex < itemTable.Count; entryIndex++)
                {
                    setting = (ConfigSetting)itemTable.GetValueAt(entryIndex);
                    // Entries from AddGenerated have kind Empty and are skipped, so with Param0 as
                    // a comment followed by key "Host", the result is just {"Host"}.
                    if (setting.GetKind() == TokenKind.Key)
                    {
                        foundNames.Add(setting.Name);
                    }
                }
                string[] result = new string[foundNames.Count];
                foundNames.CopyTo(result, 0);
                return result;
            }

            public bool Contains(string keyName)
            {
                return (itemTable[keyName] != null);
            }

            /// <summary>
            /// Adds a key entry or overwrites one in place, keeping its position in the map.
            /// </summary>
            public void Put(string keyName, string value, string comment)
            {
                ConfigSetting setting;
                if (Contains(keyName))
                {
                    setting = (ConfigSetting)itemTable[keyName];
                    // An existing entry gets both the new value and the new comment, even when the
                    // comment passed is null.
                    setting.SetValue(value);
                    setting.SetComment(comment);
                }
                else
                {
                    setting = new ConfigSetting(keyName, value, TokenKind.Key, comment);
                    itemTable.Add(keyName, setting);
                }
            }

            /// <summary>
            /// Like Put, but a newly added key gets no comment.
            /// </summary>
            public void Upsert(string keyName, string value)
            {
                ConfigSetting setting;
                if (Contains(keyName))
                {
                    setting = (ConfigSetting)itemTable[keyName];
                    setting.SetValue(value);
                    setting.SetComment(sectionComment);
                }
                else
                {
                    setting = new ConfigSetting(keyName, value, TokenKind.Key, null);
                    itemTable.Add(keyName, setting);
                }
            }

            public void AddGenerated(String comment)
            {
                // Generated names are "Param" followed by the counter. With generatedCount at 3
                // the entry is "Param3", and the next call uses "Param4".
                String entryName = ("Param" + generatedCount);
                // Generated entries carry no value and kind Empty, so GetValue returns null for
                // them and GetNames leaves them out.
                ConfigSetting setting = new ConfigSetting(entryName, null, TokenKind.Empty, comment);
                itemTable.Add(entryName, setting);
                // The counter grows only after Add succeeds, so a failed Add does not use up a
                // number.
                generatedCount ++;
            }

            public void AddGenerated()
            {
                AddGenerated(null);
            }

            public void Remove(string keyName)
            {
                // Checking first makes removing an absent key a no-op whatever the map does with
                // missing keys.
                if (Contains(keyName))
                {
                    itemTable.Remove(keyName);
                }
            }
        }
    }
}
