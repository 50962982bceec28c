using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Resources2;

namespace App.HardwareInfo
{
	internal sealed partial class ColorTools
	{
		/// <summary>
		/// Builds the key one step at a time. Each step takes two bytes from a fresh byte array and
		/// appends them as formatted text, so the order of the four blocks and the final step fixes
		/// the output. Reordering them changes every key already issued.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BuildAlternateMachineKey(bool option1, bool option2, bool option3, bool option4)
		{
			// The key starts empty. The else branches of later blocks derive their bytes from the
			// key built so far, so each step depends on all the steps before it.
			string key = "";
			byte[] bytes;

			// This is a process-wide static setting, so it affects every RSACryptoServiceProvider
			// created afterwards, not just this method.
			RSACryptoServiceProvider.UseMachineKeyStore = true;
			if (option1)
			{
				bytes = (byte[])ColorCodec.ComputeMd5(ColorCodec.EncodingGetBytes(Checksum.GetAsciiEncoding(), ColorCodec.GetBiosVersion()));
				key = (string)Checksum.ConcatStrings(key, bytes[3].ToString((string)ColorCodec.GetResourceString(996)));
				key = (string)ColorCodec.ConcatStrings(key, bytes[11].ToString((string)ColorCodec.GetResourceString(996)), ColorCodec.GetResourceString(990));
			}
			else
			{
				// When option1 is false, the key is seeded with a fixed resource string instead of
				// a hardware-derived value. The later steps still run on this seed.
				key = (string)ColorCodec.GetResourceString(1004);
			}

			if (option2)
			{
				bytes = (byte[])ColorCodec.ComputeMd5(((Encoding)Checksum.GetAsciiEncoding()).GetBytes(ReadWmiSerialNumber()));
				key += bytes[3].ToString((string)ColorCodec.GetResourceString(996));
				key = (string)ColorCodec.ConcatStrings(key, bytes[11].ToString((string)ColorCodec.GetResourceString(996)), ColorCodec.GetResourceString(990));
			}
			else
			{
				// This branch uses the current key as input rather than a machine value. With
				// option1 false, its result depends only on the fixed seed.
				bytes = (byte[])ColorCodec.ComputeMd5(ColorCodec.EncodingGetBytes(Checksum.GetAsciiEncoding(), key));
				// Takes indices 15 and 7 where the option2 branch uses 3 and 11. Both arrays must
				// be at least 16 bytes long, or this throws IndexOutOfRangeException.
				key += bytes[15].ToString((string)ColorCodec.GetResourceString(996));
				key = string.Concat(key, bytes[7].ToString((string)ColorCodec.GetResourceString(996)), Strings.GetString(990));
			}

			if (option3)
			{
				bytes = (byte[])ColorCodec.ComputeMd5(ColorCodec.EncodingGetBytes(Encoding.Unicode, ColorCodec.GetDiskDriveIdOrFallback()));
				key = (string)Checksum.ConcatStrings(key, bytes[3].ToString(Strings.GetString(996)));
				key = (string)ColorCodec.ConcatStrings(key, bytes[11].ToString((string)ColorCodec.GetResourceString(996)), ColorCodec.GetResourceString(990));
			}
			else
			{
				// Uses Encoding.Unicode directly rather than the shared encoding, so the same key
				// text gives different bytes here than in the other branches.
				bytes = (byte[])ColorCodec.ComputeMd5(Encoding.Unicode.GetBytes(key));
				key = (string)Checksum.ConcatStrings(key, bytes[2].ToString((string)ColorCodec.GetResourceString(996)));
				key = (string)ColorCodec.ConcatStrings(key, bytes[14].ToString((string)ColorCodec.GetResourceString(996)), Strings.GetString(990));
			}

			if (option4)
			{
				bytes = (byte[])ColorCodec.ComputeMd5(ColorCodec.EncodingGetBytes(Checksum.GetAsciiEncoding(), ReadProcessorId()));
				key = (string)Checksum.ConcatStrings(key, bytes[3].ToString((string)ColorCodec.GetResourceString(996)));
				key = (string)ColorCodec.ConcatStrings(key, bytes[11].ToString(Strings.GetString(996)), Strings.GetString(990));
			}
			else
			{
				// This branch passes its bytes through Strings.ComputeSha1, while the matching
				// branch in BuildMachineKey uses ColorCodec.ComputeMd5. The two methods therefore
				// produce different keys for the same options.
				bytes = Strings.ComputeSha1((byte[])ColorCodec.EncodingGetBytes(Checksum.GetAsciiEncoding(), key));
				key = (string)Checksum.ConcatStrings(key, bytes[1].ToString(Strings.GetString(996)));
				key = (string)ColorCodec.ConcatStrings(key, bytes[9].ToString((string)ColorCodec.GetResourceString(996)), ColorCodec.GetResourceString(990));
			}

			// The final step always runs, whatever the options are. It appends two more formatted
			// bytes taken from the full key.
			bytes = Strings.ComputeSha1((byte[])ColorCodec.EncodingGetBytes(Encoding.Unicode, key));
			key = (string)Checksum.ConcatStrings(key, bytes[1].ToString((string)ColorCodec.GetResourceString(996)));
			key = (string)Checksum.ConcatStrings(key, bytes[9].ToString(Strings.GetString(996)));
			return key;
		}

