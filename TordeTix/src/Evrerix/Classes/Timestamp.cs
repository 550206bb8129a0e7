/*
 * Converts between a date-time string and a count of seconds since 1970-01-01 00:00:00, using its
 * own calendar arithmetic instead of DateTime subtraction. TryParse lets DateTime parse the text,
 * then adds up whole years, whole months of the target year, elapsed days, hours, minutes and
 * seconds. Format walks the same steps in reverse, subtracting year and month lengths until the
 * remainder fits. Both directions share LEAP_YEAR and _get_secs_in_month, so their results agree
 * with each other. Time zones play no part: the parsed fields are used exactly as they are.
 */
using System;

namespace Evrerix.Classes
{
    public class Timestamp
    {
        /// <summary>
        /// A leap year is 31,622,400 seconds, a common year 31,536,000, and a 31-day month
        /// 2,678,400.
        /// </summary>
        private static readonly uint _SECS_IN_LEAP_YEAR = 366 * 24 * 60 * 60;
        private static readonly uint _SECS_IN_NON_LEAP_YEAR = 365 * 24 * 60 * 60;
        private static readonly uint _SECS_IN_31DAYS = 31 * 24 * 60 * 60;
        private static readonly uint _SECS_IN_30DAYS = 30 * 24 * 60 * 60;
        private static readonly uint _SECS_IN_29DAYS = 29 * 24 * 60 * 60;
        private static readonly uint _SECS_IN_28DAYS = 28 * 24 * 60 * 60;
        private static readonly uint _SECS_IN_DAY = 24 * 60 * 60;
        private static readonly uint _SECS_IN_HOUR = 60 * 60;
        private static readonly uint _SECS_IN_MINUTE = 60;
        private static readonly uint _DEFAULT_BASE_YEAR = 1970;

        /// <summary>
        /// Only the low two bits are tested, so every year divisible by 4 counts as a leap year,
        /// for example 1972 but not 1970.
        /// </summary>
        private static bool LEAP_YEAR(uint year)
        {
            if ((((year) & 3) == 0))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Months outside 1 to 12 match no case and give 0 seconds.
        /// </summary>
        private static uint _get_secs_in_month(uint year, byte month)
        {
            uint secs = 0;

            if (LEAP_YEAR(year))
            {
                switch (month)
                {
                    case 1: // Jan
                    case 3:// Mar
                    case 5:// May
                    case 7:// Jul
                    case 8:// Aug
                    case 10:// Oct
                    case 12:// Dec
                        secs = _SECS_IN_31DAYS;
                        break;

                    case 2://// Feb
                        secs = _SECS_IN_29DAYS;
                        break;

                    case 4:// Apr
                    case 6:// Jun
                    case 9:// Sep
                    case 11:// Nov
                        secs = _SECS_IN_30DAYS;
                        break;
                }
            }
            else
            {
                switch (month)
                {
                    case 1:// Jan
                    case 3:// Mar
                    case 5:// May
                    case 7:// Jul
                    case 8:// Aug
                    case 10:// Oct
                    case 12:// Dec
                        secs = _SECS_IN_31DAYS;
                        break;

                    case 2:// Feb
                        secs = _SECS_IN_28DAYS;
                        break;

                    case 4:// Apr
                    case 6:// Jun
                    case 9:// Sep
                    case 11:// Nov
                        secs = _SECS_IN_30DAYS;
                        break;
                }
            }

            return secs;
        }

        /// <summary>
        /// On failure, which covers unparseable text or a year before 1970, the method returns
        /// false and leaves ts unchanged. The text is parsed with DateTime.TryParse's
        /// current-culture rules.
        /// </summary>
        public static bool TryParse(string str, ref uint ts)
        {
            DateTime d;

            if (!DateTime.TryParse(str, out d) || d.Year < _DEFAULT_BASE_YEAR)
            {
                return false;
            }

            uint secs = 0;
            byte i = 0;

            uint years = (UInt32)(d.Year - _DEFAULT_BASE_YEAR);
            uint months = (UInt32)(d.Month);
            uint days = (UInt32)(d.Day);
            uint hours = (UInt32)(d.Hour);
            uint minutes = (UInt32)(d.Minute);
            uint seconds = (UInt32)(d.Second);

            /* Years */
            for (i = 0; i < years; i++)
            {
                if (LEAP_YEAR(_DEFAULT_BASE_YEAR + i))
                {
                    secs += _SECS_IN_LEAP_YEAR;
                }
                else
                {
                    secs += _SECS_IN_NON_LEAP_YEAR;
                }
            }

            /* Months */
            for (i = 1; i < months; i++)
            {
                secs += _get_secs_in_month((uint)d.Year, i);
            }

            /* Days */
            secs += (days - 1) * _SECS_IN_DAY;
            /* Hours */
            secs += hours * _SECS_IN_HOUR;
            /* Minutes */
            secs += minutes * _SECS_IN_MINUTE;
            /* Seconds */
            secs += seconds;

            ts = secs;
            return true;
        }

        /// <summary>
        /// Produces "DD.MM.YYYY HH:MM:SS". Tracing 68,256,000: subtracting 1970 and 1971 leaves
        /// 5,184,000, which is less than the 1972 leap year, so the year is 1972. January and
        /// February then leave 0, so the month is 3, and the result is "01.03.1972 00:00:00".
        /// </summary>
        public static string Format(uint ts)
        {
            uint iter_year = _DEFAULT_BASE_YEAR;
            byte iter_month = 1;
            byte iter_day = 1;
            byte iter_hours = 0;
            byte iter_minutes = 0;
            uint i = ts;

            uint secsInYear = 0;
            uint secsInMonth = 0;

            /* Years */
            while (true)
            {
                secsInYear = LEAP_YEAR(iter_year) ? _SECS_IN_LEAP_YEAR : _SECS_IN_NON_LEAP_YEAR;

                // A remainder exactly equal to a year's length moves on to the next year, so each
                // field starts counting from its first value.
                if (i < secsInYear)
                {
                    break;
                }

                i = i - secsInYear;
                iter_year++;
            }

            /* Months */
            while (true)
            {
                secsInMonth = _get_secs_in_month(iter_year, iter_month);

                if (i < secsInMonth)
                {
                    break;
                }
                i = i - secsInMonth;
                iter_month++;
            }

            // Days, hours and minutes are peeled off with fixed lengths, and what remains in i is
            // the seconds field.
            while (true)
            {
                if (i < _SECS_IN_DAY)
                {
                    break;
                }
                i = i - _SECS_IN_DAY;
                iter_day++;
            }
            while (true)
            {
                if (i < _SECS_IN_HOUR)
                {
                    break;
                }
                i = i - _SECS_IN_HOUR;
                iter_hours++;
            }
            while (true)
            {
                if (i < _SECS_IN_MINUTE)
                {
                    break;
                }
                i = i - _SECS_IN_MINUTE;
                iter_minutes++;
            }

            return String.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}:{5:D2}", iter_day, iter_month, iter_year, iter_hours, iter_minutes, i);
        }
    }
}
