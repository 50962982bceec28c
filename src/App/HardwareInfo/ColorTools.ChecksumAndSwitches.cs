/*
 * Declares parts of four nested ColorTools classes: a holder that loads an RSA key from XML and
 * checks signatures, a table-driven 32-bit checksum over bytes and strings, a map built by
 * splitting argument strings with regular expressions, and a source that reads a text document and
 * can write it back as bytes. Checksum keeps its lookup table, polynomial and built flag in static
 * fields. One of the Init methods must run before ComputeChecksum, and every later checksum uses
 * that one table. Most small helpers take object arguments and cast them to the type they need, so
 * a wrong type throws InvalidCastException. ConfigMap fills its Hashtable only in its constructor
 * and is read afterwards through GetValue.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace App.HardwareInfo
{
    internal sealed partial class ColorTools
    {
        internal sealed partial class AsymmetricKeyHolder
        {
            /// <summary>
            /// The key loaded by InitializeFromText.
            /// </summary>
            internal CustomRsa Key;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void InitializeFromText(string xml)
            {
                // Key is replaced before the XML is loaded, so if LoadXmlKey throws on bad XML,
                // Key holds the new, unloaded instance and not the previous key.
                Key = new CustomRsa();
                LoadXmlKey(Key, xml);
            }

            /// <summary>
            /// Answers false where verifying throws, as for a malformed signature or key.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool TryVerify(CustomRsa rsa, byte[] data, byte[] signature)
            {
                try
                {
                    // Because every exception ends as false, a caller cannot tell a signature that
                    // did not match from one that could not be checked.
                    return rsa.VerifyDataSignature(data, signature);
                }
                catch
                {
                    return false;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsDisabled()
            {
                return false;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetBaseStream(object reader)
            {
                return ((BinaryReader)reader).BaseStream;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object stream)
            {
                return ((Stream)stream).Length;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReadBytes(object reader, int count)
            {
                // BinaryReader.ReadBytes returns a shorter array near the end of the stream
                // instead of throwing, so the returned length may be less than count.
                return ((BinaryReader)reader).ReadBytes(count);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream)
            {
                ((Stream)stream).Close();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object SplitText(object text, object separators)
            {
                // No split options are passed, so adjacent separators yield empty strings in the
                // result.
                return ((string)text).Split((char[])separators);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object DecodeBase64(object text)
            {
                // Text that is not valid Base64 throws FormatException.
                return Convert.FromBase64String((string)text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void LoadXmlKey(object algorithm, object xml)
            {
                ((AsymmetricAlgorithm)algorithm).FromXmlString((string)xml);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ExportXmlKey(object algorithm, bool includePrivate)
            {
                // With includePrivate true the XML also carries the private parameters; with false
                // only the public part is exported.
                return ((AsymmetricAlgorithm)algorithm).ToXmlString(includePrivate);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetLength(object text)
            {
                return ((string)text).Length;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object TrimText(object text)
            {
                return ((string)text).Trim();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AreEqual(object left, object right)
            {
                // The string equality operator compares by value, so two nulls are equal and null
                // never equals an empty string.
                return (string)left == (string)right;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static byte ParseByte(object text)
            {
                // Convert.ToByte throws FormatException for non-numeric text and OverflowException
                // outside 0 to 255, so "255" parses and "256" throws.
                return Convert.ToByte((string)text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object EncodeBase64(object bytes)
            {
                return Convert.ToBase64String((byte[])bytes);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetString(int id)
            {
                return Resources2.Strings.GetString(id);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WriteText(object writer, object text)
            {
                ((TextWriter)writer).Write((string)text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void Release(object disposable)
            {
                ((IDisposable)disposable).Dispose();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object JoinThree(object first, object second, object third)
            {
                return string.Concat((string)first, (string)second, (string)third);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int ReadStream(object stream, object buffer, int offset, int count)
            {
                // A single Read is not guaranteed to fill count bytes; it returns how many it
                // read, and 0 at the end of the stream.
                return ((Stream)stream).Read((byte[])buffer, offset, count);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RegisterResources()
            {
                EmbeddedResources.ResourceBootstrap.EnsureRegistered();
            }
        }

        internal sealed partial class Checksum
        {
            /// <summary>
            /// Holds one precomputed entry for each of the 256 byte values; the static constructor
            /// allocates it and InitCrc fills it.
            /// </summary>
            private static uint[] crcTable;

            /// <summary>
            /// Holds the static constructor's default until InitCrc replaces it, so Polynomial
            /// reports that default before any Init call.
            /// </summary>
            private static uint crcPolynomial;

            /// <summary>
            /// Set by InitCrc and never reset; it stops the table from being rebuilt and lets
            /// ComputeChecksum refuse to run on an unfilled table.
            /// </summary>
            private static bool tableBuilt;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private Checksum()
            {
                // The private instance path runs warm-up before InitializeBase.
                WarmUpRuntime();
                InitializeBase(this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static Checksum()
            {
                // Runs once before Checksum is first used: it registers resources and warms up,
                // then allocates an all-zero table and sets the default polynomial.
                RegisterResources();
                WarmUpRuntime();
                crcTable = new uint[256];
                crcPolynomial = 3988292384u;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public static bool IsComplete()
            {
                // Reports the same flag that ComputeChecksum checks before it computes.
                return tableBuilt;
            }

            [CLSCompliant(false)]
            public static uint Polynomial
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return crcPolynomial;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [CLSCompliant(false)]
            public static void InitCrc(uint polynomial)
            {
                // Only the first call takes effect: once the table is built, a later call with a
                // different polynomial returns here and leaves both the table and Polynomial
                // unchanged.
                if (tableBuilt)
                {
                    return;
                }
                crcPolynomial = polynomial;
                for (uint index = 0u; index < 256u; index++)
                {
                    // Each entry shifts the byte value right through its eight bits and XORs in
                    // the polynomial whenever the bit shifted out is 1; for index 0 no bit is ever
                    // set, so crcTable[0] stays 0.
                    uint value = index;
                    for (uint bit = 8u; bit > 0u; bit--)
                    {
                        if ((value & 1u) == 0u)
                        {
                            value >>= 1;
                        }
                        else
                        {
                            value = value >> 1 ^ crcPolynomial;
                        }
                    }
                    crcTable[index] = value;
                }
                // Set only after all 256 entries are written, so a checksum never sees a
                // half-filled table through this flag.
                tableBuilt = true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void InitCrcFromInt(int value)
            {
                // GetBytes followed by ToUInt32 at offset 0 reinterprets the same four bytes, so a
                // negative value becomes a large unsigned one: -1 gives 4294967295.
                byte[] bytes = (byte[])IntToBytes(value);
                uint number = ReadUInt32(bytes, 0);
                InitCrcWith(number);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void InitCrcFromLong(long value)
            {
                // Keeps only the low 32 bits, so 0x100000005 and 5 set the same polynomial.
                uint lowPart = (uint)(value & 0xFFFFFFFFu);
                InitCrcWith(lowPart);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void InitDefaultCrc()
            {
                // Passes the same value that the static constructor assigns as the default, and
                // like every Init path it has no effect once the table is built.
                InitCrcWith(3988292384u);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] ComputeChecksum(byte[] data)
            {
                // Refuses until one of the Init methods has filled the table.
                if (!tableBuilt)
                {
                    throw new InvalidOperationException(Resources2.Strings.GetString(2476));
                }
                // A null array throws NullReferenceException here, before any work is done.
                uint length = (uint)data.Length;
                // The register starts with all bits set and is XORed with all ones at the end; for
                // empty data the loop never runs, so the result is 0 and four zero bytes are
                // returned.
                uint crc = uint.MaxValue;
                for (uint index = 0u; index < length; index++)
                {
                    // & binds tighter than ^, so the index is the data byte XORed with the
                    // register's low byte, which always lies within 0 to 255; the register then
                    // shifts right one byte and takes in that table entry.
                    crc = crc >> 8 ^ crcTable[data[index] ^ crc & 255u];
                }
                uint result = crc ^ uint.MaxValue;
                // BitConverter writes the four bytes in the machine's byte order, so the array's
                // layout follows BitConverter.IsLittleEndian.
                return (byte[])UIntToBytes(result);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] ComputeAsciiChecksum(string text)
            {
                // Takes the same ASCII path as ToHexString, so both work on identical checksum
                // bytes for the same text.
                return (byte[])ChecksumWithEncoding(text, GetAsciiEncoding());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ToHexString(string text)
            {
                string result = "";
                // Encoding.ASCII turns each character outside ASCII into '?', so strings that
                // differ only in such characters get the same checksum.
                byte[] bytes = GetChecksumBytes(text, Encoding.ASCII);
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Appends the checksum bytes in array order, each formatted with a format
                    // string taken from resources; the result's length depends on that format.
                    result = (string)ConcatStrings(result, bytes[i].ToString(Resources2.Strings.GetString(996)));
                }
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] GetChecksumBytes(string text, Encoding encoding)
            {
                byte[] bytes = (byte[])GetEncodedBytes(encoding, text);
                return (byte[])ChecksumBytes(bytes);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WarmUpRuntime()
            {
                Startup.InitializerHost.Warmup();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RegisterResources()
            {
                EmbeddedResources.ResourceBootstrap.EnsureRegistered();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object IntToBytes(int value)
            {
                return BitConverter.GetBytes(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static uint ReadUInt32(object bytes, int offset)
            {
                return BitConverter.ToUInt32((byte[])bytes, offset);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InitCrcWith(uint value)
            {
                InitCrc(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object UIntToBytes(uint value)
            {
                return BitConverter.GetBytes(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetAsciiEncoding()
            {
                return Encoding.ASCII;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ChecksumWithEncoding(object text, object encoding)
            {
                return GetChecksumBytes((string)text, (Encoding)encoding);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object first, object second)
            {
                return string.Concat((string)first, (string)second);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEncodedBytes(object encoding, object text)
            {
                return ((Encoding)encoding).GetBytes((string)text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ChecksumBytes(object bytes)
            {
                return ComputeChecksum((byte[])bytes);
            }
        }

        [DefaultMember("Item")]
        internal sealed partial class ConfigMap
        {
            /// <summary>
            /// Filled only by the constructor, with names taken from args as keys; string keys
            /// compare case-sensitively under the Hashtable's default comparison.
            /// </summary>
            private Hashtable entries;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ConfigMap(string[] args)
            {
                WarmUpRuntime();
                InitializeBase(this);
                entries = new Hashtable();
                // Both patterns come from resources; the splitter's piece count decides how each
                // argument is read, and the remover is applied to each value taken from an
                // argument before it is stored.
                Regex splitter = new Regex((string)GetString(2646), RegexOptions.Compiled);
                Regex remover = new Regex((string)GetString(2678), RegexOptions.Compiled);
                // Holds a name that is still waiting for its value, carried from one argument to
                // the next; null means no name is pending.
                string key = null;
                string[] lines = args;
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    string[] parts = (string[])SplitWith(splitter, line, 3);
                    // One piece is a value for the pending name, two pieces name a key whose value
                    // may be the next argument, and three pieces give name and value together; any
                    // other count leaves the argument unused and the pending name unchanged.
                    switch (parts.Length)
                    {
                        case 1:
                            // A value with no pending name is dropped; for example, a two-piece
                            // argument naming x followed by a one-piece argument stores that
                            // second argument, after the remover, under x.
                            if (key != null)
                            {
                                // The first value for a name wins: a later value for a name
                                // already present is dropped, though the pending name is still
                                // cleared; this guard also keeps Hashtable.Add from throwing on a
                                // duplicate key.
                                if (!entries.Contains(key))
                                {
                                    parts[0] = (string)ReplaceWith(remover, parts[0], GetString(2716));
                                    AddEntry(entries, key, parts[0]);
                                }
                                key = null;
                            }
                            break;
                        case 2:
                            // A pending name that gets no value before the next name arrives is
                            // stored with the default value from resources, so names given without
                            // a value still appear in the map.
                            if (key != null && !HasKey(entries, key))
                            {
                                AddEntry(entries, key, GetString(2724));
                            }
                            key = parts[1];
                            break;
                        case 3:
                            if (key != null && !entries.Contains(key))
                            {
                                AddEntry(entries, key, GetString(2724));
                            }
                            key = parts[1];
                            // The same first-value-wins rule applies to a name and value given in
                            // one argument.
                            if (!HasKey(entries, key))
                            {
                                parts[2] = (string)ReplaceWith(remover, parts[2], GetString(2716));
                                AddEntry(entries, key, parts[2]);
                            }
                            key = null;
                            break;
                    }
                }
                // A name in the last argument has no following value, so it also gets the default
                // value.
                if (key != null && !HasKey(entries, key))
                {
                    AddEntry(entries, key, GetString(2724));
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public string GetValue(string key)
            {
                // The Hashtable indexer returns null for a missing key, so an unknown name gives
                // null instead of throwing.
                return (string)ReadEntry(entries, key);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static ConfigMap()
            {
                RegisterResources();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WarmUpRuntime()
            {
                Startup.InitializerHost.Warmup();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetString(int id)
            {
                return Resources2.Strings.GetString(id);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object SplitWith(object regex, object input, int count)
            {
                return ((Regex)regex).Split((string)input, count);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReplaceWith(object regex, object input, object replacement)
            {
                return ((Regex)regex).Replace((string)input, (string)replacement);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AddEntry(object table, object key, object value)
            {
                ((Hashtable)table).Add(key, value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool HasKey(object table, object key)
            {
                return ((Hashtable)table).Contains(key);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReadEntry(object table, object key)
            {
                return ((Hashtable)table)[key];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RegisterResources()
            {
                EmbeddedResources.ResourceBootstrap.EnsureRegistered();
            }
        }

        internal sealed partial class ByteSource
        {
            /// <summary>
            /// Replaced with a new ConfigReader in each constructor before any input is read.
            /// </summary>
            private ConfigReader configReader;

            /// <summary>
            /// Created empty in each constructor before ReadAllEntries runs, so it is never null
            /// while entries are read.
            /// </summary>
            private ArrayList leadingComments;

            /// <summary>
            /// Chains to the ParseState overload first. WarmUpRuntime runs only after that
            /// constructor has finished.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ByteSource(TextReader reader)
                : this(reader, default(ParseState))
            {
                WarmUpRuntime();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ByteSource(TextReader reader, ParseState style)
            {
                // Warm-up, the fields and InitializeBase come before ReadAllEntries, so reading
                // starts on a fully set-up instance.
                Startup.InitializerHost.Warmup();
                configReader = new ConfigReader();
                leadingComments = new ArrayList();
                InitializeBase(this);
                // CreateReader turns the reader and style into what ReadAllEntries consumes; the
                // one-argument constructor passes default(ParseState) here.
                ReadAllEntries(CreateReader(reader, style));
            }

            /// <summary>
            /// The document as WriteTo writes it, in UTF-8.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] GetBytes()
            {
                StringWriter writer = new StringWriter();
                WriteTo(writer);
                // Encoding.UTF8.GetBytes adds no byte-order mark, and each call writes the whole
                // document again into a new StringWriter.
                return Encoding.UTF8.GetBytes(writer.ToString());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ByteSource(ConfigReader2 reader)
            {
                Startup.InitializerHost.Warmup();
                configReader = new ConfigReader();
                leadingComments = new ArrayList();
                InitializeBase(this);
                // Reads from the ConfigReader2 it is given directly, without CreateReader or a
                // ParseState.
                ReadAllEntries(reader);
            }
        }
    }
}
