using EPiServer.MarketingAutomationIntegration.Core;
using System;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public static class TimeZoneHelper
    {
        /// <summary>
        /// Finds the TimeZone based on the UTC offset.
        /// </summary>
        /// <param name="offset">UTC offset of the TimeZone to be returned .</param>
        /// <returns>The TimeZone instance having given offset.</returns>        
        public static TimeZoneInfo FindByOffset(double offset)
        {
            // Returns the first system zone whose base offset equals offset exactly, or null if
            // none does. Daylight saving is ignored, and when several zones share an offset their
            // order decides.
            var zones = TimeZoneInfo.GetSystemTimeZones();
            foreach (TimeZoneInfo zone in zones)
            {
                if (zone.BaseUtcOffset.TotalHours == offset)
                    return zone;
            }
            return null;
        }

        /// <remarks>
        /// TimeZoneInfo.FindSystemTimeZoneById("Europe/Isle_of_Man") does not work, these zones are missing 
        /// even if they exist in control panel (and properly filled and visible by calling FindSystemTimeZoneById("Europe/Isle_of_Man") 
        /// could this be deleted somehow
        /// using this does not give as much of actual possible zones
        /// therefore using other more manual method for remote time zone calculations!
        /// </remarks>
        public static double FindRemoteTimeZone(DateTime localServerDateTimeNow, DateTime remoteServerDateTime)
        {
            var localUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(localServerDateTimeNow).TotalHours;
            var serverTimeZoneDiff = localServerDateTimeNow.Subtract(remoteServerDateTime);
            // Seconds and whole days of the difference are dropped, and the result is rounded up
            // to the next quarter hour. Example: local offset 2 with the remote 3h30m behind gives
            // 2 − 3.5 = −1.5; ×4 = −6, ceiling −6, ÷4 = −1.5.
            return Math.Round(Math.Ceiling((localUtcOffset - (serverTimeZoneDiff.Hours + serverTimeZoneDiff.Minutes / 60d)) * 4.00) / 4.00, 2);
        }

        public static double GetCurrentTimeZoneUtcOffset()
        {
            // Uses the server's current local time, so the result includes any daylight saving now
            // in effect.
            return TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
        }
    }

}
