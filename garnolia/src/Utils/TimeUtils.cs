/*
 * Converts device timestamps, counted in seconds from the start of 1970, to and from
 * day.month.year text. It does this by stepping through whole years, months, days, hours and
 * minutes. It also converts clock arrays ordered day, month, year, hour, minute, second.
 * FormatTimestamp and ParseTimestamp share the same leap-year and month-length rules, so each
 * undoes the other.
 */
using System;

namespace garnolia.Utils;

public static class TimeUtils
{
    private static readonly int _SECS_IN_LEAP_YEAR = 31622400;
    private static readonly int _SECS_IN_NON_LEAP_YEAR = 31536000;
    private static readonly int _SECS_IN_31DAYS = 2678400;
    private static readonly int _SECS_IN_30DAYS = 2592000;
    private static readonly int _SECS_IN_29DAYS = 2505600;
    private static readonly int _SECS_IN_28DAYS = 2419200;
    private static readonly int _SECS_IN_DAY = 86400;
    private static readonly int _SECS_IN_HOUR = 3600;
    private static readonly int _SECS_IN_MINUTE = 60;

    private static readonly int _DEFAULT_BASE_YEAR = 1970;

    private static bool LEAP_YEAR(int year)
    {
        // Tests only whether the two low bits are zero, so every year divisible by four counts as
        // leap, e.g. 1972 and 2000.
        return (year & 3) <= 0;
    }

    /// <summary>
    /// Gives the length of months 1 to 12 in seconds, with February at 29 days in a leap year. Any
    /// other month number gives 0.
    /// </summary>
    private static int _get_secs_in_month(int year, byte month)
    {
        int m = 0;
        if (LEAP_YEAR(year))
            switch (month)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    m = _SECS_IN_31DAYS;
                    break;
                case 2:
                    m = _SECS_IN_29DAYS;
                    break;
                case 4:
                case 6:
                case 9:
                case 11:
                    m = _SECS_IN_30DAYS;
                    break;
            }
        else
            switch (month)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    m = _SECS_IN_31DAYS;
                    break;
                case 2:
                    m = _SECS_IN_28DAYS;
                    break;
                case 4:
                case 6:
                case 9:
                case 11:
                    m = _SECS_IN_30DAYS;
                    break;
            }

        return m;
    }

    /// <summary>
    /// Subtracts whole years, then months, days, hours and minutes while each still fits, leaving
    /// the seconds in diff. For ts = 2682061 (31 days plus 3661 s), January is removed, leaving
    /// 3661. That gives hour 1, minute 1, second 1, i.e. "01.02.1970 01:01:01".
    /// </summary>
    public static string FormatTimestamp(int ts)
    {
        int year = _DEFAULT_BASE_YEAR;
        byte month = 1;
        byte day = 1;
        byte hour = 0;
        byte minute = 0;
        int diff = ts;
        int secondsInYear;
        while (true)
        {
            secondsInYear = LEAP_YEAR(year) ? _SECS_IN_LEAP_YEAR : _SECS_IN_NON_LEAP_YEAR;
            if (diff < secondsInYear) break;
            diff -= secondsInYear;
            year++;
        }

        int secondsInMonth;
        while (true)
        {
            secondsInMonth = _get_secs_in_month(year, month);
            if (diff < secondsInMonth) break;
            diff -= secondsInMonth;
            month++;
        }

        while (true)
        {
            if (diff < _SECS_IN_DAY) break;
            diff -= _SECS_IN_DAY;
            day++;
        }

        while (true)
        {
            if (diff < _SECS_IN_HOUR) break;
            diff -= _SECS_IN_HOUR;
            hour++;
        }

        while (true)
        {
            if (diff < _SECS_IN_MINUTE) break;
            diff -= _SECS_IN_MINUTE;
            minute++;
        }

        return $"{day:D2}.{month:D2}.{year:D4} {hour:D2}:{minute:D2}:{diff:D2}";
    }

    public static int ParseTimestamp(string str)
    {
        // Read day first as FormatTimestamp writes it, in any culture; text it cannot read throws
        // FormatException.
        DateTime d = System.DateTime.Parse(str, new System.Globalization.CultureInfo("de", false));
        int ts = 0;
        byte i = 0;
        int year = d.Year - _DEFAULT_BASE_YEAR;
        int month = d.Month;
        int day = d.Day;
        int hour = d.Hour;
        int minute = d.Minute;
        int second = d.Second;



        // Adds the seconds of each full year from 1970 up to the year before d.Year.
        for (i = 0; i < year; i++)
        {
            if (LEAP_YEAR(_DEFAULT_BASE_YEAR + i))
                ts += _SECS_IN_LEAP_YEAR;
            else
                ts += _SECS_IN_NON_LEAP_YEAR;
        }

        // Months before d.Month are measured in d.Year itself, so February counts 29 days when
        // that year is leap.
        for (i = 1; i < month; i++) ts += _get_secs_in_month(d.Year, i);
        ts += (day - 1) * _SECS_IN_DAY;

        ts += hour * _SECS_IN_HOUR;
        ts += minute * _SECS_IN_MINUTE;
        ts += second;
        return ts;
    }

    /// <summary>
    /// Expects day, month, year, hour, minute, second in that order, the layout ParseRtc returns.
    /// An out-of-range value such as month 13 gives an empty string.
    /// </summary>
    public static string FormatRtc(int[] datetime)
    {
        try
        {
            DateTime d = new DateTime(datetime[2], datetime[1], datetime[0], datetime[3], datetime[4], datetime[5]);
            return d.ToString("dd.MM.yyyy HH:mm:ss");
        }
        catch (System.ArgumentOutOfRangeException)
        {
            return "";
        }
    }

    public static int[] ParseRtc(string str)
    {
        int[] datetime = new int[6];
        DateTime d;
        // Read day first as FormatRtc writes it; unreadable text falls back to the current local
        // time instead of throwing.
        if (DateTime.TryParse(str, new System.Globalization.CultureInfo("de", false), System.Globalization.DateTimeStyles.None, out d) == false)
        {
            d = DateTime.Now;
        }

        datetime[0] = d.Day;
        datetime[1] = d.Month;
        datetime[2] = d.Year;
        datetime[3] = d.Hour;
        datetime[4] = d.Minute;
        datetime[5] = d.Second;
        return datetime;
    }
}
