/*
 * Wraps a symmetric cipher in CBC mode to encrypt and decrypt byte arrays, memory streams, files
 * and UTF-16 text. Each instance holds two key and IV string pairs, read from the resource string
 * table by the constructor. A bool argument picks the default or the alternate pair, while the
 * WithKey methods take the key from the caller and only the IV from the instance. The file and
 * text helpers load their input into a MemoryStream and pass it to a stream method. The four core
 * encrypting methods log exceptions and return a one-element array, while both decrypting methods
 * let exceptions reach the caller.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace App.HardwareInfo
{
	internal sealed partial class ColorTools
	{
		/// <summary>
		/// Key text for the default pair. Each character becomes one key byte, so every character
		/// must be in the range 0 to 255, and the string length sets the key size.
		/// </summary>
		private string defaultKey;

		private string alternateKey;

		/// <summary>
		/// IV text for the default pair, converted one character per byte like the key. A length
		/// the cipher rejects makes CreateEncryptor or CreateDecryptor throw.
		/// </summary>
		private string defaultIv;

		private string alternateIv;

		/// <summary>
		/// Static, so shared by every instance. Each value field has a matching bool flag.
		/// </summary>
		private static string cachedDiskDriveId;
		private static bool diskDriveIdLoaded;
		private static string cachedLooseDiskDriveId;
		private static bool looseDiskDriveIdLoaded;
		private static string cachedSerialNumber;
		private static bool serialNumberLoaded;
		private static string cachedDiskDriveIdOrFallback;
		private static bool diskDriveIdOrFallbackLoaded;
		private static string cachedBaseboardSerial;
		private static bool baseboardSerialLoaded;
		private static string cachedBiosVersion;
		private static bool biosVersionLoaded;
		private static string cachedDiskSerial;
		private static bool diskSerialLoaded;
		private static string cachedProcessorId;
		private static bool processorIdLoaded;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void LoadConfiguration()
		{
			// Appends resource 488 only when resource 436 is exactly 12 characters long; any other
			// length leaves the text unchanged.
			string text = (string)GetResourceString(436);
			if (text.Length == 12)
			{
				text = string.Concat(text, Resources2.Strings.GetString(488));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ColorTools()
		{
			// Loads all four key and IV strings once per instance. Every later call reads these
			// fields, so a new instance is needed to pick up different values.
			defaultKey = (string)GetResourceString(494);
			defaultIv = Resources2.Strings.GetString(562);
			alternateKey = Resources2.Strings.GetString(598);
			alternateIv = (string)GetResourceString(666);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptFileToBytes(string path, bool useAlternate)
		{
			// Reads the whole file into memory before encrypting.
			byte[] array = File.ReadAllBytes(path);
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(array, 0, array.Length);
			// The stream's Position is left at the end after Write. That does no harm, because
			// EncryptStream reads the contents with ToArray.
			return EncryptStream(memoryStream, useAlternate);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EncryptTextToFile(string text, string path)
		{
			byte[] bytes = Encoding.Unicode.GetBytes(text);
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(bytes, 0, bytes.Length);
			// Uses the alternate pair. DecryptFileToText also passes true, so the two methods
			// round-trip.
			byte[] encrypted = EncryptStream(memoryStream, true);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// FileMode.Create truncates an existing file, so the new ciphertext replaces it
			// completely.
			FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
			stream.Write(encrypted, 0, encrypted.Length);
			stream.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string DecryptFileToText(string path)
		{
			byte[] array = File.ReadAllBytes(path);
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(array, 0, array.Length);
			byte[] decrypted = DecryptStream(memoryStream, true);
			// Encoding.Unicode is UTF-16 little-endian, the same encoding EncryptTextToFile used.
			return Encoding.Unicode.GetString(decrypted, 0, decrypted.Length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptFileWithKey(string path, byte[] key)
		{
			byte[] array = File.ReadAllBytes(path);
			// Passing false means the caller's key is paired with the default IV.
			return EncryptStreamWithKey(new MemoryStream(array), key, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptStream(MemoryStream data, bool useAlternate)
		{
			try
			{
				string key = defaultKey;
				string iv = defaultIv;
				if (useAlternate)
				{
					key = alternateKey;
					iv = alternateIv;
				}
				// Widening each char to a byte, for example "AB" becomes {65, 66}. A character
				// above 255 throws OverflowException, which the catch below handles.
				byte[] keyBytes = new byte[key.Length];
				for (int i = 0; i < key.Length; i++)
				{
					keyBytes[i] = Convert.ToByte(key[i]);
				}
				byte[] ivBytes = new byte[iv.Length];
				for (int j = 0; j < iv.Length; j++)
				{
					ivBytes[j] = Convert.ToByte(iv[j]);
				}
				SymmetricAlgorithm algorithm = Resources2.Strings.CreateCipher();
				// The mode is set explicitly, so CBC is used whatever mode CreateCipher returns.
				algorithm.Mode = CipherMode.CBC;
				ICryptoTransform transform = algorithm.CreateEncryptor(keyBytes, ivBytes);
				MemoryStream memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
				// ToArray copies the whole buffer whatever the stream's Position, so callers need
				// not rewind after writing.
				byte[] input = data.ToArray();
				cryptoStream.Write(input, 0, input.Length);
				// FlushFinalBlock writes the last block. Reading memoryStream before this call
				// would return incomplete ciphertext.
				cryptoStream.FlushFinalBlock();
				byte[] result = memoryStream.ToArray();
				memoryStream.Close();
				cryptoStream.Close();
				return result;
			}
			catch (Exception ex)
			{
				try
				{
					// The nested try keeps a failure while building or writing the log line from
					// escaping, so the method still returns.
					WriteLog(string.Concat(Resources2.Strings.GetString(702), "0", (string)GetResourceString(320), ex.ToString()));
				}
				catch
				{
				}
			}
			// Reached only after an exception. Callers get a one-element array, not null.
			return new byte[1];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptBytesWithKey(byte[] data, byte[] iv, byte[] key)
		{
			try
			{
				SymmetricAlgorithm algorithm = Resources2.Strings.CreateCipher();
				algorithm.Mode = CipherMode.CBC;
				// Key and IV bytes are used exactly as passed, with no character conversion.
				ICryptoTransform transform = algorithm.CreateEncryptor(key, iv);
				MemoryStream memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
				cryptoStream.Write(data, 0, data.Length);
				cryptoStream.FlushFinalBlock();
				byte[] result = memoryStream.ToArray();
				memoryStream.Close();
				cryptoStream.Close();
				return result;
			}
			catch (Exception ex)
			{
				try
				{
					WriteLog(string.Concat(Resources2.Strings.GetString(702), "0", Resources2.Strings.GetString(320), ex.ToString()));
				}
				catch
				{
				}
			}
			return new byte[1];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptBytes(byte[] data, bool useAlternate)
		{
			try
			{
				string key = defaultKey;
				string iv = defaultIv;
				if (useAlternate)
				{
					key = alternateKey;
					iv = alternateIv;
				}
				byte[] keyBytes = new byte[key.Length];
				for (int i = 0; i < key.Length; i++)
				{
					keyBytes[i] = Convert.ToByte(key[i]);
				}
				byte[] ivBytes = new byte[iv.Length];
				for (int j = 0; j < iv.Length; j++)
				{
					ivBytes[j] = Convert.ToByte(iv[j]);
				}
				SymmetricAlgorithm algorithm = Resources2.Strings.CreateCipher();
				algorithm.Mode = CipherMode.CBC;
				ICryptoTransform transform = algorithm.CreateEncryptor(keyBytes, ivBytes);
				MemoryStream memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
				// Same steps as EncryptStream, except the plaintext array is written directly
				// without a MemoryStream.
				cryptoStream.Write(data, 0, data.Length);
				cryptoStream.FlushFinalBlock();
				byte[] result = memoryStream.ToArray();
				memoryStream.Close();
				cryptoStream.Close();
				return result;
			}
			catch (Exception ex)
			{
				try
				{
					WriteLog(string.Concat((string)GetResourceString(702), "0", Resources2.Strings.GetString(320), ex.ToString()));
				}
				catch
				{
				}
			}
			return new byte[1];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptStreamWithKey(MemoryStream data, byte[] key, bool useAlternateIv)
		{
			try
			{
				// Only the IV comes from the instance; the key comes from the caller.
				string iv = defaultIv;
				if (useAlternateIv)
				{
					iv = alternateIv;
				}
				byte[] ivBytes = new byte[iv.Length];
				for (int i = 0; i < iv.Length; i++)
				{
					ivBytes[i] = Convert.ToByte(iv[i]);
				}
				SymmetricAlgorithm algorithm = Resources2.Strings.CreateCipher();
				algorithm.Mode = CipherMode.CBC;
				ICryptoTransform transform = algorithm.CreateEncryptor(key, ivBytes);
				MemoryStream memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
				byte[] input = data.ToArray();
				cryptoStream.Write(input, 0, input.Length);
				cryptoStream.FlushFinalBlock();
				byte[] result = memoryStream.ToArray();
				memoryStream.Close();
				cryptoStream.Close();
				return result;
			}
			catch (Exception ex)
			{
				try
				{
					WriteLog(string.Concat((string)GetResourceString(702), "0", (string)GetResourceString(320), ex.ToString()));
				}
				catch
				{
				}
			}
			return new byte[1];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] DecryptFileToBytes(string path, bool useAlternate)
		{
			byte[] array = File.ReadAllBytes(path);
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(array, 0, array.Length);
			return DecryptStream(memoryStream, useAlternate);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] DecryptStream(MemoryStream data, bool useAlternate)
		{
			// Unlike the encrypting methods, this method has no catch. A wrong key, a bad IV or
			// corrupt input throws straight to the caller.
			string key = defaultKey;
			string iv = defaultIv;
			if (useAlternate)
			{
				key = alternateKey;
				iv = alternateIv;
			}
			byte[] keyBytes = new byte[key.Length];
			for (int i = 0; i < key.Length; i++)
			{
				keyBytes[i] = Convert.ToByte(key[i]);
			}
			byte[] ivBytes = new byte[iv.Length];
			for (int j = 0; j < iv.Length; j++)
			{
				ivBytes[j] = Convert.ToByte(iv[j]);
			}
			SymmetricAlgorithm algorithm = Resources2.Strings.CreateCipher();
			algorithm.Mode = CipherMode.CBC;
			ICryptoTransform transform = algorithm.CreateDecryptor(keyBytes, ivBytes);
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
			byte[] input = data.ToArray();
			cryptoStream.Write(input, 0, input.Length);
			cryptoStream.FlushFinalBlock();
			byte[] result = memoryStream.ToArray();
			memoryStream.Close();
			cryptoStream.Close();
			return result;
		}

		/// <summary>
		/// The decrypting twin of EncryptStreamWithKey: the caller's key with the default or the
		/// alternate IV.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] DecryptStreamWithKey(MemoryStream data, byte[] key, bool useAlternateIv)
		{
			// The IV must match the one used to encrypt, so callers pass the same flag they gave
			// EncryptStreamWithKey.
			string iv = useAlternateIv ? alternateIv : defaultIv;
			byte[] ivBytes = new byte[iv.Length];
			for (int i = 0; i < iv.Length; i++)
			{
				ivBytes[i] = Convert.ToByte(iv[i]);
			}
			SymmetricAlgorithm algorithm = Resources2.Strings.CreateCipher();
			algorithm.Mode = CipherMode.CBC;
			byte[] input = data.ToArray();
			// TransformFinalBlock decrypts the whole input in one call and gives the same bytes as
			// the CryptoStream route in DecryptStream.
			return algorithm.CreateDecryptor(key, ivBytes).TransformFinalBlock(input, 0, input.Length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceString(int id)
		{
			// Returns the string typed as object, so callers cast it back to string.
			return Resources2.Strings.GetString(id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteLog(string text)
		{
			// The text goes to whatever listeners are registered on Trace; with none registered,
			// it is dropped.
			System.Diagnostics.Trace.WriteLine(text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeBase(object instance)
		{
			// The original called the base constructor here; object's needs no call.
		}
	}
}
