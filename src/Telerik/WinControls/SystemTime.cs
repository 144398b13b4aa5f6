using System.Runtime.InteropServices;

namespace Telerik.WinControls
{
    /// <summary>
    /// Provides access the System Time via Win32.
    /// </summary>
    public class SystemTime
    {
        
		
        /// <summary>
		/// Retrieves information about the system's current time zone.
		/// <param name="lpTimeZoneInformation">receives the time zone information. A pointer to a TIME_ZONE_INFORMATION structure.</param>
		/// <returns>If the function succeeds, the return value is one of the following values:
		/// If the function fails, the return value is 0XFFFFFFFF. To get extended error information, call GetLastError.
		///</returns>
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint="GetTimeZoneInformation", CharSet=CharSet.Auto)]
		internal static extern int GetTimeZoneInformation ( out TimeZoneInformation lpTimeZoneInformation);

		/// <summary>
		/// This function sets the current time-zone information. Use this value to set a time-zone that might not be in the Registry.
		/// <param name="lpTimeZoneInformation">A pointer to a TIME_ZONE_INFORMATION structure that specifies new parameters for the time-zone information.</param>
		///<returns>If the function succeeds, the return value is true.</returns>
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint="SetTimeZoneInformation", CharSet=CharSet.Auto)]
		internal static extern bool SetTimeZoneInformation (ref TimeZoneInformation lpTimeZoneInformation);

		#region Structures

		/// <summary>
		/// The SYSTEMTIME structure represents a date and time using individual members for the month, day, year, weekday, hour, minute, second, and millisecond.
		/// Default values are UTC.
		/// </summary>
		public struct SYSTEMTIME
		{
			/// <summary>
			/// The year. The valid values for this member are 1601 through 30827.
			/// </summary>
			public short wYear; 
			/// <summary>
			/// The month. January=1, February=2, etc.
			/// </summary>
			public short wMonth;
			/// <summary>
			/// The day of the week. The day of the week. Sunday=0, Monday=1, etc.
			/// </summary>
			public short wDayOfWeek;
			/// <summary>
			/// The day of the month. The valid values for this member are 1 through 31.
			/// </summary>
			public short wDay;
			/// <summary>
			/// The hour. The valide values for this member are 0 through 23.
			/// </summary>
			public short wHour;
			/// <summary>
			/// The minute. The valid values for this member are 0 through 59.
			/// </summary>
			public short wMinute;
			/// <summary>
			/// The second. The valid values for this member are 0 through 59.
			/// </summary>
			public short wSecond;
			/// <summary>
			/// The millisecond. The valid values for this member are 0 through 999.
			/// </summary>
			public short wMilliseconds;
		} 

		/// <summary>
		/// The TimeZoneInformation structure holds the bias, names and transition dates of a time zone.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct TimeZoneInformation
		{
			/// <summary>
			/// The current bias for local time translation on this computer, in minutes. 
			/// The bias is the difference, in minutes, between Coordinated Universal Time (UTC) and local time. 
			/// All translations between UTC and local time are based on the following formula:
			/// 
			/// UTC = local time + bias
			/// </summary>
			public int bias;

			/// <summary>
			/// Standard name
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
			public string standardName;

			/// <summary>
			/// The SYSTEMTIME structure that contains a date and local time when the transition from daylight saving time to standard time 
			/// occurs on this operating system. If this date is not specified, the wMonth member in the SYSTEMTIME structure must be zero.
			/// </summary>
			public SYSTEMTIME standardDate;

			/// <summary>
			/// The bias value to be used during local time translations that occur during standard time. 
			/// This member is ignored if a value for the StandardDate member is not supplied.
			/// 
			/// This value is added to the value of the Bias member to form the bias used during standard time. 
			/// In most time zones, the value of this member is zero.
			/// </summary>
			public int standardBias;

			/// <summary>
			/// Daylight light name
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
			public string daylightName;
		
			/// <summary>
			/// A SYSTEMTIME structure that contains a date and local time when the transition from standard time to daylight saving time 
			/// occurs on this operating system. If this date is not specified, the wMonth member in the SYSTEMTIME structure must be zero.
			/// 
			/// If this date is specified, the DaylightDate value in the TIME_ZONE_INFORMATION structure must also be specified. 
			/// Otherwise, the system assumes the time zone data is invalid and no changes will be applied.
			/// </summary>
			public SYSTEMTIME daylightDate;

			/// <summary>
			/// This value is added to the value of the Bias member to form the bias used during daylight saving time. 
			/// In most time zones, the value of this member is –60.
			/// </summary>
			public int daylightBias;
		}
		#endregion
		
		/// <summary>
		/// The constructor does nothing and an instance holds no state. All the interop members are
		/// static, and the Win32 calls are internal, so code outside this assembly changes the time
		/// zone through Time.SetTimeZone instead of calling them here.
		/// </summary>
		public SystemTime()
		{
			
		}
    }
}
