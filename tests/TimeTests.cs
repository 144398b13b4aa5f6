/*
 * Tests Time on a throwaway Mono file registry and against kernel32. GetTimeZones keys complete
 * zones by Display and skips subkeys lacking Display or TZI. GetTimeZoneInformation finds a zone
 * by the name Std holds, SetTimeZone is read back through SystemTime, and TimeZoneCollection keeps
 * the first value added under a name.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Xunit;

namespace RalriVo.Tests
{
    public class TimeTests
    {
        private const string TimeZonesKey = "Software\\Microsoft\\Windows NT\\CurrentVersion\\Time Zones";

        /// <summary>
        /// A zone with zero offset and no daylight rules whose standard and daylight names are both
        /// the given name, so lookups depend on the name alone.
        /// </summary>
        private class NamedTimeZone : TimeZone
        {
            private readonly string name;

            public NamedTimeZone(string name)
            {
                this.name = name;
            }

            public override string StandardName { get { return this.name; } }
            public override string DaylightName { get { return this.name; } }
            public override System.Globalization.DaylightTime GetDaylightChanges(int year) { return null; }
            public override TimeSpan GetUtcOffset(DateTime time) { return TimeSpan.Zero; }
        }

        /// <summary>
        /// A null display or TZI leaves that value unwritten, producing the incomplete entries
        /// GetTimeZones is expected to skip.
        /// </summary>
        private static void WriteZone(RegistryKey zones, string name, string std, string display, byte[] tzi)
        {
            using (RegistryKey zone = zones.CreateSubKey(name))
            {
                zone.SetValue("Std", std);
                if (display != null)
                    zone.SetValue("Display", display);
                if (tzi != null)
                    zone.SetValue("TZI", tzi, RegistryValueKind.Binary);
            }
        }

        // Time caches the zones for good after its first successful read, so the registry cases
        // run in this order in one test, on Mono's file registry in a fresh folder.
        [Fact]
        public void GetTimeZonesReadsCompleteZonesFromTheRegistry()
        {
            // A random folder gives Mono an empty registry, so the key is missing on the first
            // read.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);

            Assert.Null(Time.GetTimeZones());
            // With no match, GetTimeZoneInformation returns a structure whose standardName is
            // null.
            Assert.Null(Time.GetTimeZoneInformation(new NamedTimeZone("JST")).standardName);

            using (RegistryKey zones = Registry.LocalMachine.CreateSubKey(TimeZonesKey))
            {
                WriteZone(zones, "Tokyo Standard Time", "JST", "(UTC+09:00) Tokyo", new byte[] { 0xE4, 0xFD, 0xFF, 0xFF });
                WriteZone(zones, "UTC", "UTC", "(UTC) Coordinated Universal Time", new byte[4]);
                WriteZone(zones, "No TZI", "NTZ", "(UTC) No TZI", null);
                WriteZone(zones, "No Display", "NDP", null, new byte[4]);
            }
            TimeZoneCollection result = Time.GetTimeZones();

            // Only Tokyo and UTC have both Display and TZI, so two of the four subkeys make it in.
            Assert.Equal(2, result.Count);
            SystemTime.TimeZoneInformation tokyo = result["(UTC+09:00) Tokyo"];
            Assert.Equal(-540, tokyo.bias);
            Assert.Equal("JST", tokyo.standardName);
            Assert.Equal("(UTC+09:00) Tokyo", tokyo.daylightName);
            Assert.Equal(0, result["(UTC) Coordinated Universal Time"].bias);

            Assert.Equal("(UTC+09:00) Tokyo", Time.GetTimeZoneInformation(new NamedTimeZone("JST")).daylightName);
            // NTZ was skipped for lacking TZI, so looking it up finds nothing.
            Assert.Null(Time.GetTimeZoneInformation(new NamedTimeZone("NTZ")).standardName);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SetTimeZoneHandsTheZoneToKernel32()
        {
            SystemTime.TimeZoneInformation zone = new SystemTime.TimeZoneInformation();
            zone.bias = -540;
            zone.standardName = "JST";
            zone.daylightName = "(UTC+09:00) Tokyo";

            // This changes the machine's zone, which SystemTime.GetTimeZoneInformation then reads
            // back.
            Assert.True(Time.SetTimeZone(zone));

            SystemTime.TimeZoneInformation current;
            SystemTime.GetTimeZoneInformation(out current);
            Assert.Equal(-540, current.bias);
            Assert.Equal("JST", current.standardName);
            Assert.Equal("(UTC+09:00) Tokyo", current.daylightName);

            // Win32's TIME_ZONE_INFORMATION: Bias, StandardName, StandardDate, StandardBias,
            // DaylightName, DaylightDate, DaylightBias.
            Type layout = typeof(SystemTime.TimeZoneInformation);
            // Bias takes 4 bytes and each name takes 32 two-byte characters, so standardDate sits
            // at 4 + 64 = 68. A 16-byte SYSTEMTIME puts standardBias at 84 and daylightName at 88,
            // and daylightDate follows at 88 + 64 = 152.
            Assert.Equal(68, (int)Marshal.OffsetOf(layout, "standardDate"));
            Assert.Equal(84, (int)Marshal.OffsetOf(layout, "standardBias"));
            Assert.Equal(88, (int)Marshal.OffsetOf(layout, "daylightName"));
            Assert.Equal(152, (int)Marshal.OffsetOf(layout, "daylightDate"));
        }

        [Fact]
        public void TimeZoneCollectionKeepsTheFirstEntryForAName()
        {
            TimeZoneCollection zones = new TimeZoneCollection();
            SystemTime.TimeZoneInformation first = new SystemTime.TimeZoneInformation();
            first.bias = 60;

            zones.Add("zone", first);
            // The second Add under the same name is ignored without throwing.
            zones.Add("zone", new SystemTime.TimeZoneInformation());

            Assert.Equal(60, zones["zone"].bias);
            // A name never added makes the indexer throw NullReferenceException.
            Assert.Throws<NullReferenceException>(() => zones["absent"]);
        }
    }
}
