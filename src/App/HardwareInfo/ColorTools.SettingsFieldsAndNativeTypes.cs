using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace App.HardwareInfo
{
	internal sealed partial class ColorTools
	{
		internal sealed partial class AppSettings
		{
			public bool ShowToolbar, ShowLineNumbers, WrapText, ShowStatusBar, EnableAutoSave, EnableAutoIndent,
				EnableDoubleClick, AllowDrag, ShowHeader, UseDarkMode, ConfirmDelete, ShowTooltips, AllowResize,
				EnableSpellCheck, ShowSidebar, EnableSound, ShowIcons, EnableNotifications, ShowBorders,
				AllowUndo, EnableLogging, ShowWelcomePage, ShowHistory, EnableUpdates, ShowCheckboxes,
				ShowPreview, AllowExport, ShowRuler, EnableShortcuts, ShowScrollbars, EnableAnimations,
				ShowStatistics, ShowFooter, ShowDividers, EnableCompactMode, ShowGrid, ShowTitleBar,
				ShowBreadcrumbs, EnableHover, EnableFocusRing, EnableCrashReports, EnableSyncScroll,
				EnableReadOnly, EnableCache, ShowServerInfo, EnableServerSync, ShowProfileMenu, ShowAdvanced,
				IsDirty, EnableWordWrap, ShowTimestamps, ShowSeconds, EnableCompression, ShowLogo, EnableRetry,
				EnableRemoteSave, EnableAutoUpdate, EnableEncryption, ShowConfirmations, EnableBackups,
				ShowGridLines, EnableHistory, ShowMinimap, ShowColorPicker, UseAccentColor, EnableIcon;
			public string FirstName, Footer2, Body, Caption, Footer, Separator, Notes, Comment, Tag, Suffix, Placeholder,
				Hint, Heading, Title, Description, ConnectionName, LastFolder, ServerName, Subject, ServerPath,
				ServerHost, ServerPort, ServerUser, DefaultExportFileName, ExportFileName, ImportFileName;
			public int MaxRecentItems, TimeoutSeconds, Revision, RetryCount, FontSize, SelectedIndex, PageSize,
				IndentSize;
			public DateTime LastSavedAt, StartedAt;
			public Color HeaderColor, AccentColor;
			public LicenseTypes.ExportFormat DefaultFormat, PreferredFormat;
			/// <summary>
			/// Pairs from the option list; LoadSettings adds to it and never clears it.
			/// </summary>
			public Hashtable OptionMap = new Hashtable();
			/// <summary>
			/// Holds the key whose text LoadSettings reads.
			/// </summary>
			public AsymmetricKeyHolder Connection = new AsymmetricKeyHolder();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetReader(object source)
			{
				return ((ByteSource)source).Sections();
			}

			/// <summary>
			/// Every wrapper casts its object arguments. A wrong type throws InvalidCastException,
			/// while null passes the cast and fails only inside the wrapped call. NoInlining keeps
			/// each wrapper its own call.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatStrings(object first, object second, object third)
			{
				return string.Concat((string)first, (string)second, (string)third);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ColorToText(Color color)
			{
				return ColorCodec.FormatColor(color);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ToBase64String(object bytes)
			{
				return Convert.ToBase64String((byte[])bytes);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteDocument(object source, object writer)
			{
				((ByteSource)source).WriteTo((TextWriter)writer);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ToByteArray(object stream)
			{
				// Copies the whole buffer regardless of Position.
				return ((MemoryStream)stream).ToArray();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseWriter(object writer)
			{
				((TextWriter)writer).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseStream(object stream)
			{
				((Stream)stream).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEnumeratorValue(object enumerator)
			{
				return ((IDictionaryEnumerator)enumerator).Value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object EncryptWithBuiltInKey(object tools, object stream, bool flag)
			{
				return ((ColorTools)tools).EncryptStream((MemoryStream)stream, flag);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteBytes(object stream, object buffer, int offset, int count)
			{
				((Stream)stream).Write((byte[])buffer, offset, count);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ToUpperCase(object text)
			{
				// Uses the current culture, so results can differ by machine locale.
				return ((string)text).ToUpper();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetDirectory(object path)
			{
				return Path.GetDirectoryName((string)path);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int IndexOfString(object text, object value)
			{
				// Culture-sensitive comparison; an empty value returns 0.
				return ((string)text).IndexOf((string)value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetLength(object text)
			{
				return ((string)text).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SubstringFrom(object text, int startIndex)
			{
				return ((string)text).Substring(startIndex);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object TrimChars(object text, object chars)
			{
				return ((string)text).Trim((char[])chars);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static char GetCharAt(object text, int index)
			{
				return ((string)text)[index];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsRooted(object path)
			{
				return Path.IsPathRooted((string)path);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatObjects(object first, object second, object third)
			{
				// The object overload turns nulls into empty strings and calls ToString on the
				// rest.
				return string.Concat(first, second, third);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SaveDocument(object source, object path)
			{
				((ByteSource)source).SaveTo((string)path);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object LookupValue(object node, object key)
			{
				return ((ConfigNode)node).GetValue((string)key);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool ParseBool(object text)
			{
				// Case-insensitive "true"/"false" with surrounding whitespace allowed. Anything
				// else, including null, throws.
				return bool.Parse((string)text);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int ParseInt(object text)
			{
				// A null string yields 0. Non-digits throw FormatException, and values outside the
				// int range throw OverflowException.
				return Convert.ToInt32((string)text);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void LoadKeyFromXml(object holder, object text)
			{
				((AsymmetricKeyHolder)holder).InitializeFromText((string)text);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FindByKey(object reader, object key)
			{
				return ((ConfigReader)reader)[(string)key];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static RuntimeTypeHandle ResolveTypeHandle(int token)
			{
				return global::Metadata.MetadataResolver.ResolveTypeHandle(token);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ParseEnum(Type enumType, object text)
			{
				// Case-sensitive. It also accepts numeric strings and comma-separated flag names.
				return Enum.Parse(enumType, (string)text);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SubstringRange(object text, int startIndex, int length)
			{
				return ((string)text).Substring(startIndex, length);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Type TypeOfHandle(RuntimeTypeHandle handle)
			{
				return Type.GetTypeFromHandle(handle);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FromBase64(object text)
			{
				// Throws FormatException when the length is not a multiple of 4 or a character is
				// outside the Base64 alphabet.
				return Convert.FromBase64String((string)text);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static byte ParseByte(object text)
			{
				// Accepts only 0 to 255; "256" throws OverflowException, and null yields 0.
				return Convert.ToByte((string)text);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetStreamPosition(object stream, long position)
			{
				((Stream)stream).Position = position;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ClearTable(object table)
			{
				((Hashtable)table).Clear();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SplitChars(object text, object separators)
			{
				// A null or empty separator array splits on whitespace.
				return ((string)text).Split((char[])separators);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddToTable(object table, object key, object value)
			{
				((Hashtable)table).Add(key, value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object DecryptWithBuiltInKey(object tools, object stream, bool flag)
			{
				return ((ColorTools)tools).DecryptStream((MemoryStream)stream, flag);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object EncryptWithKey(object tools, object stream, object key, bool flag)
			{
				return ((ColorTools)tools).EncryptStreamWithKey((MemoryStream)stream, (byte[])key, flag);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object DecryptWithKey(object tools, object stream, object key, bool flag)
			{
				return ((ColorTools)tools).DecryptStreamWithKey((MemoryStream)stream, (byte[])key, flag);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static long GetStreamLength(object stream)
			{
				// Throws NotSupportedException for non-seekable streams.
				return ((Stream)stream).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int ReadBytes(object stream, object buffer, int offset, int count)
			{
				// May return fewer bytes than count, and returns 0 only at end of stream. Callers
				// must loop to fill the buffer.
				return ((Stream)stream).Read((byte[])buffer, offset, count);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool VerifySignature(object rsa, object data, object signature)
			{
				return AsymmetricKeyHolder.TryVerify((CustomRsa)rsa, (byte[])data, (byte[])signature);
			}
		}

		internal static class LicenseTypes
		{
			internal enum ExportFormat { Trial_Days, Runtime_Minutes }
		}

		internal enum CodeInfo { Unknown, Scsi, Atapi, Ata }

		internal enum StorageQueryType { Standard, Exists }

		internal enum StorageProperty { Device, Adapter }

		internal struct NameBuffer
		{
			/// <summary>
			/// SizeConst counts the terminating null, so at most 15 characters survive marshaling.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string Name;
		}

		/// <summary>
		/// Field order is the native layout order because structs default to sequential layout.
		/// Reordering fields or changing their types shifts every later offset.
		/// </summary>
		private struct StorageDescriptor
		{
			public uint Flags;
			public uint Size;
			/// <summary>
			/// Structs default to CharSet.Ansi, so these char fields marshal as one byte each, not
			/// two.
			/// </summary>
			public char FirstChar;
			public char SecondChar;
			public byte Mode;
			public byte Level;
			public uint Offset;
			public uint Length;
			public uint Revision;
			public uint End;
			public CodeInfo Info;
			public uint Tag;
			public IntPtr Handle;
		}

		internal struct FindFileData
		{
			public IntPtr Owner;
			public int Mode;
			/// <summary>
			/// Holds at most 259 characters plus the terminator.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string FilePath;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
			public string ShortPath;
			public uint Attributes;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] Digest;
			public int Size;
			public uint Version;
			public uint Stamp;
			public IntPtr Reserved;
			public PathPair First;
			public PathPair Second;
			public PathPair Third;
			/// <summary>
			/// bool marshals as a 4-byte Win32 BOOL here, so it takes four bytes of the record.
			/// </summary>
			public bool IsLocked;
			public PathPair Fourth;
			public PathPair Fifth;
			public int Low;
			public int High;
		}

		internal struct PathPair
		{
			public IntPtr Origin;
			public NameBuffer StartName;
			public NameBuffer EndName;
			public int Span;
		}

		private struct StorageQuery
		{
			public StorageQueryType Primary;
			public StorageProperty Secondary;
			public IntPtr Cookie;
		}
	}
}
