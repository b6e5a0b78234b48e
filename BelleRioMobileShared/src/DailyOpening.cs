/*
 * Holds one day's opening hours, with times stored as seconds after midnight. They are shown as
 * short clock times by adding them to a fixed UTC reference midnight.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class DailyOpening
    {
        public bool Open { get; private set; }

        public int Day { get; private set; }

        public int FromTime { get; private set; }

        public int ToTime { get; private set; }

        private readonly DateTime _referenceDate = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public DailyOpening(bool open, int day, int from, int to)
        {
            Open = open;
            Day = day;
            FromTime = from;
            ToTime = to;
        }

        public string FormattedTimeString
        {
            get { return string.Format("{0} - {1}", GetFromTime(), GetToTime()); }
        }

        public string GetFromTime()
        {
            // No time zone conversion happens, so 32400 seconds prints as nine o'clock in the
            // current culture's short time format.
            return _referenceDate.AddSeconds(FromTime).ToShortTimeString();
        }

        public string GetToTime()
        {
            return _referenceDate.AddSeconds(ToTime).ToShortTimeString();
        }
    }
}
