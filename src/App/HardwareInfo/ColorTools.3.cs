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
		internal static string ProtectMachineKey(bool option1, bool option2, bool option3, bool option4)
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
				bytes = (byte[])fFN8S6HmZnEaiawFpil(MiesEAHDcv95lyP8GiB(va2KSrHMetCXkOSoV2G(), NAvELVH4bZOxJdpmxK4()));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[3].ToString((string)prnjM5H7pP1jo2L7vMs(996)));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[11].ToString((string)prnjM5H7pP1jo2L7vMs(996)), prnjM5H7pP1jo2L7vMs(990));
			}
			else
			{
				// When option1 is false, the key is seeded with a fixed resource string instead of
				// a hardware-derived value. The later steps still run on this seed.
				key = (string)prnjM5H7pP1jo2L7vMs(1004);
			}

			if (option2)
			{
				bytes = (byte[])fFN8S6HmZnEaiawFpil(((Encoding)va2KSrHMetCXkOSoV2G()).GetBytes(nIbOKGuChe()));
				key += bytes[3].ToString((string)prnjM5H7pP1jo2L7vMs(996));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[11].ToString((string)prnjM5H7pP1jo2L7vMs(996)), prnjM5H7pP1jo2L7vMs(990));
			}
			else
			{
				// This branch uses the current key as input rather than a machine value. With
				// option1 false, its result depends only on the fixed seed.
				bytes = (byte[])fFN8S6HmZnEaiawFpil(MiesEAHDcv95lyP8GiB(va2KSrHMetCXkOSoV2G(), key));
				// Takes indices 15 and 7 where the option2 branch uses 3 and 11. Both arrays must
				// be at least 16 bytes long, or this throws IndexOutOfRangeException.
				key += bytes[15].ToString((string)prnjM5H7pP1jo2L7vMs(996));
				key = string.Concat(key, bytes[7].ToString((string)prnjM5H7pP1jo2L7vMs(996)), Strings.IfH6Q52Rg(990));
			}

			if (option3)
			{
				bytes = (byte[])fFN8S6HmZnEaiawFpil(MiesEAHDcv95lyP8GiB(Encoding.Unicode, Q0lHLqHoSLi4i3yLRMM()));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[3].ToString(Strings.IfH6Q52Rg(996)));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[11].ToString((string)prnjM5H7pP1jo2L7vMs(996)), prnjM5H7pP1jo2L7vMs(990));
			}
			else
			{
				// Uses Encoding.Unicode directly rather than the shared encoding, so the same key
				// text gives different bytes here than in the other branches.
				bytes = (byte[])fFN8S6HmZnEaiawFpil(Encoding.Unicode.GetBytes(key));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[2].ToString((string)prnjM5H7pP1jo2L7vMs(996)));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[14].ToString((string)prnjM5H7pP1jo2L7vMs(996)), Strings.IfH6Q52Rg(990));
			}

			if (option4)
			{
				bytes = (byte[])fFN8S6HmZnEaiawFpil(MiesEAHDcv95lyP8GiB(va2KSrHMetCXkOSoV2G(), LCCrvuHntPWCjUU9xLD()));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[3].ToString((string)prnjM5H7pP1jo2L7vMs(996)));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[11].ToString(Strings.IfH6Q52Rg(996)), Strings.IfH6Q52Rg(990));
			}
			else
			{
				// This branch passes its bytes through Strings.gdmRlLYLq, while the matching
				// branch in BuildMachineKey uses the other helper. The two methods therefore
				// produce different keys for the same options.
				bytes = Strings.gdmRlLYLq((byte[])MiesEAHDcv95lyP8GiB(va2KSrHMetCXkOSoV2G(), key));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[1].ToString(Strings.IfH6Q52Rg(996)));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[9].ToString((string)prnjM5H7pP1jo2L7vMs(996)), prnjM5H7pP1jo2L7vMs(990));
			}

			// The final step always runs, whatever the options are. It appends two more formatted
			// bytes taken from the full key.
			bytes = Strings.gdmRlLYLq((byte[])MiesEAHDcv95lyP8GiB(Encoding.Unicode, key));
			key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[1].ToString((string)prnjM5H7pP1jo2L7vMs(996)));
			key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[9].ToString(Strings.IfH6Q52Rg(996)));
			return key;
		}

		/// <summary>
		/// Follows the same step pattern as ProtectMachineKey but uses other sources and helpers.
		/// The two methods are not interchangeable, so any stored key must be checked with the
		/// method that produced it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BuildMachineKey(bool option1, bool option2, bool option3, bool option4)
		{
			string key = "";
			byte[] bytes;

			// Runs before any branch, so every path through the method sees its effect.
			XWSDs4HLefemXUvJfBx(true);
			if (option1)
			{
				bytes = (byte[])fFN8S6HmZnEaiawFpil(((Encoding)va2KSrHMetCXkOSoV2G()).GetBytes((string)NAvELVH4bZOxJdpmxK4()));
				key += bytes[3].ToString((string)prnjM5H7pP1jo2L7vMs(996));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[11].ToString((string)prnjM5H7pP1jo2L7vMs(996)), Strings.IfH6Q52Rg(990));
			}
			else
			{
				key = (string)prnjM5H7pP1jo2L7vMs(1004);
			}

			if (option2)
			{
				bytes = (byte[])fFN8S6HmZnEaiawFpil(MiesEAHDcv95lyP8GiB(va2KSrHMetCXkOSoV2G(), T9mGeTHbE51BdU2pUtg()));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[3].ToString(Strings.IfH6Q52Rg(996)));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[11].ToString((string)prnjM5H7pP1jo2L7vMs(996)), Strings.IfH6Q52Rg(990));
			}
			else
			{
				bytes = (byte[])fFN8S6HmZnEaiawFpil(MiesEAHDcv95lyP8GiB(va2KSrHMetCXkOSoV2G(), key));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[15].ToString((string)prnjM5H7pP1jo2L7vMs(996)));
				key = string.Concat(key, bytes[7].ToString((string)prnjM5H7pP1jo2L7vMs(996)), (string)prnjM5H7pP1jo2L7vMs(990));
			}

			if (option3)
			{
				bytes = (byte[])fFN8S6HmZnEaiawFpil(MiesEAHDcv95lyP8GiB(va2KSrHMetCXkOSoV2G(), Q0lHLqHoSLi4i3yLRMM()));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[3].ToString(Strings.IfH6Q52Rg(996)));
				key = string.Concat(key, bytes[11].ToString(Strings.IfH6Q52Rg(996)), (string)prnjM5H7pP1jo2L7vMs(990));
			}
			else
			{
				bytes = (byte[])fFN8S6HmZnEaiawFpil(Encoding.Unicode.GetBytes(key));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[2].ToString((string)prnjM5H7pP1jo2L7vMs(996)));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[14].ToString(Strings.IfH6Q52Rg(996)), prnjM5H7pP1jo2L7vMs(990));
			}

			if (option4)
			{
				bytes = Strings.gdmRlLYLq((byte[])MiesEAHDcv95lyP8GiB(va2KSrHMetCXkOSoV2G(), SUywp6Hx7igf1dVaewa()));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[3].ToString(Strings.IfH6Q52Rg(996)));
				key = (string)eSgr6cHCBVrFGwhdohZ(key, bytes[11].ToString((string)prnjM5H7pP1jo2L7vMs(996)), Strings.IfH6Q52Rg(990));
			}
			else
			{
				bytes = (byte[])fFN8S6HmZnEaiawFpil(MiesEAHDcv95lyP8GiB(va2KSrHMetCXkOSoV2G(), key));
				key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[1].ToString(Strings.IfH6Q52Rg(996)));
				key = string.Concat(key, bytes[9].ToString((string)prnjM5H7pP1jo2L7vMs(996)), (string)prnjM5H7pP1jo2L7vMs(990));
			}

			bytes = (byte[])fFN8S6HmZnEaiawFpil(MiesEAHDcv95lyP8GiB(Encoding.Unicode, key));
			key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[1].ToString((string)prnjM5H7pP1jo2L7vMs(996)));
			key = (string)jFiKYUHkFVFXuyotuX9(key, bytes[9].ToString((string)prnjM5H7pP1jo2L7vMs(996)));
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
			if (cachedFlag1)
			{
				return cachedText1;
			}
			// The flag is set before the query runs. A call made while this one is still in
			// progress gets the old cached text, not a new read.
			cachedFlag1 = true;
			try
			{
				string id = string.Empty;
				ManagementClass managementClass = new ManagementClass(Strings.IfH6Q52Rg(1018));
				ManagementObjectCollection instances = (ManagementObjectCollection)LPb8LSHJvrsubFxkDPR(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)pBa2e0HKoLGlpFV5YdG(instances);
				try
				{
					while (ByC5TxHdUN4s7axTBow(enumerator))
					{
						ManagementObject item = (ManagementObject)zmdCQnHq40Zvy31cW8D(enumerator);
						try
						{
							// Once an item has produced an accepted id, later items are skipped.
							if (JHI9llHwPY1Jrqyf6Z0(id, string.Empty))
							{
								// Items whose property is missing or null are passed over rather
								// than treated as empty ids.
								if (fqMiDQHSOhwEBnLunTa(N2NNQQH8MTQ6D6JMqnP(item), Strings.IfH6Q52Rg(1052)) == null || ((PropertyDataCollection)N2NNQQH8MTQ6D6JMqnP(item))[(string)prnjM5H7pP1jo2L7vMs(1052)].Value == null)
								{
									continue;
								}
								id = FBTUoYHyVh0ivCqdVsr(fqMiDQHSOhwEBnLunTa(item.Properties, prnjM5H7pP1jo2L7vMs(1052))).ToString();
								// Each of the following checks can reject the current item by
								// clearing id. All of them run, and any single match rejects the
								// item.
								if (id.Length > 0 && Htvhs2HGOl6nbtm4SLh(id, prnjM5H7pP1jo2L7vMs(1078)) >= 0)
								{
									id = "";
								}
								if (fqMiDQHSOhwEBnLunTa(item.Properties, prnjM5H7pP1jo2L7vMs(1096)) != null
									&& item.Properties[Strings.IfH6Q52Rg(1096)].Value != null
									&& Htvhs2HGOl6nbtm4SLh(item.Properties[Strings.IfH6Q52Rg(1096)].Value.ToString().ToUpper(), prnjM5H7pP1jo2L7vMs(1118)) >= 0)
								{
									id = "";
								}
								if (fqMiDQHSOhwEBnLunTa(N2NNQQH8MTQ6D6JMqnP(item), Strings.IfH6Q52Rg(1140)) != null && FBTUoYHyVh0ivCqdVsr(fqMiDQHSOhwEBnLunTa(item.Properties, prnjM5H7pP1jo2L7vMs(1140))) != null)
								{
									if (JHI9llHwPY1Jrqyf6Z0(FBTUoYHyVh0ivCqdVsr(fqMiDQHSOhwEBnLunTa(N2NNQQH8MTQ6D6JMqnP(item), prnjM5H7pP1jo2L7vMs(1140))).ToString(), prnjM5H7pP1jo2L7vMs(1170)))
									{
										id = "";
									}
									if (JHI9llHwPY1Jrqyf6Z0(((PropertyDataCollection)N2NNQQH8MTQ6D6JMqnP(item))[(string)prnjM5H7pP1jo2L7vMs(1140)].Value.ToString(), prnjM5H7pP1jo2L7vMs(1180)))
									{
										id = "";
									}
								}
								// A non-empty id ends the search. A rejected item resets id so
								// that the next instance gets a chance.
								if (NhcD7OH9IKMrpVZFLiZ(id) != 0)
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
						pubAZ0HQussNCCJR30E(enumerator);
					}
				}
				if (JHI9llHwPY1Jrqyf6Z0(id, string.Empty))
				{
					id = "";
				}
				cachedText1 = id;
				if (cachedText1.Length > 0)
				{
					// Keeps only the text after the last backslash. A value with no backslash is
					// kept as it is.
					char[] separators = { '\\' };
					string[] parts = cachedText1.Split(separators);
					cachedText1 = parts[parts.Length - 1];
				}
			}
			catch
			{
				cachedText1 = "";
			}
			return cachedText1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadProcessorId2()
		{
			if (cachedFlag2)
			{
				return cachedText2;
			}
			cachedFlag2 = true;
			try
			{
				string id = string.Empty;
				ManagementClass managementClass = new ManagementClass((string)prnjM5H7pP1jo2L7vMs(1018));
				ManagementObjectCollection instances = (ManagementObjectCollection)LPb8LSHJvrsubFxkDPR(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)pBa2e0HKoLGlpFV5YdG(instances);
				try
				{
					while (enumerator.MoveNext())
					{
						ManagementObject item = (ManagementObject)enumerator.Current;
						try
						{
							if (id == string.Empty)
							{
								if (fqMiDQHSOhwEBnLunTa(N2NNQQH8MTQ6D6JMqnP(item), prnjM5H7pP1jo2L7vMs(1052)) == null || FBTUoYHyVh0ivCqdVsr(fqMiDQHSOhwEBnLunTa(N2NNQQH8MTQ6D6JMqnP(item), prnjM5H7pP1jo2L7vMs(1052))) == null)
								{
									continue;
								}
								id = FBTUoYHyVh0ivCqdVsr(((PropertyDataCollection)N2NNQQH8MTQ6D6JMqnP(item))[(string)prnjM5H7pP1jo2L7vMs(1052)]).ToString();
								if (id.Length > 0 && Htvhs2HGOl6nbtm4SLh(id, Strings.IfH6Q52Rg(1078)) >= 0)
								{
									id = "";
								}
								if (fqMiDQHSOhwEBnLunTa(N2NNQQH8MTQ6D6JMqnP(item), prnjM5H7pP1jo2L7vMs(1140)) != null && FBTUoYHyVh0ivCqdVsr(item.Properties[(string)prnjM5H7pP1jo2L7vMs(1140)]) != null)
								{
									if (JHI9llHwPY1Jrqyf6Z0(FBTUoYHyVh0ivCqdVsr(fqMiDQHSOhwEBnLunTa(N2NNQQH8MTQ6D6JMqnP(item), prnjM5H7pP1jo2L7vMs(1140))).ToString(), Strings.IfH6Q52Rg(1170)))
									{
										id = "";
									}
									if (JHI9llHwPY1Jrqyf6Z0(FBTUoYHyVh0ivCqdVsr(item.Properties[(string)prnjM5H7pP1jo2L7vMs(1140)]).ToString(), Strings.IfH6Q52Rg(1180)))
									{
										id = "";
									}
								}
								if (NhcD7OH9IKMrpVZFLiZ(id) != 0)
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
						pubAZ0HQussNCCJR30E(enumerator);
					}
				}
				if (JHI9llHwPY1Jrqyf6Z0(id, string.Empty))
				{
					id = "";
				}
				cachedText2 = id;
				if (NhcD7OH9IKMrpVZFLiZ(cachedText2) > 0)
				{
					char[] separators = { '\\' };
					string[] parts = (string[])rBnlHyHew4vb5cO4YPA(cachedText2, separators);
					cachedText2 = parts[parts.Length - 1];
				}
			}
			catch
			{
				cachedText2 = "";
			}
			return cachedText2;
		}
	}
}
