using System;
using System.Text;
using Resources2;


using System.IO;

using System.Security.Cryptography;

namespace App.HardwareInfo
{
internal sealed partial class ColorTools
{

    public static string ComputeSha256Text(string input)
    {
        // ASCII turns every non-ASCII character into '?', so inputs that differ only in those
        // characters hash the same.
        byte[] bytes = Encoding.ASCII.GetBytes(input);
        HashAlgorithm sha256;
        try
        {
            sha256 = new SHA256CryptoServiceProvider();
        }
        catch
        {
            // This falls back to the default SHA-256 implementation when the CSP-based one cannot
            // be created. Both produce the same digest.
            sha256 = System.Security.Cryptography.SHA256.Create();
        }
        byte[] hashBytes = sha256.ComputeHash(bytes);
        // The result is 64 uppercase hex characters, for example "E3B0…" without dashes.
        return BitConverter.ToString(hashBytes).Replace("-", String.Empty);
    }

    public static byte[] ComputeSha256Bytes(string str)
    {
        // UTF-16 encoding gives a different digest from the ASCII-based methods for the same text.
        byte[] bytes = Encoding.Unicode.GetBytes(str);
        HashAlgorithm sha256;
        try
        {
            sha256 = new SHA256CryptoServiceProvider();
        }
        catch
        {
            sha256 = System.Security.Cryptography.SHA256.Create();
        }
        return sha256.ComputeHash(bytes);
    }
    public static byte[] ComputeSha256Reversed(string str)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(str);
        // Reversing the bytes before hashing means the digest never equals ComputeSha256Text for
        // the same input unless the input is a palindrome.
        Array.Reverse(bytes);
        
