/*
 * Builds line-based text output and keeps an insertion-ordered dictionary. OutputWriter tracks a
 * WriterState. A section header sets it to Section, and a comment or blank line moves Start to
 * Comment. Key/value writes are refused until a section header has been written. Every line passes
 * through WriteLineText and WriteRaw to the shared text writer. OrderedMap stores each pair twice:
 * in a Hashtable for lookup by key, and in an ArrayList of DictionaryEntry for position and
 * enumeration order; each method that changes it updates both stores.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace App.HardwareInfo
{
	internal sealed partial class ColorTools
	{
		internal partial class OutputWriter : IDisposable
		{
			/// <summary>
			/// Writes the name between two resource strings as one line. Setting state to Section
			/// is what later lets WriteKeyValue pass EnsureWritable.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteSectionStart(string name)
			{
				ThrowIfClosed();
				state = WriterState.Section;
				WriteLineText((string)ConcatThree(GetResourceString(0xcdc), name, GetResourceString(0xce2)));
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteSectionStart(string name, string comment)
			{
				ThrowIfClosed();
				state = WriterState.Section;
				// Same header as the one-argument overload, with the comment appended as a
				// trailing suffix; it also opens a section.
				WriteLineText((string)ConcatFour(GetResourceString(0xcdc), name, GetResourceString(0xce2), FormatComment(comment)));
			}
			/// <summary>
			/// Builds one line from the key, the separator with the same resource string on each
			/// side, and the value after QuoteValue. Only the value is quoted and stripped; the key
			/// is written as given. string.Concat writes a null key as empty.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteKeyValue(string key, string value)
			{
				EnsureWritable();
				object[] parts = new object[5];
				parts[0] = key;
				parts[1] = Resources2.Strings.GetString(0x140);
				parts[2] = keyValueSeparator;
				parts[3] = GetResourceString(0x140);
				parts[4] = QuoteValue(value);
				WriteLineText(string.Concat(parts));
			}
			/// <summary>
			/// Produces the same line as the two-argument overload, followed by FormatComment's
			/// suffix. A null comment adds nothing, so the result then matches the shorter overload
			/// exactly.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteKeyValue(string key, string value, string comment)
			{
				EnsureWritable();
				object[] parts = new object[6];
				parts[0] = key;
				parts[1] = GetResourceString(0x140);
				parts[2] = keyValueSeparator;
				parts[3] = GetResourceString(0x140);
				parts[4] = QuoteValue(value);
				parts[5] = FormatComment(comment);
				WriteLineText((string)ConcatArray(parts));
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteEmptyLine()
			{
				// Allowed in any state but Closed. Moving Start to Comment still leaves key/value
				// writes refused, while a Section state is kept so entries may follow the blank
				// line.
				ThrowIfClosed();
				if (state == WriterState.Start)
				{
					state = WriterState.Comment;
				}
				WriteLineText(string.Empty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteComment(string comment)
			{
				ThrowIfClosed();
				if (state == WriterState.Start)
				{
					state = WriterState.Comment;
				}
				if (comment != null)
				{
					WriteLineText((string)ConcatObjects(commentDelimiter, GetResourceString(0x140), comment));
					return;
				}
				WriteLineText(string.Empty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Dispose()
			{
				Dispose(true);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual void Dispose(bool disposing)
			{
				// The disposed flag makes repeated Dispose calls do nothing. The text writer is
				// closed before its base stream, where it has one.
				if (!disposed)
				{
					writer.Close();
					if (baseStream != null) CloseStream(baseStream);
					disposed = true;
					// Finalizer suppression happens only when disposing is true, which is what the
					// public Dispose passes.
					if (disposing)
					{
						SuppressFinalizer(this);
					}
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private string QuoteValue(string value)
			{
				// When quoteValues is set, the value is wrapped in double quotes before stripping;
				// otherwise it is only stripped.
				if (quoteValues)
				{
					return StripCharacters("\"" + value + "\"");
				}
				return StripCharacters(value);
			}
			/// <summary>
			/// Guard for key/value writes. Start and Comment mean no section header has been
			/// written yet, and they throw with one message. Closed throws with the message
			/// ThrowIfClosed uses. Section passes through.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void EnsureWritable()
			{
				ThrowIfClosed();
				switch (state)
				{
				case WriterState.Start:
				case WriterState.Comment:
					throw new InvalidOperationException(Resources2.Strings.GetString(0xce8));
				case WriterState.Closed:
					throw new InvalidOperationException((string)GetResourceString(0xd26));
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ThrowIfClosed()
			{
				if (state == WriterState.Closed)
				{
					throw new InvalidOperationException((string)GetResourceString(0xd26));
				}
			}
			/// <summary>
			/// Returns a suffix of separator, commentDelimiter, separator and text, to append after
			/// a header or key/value line. Null gives an empty suffix, so callers need no null
			/// check.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private string FormatComment(string comment)
			{
				if (comment == null)
				{
					return string.Empty;
				}
				object[] parts = new object[4];
				parts[0] = GetResourceString(0x140);
				parts[1] = commentDelimiter;
				parts[2] = GetResourceString(0x140);
				parts[3] = comment;
				return (string)ConcatArray(parts);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void WriteRaw(string text)
			{
				// The cached indent is put in front of every line written.
				WriteToWriter(writer, cachedIndent.ToString() + text);
			}
			/// <summary>
			/// Appends lineEnding here, and WriteRaw then adds the indent in front. So each written
			/// line is indent + text + lineEnding.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void WriteLineText(string text)
			{
				WriteRaw((string)ConcatTwo(text, lineEnding));
			}
			/// <summary>
			/// Removes every occurrence of a single resource string using String.Replace. Nothing
			/// else is trimmed or escaped.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private string StripCharacters(string text)
			{
				return (string)ReplaceText(text, GetResourceString(0xd52), string.Empty);
			}
			/// <summary>
			/// Runs before the first use of the class, so resource strings are registered before
			/// any GetResourceString call here.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static OutputWriter()
			{
				EmbeddedResources.ResourceBootstrap.EnsureRegistered();
			}

			/// <summary>
			/// These are thin wrappers. Each casts its object arguments to the library type and
			/// forwards one call, so an argument of another type throws InvalidCastException. The
			/// StringBuilder ones return the builder itself.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetBuilderLength(object builder)
			{
				return ((StringBuilder)builder).Length;
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object RemoveFromBuilder(object builder, int startIndex, int length)
			{
				return ((StringBuilder)builder).Remove(startIndex, length);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object AppendToBuilder(object builder, char value)
			{
				return ((StringBuilder)builder).Append(value);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetResourceString(int id)
			{
				return Resources2.Strings.GetString(id);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetBaseStream(object streamWriter)
			{
				return ((StreamWriter)streamWriter).BaseStream;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseWriter(object textWriter)
			{
				((TextWriter)textWriter).Close();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FlushWriter(object textWriter)
			{
				((TextWriter)textWriter).Flush();
			}
			/// <summary>
			/// The typed concat helpers cast every argument to string. ConcatObjects accepts any
			/// objects and uses their string form. In all of them string.Concat turns null into
			/// empty.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatThree(object first, object second, object third)
			{
				return string.Concat((string)first, (string)second, (string)third);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatFour(object first, object second, object third, object fourth)
			{
				return string.Concat((string)first, (string)second, (string)third, (string)fourth);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatArray(object values)
			{
				return string.Concat((object[])values);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatObjects(object first, object second, object third)
			{
				return string.Concat(first, second, third);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseStream(object stream)
			{
				((Stream)stream).Close();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SuppressFinalizer(object instance)
			{
				GC.SuppressFinalize(instance);
			}
			/// <summary>
			/// Lets static code reach the protected virtual Dispose(bool), so an override in a
			/// derived writer still runs.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeInstance(object instance, bool disposing)
			{
				((OutputWriter)instance).Dispose(disposing);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteToWriter(object textWriter, object text)
			{
				((TextWriter)textWriter).Write((string)text);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatTwo(object first, object second)
			{
				return string.Concat((string)first, (string)second);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReplaceText(object text, object oldValue, object newValue)
			{
				return ((string)text).Replace((string)oldValue, (string)newValue);
			}
		}
		internal sealed partial class OrderedMap : IDictionary, ICollection, IEnumerable
		{
			/// <summary>
			/// Lookup table holding the same key/value pairs as entryList, so Contains and the
			/// indexer getter answer without scanning the list.
			/// </summary>
			private Hashtable keyIndex;
			/// <summary>
			/// Holds DictionaryEntry items in insertion order, or at the positions Insert chose.
			/// Count, positional access and enumeration all read from here.
			/// </summary>
			private ArrayList entryList;

			public int Count
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return entryList.Count;
				}
			}
			public bool IsFixedSize
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return false;
				}
			}
			public bool IsReadOnly
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return false;
				}
			}
			public bool IsSynchronized
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return false;
				}
			}
			/// <summary>
			/// The index is checked only by ArrayList, which throws ArgumentOutOfRangeException
			/// outside 0..Count-1.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public object GetValueAt(int index)
			{
				return ((DictionaryEntry)GetEntryAt(entryList, index)).Value;
			}
			/// <summary>
			/// Replaces the value at a position and keeps its key and place. For [(a,1),(b,2)],
			/// SetValueAt(1, 5) gives [(a,1),(b,5)], and this[b] then returns 5.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetValueAt(int index, object value)
			{
				if (index < 0 || index >= Count)
				{
					throw new ArgumentOutOfRangeException((string)GetResourceString(0xd58));
				}
				object key = ((DictionaryEntry)GetEntryAt(entryList, index)).Key;
				SetListItem(entryList, index, new DictionaryEntry(key, value));
				keyIndex[key] = value;
			}
			public object this[object key]
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Hashtable returns null for a missing key, so null means either absent or a
					// stored null. Use Contains to tell them apart.
					return GetHashValue(keyIndex, key);
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					// An existing key is updated in place at the position IndexOfKey finds, so its
					// order is kept. A new key is appended through Add.
					if (HashContains(keyIndex, key))
					{
						SetHashValue(keyIndex, key, value);
						SetListItem(entryList, IndexOfKey(key), new DictionaryEntry(key, value));
						return;
					}
					Add(key, value);
				}
			}
			public ICollection Keys
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Returns a new list, a snapshot in entry order. Later changes to the map do
					// not show in it.
					ArrayList keys = new ArrayList();
					for (int i = 0; i < GetListCount(entryList); i++)
					{
						AddToList(keys, ((DictionaryEntry)GetEntryAt(entryList, i)).Key);
					}
					return keys;
				}
			}
			public ICollection Values
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Also a snapshot in entry order, built the same way as Keys.
					ArrayList values = new ArrayList();
					for (int i = 0; i < GetListCount(entryList); i++)
					{
						AddToList(values, ((DictionaryEntry)GetEntryAt(entryList, i)).Value);
					}
					return values;
				}
			}
			public object SyncRoot
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this;
				}
			}
			/// <summary>
			/// The Hashtable Add runs first and throws on a duplicate or null key before the list
			/// is touched, so both stores stay equal.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Add(object key, object value)
			{
				keyIndex.Add(key, value);
				AddToList(entryList, new DictionaryEntry(key, value));
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Clear()
			{
				ClearHash(keyIndex);
				entryList.Clear();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool Contains(object key)
			{
				return HashContains(keyIndex, key);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void CopyTo(Array array, int index)
			{
				// Copies from the Hashtable, so entries arrive in hash order, not insertion order.
				CopyHashTo(keyIndex, array, index);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void CopyTo(DictionaryEntry[] array, int index)
			{
				CopyHashTo(keyIndex, array, index);
			}
			/// <summary>
			/// An index equal to Count appends. For [(a,1),(b,2)], Insert(1, c, 3) gives
			/// [(a,1),(c,3),(b,2)]. The key goes into the Hashtable first, so a duplicate throws
			/// before the list changes.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Insert(int index, object key, object value)
			{
				if (index > Count)
				{
					throw new ArgumentOutOfRangeException((string)GetResourceString(0xd58));
				}
				keyIndex.Add(key, value);
				InsertIntoList(entryList, index, new DictionaryEntry(key, value));
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Remove(object key)
			{
				// Removes the pair from the Hashtable, then locates its position with IndexOfKey's
				// linear scan and removes that list item.
				RemoveFromHash(keyIndex, key);
				RemoveFromList(entryList, IndexOfKey(key));
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public OrderedMap()
			{
				keyIndex = new Hashtable();
				entryList = new ArrayList();
			}
			/// <summary>
			/// Enumerates the entries in insertion order, from entryList.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public IDictionaryEnumerator GetEnumerator()
			{
				return new EntryEnumerator(entryList.GetEnumerator());
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
			/// <summary>
			/// Scans the list linearly, comparing with the stored key's Equals, and returns -1 when
			/// nothing matches. The indexer setter and Remove pay this cost, which grows with
			/// Count.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private int IndexOfKey(object key)
			{
				for (int i = 0; i < GetListCount(entryList); i++)
				{
					if (((DictionaryEntry)GetEntryAt(entryList, i)).Key.Equals(key))
					{
						return i;
					}
				}
				return -1;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static object GetEntryAt(object list, int index)
			{
				return ((ArrayList)list)[index];
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void SetListItem(object list, int index, object value)
			{
				((ArrayList)list)[index] = value;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static object GetHashValue(object table, object key)
			{
				return ((Hashtable)table)[key];
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static bool HashContains(object table, object key)
			{
				return ((Hashtable)table).Contains(key);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void SetHashValue(object table, object key, object value)
			{
				((Hashtable)table)[key] = value;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static int GetListCount(object list)
			{
				return ((ArrayList)list).Count;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static int AddToList(object list, object value)
			{
				return ((ArrayList)list).Add(value);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void ClearHash(object table)
			{
				((Hashtable)table).Clear();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void CopyHashTo(object table, object array, int index)
			{
				((Hashtable)table).CopyTo((Array)array, index);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void InsertIntoList(object list, int index, object value)
			{
				((ArrayList)list).Insert(index, value);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void RemoveFromHash(object table, object key)
			{
				((Hashtable)table).Remove(key);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void RemoveFromList(object list, int index)
			{
				((ArrayList)list).RemoveAt(index);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static object GetResourceString(int id)
			{
				return Resources2.Strings.GetString(id);
			}

			/// <summary>
			/// Adapts the ArrayList enumerator to IDictionaryEnumerator. Key, Value and Current
			/// each unbox the current DictionaryEntry. Reading them before MoveNext or after the
			/// end throws from the inner enumerator, and so does changing the map mid-enumeration.
			/// </summary>
			private sealed class EntryEnumerator : IDictionaryEnumerator
			{
				private IEnumerator entries;

				public EntryEnumerator(IEnumerator entries)
				{
					this.entries = entries;
				}

				public DictionaryEntry Entry { get { return (DictionaryEntry)entries.Current; } }
				public object Key { get { return Entry.Key; } }
				public object Value { get { return Entry.Value; } }
				public object Current { get { return Entry; } }
				public bool MoveNext() { return entries.MoveNext(); }
				public void Reset() { entries.Reset(); }
			}
		}
	}
}
