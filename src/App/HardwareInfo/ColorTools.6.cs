using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Management;
using System.Drawing;
using System.Security.Cryptography;
using System.Collections;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Serialization;

namespace App.HardwareInfo
{
	internal sealed partial class ColorTools
	{
		internal partial class ColorCodec
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ForwardFlagsToFirst(bool first, bool second, bool third, bool fourth)
			{
				return ColorTools.BuildThirdSegment(first, second, third, fourth);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ForwardFlagsToSecond(bool first, bool second, bool third, bool fourth)
			{
				return ColorTools.BuildFifthSegment(first, second, third, fourth);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ForwardFlagsToThird(bool first, bool second, bool third, bool fourth)
			{
				return ColorTools.BuildFlagSegment(first, second, third, fourth);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ForwardFlagsToFourth(bool first, bool second, bool third, bool fourth)
			{
				return ColorTools.ProtectMachineKey(first, second, third, fourth);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ConcatStrings(object first, object second, object third)
			{
				return string.Concat((string)first, (string)second, (string)third);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static byte ParseByte(object text)
			{
				return System.Convert.ToByte((string)text);
			}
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
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ToUpperString(object text)
			{
				return ((string)text).ToUpper();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ReplaceString(object text, object oldValue, object newValue)
			{
				return ((string)text).Replace((string)oldValue, (string)newValue);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void TriggerSetup()
			{
				CollectHardwareIds();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool NotEqualStrings(object left, object right)
			{
				return (string)left != (string)right;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool ListContains(object list, object item)
			{
				return ((System.Collections.ArrayList)list).Contains(item);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetUnicodeEncoding()
			{
				return System.Text.Encoding.Unicode;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetDefaultEncoding()
			{
				return ColorTools.ReadBiosVersion();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object EncodingGetBytes(object encoding, object text)
			{
				return ((System.Text.Encoding)encoding).GetBytes((string)text);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ProcessBytes(object data)
			{
				return Resources2.Strings.Process((byte[])data);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetHelperValue()
			{
				return ColorTools.ComputeHelperValue();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ListAdd(object list, object item)
			{
				return ((System.Collections.ArrayList)list).Add(item);
			}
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
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void DisposeObject(object disposable)
			{
				((System.IDisposable)disposable).Dispose();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetDefaultHelper()
			{
				return ColorTools.ReadBaseboardSerial();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool EqualStrings(object left, object right)
			{
				return (string)left == (string)right;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object TrimString(object text)
			{
				return ((string)text).Trim();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static char IntToChar(int value)
			{
				return System.Convert.ToChar(value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetManagementObjects(object searcher)
			{
				return ((System.Management.ManagementObjectSearcher)searcher).Get();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static char GetCharAt(object text, int index)
			{
				return ((string)text)[index];
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void InvokeRemoteStart()
			{
				EmbeddedResources.ResourceBootstrap.EnsureRegistered();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void InvokeRemoteStop()
			{
				Startup.InitializerHost.Warmup();
			}
		}

		internal partial class CustomRsa : System.Security.Cryptography.RSA
		{
			private static byte[] expectedHeader;

			private int keySizeBytes = 0;

			private ColorTools.BigNumber modulus;

			private ColorTools.BigNumber exponent;

			private ColorTools.BigNumber prime1;

			private ColorTools.BigNumber prime2;

			private ColorTools.BigNumber exponent1;

			private ColorTools.BigNumber exponent2;

			private ColorTools.BigNumber coefficient;

			private ColorTools.BigNumber privateExponent;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public CustomRsa()
			{
				Startup.InitializerHost.Warmup();
				this.keySizeBytes = 128;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override void FromXmlString(string xmlString)
			{
				System.IO.StringReader stringReader = new System.IO.StringReader(xmlString);
				System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader((System.IO.TextReader)stringReader);
				reader.XmlResolver = null;
				this.modulus = this.exponent = this.prime1 = this.prime2 = this.exponent1 = this.exponent2 = this.coefficient = this.privateExponent = null;
				while (true)
				{
					System.Xml.XmlNodeType nodeType = MoveToContent(reader);
					switch (nodeType)
					{
					case System.Xml.XmlNodeType.Element:
						string localName = (string)GetLocalName(reader);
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
						SkipElement(reader);
						break;
					case System.Xml.XmlNodeType.None:
						return;
					case System.Xml.XmlNodeType.EndElement:
						reader.ReadEndElement();
						break;
					default:
						throw new System.ArgumentException();
					}
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override void ImportParameters(System.Security.Cryptography.RSAParameters parameters)
			{
				this.modulus = new ColorTools.BigNumber(parameters.Modulus);
				this.exponent = new ColorTools.BigNumber(parameters.Exponent);
				this.prime1 = (!object.ReferenceEquals((object)parameters.P, (object)null) ? new ColorTools.BigNumber(parameters.P) : null);
				this.prime2 = (!object.ReferenceEquals((object)parameters.Q, (object)null) ? new ColorTools.BigNumber(parameters.Q) : null);
				this.exponent1 = (!IsSameReference(parameters.DP, null) ? new ColorTools.BigNumber(parameters.DP) : null);
				this.exponent2 = (!object.ReferenceEquals((object)parameters.DQ, (object)null) ? new ColorTools.BigNumber(parameters.DQ) : null);
				this.coefficient = (!IsSameReference(parameters.InverseQ, null) ? new ColorTools.BigNumber(parameters.InverseQ) : null);
				this.privateExponent = (!IsSameReference(parameters.D, null) ? new ColorTools.BigNumber(parameters.D) : null);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override System.Security.Cryptography.RSAParameters ExportParameters(bool includePrivateParameters)
			{
				System.Security.Cryptography.RSAParameters parameters = default(System.Security.Cryptography.RSAParameters);
				parameters.Modulus = this.modulus.GetBytes();
				parameters.Exponent = (byte[])BigNumberToBytes(this.exponent);
				if (!includePrivateParameters)
				{
					return parameters;
				}
				parameters.P = (byte[])BigNumberToBytes(this.prime1);
				parameters.Q = this.prime2.GetBytes();
				parameters.DP = (byte[])BigNumberToBytes(this.exponent1);
				parameters.DQ = this.exponent2.GetBytes();
				parameters.InverseQ = (byte[])BigNumberToBytes(this.coefficient);
				parameters.D = this.privateExponent.GetBytes();
				return parameters;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] PadForEncryption(byte[] data)
			{
				if (data.Length != this.keySizeBytes)
				{
					throw new System.ArgumentException((string)GetString(1882));
				}
				if (IsSameReference(this.modulus, null))
				{
					throw new System.ArgumentException((string)GetString(1954));
				}
				ColorTools.BigNumber value = new ColorTools.BigNumber(data);
				if (IsGreaterOrEqual(value, this.modulus))
				{
					throw new System.ArgumentException((string)GetString(1980));
				}
				value = (ColorTools.BigNumber)ModPow(value, this.exponent, this.modulus);
				byte[] result = (byte[])BigNumberToBytes(value);
				return ToFixedLength(result, this.keySizeBytes);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] DecryptBlock(byte[] data)
			{
				if (data.Length != this.keySizeBytes)
				{
					throw new System.ArgumentException((string)GetString(1882));
				}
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
				if (signature.Length != this.keySizeBytes)
				{
					return false;
				}
				byte[] block = this.PadForEncryption(signature);
				if (block[0] != 0)
				{
					return false;
				}
				if (block[1] != 1)
				{
					return false;
				}
				int length = block.Length;
				for (int index = 2; index < length - 1; index++)
				{
					byte current = block[index];
					if (current == 0)
					{
						index++;
						if (length - index != 34)
						{
							return false;
						}
						if (block[index + 13] != 5)
						{
							return false;
						}
						block[index + 13] = 0;
						if (!BytesEqual(block, index, CustomRsa.expectedHeader, 0, 18))
						{
							return false;
						}
						return BytesEqual(block, index + 18, hash, 0, 16);
					}
					if (current != 255)
					{
						return false;
					}
				}
				return false;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool VerifyDataSignature(byte[] data, byte[] signature)
			{
				byte[] hash = (byte[])ComputeDigest(data);
				return this.VerifyHashSignature(hash, signature);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override byte[] EncryptValue(byte[] rgb)
			{
				return this.PadForEncryption(rgb);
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
					return this.keySizeBytes * 8;
				}

				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				set
				{
					throw new System.ArgumentException();
				}
			}
		}
	}
}
