using System;
using System.Collections;
using System.IO;
using System.Text;

namespace App.HardwareInfo
{
    internal sealed partial class ColorTools
    {
        internal enum WriterState { Start, Comment, Section, Closed }

        // The reader marks comment and blank lines Empty; the document reads them as Comment.
        internal enum TokenKind { Section, Key, Empty, Comment = Empty }

        internal enum ReaderState { Initial, Interactive, EndOfFile, Closed }

        internal enum ParseState { Standard, ColonSeparated, Strict }

        internal partial class OutputWriter : IDisposable
        {
            private Boolean autoFlush;
            private WriterState state;
            private char itemSeparator;
            private char keyValueSeparator;
            private TextWriter writer;
            private String lineEnding;
            private StringBuilder buffer;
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
                    // A negative level is rejected before anything changes, so a failed set leaves
                    // both the level and the cached indent as they were.
                    if (value < 0)
                    {
                        throw new ArgumentException("недопустимый параметр уровня отступа");
                    }
                    indentLevel = value;
                    // Clear the cached indent before refilling it, so a lower level never keeps
                    // spaces left over from a higher one. Setting 4 and then 2 leaves exactly two
                    // spaces.
                    this.buffer.Remove(0, this.buffer.Length);
                    Int32 o = 0;
                    while (o < value)
                    {
                        this.buffer.Append(' ');
                        o++;
                    }
                }
            }

            public Boolean AutoFlush
            {
                get
                {
                    return autoFlush;
                }
                set
                {
                    autoFlush = value;
                }
            }

            public WriterState State
            {
                get
                {
                    return state;
                }
            }

            public char ItemSeparator
            {
                get
                {
                    return itemSeparator;
                }
                set
                {
                    itemSeparator = value;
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

            public OutputWriter(TextWriter e)
            {
                // BaseStream is only filled in when the wrapped writer is a StreamWriter. For any
                // other TextWriter it stays null.
                StreamWriter o = e as StreamWriter;
                if (o != null)
                {
                    baseStream = o.BaseStream;
                }
                // Defaults are '=' between key and value and ';' between items. Both can be
                // changed later through their properties.
                this.keyValueSeparator = '=';
                this.lineEnding = "\r\n";
                this.buffer = new StringBuilder();
                this.itemSeparator = ';';
                this.writer = e;
            }

            /// <summary>
            /// State becomes Closed only after the writer's Close returns, so a Close that throws
            /// leaves State unchanged.
            /// </summary>
            public void Close2()
            {
                this.writer.Close();
                state = WriterState.Closed;
            }

            /// <summary>
            /// This only flushes. The writer stays open and State is not touched.
            /// </summary>
            public void Dispose2()
            {
                this.writer.Flush();
            }

            public override String ToString()
            {
                return this.writer.ToString();
            }
        }

        internal class ConfigReader : ICollection, IEnumerable
        {
            private OrderedMap sections;

            public ConfigNode this[Int32 e]
            {
                get
                {
                    return (ConfigNode)sections.GetValueAt(e);
                }
            }

            public ConfigNode this[string e]
            {
                get
                {
                    return (ConfigNode)sections[e];
                }
            }

            public Int32 Count { get { return sections.Count; } }
            public Object SyncRoot { get { return sections.SyncRoot; } }
            public Boolean IsSynchronized { get { return sections.IsSynchronized; } }

            public void Add2(ConfigNode e)
            {
                if (sections.Contains(e.Name))
                {
                    throw new ArgumentException("Параметр PhpAssemblyAction содержит повторяющийся ключ");
                }
                this.sections.Add(e.Name, e);
            }

            public void Remove2(string e)
            {
                sections.Remove(e);
            }

            public void CopyTo(Array e, Int32 o)
            {
                sections.CopyTo(e, o);
            }

            public void CopyTo2(ConfigNode[] e, Int32 o)
            {
                sections.Values.CopyTo(e, o);
            }
            public IEnumerator GetEnumerator()
            {
                return sections.GetEnumerator();
            }

            public ConfigReader()
            {
                sections = new OrderedMap();
            }
        }

        internal sealed partial class ConfigNode
        {
            private OrderedMap itemTable;
            /// <summary>
            /// The section's own comment, written after its header.
            /// </summary>
            private string defaultValue;
            private Int32 zeauSSN0Vw;
            private string name;

            public string Name { get { return name; } }

            public ConfigNode(string e) : this(e, null)
            {
            }

            public ConfigNode(string e, string o)
            {
                name = e;
                defaultValue = o;
                itemTable = new OrderedMap();
            }

            /// <summary>
            /// The value stored under the key, or null when the section has no such entry.
            /// </summary>
            public string GetValue(string e)
            {
                ConfigSetting o = (ConfigSetting)itemTable[e];
                return (o == null) ? null : o.GetValue();
            }

            public Int32 GetEntryCount()
            {
                return itemTable.Count;
            }

            public ConfigSetting GetEntryAt(Int32 e)
            {
                return (ConfigSetting)itemTable.GetValueAt(e);
            }

            public string GetComment()
            {
                return defaultValue;
            }

            /// <summary>
            /// Only entries of kind Key are returned, in itemTable order, so generated blank or
            /// comment lines are skipped. If there are none, the result is an empty array.
            /// </summary>
            public string[] GetNames()
            {
                ArrayList e = new ArrayList();
                ConfigSetting o = null;
                for (Int32 @as = 0; @as < itemTable.Count; @as++)
                {
                    o = (ConfigSetting)itemTable.GetValueAt(@as);
                    if (o.GetKind() == TokenKind.Key)
                    {
                        e.Add(o.Name);
                    }
                }
                string[] by = new string[e.Count];
                e.CopyTo(by, 0);
                return by;
            }

            public bool Contains2(string e)
            {
                return (itemTable[e] != null);
            }

            /// <summary>
            /// An existing entry is updated in place with the new value and comment. A new entry is
            /// always created as a Key.
            /// </summary>
            public void Put(string e, string o, string @as)
            {
                ConfigSetting by = null;
                if (Contains2(e))
                {
                    by = (ConfigSetting)itemTable[e];
                    by.SetValue(o);
                    by.SetComment(@as);
                }
                else
                {
                    by = new ConfigSetting(e, o, TokenKind.Key, @as);
                    itemTable.Add(e, by);
                }
            }

            public void Upsert(string e, string o)
            {
                ConfigSetting @as = null;
                if (Contains2(e))
                {
                    @as = (ConfigSetting)itemTable[e];
                    @as.SetValue(o);
                    @as.SetComment(defaultValue);
                }
                else
                {
                    // A newly added entry starts with a null comment.
                    @as = new ConfigSetting(e, o, TokenKind.Key, null);
                    itemTable.Add(e, @as);
                }
            }

            public void AddGenerated(String e)
            {
                // Generated names are "Param" followed by the counter. With zeauSSN0Vw at 3 the
                // entry is "Param3", and the next call uses "Param4".
                String o = ("Param" + zeauSSN0Vw);
                // The entry has kind Empty and no value. The argument becomes its comment.
                ConfigSetting @as = new ConfigSetting(o, null, TokenKind.Empty, e);
                itemTable.Add(o, @as);
                zeauSSN0Vw ++;
            }

            public void AddGenerated()
            {
                AddGenerated(null);
            }

            public void Remove3(string e)
            {
                // A name that is not present is ignored rather than treated as an error.
                if (Contains2(e))
                {
                    itemTable.Remove(e);
                }
            }
        }
    }
}
