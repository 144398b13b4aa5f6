using System;
using System.Runtime.InteropServices;

namespace Telerik.WinControls.UI
{
	/// <summary>
	/// Provides access to win32 system time. 
	/// </summary>
	public class Time
	{
		/// <summary>
		/// This cache is filled on the first call to GetTimeZones that finds the registry key, and
		/// it is never rebuilt afterwards. Zones added to the system after that first successful
		/// read do not appear in it.
		/// </summary>
		private static TimeZoneCollection timeZones;

		#region Methods

		/// <summary>
		/// Sets system time zone. Use this method to set the system time to any other supported timezone.
		/// </summary>
		public static bool SetTimeZone(SystemTime.TimeZoneInformation zoneInformation)
		{
			// The struct is passed by value into this method, so the ref call can only change the
			// local copy. The caller's struct is left unchanged.
			return SystemTime.SetTimeZoneInformation(ref zoneInformation);
		}

		/// <summary>
		/// This returns null when the Time Zones key cannot be opened. In that case nothing is
		/// cached, so the next call reads the registry again.
		/// </summary>
		public static TimeZoneCollection GetTimeZones()
		{
			if (timeZones == null)
			{
				// HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\Time Zones");

				if (key == null)
				{
					// Returning here before the cache is assigned means a missing key is never
					// stored as an empty collection.
					return null;
				}

				// The collection is assigned to the static field before it is filled, so the
				// entries are added straight into the shared cache.
				timeZones = new TimeZoneCollection();

				Microsoft.Win32.RegistryKey subKey = null;
				SystemTime.TimeZoneInformation timeZone;

				foreach (string keyName in key.GetSubKeyNames())
				{
					subKey = key.OpenSubKey(keyName);
					if (subKey != null)
					{
						// Each subkey starts from a fresh default struct, so no value left over
						// from the previous subkey carries into this one.
						timeZone = new SystemTime.TimeZoneInformation();

						object standardValue = subKey.GetValue("Std");
						if (standardValue != null)
						{
							// A subkey is kept only if it has all three values Std, Display and
							// TZI. If any one is missing, the subkey is skipped silently.
							timeZone.standardName = standardValue.ToString();
							object displayValue = subKey.GetValue("Display");
							if (displayValue != null)
							{
								// The Display text is stored in daylightName, and it also becomes
								// the collection key. The daylight name itself is not read.
								timeZone.daylightName = displayValue.ToString();
								object tziValue = subKey.GetValue("TZI");
								if (tziValue != null)
								{
									byte[] tziArray = (byte[])tziValue;
									// Only the first four bytes of TZI are decoded, as a
									// little-endian Int32, to fill the bias. The dates and the
									// other biases stay zero. For example, the bytes E4 FD FF FF
									// give -540.
									timeZone.bias = BitConverter.ToInt32(tziArray, 0);
									// Entries are keyed by the display text.
									// TimeZoneCollection.Add ignores a key that is already
									// present, so the first subkey seen with a given display text
									// wins.
									timeZones.Add(timeZone.daylightName, timeZone);
								}
							}
						}
						subKey.Close();
					}
				}

				key.Close();
			}

			return timeZones;
		}

		public static SystemTime.TimeZoneInformation GetTimeZoneInformation(TimeZone timeZone)
		{
			// Without the Time Zones key no entry can match, so the default struct below is returned.
			TimeZoneCollection zones = GetTimeZones() ?? new TimeZoneCollection();

			// Matching uses only the standard name, with a case-sensitive ordinal Equals.
			string standardName = timeZone.StandardName;

			// Hashtable enumeration order is unspecified. If two entries share a standard name,
			// which one is returned is not fixed.
			foreach (var key in zones.Keys)
			{
				SystemTime.TimeZoneInformation zoneInformation = (SystemTime.TimeZoneInformation) zones[key];
				if (zoneInformation.standardName.Equals(standardName))
				{
					return zoneInformation;
				}
			}

			// When no entry matches, the result is a default struct: bias 0, both names null and
			// zeroed dates.
			return new SystemTime.TimeZoneInformation();
		}

		#endregion
	}

	public class TimeZoneCollection : System.Collections.Hashtable
	{
		/// <summary>
		/// The getter casts the stored value to the struct. An absent name yields null from the
		/// base indexer, and unboxing null throws.
		/// </summary>
		public SystemTime.TimeZoneInformation this[string name]
		{
			get
			{
				return (SystemTime.TimeZoneInformation)base[name];
			}
			set
			{
				base[name] = value;
			}
		}

		/// <summary>
		/// If the name is already present, the call is ignored rather than throwing as
		/// Hashtable.Add would. The existing entry is kept.
		/// </summary>
		public void Add(string name, SystemTime.TimeZoneInformation zoneInformation)
		{
			if (!this.Contains(name))
			{
				base.Add(name, zoneInformation);
			}
		}
	}


    /// <summary>
    /// Time zone information as stored in the registry.
    /// </summary>
	public struct REG_TIME_ZONE_INFORMATION
	{
		public int Bias; 
		public int StandardBias;  

        public int DaylightBias;

        public Telerik.WinControls.UI.SYSTEMTIME StandardDate;
		public Telerik.WinControls.UI.SYSTEMTIME DaylightDate;
	}


	public struct SYSTEMTIME 
	{
		public ushort wYear;
        public ushort wMonth; 
		public ushort wDayOfWeek; 
		public ushort wDay; 
		public ushort wHour; 
		public ushort wMinute; 
		public ushort wSecond; 
		public ushort wMilliseconds;
	}

    /// <summary>
    /// Holds the bias, names and transition dates of a time zone.
    /// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode )]
	public struct TIME_ZONE_INFORMATION
	{
        /// <summary>
        /// The current bias for local time translation on this computer, in minutes.
        /// The bias is the difference, in minutes, between Coordinated Universal Time (UTC) and local time.
        /// All translations between UTC and local time are based on the following formula:
        /// 
        /// UTC = local time + bias.
        /// </summary>
		public int Bias;

        /// <summary>
        /// Standard name
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string StandardName;

        /// <summary>
        /// Standard date
        /// </summary>
		public SYSTEMTIME StandardDate;

        /// <summary>
        /// Standard bias
        /// </summary>
		public int StandardBias;

        /// <summary>
        /// Daylight light name
        /// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)] 
		public string DaylightName;

        /// <summary>
        /// Daylight date
        /// </summary>
		public Telerik.WinControls.UI.SYSTEMTIME DaylightDate;

        /// <summary>
        /// Daylight bias
        /// </summary>
		public int DaylightBias;
	}
}
