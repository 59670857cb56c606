/*
 * Maps a date's day of the week to a localized day name taken from the app's resource strings.
 * Each DayOfWeek value is compared in turn, from Monday through Sunday, and the matching resource
 * string is returned.
 */
using SmartSchoolBusMobile.Resx;
using System;

namespace SmartSchoolBusMobile.Utils
{
   public class LocalDateName
    {
        String LocalDay { get; set; }


        public string getLocalDateName(DateTime RequestedDate)
        {
            // Only the weekday matters, so any date that falls on a Wednesday returns
            // AppResources.Wednesday whatever its time.
            if(RequestedDate.DayOfWeek == DayOfWeek.Monday)
            {
                return AppResources.Monday;
            }
            else if (RequestedDate.DayOfWeek == DayOfWeek.Tuesday)
            {
                return AppResources.Tuesday;
            }
            else if (RequestedDate.DayOfWeek == DayOfWeek.Wednesday)
            {
                return AppResources.Wednesday;
            }
            else if (RequestedDate.DayOfWeek == DayOfWeek.Thursday)
            {
                return AppResources.Thursday;
            }
            else if (RequestedDate.DayOfWeek == DayOfWeek.Friday)
            {
               return AppResources.Friday;
            }
            else if (RequestedDate.DayOfWeek == DayOfWeek.Saturday)
            {
                return AppResources.Saturday;
            }
            else if (RequestedDate.DayOfWeek == DayOfWeek.Sunday)
            {
                return AppResources.Sunday;
            }
            // If no named day matched, an empty string is returned instead of null.
            return "";

        }
    }
}
