/*
 * Reads INI-style text one entry at a time: blank or comment lines, "[section]" headers, and
 * "name=value" keys. ConfigReader2 keeps the current entry in name, value and comment builders,
 * and tracks the line and column of the next character. Each ReadEntry call clears that entry and
 * hands the next line to a parser for its kind. ReadSection and ReadKeyValue loop over ReadEntry
 * to skip to the next key or header. ConfigSetting holds one parsed entry, and ConfigException
 * carries the reader's position when a line cannot be parsed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

namespace App.HardwareInfo {
	internal sealed partial class ColorTools {
		internal sealed partial class ConfigException : System.SystemException
		{
			/// <summary>
			/// Static helpers that take their arguments as object and cast them to the real types.
			/// A wrong argument type fails at the cast with an InvalidCastException. GetReaderLine
			/// reads the line from a ConfigReader2 through its GetLine.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetReaderLine(object lineReader)
			{
				return ((ConfigReader2)lineReader).GetLine();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetMessage(object exception)
			{
				return ((System.Exception)exception).Message;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetInvariantCulture()
			{
				return CultureInfo.InvariantCulture;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetResourceString(int resourceId)
			{
				return Resources2.Strings.GetString(resourceId);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FormatMessage(object formatProvider, object formatText, object formatArguments)
			{
				return string.Format((IFormatProvider)formatProvider, (string)formatText, (object[])formatArguments);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void GetObjectDataInto(object exception, object serializationInfo, StreamingContext streamingContext)
			{
				((System.Exception)exception).GetObjectData((SerializationInfo)serializationInfo, streamingContext);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddSerializedValue(object serializationInfo, object valueName, int value)
			{
				((SerializationInfo)serializationInfo).AddValue((string)valueName, value);
			}
		}

		/// <summary>
		/// Holds one entry as name, value, kind and comment. The name is set only by the
		/// constructor, while the value, kind and comment can be replaced afterwards.
		/// </summary>
		internal class ConfigSetting
		{
			private TokenKind kind;

			private string name;

			private string value;

			private string comment;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ConfigSetting(string name, string value, TokenKind kind, string comment)
			{
				this.name = name;
				this.value = value;
				this.kind = kind;
				this.comment = comment;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public TokenKind GetKind()
			{
				return kind;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetKind(TokenKind newKind)
			{
				kind = newKind;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetValue()
			{
				return value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetValue(string replacementValue)
			{
				value = replacementValue;
			}

			public string Name
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return name;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetComment()
			{
				return comment;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetComment(string newComment)
			{
				comment = newComment;
			}
		}

		internal partial class ConfigReader2 : System.IDisposable
		{
			/// <summary>
			/// Line and column of the next character to be read, both counted from 1. ReadChar
			/// advances them and GetLine and GetColumn report them.
			/// </summary>
			private int line;

			private int column;

			/// <summary>
			/// Kind of the entry just read. FlushBuffers resets it to Empty, and ReadSectionHeader
			/// or ReadKeyLine set it to Section or Key.
			/// </summary>
			private TokenKind entryKind;

			private TextReader reader;

			private bool atEnd;

			private StringBuilder nameBuffer;

			private StringBuilder valueBuffer;

			private StringBuilder commentBuffer;

			/// <summary>
			/// Moves from Initial to Interactive on the first ReadEntry, to EndOfFile when Peek
			/// returns -1, and to Closed in CloseReader.
			/// </summary>
			private ReaderState readerState;

			/// <summary>
			/// Tells an absent comment apart from an empty one, so GetComment can return null when
			/// the entry had no comment.
			/// </summary>
			private bool hasComment;

			private bool disposed;

			/// <summary>
			/// Off unless set. When on, a line with no value separator is read as a key with an
			/// empty value instead of throwing.
			/// </summary>
			private bool bareKeysAllowed;

			private bool inlineComments;

			/// <summary>
			/// Comment delimiters are tested both at the start of a line and after a section
			/// header. Inside a value they count only when inlineComments is on.
			/// </summary>
			private char[] commentDelimiters;

			private char[] valueSeparators;

			public string Name
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return nameBuffer.ToString();
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetValueText()
			{
				return valueBuffer.ToString();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public TokenKind GetEntryKind()
			{
				return entryKind;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetComment()
			{
				if (!hasComment)
				{
					return null;
				}
				return commentBuffer.ToString();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public int GetLine()
			{
				return line;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public int GetColumn()
			{
				return column;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public bool GetAtEnd()
			{
				return atEnd;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetAtEnd(bool enabled)
			{
				atEnd = enabled;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public ReaderState GetReaderState()
			{
				return readerState;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public bool GetBareKeysAllowed()
			{
				return bareKeysAllowed;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetBareKeysAllowed(bool enabled)
			{
				bareKeysAllowed = enabled;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public bool GetInlineComments()
			{
				return inlineComments;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetInlineComments(bool enabled)
			{
				inlineComments = enabled;
			}

			/// <summary>
			/// Line and column start at 1, which matches the rule ReadChar keeps. bareKeysAllowed
			/// is left false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ConfigReader2(TextReader textSource)
			{
				line = 1;
				column = 1;
				entryKind = TokenKind.Empty;
				nameBuffer = new StringBuilder();
				valueBuffer = new StringBuilder();
				commentBuffer = new StringBuilder();
				readerState = ReaderState.Initial;
				// Inline comments are on by default. The defaults are ';' as the comment delimiter
				// and '=' as the value separator.
				inlineComments = true;
				commentDelimiters = new char[] { ';' };
				valueSeparators = new char[] { '=' };
				reader = textSource;
			}

			/// <summary>
			/// Returns false only when the next character is the end of the text. Blank lines and
			/// comment-only lines return true, with GetEntryKind giving Empty.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool ReadEntry()
			{
				readerState = ReaderState.Interactive;
				return ReadLine();
			}

			/// <summary>
			/// Keeps reading past keys, blank lines and comments, and stops on the first section
			/// header with true. At the end of the text it returns false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool ReadKeyValue()
			{
				bool result;
				do
				{
					result = ReadEntry();
					if (entryKind == TokenKind.Section)
					{
						break;
					}
				}
				while (result);
				return result;
			}

			/// <summary>
			/// Stops on the first key with true. Reaching a section header or the end returns
			/// false, and in that case the header has already been consumed.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool ReadSection()
			{
				bool result;
				do
				{
					result = ReadEntry();
					if (entryKind == TokenKind.Section)
					{
						result = false;
						break;
					}
					if (entryKind == TokenKind.Key)
					{
						break;
					}
				}
				while (result);
				return result;
			}

			/// <summary>
			/// The buffers are cleared before the state becomes Closed, so Name, GetValueText and
			/// GetComment return empty text or null afterwards.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void CloseReader()
			{
				FlushBuffers();
				readerState = ReaderState.Closed;
				if (reader != null)
				{
					reader.Close();
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Dispose()
			{
				Dispose(true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public char[] GetCommentDelimiters()
			{
				return new char[0];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetCommentDelimiters(char[] newDelimiters)
			{
			}

			/// <summary>
			/// Returns a copy, so changing the returned array leaves the reader unchanged.
			/// SetValueSeparators, by contrast, keeps the caller's array itself.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public char[] GetValueSeparators()
			{
				char[] separatorsCopy = new char[valueSeparators.Length];
				CopyArray(valueSeparators, 0, separatorsCopy, 0, valueSeparators.Length);
				return separatorsCopy;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetValueSeparators(char[] newSeparators)
			{
				// An empty set would leave ReadKeyLine without any separator to stop the name at.
				if (newSeparators.Length < 1)
				{
					throw new ArgumentException((string)OutputWriter.GetResourceString(2900));
				}
				valueSeparators = newSeparators;
			}

			/// <summary>
			/// The disposed flag means the TextReader is closed only once, whether through Dispose
			/// or the finalizer.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual void Dispose(bool disposing)
			{
				if (!disposed)
				{
					CloseTextReader(reader);
					disposed = true;
					if (disposing)
					{
						OutputWriter.SuppressFinalizer(this);
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			~ConfigReader2()
			{
				Dispose(false);
			}

			/// <summary>
			/// Called at the start of every ReadLine, so the previous entry's name, value, kind and
			/// comment never leak into the next one.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void FlushBuffers()
			{
				OutputWriter.RemoveFromBuilder(nameBuffer, 0, OutputWriter.GetBuilderLength(nameBuffer));
				OutputWriter.RemoveFromBuilder(valueBuffer, 0, OutputWriter.GetBuilderLength(valueBuffer));
				OutputWriter.RemoveFromBuilder(commentBuffer, 0, OutputWriter.GetBuilderLength(commentBuffer));
				entryKind = TokenKind.Empty;
				hasComment = false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private bool ReadLine()
			{
				bool result = true;
				int ch = PeekChar();
				FlushBuffers();
				// A line starting with a delimiter becomes an Empty entry carrying only a comment.
				// The delimiter is consumed before ReadCommentText runs.
				if (IsCommentDelimiter(ch))
				{
					entryKind = TokenKind.Empty;
					ReadChar();
					ReadCommentText();
					return result;
				}
				switch (ch)
				{
				case -1:
					readerState = ReaderState.EndOfFile;
					result = false;
					break;
				// Leading spaces, tabs and the '\r' of a CRLF pair are skipped, and the rest of
				// the line is dispatched again. For example, "  key=1" parses just like "key=1".
				case ' ':
				case '\t':
				case '\r':
					SkipWhiteSpace();
					ReadLine();
					break;
				// An empty line consumes only its line break and leaves the entry Empty.
				case '\n':
					ReadChar();
					break;
				case '[':
					ReadSectionHeader();
					break;
				default:
					ReadKeyLine();
					break;
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ReadCommentText()
			{
				int ch;
				// White space after the delimiter is skipped. The loop then keeps the line break,
				// or (char)-1 at the end of the text, and the trim afterwards removes it.
				SkipWhiteSpace();
				hasComment = true;
				do
				{
					ch = ReadChar();
					OutputWriter.AppendToBuilder(commentBuffer, (char)ch);
				}
				while (!IsEndOfLine(ch));
				TrimTrailingWhiteSpace(commentBuffer);
			}

			/// <summary>
			/// The next character without reading it; -1 at the end of the text.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private int PeekChar()
			{
				return reader.Peek();
			}

			/// <summary>
			/// Reads one character. After a line break the line grows by one and the column starts
			/// again at 1, so both always point at the next character to be read.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private int ReadChar()
			{
				int ch = reader.Read();
				if (ch == '\n')
				{
					line++;
					column = 1;
				}
				else
				{
					column++;
				}
				return ch;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private bool IsCommentDelimiter(int ch)
			{
				return Array.IndexOf(commentDelimiters, (char)ch) >= 0;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void SkipWhiteSpace()
			{
				// Skips only ' ', '\t' and '\r', and never '\n'. A line break therefore still ends
				// the entry for the caller.
				while (PeekChar() == ' ' || PeekChar() == '\t' || PeekChar() == '\r')
				{
					ReadChar();
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private static bool IsEndOfLine(int ch)
			{
				return ch == '\n' || ch == -1;
			}

			/// <summary>
			/// Drops trailing white space and the end-of-text mark, which ReadCommentText appends as
			/// (char)-1 when the text ends without a line break.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void TrimTrailingWhiteSpace(StringBuilder text)
			{
				while (text.Length > 0 && (char.IsWhiteSpace(text[text.Length - 1]) || text[text.Length - 1] == '\uffff'))
				{
					text.Remove(text.Length - 1, 1);
				}
			}

			/// <summary>
			/// Reads "[name]" and an optional comment after it. A line that ends before the closing
			/// bracket throws, pointing at the end of that line.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ReadSectionHeader()
			{
				entryKind = TokenKind.Section;
				ReadChar();
				int ch = PeekChar();
				// Every character up to ']' goes into the name untrimmed. For example, "[ a ]"
				// gives the name " a ".
				while (ch != ']')
				{
					if (IsEndOfLine(ch))
					{
						throw new ConfigException(this, (string)ConfigException.GetResourceString(2802));
					}
					OutputWriter.AppendToBuilder(nameBuffer, (char)ReadChar());
					ch = PeekChar();
				}
				ReadChar();
				SkipWhiteSpace();
				if (IsCommentDelimiter(PeekChar()))
				{
					ReadChar();
					ReadCommentText();
					return;
				}
				// Any text after ']' that is not a comment is read and thrown away, through the
				// line break.
				while (!IsEndOfLine(ReadChar()))
				{
				}
			}

			/// <summary>
			/// Reads "name=value" with any of the value separators. With inlineComments on, a
			/// comment delimiter after the value starts a comment; surrounding quotes are taken off
			/// the value. A line without a separator throws unless bareKeysAllowed is on, and is then
			/// a key with an empty value.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ReadKeyLine()
			{
				entryKind = TokenKind.Key;
				int ch = PeekChar();
				// Reads the name up to the first character found in valueSeparators. For example,
				// "k = v" stops at '=' with the name "k ", which is trimmed just below.
				while (Array.IndexOf(valueSeparators, (char)ch) < 0)
				{
					if (IsEndOfLine(ch))
					{
						if (!bareKeysAllowed)
						{
							throw new ConfigException(this, (string)ConfigException.GetResourceString(2802));
						}
						break;
					}
					OutputWriter.AppendToBuilder(nameBuffer, (char)ReadChar());
					ch = PeekChar();
				}
				TrimTrailingWhiteSpace(nameBuffer);
				// Consumes the separator, or the line break for a bare key. A bare key then
				// returns at once with an empty value.
				ReadChar();
				if (IsEndOfLine(ch))
				{
					return;
				}
				SkipWhiteSpace();
				ch = ReadChar();
				while (!IsEndOfLine(ch))
				{
					// For example, after `key = "a b" ; note` the value builder holds `"a b" ` and
					// the comment becomes "note". The value is then trimmed to `"a b"` and its
					// quotes are stripped, leaving `a b`.
					if (inlineComments && IsCommentDelimiter(ch))
					{
						ReadCommentText();
						break;
					}
					OutputWriter.AppendToBuilder(valueBuffer, (char)ch);
					ch = ReadChar();
				}
				// Trimming also removes the '\r' of a CRLF line ending, which the loop above
				// copied into the value.
				TrimTrailingWhiteSpace(valueBuffer);
				// The value needs at least two characters, so a lone `"` is kept as it is.
				if (valueBuffer.Length > 1 && valueBuffer[0] == '"' && valueBuffer[valueBuffer.Length - 1] == '"')
				{
					OutputWriter.RemoveFromBuilder(valueBuffer, valueBuffer.Length - 1, 1);
					OutputWriter.RemoveFromBuilder(valueBuffer, 0, 1);
				}
			}

			/// <summary>
			/// Used by Dispose. It casts its argument to TextReader and closes it.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseTextReader(object textReader)
			{
				((TextReader)textReader).Close();
			}

			/// <summary>
			/// A wrapper over Array.Copy, used by GetValueSeparators to build its copy.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CopyArray(object source, int sourceIndex, object destination, int destinationIndex, int length)
			{
				Array.Copy((Array)source, sourceIndex, (Array)destination, destinationIndex, length);
			}
		}
	}
}
