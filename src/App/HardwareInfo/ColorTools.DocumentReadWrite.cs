/*
 * Loads and saves a sectioned text document made of section headers, key-value entries and comment
 * lines. ReadAllEntries pulls entries from a ConfigReader2 one at a time. It builds ConfigNode
 * sections inside the shared configReader collection and puts comments that come before any header
 * into leadingComments. WriteTo replays that state through an OutputWriter in the same order:
 * leading comments first, then each section header followed by its entries. CreateReader sets
 * parser options for a ParseState before reading, and ConfigException keeps the reader it was
 * given so its message and serialized data can report that reader's column and line.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace App.HardwareInfo {
    internal sealed partial class ColorTools {
        internal sealed partial class ByteSource {
            	/// <summary>
            	/// Starts with an empty section collection and an empty leading-comment list, so
            	/// WriteTo on a fresh instance has nothing to write and ReadAllEntries has
            	/// somewhere to add to.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] public ByteSource()
            	{
            		Startup.InitializerHost.Warmup();
            		configReader = new ConfigReader();
            		leadingComments = new ArrayList();
            	}
            	/// <summary>
            	/// Hands out the same configReader field that ReadAllEntries fills and WriteTo
            	/// walks.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] public ConfigReader Sections()
            	{
            		return configReader;
            	}
            	/// <summary>
            	/// Writes the document in layers: every leading comment, then for each section its
            	/// header followed by its entries in stored index order. Entries whose kind is
            	/// neither Key nor Comment fall through the switch and are not written.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] public void WriteTo(TextWriter textWriter)
            	{
            		OutputWriter writer;
            		ConfigSetting setting;
            		ConfigNode section;
            		int sectionIndex;
            		int settingIndex;
            		IEnumerator enumerator;
            		writer = new OutputWriter(textWriter);
            		enumerator = leadingComments.GetEnumerator();
            		// The enumerator is disposed in the finally block when it implements
            		// IDisposable, as foreach would do, even if writing a comment throws.
            		try
            		{
            			while (MoveNextOf(enumerator))
            			{
            				// ReadAllEntries stores each leading comment as the reader's comment
            				// string, so this cast holds for a list filled that way.
            				string line = (string)CurrentOf(enumerator);
            				WriteCommentLine(writer, line);
            			}
            		}
            		finally
            		{
            			IDisposable disposable = (enumerator as IDisposable);
            			if (disposable != null)
            			{
            				disposable.Dispose();
            			}
            		}
            		// The section count is read again on every pass, so the loop bound follows the
            		// collection's current size.
            		for (sectionIndex = 0; sectionIndex < CountSections(configReader); sectionIndex++)
            		{
            			section = (ConfigNode)GetSectionAt(configReader, sectionIndex);
            			// The header is written before any of its entries, which is what places
            			// the following keys and comments under it in the output.
            			WriteSectionHeader(writer, section.Name, GetSectionComment(section));
            			for (settingIndex = 0; settingIndex < section.GetEntryCount(); settingIndex++)
            			{
            				setting = (ConfigSetting)GetEntryAt(section, settingIndex);
            				// Keys and comments share one entry list per section, so writing by
            				// index keeps comment lines in their original place among the keys.
            				switch (setting.GetKind())
            				{
            					case TokenKind.Key:
            						// The key's own comment travels with it to WriteKeyValue, so a
            						// comment read on the same line as a key is written back
            						// beside it.
            						WriteKeyValue(writer, GetKeyName(setting), GetKeyValue(setting), GetSettingComment(setting));
            						break;
            					case TokenKind.Comment:
            						// A comment entry writes only its comment text; any name or
            						// value it holds is not written.
            						WriteCommentLine(writer, GetSettingComment(setting));
            						break;
            				}
            			}
            		}
            		Flush(writer);
            	}
            	/// <summary>
            	/// Creating the StreamWriter replaces any existing file at the path. The file is
            	/// closed even when WriteTo throws.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] public void SaveTo(string path)
            	{
            		StreamWriter writer;
            		writer = new StreamWriter(path);
            		try
            		{
            			WriteTo(writer);
            		}
            		finally
            		{
            			writer.Close();
            		}
            	}
            	/// <summary>
            	/// Merges every entry the reader yields into configReader and leadingComments
            	/// without clearing either first. Sections already present stay unless a header
            	/// with the same name replaces them, and leading comments are appended after any
            	/// already held.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] private void ReadAllEntries(ConfigReader2 reader)
            	{
            		bool inSection;
            		ConfigNode section;
            		SetReaderAtEnd(reader, false);
            		// Both start cleared, so a comment before the first header goes to
            		// leadingComments and a key before it throws.
            		inSection = false;
            		section = null;
            		// The loop runs while the reader reads another entry.
            		try
            		{
            			while (ReadNextEntry(reader))
            			{
            				switch (GetTokenKind(reader))
            				{
            					case TokenKind.Section:
            						// Once any header has been seen, inSection stays true for the
            						// rest of the read.
            						inSection = true;
            						// When a section name repeats, the earlier section is handed to
            						// Remove before the new one is added, so a later header with
            						// the same name does not sit beside the first.
            						if (FindSection(configReader, reader.Name) != null)
            						{
            							configReader.Remove((string)GetName(reader));
            						}
            						// The new node starts empty, so with the text "[a] x=1 [a]
            						// y=2" the section a added here receives only y.
            						section = new ConfigNode((string)GetName(reader), (string)GetReaderComment(reader));
            						// From here on, keys and comments go to this section, because
            						// section now points at it.
            						AddSection(configReader, section);
            						break;
            					case TokenKind.Key:
            						// A key before any section header is a parse error, so the text must
            						// open with a section or with comments only.
            						if (section == null) throw new ConfigException(reader, (string)ConfigException.GetResourceString(2802));
            						// The value comes from GetValueText, and the reader's comment
            						// is stored with the entry so WriteTo can emit it with the
            						// key.
            						AddEntry(section, GetName(reader), reader.GetValueText(), GetReaderComment(reader));
            						break;
            					case TokenKind.Comment:
            						// Comments after the first header stay with the current section so
            						// their order among its keys is kept; comments before any header
            						// go into leadingComments and are written first by WriteTo.
            						if (inSection)
            						{
            							// section is never null here, because inSection and
            							// section are both set in the Section case and inSection
            							// is never reset.
            							section.AddGenerated((string)GetReaderComment(reader));
            						}
            						else
            						{
            							AddLeadingComment(leadingComments, GetReaderComment(reader));
            						}
            						break;
            				}
            			}
            		}
            		finally
            		{
            			// The reader is closed when the loop ends or reading throws.
            			CloseConfigReader(reader);
            		}
            	}
            	/// <summary>
            	/// Builds a reader over textReader and adjusts it for the given style. Any style
            	/// other than ColonSeparated and Strict leaves the reader's own defaults in place.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] private ConfigReader2 CreateReader(TextReader textReader, ParseState style)
            	{
            		ConfigReader2 reader;
            		reader = new ConfigReader2(textReader);
            		switch (style)
            		{
            			// The colon variant turns off inline comments and splits keys from values
            			// on ':' only.
            			case ParseState.ColonSeparated:
            				SetReaderInlineComments(reader, false);
            				// The separator array is built fresh on each call and holds ':' alone.
            				char[] separators = new char[1];
            				separators[0] = ':';
            				reader.SetValueSeparators(separators);
            				break;
            			// The strict variant turns off inline comments and allows keys without a value.
            			case ParseState.Strict:
            				SetReaderInlineComments(reader, false);
            				SetReaderBareKeysAllowed(reader, true);
            				break;
            		}
            		return reader;
            	}
            	/// <summary>
            	/// Runs once before ByteSource is first used, so resource registration happens
            	/// before any instance member runs.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] static ByteSource()
            	{
            		RegisterResources();
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static bool AlwaysTrue()
            	{
            		return true;
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static bool AlwaysFalse()
            	{
            		return false;
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void WarmUpRuntime()
            	{
            		Startup.InitializerHost.Warmup();
            	}
            	/// <summary>
            	/// The static helpers from here on take object arguments and cast each one to its
            	/// concrete type before making a single call. An argument of the wrong type fails
            	/// with InvalidCastException at the cast.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object CurrentOf(object enumerator)
            	{
            		return ((IEnumerator)enumerator).Current;
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static bool MoveNextOf(object enumerator)
            	{
            		return ((IEnumerator)enumerator).MoveNext();
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSectionAt(object sections, int index)
            	{
            		return ((ConfigReader)sections)[index];
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSectionComment(object section)
            	{
            		return ((ConfigNode)section).GetComment();
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void WriteSectionHeader(object writer, object name, object comment)
            	{
            		((OutputWriter)writer).WriteSectionStart((string)name, (string)comment);
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetEntryAt(object section, int index)
            	{
            		return ((ConfigNode)section).GetEntryAt(index);
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetKeyName(object setting)
            	{
            		return ((ConfigSetting)setting).Name;
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetKeyValue(object setting)
            	{
            		return ((ConfigSetting)setting).GetValue();
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSettingComment(object setting)
            	{
            		return ((ConfigSetting)setting).GetComment();
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void WriteKeyValue(object writer, object key, object value, object comment)
            	{
            		((OutputWriter)writer).WriteKeyValue((string)key, (string)value, (string)comment);
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void WriteCommentLine(object writer, object text)
            	{
            		((OutputWriter)writer).WriteComment((string)text);
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static int CountSections(object sections)
            	{
            		return ((ConfigReader)sections).Count;
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void Flush(object writer)
            	{
            		((OutputWriter)writer).Flush();
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetReaderAtEnd(object reader, bool value)
            	{
            		((ConfigReader2)reader).SetAtEnd(value);
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static TokenKind GetTokenKind(object reader)
            	{
            		return ((ConfigReader2)reader).GetEntryKind();
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetReaderComment(object reader)
            	{
            		return ((ConfigReader2)reader).GetComment();
            	}
            	/// <summary>
            	/// Returns the index from ArrayList.Add, which ReadAllEntries ignores.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static int AddLeadingComment(object list, object value)
            	{
            		return ((ArrayList)list).Add(value);
            	}
            	/// <summary>
            	/// Looks the section up by name. ReadAllEntries treats a null result as meaning no
            	/// section with that name exists yet.
            	/// </summary>
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object FindSection(object sections, object name)
            	{
            		return ((ConfigReader)sections)[(string)name];
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetName(object reader)
            	{
            		return ((ConfigReader2)reader).Name;
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddSection(object sections, object section)
            	{
            		((ConfigReader)sections).Add((ConfigNode)section);
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void AddEntry(object section, object key, object value, object comment)
            	{
            		((ConfigNode)section).Put((string)key, (string)value, (string)comment);
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static bool ReadNextEntry(object reader)
            	{
            		return ((ConfigReader2)reader).ReadEntry();
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void CloseConfigReader(object reader)
            	{
            		((ConfigReader2)reader).CloseReader();
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetReaderInlineComments(object reader, bool value)
            	{
            		((ConfigReader2)reader).SetInlineComments(value);
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void SetReaderBareKeysAllowed(object reader, bool value)
            	{
            		((ConfigReader2)reader).SetBareKeysAllowed(value);
            	}
            	[MethodImpl(MethodImplOptions.NoInlining)] internal static void RegisterResources()
            	{
            		EmbeddedResources.ResourceBootstrap.EnsureRegistered();
            	}
            }
        [Serializable] internal sealed partial class ConfigException : SystemException
        {
            /// <summary>
            /// Set only by the constructor that takes a reader. When it is null, LineNumber and
            /// ColumnNumber return 0 and Message falls back to the base text.
            /// </summary>
            ConfigReader2 lineParser;
            /// <summary>
            /// The string constructors set this to the given message and the parameterless
            /// constructor sets it to a resource string. The constructor that takes an inner
            /// exception leaves it empty.
            /// </summary>
            string detail = "";
            [MethodImpl(MethodImplOptions.NoInlining)] public int LineNumber()
            {
                	// The line number comes from GetReaderLine on the attached reader and is 0
                	// when no reader is attached.
                	if (lineParser != null) return GetReaderLine(lineParser); return 0;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] public int ColumnNumber()
            {
            	// The column is read from the reader's GetColumn; it is 0 when no reader is
            	// attached.
            	if (lineParser != null) return lineParser.GetColumn(); return 0;
            }
            public override string Message
            {
            	[MethodImpl(MethodImplOptions.NoInlining)]get
            	{
            		// With a reader attached, the base message, the column and the line are passed
            		// in that order as arguments to a resource format string. The invariant
            		// culture keeps the number formatting the same across locales.
            		if (lineParser == null) return base.Message;
            		else return (string)FormatMessage(GetInvariantCulture(), GetResourceString(2736), new object[] { base.Message, ColumnNumber(), LineNumber() });
            	}
            }
            [MethodImpl(MethodImplOptions.NoInlining)] public ConfigException() : base()
            {
                Startup.InitializerHost.Warmup();
                detail = (string)GetResourceString(2802);
            }
            [MethodImpl(MethodImplOptions.NoInlining)] public ConfigException(string message, Exception innerException) : base(message, innerException)
            {
                Startup.InitializerHost.Warmup();
            }
            /// <summary>
            /// Chains to the string constructor so detail and the base message are set first, then
            /// attaches the reader. ReadAllEntries uses this form for a key that comes before any
            /// header.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] public ConfigException(ConfigReader2 reader, string message) : this(message)
            {
                lineParser = reader;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] public ConfigException(string message) : base(message)
            {
                Startup.InitializerHost.Warmup();
                detail = message;
            }
            /// <summary>
            /// The base data is always written. Column and line are added under resource-named keys
            /// only when a reader is attached.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
            	base.GetObjectData(info, context);
            	if (lineParser == null) return;
            	AddSerializedValue(info, GetResourceString(2848), lineParser.GetColumn());
            	info.AddValue((string)GetResourceString(2872), GetReaderLine(lineParser));
            }
            /// <summary>
            /// Runs before the first instance is built, so the resources behind GetResourceString
            /// are registered before any constructor or Message reads them.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] static ConfigException()
            {
                EmbeddedResources.ResourceBootstrap.EnsureRegistered();
            }
        }
    }
}
