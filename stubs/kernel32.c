/* Stand-in for kernel32, which this machine does not have: the two functions that
 * Telerik.WinControls.SystemTime declares, holding one "current time zone" for this process.
 * The zone is laid out as Win32's TIME_ZONE_INFORMATION: Unicode names of 32 characters,
 * 172 bytes in all. */
#include <stdint.h>

typedef struct
{
    int32_t bias;
    uint16_t standardName[32];
    uint16_t standardDate[8];
    int32_t standardBias;
    uint16_t daylightName[32];
    uint16_t daylightDate[8];
    int32_t daylightBias;
} TimeZoneInformation;

static TimeZoneInformation currentZone;

int32_t SetTimeZoneInformation(const TimeZoneInformation *zone)
{
    currentZone = *zone;
    return 1;
}

/* Returns TIME_ZONE_ID_UNKNOWN. */
int32_t GetTimeZoneInformation(TimeZoneInformation *zone)
{
    *zone = currentZone;
    return 0;
}
