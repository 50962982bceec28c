/*
 * Supplies the helpers behind a per-machine code check and an RSA implementation used to check
 * signatures. ColorCodec wraps single framework calls (string, list, WMI, encoding and drawing
 * operations) in methods that take and return object. CollectHardwareIds computes this machine's
 * code once and splits it into four-character groups held in shared static state. CustomRsa loads
 * a key from XML or RSAParameters into BigNumber fields and runs raw modular exponentiation on
 * fixed 128-byte blocks. VerifyHashSignature uses the public-key operation to unwrap a PKCS #1
 * v1.5 block holding an MD5 DigestInfo, and BigNumber converts between big-endian unsigned bytes
 * and BigInteger so those blocks round-trip.
 */
namespace App.HardwareInfo
{
	internal sealed partial class ColorTools
	{
		internal partial class ColorCodec
		{
			/// <summary>
			/// Each wrapper here casts its object arguments to the concrete type inside, so a wrong
			/// argument type fails with InvalidCastException at the cast rather than at the call
			/// site. The four bool flags are passed through unchanged to the ColorTools builder.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ForwardToBuildThirdSegment(bool first, bool second, bool third, bool fourth)
			{
				return ColorTools.BuildThirdSegment(first, second, third, fourth);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ForwardToBuildFifthSegment(bool first, bool second, bool third, bool fourth)
			{
				return ColorTools.BuildFifthSegment(first, second, third, fourth);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ForwardToBuildMachineKey(bool first, bool second, bool third, bool fourth)
			{
				return ColorTools.BuildMachineKey(first, second, third, fourth);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ForwardToBuildAlternateMachineKey(bool first, bool second, bool third, bool fourth)
			{
				return ColorTools.BuildAlternateMachineKey(first, second, third, fourth);
			}
			/// <summary>
			/// string.Concat treats a null part as empty, so only an argument that is not a string
			/// fails.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ConcatStrings(object first, object second, object third)
			{
				return string.Concat((string)first, (string)second, (string)third);
			}
			/// <summary>
			/// Parses decimal text. Convert.ToByte returns 0 for null, and throws FormatException
			/// or OverflowException for non-numeric text or values outside 0 to 255, such as "256".
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static byte ParseByte(object text)
			{
				return System.Convert.ToByte((string)text);
			}
			/// <summary>
			/// The three-component FromArgb sets alpha to 255, and any component outside 0 to 255
			/// throws ArgumentException.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static System.Drawing.Color ColorFromArgb(int red, int green, int blue)
			{
				return System.Drawing.Color.FromArgb(red, green, blue);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void DrawIconOnGraphics(object graphics, object icon, int x, int y)
			{
				((System.Drawing.Graphics)graphics).DrawIcon((System.Drawing.Icon)icon, x, y);
			}
			/// <summary>
			/// ToUpper uses the current culture, so the same input can upper-case differently under
			/// different culture settings. CollectHardwareIds passes its code through here.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ToUpperString(object text)
			{
				return ((string)text).ToUpper();
			}
			/// <summary>
			/// Every occurrence of oldValue is replaced, and an empty newValue removes them. A null
			/// oldValue throws ArgumentNullException and an empty one throws ArgumentException.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ReplaceString(object text, object oldValue, object newValue)
			{
				return ((string)text).Replace((string)oldValue, (string)newValue);
			}
			/// <summary>
			/// Repeated calls do nothing after the first, because CollectHardwareIds returns early
			/// once HasRun is set.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void TriggerSetup()
			{
				CollectHardwareIds();
			}
			/// <summary>
			/// Here and in EqualStrings, the string operators compare by value (ordinal), and two
			/// nulls count as equal, so no null check is needed.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool NotEqualStrings(object left, object right)
			{
				return (string)left != (string)right;
			}
			/// <summary>
			/// ArrayList.Contains compares with Equals, so a string item matches an equal string
			/// even when it is a different instance.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool ListContains(object list, object item)
			{
				return ((System.Collections.ArrayList)list).Contains(item);
			}
			/// <summary>
			/// Encoding.Unicode is UTF-16 little-endian, so EncodingGetBytes with it yields two
			/// bytes per character in the Basic Multilingual Plane. For example, "AB" gives 41 00
			/// 42 00.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetUnicodeEncoding()
			{
				return System.Text.Encoding.Unicode;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetBiosVersion()
			{
				return ColorTools.ReadBiosVersion();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object EncodingGetBytes(object encoding, object text)
			{
				return ((System.Text.Encoding)encoding).GetBytes((string)text);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ComputeMd5(object data)
			{
				return Resources2.Strings.ComputeMd5((byte[])data);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetDiskDriveIdOrFallback()
			{
				return ColorTools.ReadDiskDriveIdOrFallback();
			}
			/// <summary>
			/// Returns the index the item was stored at, which is the count before the add.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ListAdd(object list, object item)
			{
				return ((System.Collections.ArrayList)list).Add(item);
			}
			/// <summary>
			/// Current is valid only after MoveNext has returned true. The enumerator from here is
			/// therefore stepped with MoveNextManagement, read with GetCurrentManagementObject, and
			/// released through DisposeObject.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetManagementEnumerator(object collection)
			{
				return ((System.Management.ManagementObjectCollection)collection).GetEnumerator();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetCurrentManagementObject(object enumerator)
			{
				return ((System.Management.ManagementObjectCollection.ManagementObjectEnumerator)enumerator).Current;
			}
			/// <summary>
			/// The indexer throws ManagementException when the object has no property of that name,
			/// and a property that does exist can still hold null.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetManagementProperty(object managementObject, object propertyName)
			{
				return ((System.Management.ManagementBaseObject)managementObject)[(string)propertyName];
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetStringLength(object text)
			{
				return ((string)text).Length;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool MoveNextManagement(object enumerator)
			{
				return ((System.Management.ManagementObjectCollection.ManagementObjectEnumerator)enumerator).MoveNext();
			}
			/// <summary>
			/// Any argument that does not implement IDisposable throws InvalidCastException before
			/// Dispose runs.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void DisposeObject(object disposable)
			{
				((System.IDisposable)disposable).Dispose();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetBaseboardSerial()
			{
				return ColorTools.ReadBaseboardSerial();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool EqualStrings(object left, object right)
			{
				return (string)left == (string)right;
			}
			/// <summary>
			/// Trim removes leading and trailing white space only; white space inside the text
			/// stays.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object TrimString(object text)
			{
				return ((string)text).Trim();
			}
			/// <summary>
			/// Convert.ToChar(int) throws OverflowException for values outside 0 to 65535.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static char IntToChar(int value)
			{
				return System.Convert.ToChar(value);
			}
			/// <summary>
			/// Get runs the searcher's query and returns the collection that
			/// GetManagementEnumerator walks.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetManagementObjects(object searcher)
			{
				return ((System.Management.ManagementObjectSearcher)searcher).Get();
			}
			/// <summary>
			/// Indexes UTF-16 code units, and an index outside 0 to Length - 1 throws
			/// IndexOutOfRangeException.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static char GetCharAt(object text, int index)
			{
				return ((string)text)[index];
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void RegisterResources()
			{
				EmbeddedResources.ResourceBootstrap.EnsureRegistered();
			}
			/// <summary>
			/// The CustomRsa constructor also calls this same Warmup directly.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void WarmUpRuntime()
			{
				Startup.InitializerHost.Warmup();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetResourceString(int id)
			{
				return Resources2.Strings.GetString(id);
			}
			/// <summary>
			/// Encoding.ASCII replaces each non-ASCII character with '?', so texts that differ only
			/// in such characters give the same bytes before hashing.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ComputeAsciiMd5(object text)
			{
				return Resources2.Strings.ComputeMd5(System.Text.Encoding.ASCII.GetBytes((string)text));
			}
			/// <summary>
			/// GetProperties, GetPropertyByName and GetPropertyValue together read one property's
			/// value in three steps. The by-name indexer throws ManagementException for an unknown
			/// name.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetProperties(object managementObject)
			{
				return ((System.Management.ManagementBaseObject)managementObject).Properties;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetPropertyByName(object properties, object name)
			{
				return ((System.Management.PropertyDataCollection)properties)[(string)name];
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetPropertyValue(object property)
			{
				return ((System.Management.PropertyData)property).Value;
			}
			/// <summary>
			/// GetInstances returns the class's instances as a ManagementObjectCollection, which is
			/// walked with the same enumerator wrappers as a searcher result.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetInstancesOf(object managementClass)
			{
				return ((System.Management.ManagementClass)managementClass).GetInstances();
			}
			/// <summary>
			/// Adding to the list while this enumerator is in use makes its next MoveNext throw
			/// InvalidOperationException.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetListEnumerator(object list)
			{
				return ((System.Collections.ArrayList)list).GetEnumerator();
			}
			/// <summary>
			/// Runs once: the expected groups are taken from this machine's own legacy code,
			/// normalised as ValidateCode normalises the code it checks.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void CollectHardwareIds()
			{
				// HasRun is set before the code is computed. If that computation throws, later
				// calls return here without retrying, and the fields keep whatever they held
				// before.
				if (HasRun)
				{
					return;
				}
				HasRun = true;
				// The ComputeLegacyCode result is upper-cased with the current culture, every
				// occurrence of resource string 990 is removed, and the ends are trimmed, all
				// before any group is cut.
				string code = ((string)ReplaceString(ToUpperString(ComputeLegacyCode(true, true, true, true)), GetResourceString(990), "")).Trim();
				// The four SubstringRange calls step their second argument by 4 (0, 4, 8, 12) with
				// 4 as the third. Consecutive groups of the normalised code go to ExpectedPrefix,
				// AllowedCodes, ExpectedChecksum and Addresses, in that order.
				ExpectedPrefix = (string)AppSettings.SubstringRange(code, 0, 4);
				// AllowedCodes and Addresses are created fresh here and each starts with a single
				// group.
				AllowedCodes = new System.Collections.ArrayList();
				ListAdd(AllowedCodes, AppSettings.SubstringRange(code, 4, 4));
				ExpectedChecksum = (string)AppSettings.SubstringRange(code, 8, 4);
				Addresses = new System.Collections.ArrayList();
				ListAdd(Addresses, AppSettings.SubstringRange(code, 12, 4));
			}
		}

		internal partial class CustomRsa : System.Security.Cryptography.RSA
		{
			/// <summary>
			/// Shared by all instances and filled once by the static constructor.
			/// VerifyHashSignature compares part of every recovered signature block against it.
			/// </summary>
			private static byte[] expectedHeader;

			/// <summary>
			/// Set to 128 by the constructor and never changed, since the KeySize setter throws.
			/// Every block passed to EncryptBlock or DecryptBlock must be exactly this many bytes.
			/// </summary>
			private int keySizeBytes = 0;

			private ColorTools.BigNumber modulus;

			private ColorTools.BigNumber exponent;

			/// <summary>
			/// Private-key parts stay null when a key carries only public values. DecryptBlock
			/// checks only privateExponent, and prime1 through coefficient are stored and exported
			/// but not used in any computation here.
			/// </summary>
			private ColorTools.BigNumber prime1;

			private ColorTools.BigNumber prime2;

			private ColorTools.BigNumber exponent1;

			private ColorTools.BigNumber exponent2;

			private ColorTools.BigNumber coefficient;

			private ColorTools.BigNumber privateExponent;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public CustomRsa()
			{
				// No key is loaded here, so modulus stays null until FromXmlString or
				// ImportParameters runs.
				Startup.InitializerHost.Warmup();
				this.keySizeBytes = 128;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override void FromXmlString(string xmlString)
			{
				System.IO.StringReader stringReader = new System.IO.StringReader(xmlString);
				System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stringReader);
				// A null resolver stops the reader from fetching external entities or DTDs named
				// in the XML.
				reader.XmlResolver = null;
				// All parts are cleared first, so a part missing from this XML ends up null
				// instead of being left over from a previously loaded key.
				this.modulus = this.exponent = this.prime1 = this.prime2 = this.exponent1 = this.exponent2 = this.coefficient = this.privateExponent = null;
				while (true)
				{
					// MoveToContent skips white space, comments and processing instructions and
					// returns the node type it stops on. None means the end of the input, which
					// ends the loop.
					switch (MoveToContent(reader))
					{
					case System.Xml.XmlNodeType.Element:
						string localName = (string)GetLocalName(reader);
						// On a match, TryReadValue consumes the whole element, so the
						// short-circuit stops at the first matching name. A repeated element
						// overwrites the earlier value.
						if (TryReadValue(reader, localName, (string)GetString(1790), ref this.modulus)
							|| TryReadValue(reader, localName, (string)GetString(1808), ref this.exponent)
							|| TryReadValue(reader, localName, (string)GetString(1828), ref this.prime1)
							|| TryReadValue(reader, localName, (string)GetString(1834), ref this.prime2)
							|| TryReadValue(reader, localName, (string)GetString(1840), ref this.exponent1)
							|| TryReadValue(reader, localName, (string)GetString(1848), ref this.exponent2)
							|| TryReadValue(reader, localName, (string)GetString(1856), ref this.coefficient)
							|| TryReadValue(reader, localName, (string)GetString(1876), ref this.privateExponent))
						{
							break;
						}
						// Reached only for an element whose name matches none of the eight parts.
						// Its end tag later reaches the EndElement case.
						SkipElement(reader);
						break;
					case System.Xml.XmlNodeType.None:
						return;
					case System.Xml.XmlNodeType.EndElement:
						reader.ReadEndElement();
						break;
					// Any other content node, such as text directly inside the root or a CDATA
					// section, rejects the whole XML with ArgumentException.
					default:
						throw new System.ArgumentException();
					}
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override void ImportParameters(System.Security.Cryptography.RSAParameters parameters)
			{
				// BigNumber(byte[]) reads data.Length, so a null Modulus or Exponent throws
				// NullReferenceException. The other parts are optional and stay null when absent.
				this.modulus = new ColorTools.BigNumber(parameters.Modulus);
				this.exponent = new ColorTools.BigNumber(parameters.Exponent);
				this.prime1 = (!object.ReferenceEquals(parameters.P, null) ? new ColorTools.BigNumber(parameters.P) : null);
				this.prime2 = (!object.ReferenceEquals(parameters.Q, null) ? new ColorTools.BigNumber(parameters.Q) : null);
				this.exponent1 = (!IsSameReference(parameters.DP, null) ? new ColorTools.BigNumber(parameters.DP) : null);
				this.exponent2 = (!object.ReferenceEquals(parameters.DQ, null) ? new ColorTools.BigNumber(parameters.DQ) : null);
				this.coefficient = (!IsSameReference(parameters.InverseQ, null) ? new ColorTools.BigNumber(parameters.InverseQ) : null);
				this.privateExponent = (!IsSameReference(parameters.D, null) ? new ColorTools.BigNumber(parameters.D) : null);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override System.Security.Cryptography.RSAParameters ExportParameters(bool includePrivateParameters)
			{
				System.Security.Cryptography.RSAParameters parameters = default(System.Security.Cryptography.RSAParameters);
				// Public parts are exported in every case, and the private ones only when
				// requested.
				parameters.Modulus = this.modulus.GetBytes();
				parameters.Exponent = (byte[])BigNumberToBytes(this.exponent);
				if (!includePrivateParameters)
				{
					return parameters;
				}
				// Each private part must have been loaded, because a null field here throws
				// NullReferenceException from GetBytes. Leading zero bytes are not restored, so
				// exported arrays can be shorter than the key size.
				parameters.P = (byte[])BigNumberToBytes(this.prime1);
				parameters.Q = this.prime2.GetBytes();
				parameters.DP = (byte[])BigNumberToBytes(this.exponent1);
				parameters.DQ = this.exponent2.GetBytes();
				parameters.InverseQ = (byte[])BigNumberToBytes(this.coefficient);
				parameters.D = this.privateExponent.GetBytes();
				return parameters;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] EncryptBlock(byte[] data)
			{
				// The checks run in the order length, key present, then value range. For example,
				// a 127-byte input is rejected before the modulus is looked at.
				if (data.Length != this.keySizeBytes)
				{
					throw new System.ArgumentException((string)GetString(1882));
				}
				if (IsSameReference(this.modulus, null))
				{
					throw new System.ArgumentException((string)GetString(1954));
				}
				ColorTools.BigNumber value = new ColorTools.BigNumber(data);
				// Read as a big-endian unsigned number, the block must be below the modulus.
				// Otherwise ModPow would reduce it, and different inputs would give the same
				// output.
				if (IsGreaterOrEqual(value, this.modulus))
				{
					throw new System.ArgumentException((string)GetString(1980));
				}
				// Raw RSA with the public exponent computes value^exponent mod modulus; no padding
				// is added or removed here.
				value = (ColorTools.BigNumber)ModPow(value, this.exponent, this.modulus);
				byte[] result = (byte[])BigNumberToBytes(value);
				// GetBytes drops leading zero bytes, so the result is padded back to 128. For
				// example, a 126-byte result gets two zero bytes in front.
				return ToFixedLength(result, this.keySizeBytes);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] DecryptBlock(byte[] data)
			{
				if (data.Length != this.keySizeBytes)
				{
					throw new System.ArgumentException((string)GetString(1882));
				}
				// The CRT parts are not consulted, so decryption is a single ModPow with the
				// private exponent.
				if (IsSameReference(this.privateExponent, null))
				{
					throw new System.ArgumentException((string)GetString(2026));
				}
				ColorTools.BigNumber value = new ColorTools.BigNumber(data);
				if (value >= this.modulus)
				{
					throw new System.ArgumentException((string)GetString(1980));
				}
				value = (ColorTools.BigNumber)ModPow(value, this.privateExponent, this.modulus);
				byte[] result = value.GetBytes();
				return ToFixedLength(result, this.keySizeBytes);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool VerifyHashSignature(byte[] hash, byte[] signature)
			{
				// A signature of the wrong length returns false instead of reaching EncryptBlock.
				// A signature whose value is not below the modulus still throws ArgumentException
				// from EncryptBlock.
				if (signature.Length != this.keySizeBytes)
				{
					return false;
				}
				// Applying the public exponent recovers the padded block. Because EncryptBlock
				// left-pads to 128 bytes, block[0] is 0 whenever the recovered number fits in 127
				// bytes.
				byte[] block = this.EncryptBlock(signature);
				if (block[0] != 0)
				{
					return false;
				}
				if (block[1] != 1)
				{
					return false;
				}
				// The accepted layout for 128 bytes is 00 01, then 0xFF bytes, a 00 separator,
				// then 34 bytes of DigestInfo and hash. The separator must therefore sit at index
				// 93, after 91 0xFF bytes at indices 2 to 92.
				int length = block.Length;
				for (int index = 2; index < length - 1; index++)
				{
					byte current = block[index];
					if (current == 0)
					{
						index++;
						// index now points past the separator. Exactly 34 bytes must remain (the
						// 18-byte header and a 16-byte hash), so any other padding length fails.
						if (length - index != 34)
						{
							return false;
						}
						// Byte 13 after the separator must be 5 before it is zeroed. The write
						// goes into block, which EncryptBlock allocated fresh, so the caller's
						// signature array is untouched.
						if (block[index + 13] != 5)
						{
							return false;
						}
						block[index + 13] = 0;
						if (!BytesEqual(block, index, CustomRsa.expectedHeader, 0, CustomRsa.expectedHeader.Length))
						{
							return false;
						}
						// Only the first 16 bytes of hash are compared, matching the MD5 length
						// from ComputeDigest. A hash array shorter than 16 throws
						// IndexOutOfRangeException.
						return BytesEqual(block, index + CustomRsa.expectedHeader.Length, hash, 0, 16);
					}
					// Every padding byte before the separator must be 0xFF.
					if (current != 255)
					{
						return false;
					}
				}
				// Reached when no zero separator appears before the last byte.
				return false;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool VerifyDataSignature(byte[] data, byte[] signature)
			{
				// ComputeDigest hashes with MD5, so this succeeds only for signatures made over an
				// MD5 digest of the same data.
				byte[] hash = (byte[])ComputeDigest(data);
				return this.VerifyHashSignature(hash, signature);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override byte[] EncryptValue(byte[] rgb)
			{
				return this.EncryptBlock(rgb);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override byte[] DecryptValue(byte[] rgb)
			{
				return this.DecryptBlock(rgb);
			}

			public override string KeyExchangeAlgorithm
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return (string)GetString(2068);
				}
			}

			public override string SignatureAlgorithm
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return (string)GetString(2102);
				}
			}

			public override int KeySize
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					// Reports bits rather than bytes, so 128 bytes gives 1024.
					return this.keySizeBytes * 8;
				}

				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				set
				{
					// Any assignment throws, so the key size stays at 1024 bits.
					throw new System.ArgumentException();
				}
			}

			/// <summary>
			/// The DER DigestInfo prefix of an MD5 digest (PKCS #1), with byte 13 set to 0 because
			/// VerifyHashSignature zeroes that byte of the block before comparing.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			static CustomRsa()
			{
				// These 18 bytes plus the 16-byte hash make up the 34 bytes VerifyHashSignature
				// requires after the separator.
				CustomRsa.expectedHeader = new byte[] { 0x30, 0x20, 0x30, 0x0C, 0x06, 0x08, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x02, 0x00, 0x05, 0x00, 0x04, 0x10 };
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static System.Xml.XmlNodeType MoveToContent(object reader)
			{
				// Returns the node type the reader lands on, and moves from an attribute to its
				// owning element.
				return ((System.Xml.XmlReader)reader).MoveToContent();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetLocalName(object reader)
			{
				return ((System.Xml.XmlReader)reader).LocalName;
			}
			/// <summary>
			/// When the element's name is the one looked for, its Base64 text becomes the field.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool TryReadValue(object reader, object localName, object name, ref ColorTools.BigNumber field)
			{
				// The names are compared ordinally, so case matters.
				if ((string)localName != (string)name)
				{
					return false;
				}
				// ReadElementString reads the text and moves past the end tag, and throws
				// XmlException if the element has child elements. FromBase64String throws
				// FormatException for text that is not valid Base64. The decoded bytes are taken
				// as big-endian unsigned.
				field = new ColorTools.BigNumber(System.Convert.FromBase64String(((System.Xml.XmlReader)reader).ReadElementString()));
				return true;
			}
			/// <summary>
			/// Moves past a start tag that matched no key part, into its children, so the parts
			/// inside the root element are still read.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SkipElement(object reader)
			{
				((System.Xml.XmlReader)reader).Read();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetString(int id)
			{
				return Resources2.Strings.GetString(id);
			}
			/// <summary>
			/// BigNumber overloads no equality operator, so a reference comparison is how null
			/// fields are detected.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool IsSameReference(object first, object second)
			{
				return object.ReferenceEquals(first, second);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object BigNumberToBytes(object number)
			{
				return ((ColorTools.BigNumber)number).GetBytes();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool IsGreaterOrEqual(object first, object second)
			{
				return (ColorTools.BigNumber)first >= (ColorTools.BigNumber)second;
			}
			/// <summary>
			/// BigInteger.ModPow throws DivideByZeroException for a zero modulus and
			/// ArgumentOutOfRangeException for a negative exponent.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ModPow(object value, object exponent, object modulus)
			{
				return ((ColorTools.BigNumber)value).ModPow((ColorTools.BigNumber)exponent, (ColorTools.BigNumber)modulus);
			}
			/// <summary>
			/// Left-pads the bytes with zeros to the given length.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static byte[] ToFixedLength(byte[] data, int length)
			{
				// The new array starts as all zeros, and copying to offset length - data.Length
				// right-aligns the data. For example, 127 bytes copied into 128 land at index 1,
				// leaving result[0] = 0. Data longer than length makes that offset negative, and
				// Array.Copy throws.
				byte[] result = new byte[length];
				System.Array.Copy(data, 0, result, length - data.Length, data.Length);
				return result;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool BytesEqual(byte[] first, int firstIndex, byte[] second, int secondIndex, int count)
			{
				// Compares count bytes from each starting index. Indices past the end of either
				// array throw IndexOutOfRangeException rather than returning false.
				for (int i = 0; i < count; i++)
				{
					if (first[firstIndex + i] != second[secondIndex + i])
					{
						return false;
					}
				}
				return true;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ComputeDigest(object data)
			{
				// MD5 yields 16 bytes, the count that VerifyHashSignature compares.
				return System.Security.Cryptography.MD5.Create().ComputeHash((byte[])data);
			}
		}

		/// <summary>
		/// An unsigned integer read from and written as big-endian bytes, as RSA parameters are.
		/// </summary>
		internal sealed class BigNumber
		{
			/// <summary>
			/// Always non-negative when built from bytes, because the byte constructor appends a
			/// zero sign byte.
			/// </summary>
			private System.Numerics.BigInteger value;

			/// <summary>
			/// Wraps a result of BigInteger arithmetic without any byte conversion; ModPow uses it.
			/// </summary>
			private BigNumber(System.Numerics.BigInteger value)
			{
				this.value = value;
			}

			public BigNumber(byte[] data)
			{
				// BigInteger reads little-endian two's complement, so the bytes are reversed and a
				// zero byte keeps the value positive.
				byte[] little = new byte[data.Length + 1];
				// For example, big-endian 01 80 becomes 80 01 00, which is 384, and an empty array
				// becomes the single byte 00, which is 0.
				for (int i = 0; i < data.Length; i++)
				{
					little[i] = data[data.Length - 1 - i];
				}
				this.value = new System.Numerics.BigInteger(little);
			}

			public byte[] GetBytes()
			{
				// ToByteArray gives the shortest little-endian two's-complement form. For a
				// positive value whose top bit is set, that form ends in an extra 00 sign byte.
				byte[] little = this.value.ToByteArray();
				int length = little.Length;
				// That sign byte is dropped, so 128 gives 80 00 and becomes 80. Zero gives the
				// single byte 00, which length > 1 keeps. Leading zeros of the original input are
				// not restored.
				if (length > 1 && little[length - 1] == 0)
				{
					length--;
				}
				byte[] result = new byte[length];
				for (int i = 0; i < length; i++)
				{
					result[i] = little[length - 1 - i];
				}
				return result;
			}

			public BigNumber ModPow(BigNumber exponent, BigNumber modulus)
			{
				// The static BigInteger.ModPow leaves both operands unchanged, and a new BigNumber
				// holds the result.
				return new BigNumber(System.Numerics.BigInteger.ModPow(this.value, exponent.value, modulus.value));
			}

			/// <summary>
			/// Only &gt;= and &lt;= are defined. Because == is not overloaded, == on two BigNumbers
			/// compares references.
			/// </summary>
			public static bool operator >=(BigNumber left, BigNumber right)
			{
				return left.value >= right.value;
			}

			public static bool operator <=(BigNumber left, BigNumber right)
			{
				return left.value <= right.value;
			}
		}
	}
}