        HashAlgorithm sha256;
        try
        {
            sha256 = new SHA256CryptoServiceProvider();
        }
        catch
        {
            sha256 = System.Security.Cryptography.SHA256.Create();
        }
        return sha256.ComputeHash(bytes);
	}
    public static string ComputeSha256Encoded(string str)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(str);
        HashAlgorithm sha256;
        try
        {
            sha256 = new SHA256CryptoServiceProvider();
        }
        catch
        {
            sha256 = System.Security.Cryptography.SHA256.Create();
        }
        byte[] array = sha256.ComputeHash(bytes);
        // This is the same digest as ComputeSha256Text but in lowercase hex. Callers comparing
        // strings must use the matching case.
        return BitConverter.ToString(array).Replace("-", String.Empty).ToLower();
	}

	public static void WriteInventoryToFile(string pathToFile)
	{
        ByteSource source = CollectInventory();
        byte[] buffer = source.GetBytes();
        // FileMode.Create overwrites an existing file, truncating it to the new buffer length.
        FileStream fileStream = new FileStream(pathToFile, FileMode.Create, FileAccess.ReadWrite);
        fileStream.Write(buffer, 0, buffer.Length);
        fileStream.Close();
	}

    /// <summary>
    /// The four flags pick which identifiers are joined, always in this fixed order. With all flags
    /// false, the result is an empty string.
    /// </summary>
    internal static string BuildFirstSegment(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
    {
        string text = "";
        if (includeFirst)
        {
            text = ReadBiosVersion();
        }
        if (includeSecond)
        {
            // A separator is added only when something precedes this part. If every earlier part
            // is skipped or empty, no separator leads the text.
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadBaseboardSerial();
        }
        if (includeThird)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadProcessorId();
        }
        if (includeFourth)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadDiskSerial();
        }
        return text;
    }

    internal static string BuildSecondSegment(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
    {
        string text = "";
        if (includeFirst)
        {
            text = ReadWmiSerialNumber();
        }
        if (includeSecond)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadBaseboardSerial();
        }
        if (includeThird)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadProcessorId();
        }
        if (includeFourth)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadDiskSerial();
        }
        return text;
    }

    internal static string BuildThirdSegment(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
    {
        string text = "";
        if (includeFirst)
        {
            text = ReadBiosVersion();
        }
        if (includeSecond)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadBaseboardSerial();
        }
        if (includeThird)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadWmiSerialNumber();
        }
        if (includeFourth)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadDiskDriveIdOrFallback();
        }
        return text;
    }

    internal static string BuildFourthSegment(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
    {
        string text = "";
        if (includeFirst)
        {
            text = ReadBiosVersion();
        }
        if (includeSecond)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadBaseboardSerial();
        }
        if (includeThird)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadProcessorId();
        }
        if (includeFourth)
        {
            if (text.Length > 0)
            {
                text += Strings.Get(990);
            }
            text += ReadDiskDriveId();
        }
        return text;
    }

    internal static string BuildFifthSegment(bool includeFirst, bool includeSecond, bool includeThird, bool includeFourth)
    {
        string text = "";
        // This sets a process-wide static flag, so every RSACryptoServiceProvider created later in
        // the process uses the machine key store, not only code in this method.
        RSACryptoServiceProvider.UseMachineKeyStore = true;
        if (includeFirst)
        {
            // Only this identifier is hashed as UTF-16; the others use ASCII. Changing either
            // encoding changes the resulting bytes and breaks existing fingerprints.
            byte[] firstHash = (byte[])ColorCodec.ComputeMd5(Encoding.Unicode.GetBytes(ReadBiosVersion()));
            // Each included part adds two bytes of its hash, at indexes 3 and 11, formatted with
            // the same format string, followed by a separator.
            text += firstHash[3].ToString(Strings.Get(996));
            text = string.Concat(text, firstHash[11].ToString(Strings.Get(996)), Strings.Get(990));
        }
        else
        {
            // With the first part left out, the segment starts from a fixed string instead of
            // being empty.
            text = Strings.Get(1004);
        }
        if (includeSecond)
        {
            byte[] secondHash = (byte[])ColorCodec.ComputeMd5(Encoding.ASCII.GetBytes(ReadBaseboardSerial()));
            text += secondHash[3].ToString(Strings.Get(996));
            text = string.Concat(text, secondHash[11].ToString(Strings.Get(996)), Strings.Get(990));
        }
        else
        {
            // When an identifier is left out, the text built so far is hashed instead. Each later
            // part therefore depends on every earlier part. Reordering the steps or changing the
            // byte indexes changes every fingerprint already issued.
            byte[] secondHash = (byte[])ColorCodec.ComputeMd5(Encoding.ASCII.GetBytes(text));
            text += secondHash[15].ToString(Strings.Get(996));
            text = string.Concat(text, secondHash[7].ToString(Strings.Get(996)), Strings.Get(990));
        }
        if (includeThird)
        {
            byte[] thirdHash = (byte[])ColorCodec.ComputeMd5(Encoding.ASCII.GetBytes(ReadProcessorId()));
            text += thirdHash[3].ToString(Strings.Get(996));
            text = string.Concat(text, thirdHash[11].ToString(Strings.Get(996)), Strings.Get(990));
        }
        else
        {
            byte[] thirdHash = (byte[])ColorCodec.ComputeMd5(Encoding.ASCII.GetBytes(text));
            text += thirdHash[2].ToString(Strings.Get(996));
            text = string.Concat(text, thirdHash[14].ToString(Strings.Get(996)), Strings.Get(990));
        }
        if (includeFourth)
        {
            byte[] fourthHash = (byte[])ColorCodec.ComputeMd5(Encoding.ASCII.GetBytes(ReadLooseDiskDriveId()));
            text += fourthHash[3].ToString(Strings.Get(996));
            text = string.Concat(text, fourthHash[11].ToString(Strings.Get(996)), Strings.Get(990));
        }
        else
        {
            byte[] fourthHash = (byte[])ColorCodec.ComputeMd5(Encoding.ASCII.GetBytes(text));
            text += fourthHash[1].ToString(Strings.Get(996));
            text = string.Concat(text, fourthHash[9].ToString(Strings.Get(996)), Strings.Get(990));
        }
        // The last two bytes hash the whole text, so they change whenever any earlier part
        // changes. No separator follows them.
        byte[] finalHash = (byte[])ColorCodec.ComputeMd5(Encoding.ASCII.GetBytes(text));
        text += finalHash[1].ToString(Strings.Get(996));
        text += finalHash[9].ToString(Strings.Get(996));
        return text;
    }
}
}