		/// <summary>
		/// Follows the same step pattern as BuildAlternateMachineKey but uses other sources and
		/// helpers. The two methods are not interchangeable, so any stored key must be checked with
		/// the method that produced it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BuildMachineKey(bool option1, bool option2, bool option3, bool option4)
		{
			string key = "";
			byte[] bytes;

			// Runs before any branch, so every path through the method sees its effect.
			RSACryptoServiceProvider.UseMachineKeyStore = true;
			if (option1)
			{
				bytes = (byte[])ColorCodec.ComputeMd5(((Encoding)Checksum.GetAsciiEncoding()).GetBytes((string)ColorCodec.GetBiosVersion()));
				key += bytes[3].ToString((string)ColorCodec.GetResourceString(996));
				key = (string)ColorCodec.ConcatStrings(key, bytes[11].ToString((string)ColorCodec.GetResourceString(996)), Strings.GetString(990));
			}
			else
			{
				key = (string)ColorCodec.GetResourceString(1004);
			}

			if (option2)
			{
				bytes = (byte[])ColorCodec.ComputeMd5(ColorCodec.EncodingGetBytes(Checksum.GetAsciiEncoding(), ColorCodec.GetBaseboardSerial()));
				key = (string)Checksum.ConcatStrings(key, bytes[3].ToString(Strings.GetString(996)));
				key = (string)ColorCodec.ConcatStrings(key, bytes[11].ToString((string)ColorCodec.GetResourceString(996)), Strings.GetString(990));
			}
			else
			{
				bytes = (byte[])ColorCodec.ComputeMd5(ColorCodec.EncodingGetBytes(Checksum.GetAsciiEncoding(), key));
				key = (string)Checksum.ConcatStrings(key, bytes[15].ToString((string)ColorCodec.GetResourceString(996)));
				key = string.Concat(key, bytes[7].ToString((string)ColorCodec.GetResourceString(996)), (string)ColorCodec.GetResourceString(990));
			}

			if (option3)
			{
				bytes = (byte[])ColorCodec.ComputeMd5(ColorCodec.EncodingGetBytes(Checksum.GetAsciiEncoding(), ColorCodec.GetDiskDriveIdOrFallback()));
				key = (string)Checksum.ConcatStrings(key, bytes[3].ToString(Strings.GetString(996)));
				key = string.Concat(key, bytes[11].ToString(Strings.GetString(996)), (string)ColorCodec.GetResourceString(990));
			}
			else
			{
				bytes = (byte[])ColorCodec.ComputeMd5(Encoding.Unicode.GetBytes(key));
				key = (string)Checksum.ConcatStrings(key, bytes[2].ToString((string)ColorCodec.GetResourceString(996)));
				key = (string)ColorCodec.ConcatStrings(key, bytes[14].ToString(Strings.GetString(996)), ColorCodec.GetResourceString(990));
			}

			if (option4)
			{
				bytes = Strings.ComputeSha1((byte[])ColorCodec.EncodingGetBytes(Checksum.GetAsciiEncoding(), ReadDiskDriveId()));
				key = (string)Checksum.ConcatStrings(key, bytes[3].ToString(Strings.GetString(996)));
				key = (string)ColorCodec.ConcatStrings(key, bytes[11].ToString((string)ColorCodec.GetResourceString(996)), Strings.GetString(990));
			}
			else
			{
				bytes = (byte[])ColorCodec.ComputeMd5(ColorCodec.EncodingGetBytes(Checksum.GetAsciiEncoding(), key));
				key = (string)Checksum.ConcatStrings(key, bytes[1].ToString(Strings.GetString(996)));
				key = string.Concat(key, bytes[9].ToString((string)ColorCodec.GetResourceString(996)), (string)ColorCodec.GetResourceString(990));
			}

			bytes = (byte[])ColorCodec.ComputeMd5(ColorCodec.EncodingGetBytes(Encoding.Unicode, key));
			key = (string)Checksum.ConcatStrings(key, bytes[1].ToString((string)ColorCodec.GetResourceString(996)));
			key = (string)Checksum.ConcatStrings(key, bytes[9].ToString((string)ColorCodec.GetResourceString(996)));
			return key;
		}

