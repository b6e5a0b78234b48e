/*
 * Holds a product's opening period as seconds after 2001-01-01 UTC, optionally with per-day hours
 * in Times. The period is rendered as Dublin local dates.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class ProductOpening
    {
        public bool Open { get; private set; }

        public int OpenFrom { get; private set; }

        public int OpenTo { get; private set; }

        public DailyOpening[] Times { get; private set; }

        public ProductOpening(bool open, int openFrom, int openTo)
        {
            Open = open;
            OpenFrom = openFrom;
            OpenTo = openTo;
        }

        public ProductOpening(bool open, int openFrom, int openTo, DailyOpening[] dailyopenings)
        {
            Open = open;
            OpenFrom = openFrom;
            OpenTo = openTo;
            // Only this constructor sets Times; the other one leaves it null.
            Times = dailyopenings;
        }

        public string FormattedDateString
        {
            // Dates print in the "d MMM yyyy" pattern, for example "1 Jan 2001" for an OpenFrom of
            // 0. Month names follow the current culture.
            get { return string.Format("{0} - {1}", GetFromDate().ToString("d MMM yyyy"), GetToDate().ToString("d MMM yyyy")); }
        }

        public DateTime GetFromDate()
        {
            return GetCorrectDate(OpenFrom);
        }

        public DateTime GetToDate()
        {
            return GetCorrectDate(OpenTo);
        }

        private DateTime GetCorrectDate(int secondsSinceReferenceDate)
        {
            var referenceDate = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime utcOpenToDate = referenceDate.AddSeconds(secondsSinceReferenceDate);

            TimeZoneInfo irishTZ;
            try
            {
                // The zone id is an IANA name. If the lookup throws, for example where the
                // platform does not know the id, the device's local zone is used instead.
                irishTZ = TimeZoneInfo.FindSystemTimeZoneById("Europe/Dublin");
            } catch (Exception)
            {
                irishTZ = TimeZoneInfo.Local;
            }
            // Converting from UTC shifts summer times by an hour, so 1 July 2001 00:00 UTC becomes
            // 01:00 in Dublin.
            return TimeZoneInfo.ConvertTimeFromUtc(utcOpenToDate, irishTZ);
        }

    }
}
