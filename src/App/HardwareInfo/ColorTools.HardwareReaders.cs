/*
 * Reads hardware identifiers through WMI (System.Management) and caches each one in a static field
 * paired with a loaded flag, so the queries run at most once per process. The two serial readers
 * make two passes. The first query keeps the objects that pass property filters and collects a key
 * from each. The second query is searched for an object whose property 1406 equals a collected
 * key, and that object's property 1308 is taken. The other readers take the first usable property
 * from the instances of a ManagementClass. Errors are swallowed and yield an empty string or a
 * fallback.
 */
using System;
using System.Collections;
using System.Management;
using System.Runtime.CompilerServices;

namespace App.HardwareInfo
{
	internal sealed partial class ColorTools
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadWmiSerialNumber()
		{
			if (serialNumberLoaded)
			{
				return cachedSerialNumber;
			}
			// The flag is set before the query runs, so a failing or empty lookup is not retried.
			// Later calls return whatever the cache holds at that point.
			serialNumberLoaded = true;
			try
			{
				ArrayList arrayList = new ArrayList();
				ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher((string)ColorCodec.GetResourceString(1192));
				using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)ColorCodec.GetManagementEnumerator(ColorCodec.GetManagementObjects(managementObjectSearcher)))
				{
					while (managementObjectEnumerator.MoveNext())
					{
						ManagementObject managementObject = (ManagementObject)ColorCodec.GetCurrentManagementObject(managementObjectEnumerator);
						if (ColorCodec.GetManagementProperty(managementObject, Resources2.Strings.GetString(1254)) == null)
						{
							continue;
						}
						if (ColorCodec.GetManagementProperty(managementObject, Resources2.Strings.GetString(1140)) == null || !ColorCodec.NotEqualStrings(managementObject[(string)ColorCodec.GetResourceString(1140)].ToString(), ColorCodec.GetResourceString(1170)))
						{
							continue;
						}
						if (!ColorCodec.NotEqualStrings(managementObject[(string)ColorCodec.GetResourceString(1140)].ToString(), ColorCodec.GetResourceString(1180)))
						{
							continue;
						}
						// An object is also skipped when property 1096 exists and its text equals
						// resource string 1274.
						if (ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1096)) != null && managementObject[(string)ColorCodec.GetResourceString(1096)].ToString() == Resources2.Strings.GetString(1274))
						{
							continue;
						}
						object serial = ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1308));
						// A serial is accepted only when it is non-null, not blank after trimming,
						// and does not start with character code 31. The first such serial ends
						// the whole method at once.
						if (serial != null && !ColorCodec.EqualStrings(ColorCodec.TrimString(serial.ToString()), string.Empty) && ColorCodec.GetCharAt(serial.ToString(), 0) != ColorCodec.IntToChar(31))
						{
							cachedSerialNumber = (string)ColorCodec.TrimString(serial.ToString());
							return cachedSerialNumber;
						}
						// When an object has no usable serial, its property 1254 becomes a key for
						// the second pass. Keys are collected only from objects seen before a
						// serial is found.
						ColorCodec.ListAdd(arrayList, ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1254)).ToString());
					}
				}
				managementObjectSearcher = new ManagementObjectSearcher(Resources2.Strings.GetString(1336));
				// The second collection is fetched once and re-enumerated for every key, so the
				// work grows as keys × objects.
				ManagementObjectCollection secondPassCollection = (ManagementObjectCollection)ColorCodec.GetManagementObjects(managementObjectSearcher);
				IEnumerator enumerator = (IEnumerator)ColorCodec.GetListEnumerator(arrayList);
				try
				{
					while (ByteSource.MoveNextOf(enumerator))
					{
						string value = (string)enumerator.Current;
						using (ManagementObjectCollection.ManagementObjectEnumerator secondPassEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)ColorCodec.GetManagementEnumerator(secondPassCollection))
						{
							while (ColorCodec.MoveNextManagement(secondPassEnumerator))
							{
								ManagementObject managementObject = (ManagementObject)ColorCodec.GetCurrentManagementObject(secondPassEnumerator);
								if (ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1406)) == null)
								{
									continue;
								}
								string deviceId = ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1406)).ToString();
								if (deviceId != value)
								{
									continue;
								}
								if (ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1308)) == null)
								{
									continue;
								}
								object serial = ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1308));
								if (serial == null || ColorCodec.EqualStrings(serial.ToString(), string.Empty) || ColorCodec.GetCharAt(serial.ToString(), 0) == ColorCodec.IntToChar(31))
								{
									// The break only stops the search for the current key; the
									// outer loop then tries the next collected key.
									break;
								}
								// The value is trimmed, and every occurrence of resource string
								// 320 is removed before it is cached.
								cachedSerialNumber = serial.ToString().Trim().Replace((string)ColorCodec.GetResourceString(320), "");
								return cachedSerialNumber;
							}
						}
					}
				}
				finally
				{
					// The list enumerator is disposed only if it implements IDisposable, and this
					// runs whether the loop returns, ends or throws.
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						ColorCodec.DisposeObject(disposable);
					}
				}
			}
			catch
			{
				// After an exception the cache holds "", and later calls return that value without
				// querying again.
				cachedSerialNumber = "";
			}
			// The method returns "" when neither pass finds a serial. In that case the cache is
			// not assigned on this path.
			return "";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadDiskDriveIdOrFallback()
		{
			if (diskDriveIdOrFallbackLoaded)
			{
				return cachedDiskDriveIdOrFallback;
			}
			// The result of ReadLooseDiskDriveId is cached. If that call throws, resource string
			// 1416 is cached instead, and it is returned on every later call.
			diskDriveIdOrFallbackLoaded = true;
			try
			{
				cachedDiskDriveIdOrFallback = ReadLooseDiskDriveId();
			}
			catch
			{
				cachedDiskDriveIdOrFallback = Resources2.Strings.GetString(1416);
			}
			return cachedDiskDriveIdOrFallback;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadBaseboardSerial()
		{
			if (baseboardSerialLoaded)
			{
				return cachedBaseboardSerial;
			}
			baseboardSerialLoaded = true;
			try
			{
				ArrayList arrayList = new ArrayList();
				// The first pass uses the same query and the same filters on 1254 and 1140 as
				// ReadWmiSerialNumber. It omits the check on 1096 and reads no serial here, so
				// every object that passes adds its key.
				using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)ColorCodec.GetManagementEnumerator(ColorCodec.GetManagementObjects(new ManagementObjectSearcher((string)ColorCodec.GetResourceString(1192)))))
				{
					while (ColorCodec.MoveNextManagement(managementObjectEnumerator))
					{
						ManagementObject managementObject = (ManagementObject)ColorCodec.GetCurrentManagementObject(managementObjectEnumerator);
						if (ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1254)) == null)
						{
							continue;
						}
						if (ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1140)) == null)
						{
							continue;
						}
						if (!ColorCodec.NotEqualStrings(ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1140)).ToString(), ColorCodec.GetResourceString(1170)))
						{
							continue;
						}
						if (!ColorCodec.NotEqualStrings(ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1140)).ToString(), Resources2.Strings.GetString(1180)))
						{
							continue;
						}
						arrayList.Add(ColorCodec.GetManagementProperty(managementObject, Resources2.Strings.GetString(1254)).ToString());
					}
				}
				ManagementObjectCollection managementObjectCollection = new ManagementObjectSearcher((string)ColorCodec.GetResourceString(1336)).Get();
				IEnumerator enumerator = (IEnumerator)ColorCodec.GetListEnumerator(arrayList);
				try
				{
					while (enumerator.MoveNext())
					{
						string value = (string)enumerator.Current;
						using (ManagementObjectCollection.ManagementObjectEnumerator secondPassEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)ColorCodec.GetManagementEnumerator(managementObjectCollection))
						{
							while (secondPassEnumerator.MoveNext())
							{
								ManagementObject managementObject = (ManagementObject)ColorCodec.GetCurrentManagementObject(secondPassEnumerator);
								if (ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1406)) == null)
								{
									continue;
								}
								if (!ColorCodec.EqualStrings(ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1406)).ToString(), value))
								{
									continue;
								}
								if (ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1308)) == null)
								{
									continue;
								}
								object serial = ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1308));
								// As in ReadWmiSerialNumber, a null, empty or
								// character-31-prefixed serial stops the scan for this key only.
								// The accepted value is trimmed but nothing is removed from it.
								if (serial == null || ColorCodec.EqualStrings(serial.ToString(), string.Empty) || ColorCodec.GetCharAt(serial.ToString(), 0) == ColorCodec.IntToChar(31))
								{
									break;
								}
								cachedBaseboardSerial = (string)ColorCodec.TrimString(serial.ToString());
								return cachedBaseboardSerial;
							}
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						ColorCodec.DisposeObject(disposable);
					}
				}
			}
			catch
			{
				cachedBaseboardSerial = "";
			}
			return "";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadBiosVersion()
		{
			if (!biosVersionLoaded)
			{
				try
				{
					string value = string.Empty;
					ManagementClass managementClass = new ManagementClass((string)ColorCodec.GetResourceString(908));
					ManagementObjectCollection managementObjectCollection = (ManagementObjectCollection)ColorCodec.GetInstancesOf(managementClass);
					using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)ColorCodec.GetManagementEnumerator(managementObjectCollection))
					{
						while (ColorCodec.MoveNextManagement(managementObjectEnumerator))
						{
							ManagementObject managementObject = (ManagementObject)managementObjectEnumerator.Current;
							if (value == string.Empty)
							{
								try
								{
									// Each object gets its own try/catch. A missing property or a
									// null Value makes the ToString call throw, which skips that
									// object and keeps the loop going.
									value = ((PropertyData)ColorCodec.GetPropertyByName(ColorCodec.GetProperties(managementObject), ColorCodec.GetResourceString(964))).Value.ToString();
									if (ColorCodec.GetStringLength(value) != 0)
									{
										break;
									}
									value = string.Empty;
								}
								catch
								{
								}
							}
						}
					}
					// The cache is assigned only when enumeration finishes without throwing. After
					// an outer exception, it keeps whatever it held before.
					cachedBiosVersion = value;
				}
				catch
				{
				}
				biosVersionLoaded = true;
			}
			// A non-empty cached value is returned as is. Any other value is normalised to "" and
			// stored.
			if (!ColorCodec.EqualStrings(cachedBiosVersion, string.Empty))
			{
				return cachedBiosVersion;
			}
			cachedBiosVersion = "";
			return cachedBiosVersion;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadDiskSerial()
		{
			if (!diskSerialLoaded)
			{
				string text = string.Empty;
				try
				{
					if (text == string.Empty)
					{
						ManagementClass managementClass = new ManagementClass((string)ColorCodec.GetResourceString(1450));
						ManagementObjectCollection managementObjectCollection = (ManagementObjectCollection)ColorCodec.GetInstancesOf(managementClass);
						using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)ColorCodec.GetManagementEnumerator(managementObjectCollection))
						{
							while (ColorCodec.MoveNextManagement(managementObjectEnumerator))
							{
								ManagementObject managementObject = (ManagementObject)ColorCodec.GetCurrentManagementObject(managementObjectEnumerator);
								if (ColorCodec.EqualStrings(text, string.Empty))
								{
									try
									{
										// Property 1308 is read through the PropertyDataCollection
										// indexer. A missing property throws inside the inner try,
										// so the loop moves on to the next instance.
										text = ColorCodec.GetPropertyValue(((PropertyDataCollection)ColorCodec.GetProperties(managementObject))[(string)ColorCodec.GetResourceString(1308)]).ToString();
										if (text.Length != 0)
										{
											break;
										}
										text = string.Empty;
									}
									catch
									{
									}
								}
							}
						}
					}
				}
				catch
				{
				}
				// The cache and flag are set after the try, so they are assigned even when the
				// query failed and text is still empty.
				cachedDiskSerial = text;
				diskSerialLoaded = true;
			}
			if (ColorCodec.EqualStrings(cachedDiskSerial, string.Empty))
			{
				cachedDiskSerial = "";
			}
			return cachedDiskSerial;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadProcessorId()
		{
			if (!processorIdLoaded)
			{
				try
				{
					string value = string.Empty;
					ManagementClass managementClass = new ManagementClass((string)ColorCodec.GetResourceString(1492));
					ManagementObjectCollection managementObjectCollection = (ManagementObjectCollection)ColorCodec.GetInstancesOf(managementClass);
					using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = managementObjectCollection.GetEnumerator())
					{
						while (ColorCodec.MoveNextManagement(managementObjectEnumerator))
						{
							ManagementObject managementObject = (ManagementObject)ColorCodec.GetCurrentManagementObject(managementObjectEnumerator);
							// The found check sits at the top of the loop, so the enumerator
							// advances once more after a match before the loop breaks.
							if (value != string.Empty)
							{
								break;
							}
							try
							{
								// An object is used only when property 1562 is present and true,
								// and property 1584 is non-null. If 1562 is not a bool, the cast
								// throws and the inner catch skips the object.
								if (ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1562)) != null)
								{
									if (!(bool)ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1562)))
									{
										continue;
									}
									if (managementObject[Resources2.Strings.GetString(1584)] == null)
									{
										continue;
									}
									value = ColorCodec.GetManagementProperty(managementObject, ColorCodec.GetResourceString(1584)).ToString();
									// Every occurrence of resource string 1608 is removed from the
									// identifier. For example, if 1608 were "-", the text "AB-CD"
									// would become "ABCD".
									value = value.Replace((string)ColorCodec.GetResourceString(1608), "");
								}
							}
							catch
							{
							}
						}
					}
					cachedProcessorId = value;
				}
				catch
				{
				}
				processorIdLoaded = true;
			}
			// As in ReadBiosVersion, an empty or unset cache is replaced by "" before it is
			// returned.
			if (!ColorCodec.EqualStrings(cachedProcessorId, string.Empty))
			{
				return cachedProcessorId;
			}
			cachedProcessorId = "";
			return cachedProcessorId;
		}
	}
}