		/// <summary>
		/// Returns the first drive identity that passes every filter, or an empty string. The
		/// result is cached after the first call, and failures are cached too, so a WMI error
		/// yields an empty value for the rest of the process.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadDiskDriveId()
		{
			if (diskDriveIdLoaded)
			{
				return cachedDiskDriveId;
			}
			// The flag is set before the query runs. A call made while this one is still in
			// progress gets the old cached text, not a new read.
			diskDriveIdLoaded = true;
			try
			{
				string id = string.Empty;
				ManagementClass managementClass = new ManagementClass(Strings.GetString(1018));
				ManagementObjectCollection instances = (ManagementObjectCollection)ColorCodec.GetInstancesOf(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)ColorCodec.GetManagementEnumerator(instances);
				try
				{
					while (ColorCodec.MoveNextManagement(enumerator))
					{
						ManagementObject item = (ManagementObject)ColorCodec.GetCurrentManagementObject(enumerator);
						try
						{
							// Once an item has produced an accepted id, later items are skipped.
							if (ColorCodec.EqualStrings(id, string.Empty))
							{
								// Items whose property is missing or null are passed over rather
								// than treated as empty ids.
								if (ColorCodec.GetPropertyByName(ColorCodec.GetProperties(item), Strings.GetString(1052)) == null || ((PropertyDataCollection)ColorCodec.GetProperties(item))[(string)ColorCodec.GetResourceString(1052)].Value == null)
								{
									continue;
								}
								id = ColorCodec.GetPropertyValue(ColorCodec.GetPropertyByName(item.Properties, ColorCodec.GetResourceString(1052))).ToString();
								// Each of the following checks can reject the current item by
								// clearing id. All of them run, and any single match rejects the
								// item.
								if (id.Length > 0 && AppSettings.IndexOfString(id, ColorCodec.GetResourceString(1078)) >= 0)
								{
									id = "";
								}
								if (ColorCodec.GetPropertyByName(item.Properties, ColorCodec.GetResourceString(1096)) != null
									&& item.Properties[Strings.GetString(1096)].Value != null
									&& AppSettings.IndexOfString(item.Properties[Strings.GetString(1096)].Value.ToString().ToUpper(), ColorCodec.GetResourceString(1118)) >= 0)
								{
									id = "";
								}
								if (ColorCodec.GetPropertyByName(ColorCodec.GetProperties(item), Strings.GetString(1140)) != null && ColorCodec.GetPropertyValue(ColorCodec.GetPropertyByName(item.Properties, ColorCodec.GetResourceString(1140))) != null)
								{
									if (ColorCodec.EqualStrings(ColorCodec.GetPropertyValue(ColorCodec.GetPropertyByName(ColorCodec.GetProperties(item), ColorCodec.GetResourceString(1140))).ToString(), ColorCodec.GetResourceString(1170)))
									{
										id = "";
									}
									if (ColorCodec.EqualStrings(((PropertyDataCollection)ColorCodec.GetProperties(item))[(string)ColorCodec.GetResourceString(1140)].Value.ToString(), ColorCodec.GetResourceString(1180)))
									{
										id = "";
									}
								}
								// A non-empty id ends the search. A rejected item resets id so
								// that the next instance gets a chance.
								if (ColorCodec.GetStringLength(id) != 0)
								{
									break;
								}
								id = string.Empty;
							}
						}
						catch
						{
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						// The enumerator is released even when enumeration throws, so the WMI
						// resources are not held open.
						ColorCodec.DisposeObject(enumerator);
					}
				}
				if (ColorCodec.EqualStrings(id, string.Empty))
				{
					id = "";
				}
				cachedDiskDriveId = id;
				if (cachedDiskDriveId.Length > 0)
				{
					// Keeps only the text after the last backslash. A value with no backslash is
					// kept as it is.
					char[] separators = { '\\' };
					string[] parts = cachedDiskDriveId.Split(separators);
					cachedDiskDriveId = parts[parts.Length - 1];
				}
			}
			catch
			{
				cachedDiskDriveId = "";
			}
			return cachedDiskDriveId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadLooseDiskDriveId()
		{
			if (looseDiskDriveIdLoaded)
			{
				return cachedLooseDiskDriveId;
			}
			looseDiskDriveIdLoaded = true;
			try
			{
				string id = string.Empty;
				ManagementClass managementClass = new ManagementClass((string)ColorCodec.GetResourceString(1018));
				ManagementObjectCollection instances = (ManagementObjectCollection)ColorCodec.GetInstancesOf(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)ColorCodec.GetManagementEnumerator(instances);
				try
				{
					while (enumerator.MoveNext())
					{
						ManagementObject item = (ManagementObject)enumerator.Current;
						try
						{
							if (id == string.Empty)
							{
								if (ColorCodec.GetPropertyByName(ColorCodec.GetProperties(item), ColorCodec.GetResourceString(1052)) == null || ColorCodec.GetPropertyValue(ColorCodec.GetPropertyByName(ColorCodec.GetProperties(item), ColorCodec.GetResourceString(1052))) == null)
								{
									continue;
								}
								id = ColorCodec.GetPropertyValue(((PropertyDataCollection)ColorCodec.GetProperties(item))[(string)ColorCodec.GetResourceString(1052)]).ToString();
								if (id.Length > 0 && AppSettings.IndexOfString(id, Strings.GetString(1078)) >= 0)
								{
									id = "";
								}
								if (ColorCodec.GetPropertyByName(ColorCodec.GetProperties(item), ColorCodec.GetResourceString(1140)) != null && ColorCodec.GetPropertyValue(item.Properties[(string)ColorCodec.GetResourceString(1140)]) != null)
								{
									if (ColorCodec.EqualStrings(ColorCodec.GetPropertyValue(ColorCodec.GetPropertyByName(ColorCodec.GetProperties(item), ColorCodec.GetResourceString(1140))).ToString(), Strings.GetString(1170)))
									{
										id = "";
									}
									if (ColorCodec.EqualStrings(ColorCodec.GetPropertyValue(item.Properties[(string)ColorCodec.GetResourceString(1140)]).ToString(), Strings.GetString(1180)))
									{
										id = "";
									}
								}
								if (ColorCodec.GetStringLength(id) != 0)
								{
									break;
								}
								id = string.Empty;
							}
						}
						catch
						{
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						ColorCodec.DisposeObject(enumerator);
					}
				}
				if (ColorCodec.EqualStrings(id, string.Empty))
				{
					id = "";
				}
				cachedLooseDiskDriveId = id;
				if (ColorCodec.GetStringLength(cachedLooseDiskDriveId) > 0)
				{
					char[] separators = { '\\' };
					string[] parts = (string[])AppSettings.SplitChars(cachedLooseDiskDriveId, separators);
					cachedLooseDiskDriveId = parts[parts.Length - 1];
				}
			}
			catch
			{
				cachedLooseDiskDriveId = "";
			}
			return cachedLooseDiskDriveId;
		}
	}
}
