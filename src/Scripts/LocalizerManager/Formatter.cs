/*
 * Turns durations, timestamps, prices and numbers into display strings. The duration formatters
 * use two string.Format passes. The first fills in the numbers and turns each escaped {{n}} into a
 * plain {n}. The second replaces those with localized day, hour, minute and second tickers from
 * LocalizedStrings.
 */
using System;
using MelroLor;
using System.Globalization;

public class Formatter
{
    /// <summary>
    /// Formats the duration.
    /// </summary>
    /// <returns>The duration.</returns>
    /// <param name="seconds">Duration in seconds.</param>
	/// <param name="shortFormat">If set to <c>true</c> short format.</param>
	public static string FormatDuration(double seconds, bool shortFormat = false)
	{
		if (shortFormat)
		{
			return ShortFormatDuration(TimeSpan.FromSeconds(seconds));
		}
		return FormatDuration (TimeSpan.FromSeconds (seconds));
	}

    /// <summary>
    /// Formats the duration with ticker.
    /// </summary>
    /// <returns>The duration.</returns>
    /// <param name="milliSeconds">Duration in milliseconds.</param>
	/// <param name="colonDelimiter">If set to <c>true</c> colon delimiter.</param>
	public static string FormatDurationMilliseconds(double milliSeconds, bool colonDelimiter = false)
	{
		// Milliseconds are rounded up to whole seconds, so 1500 ms shows as 2 seconds and 1 ms as
		// 1 second.
		var ts = TimeSpan.FromSeconds(Math.Ceiling(milliSeconds/1000.0));
		return colonDelimiter ? FormatDurationColon(ts) : FormatDuration(ts);
	}

    public static string FormatDurationColon (TimeSpan time)
    {
        // Without hours this gives minutes and two-digit seconds, e.g. "5:07"; with hours,
        // "1:05:07". Whole days are not shown, since Hours is only the 0–23 component.
        string template = "{1:D1}:{2:D2}";
        if (time.Hours > 0)
        {
            template = "{0:D1}:{1:D2}:{2:D2}";

        }

        return string.Format (template, time.Hours, time.Minutes, time.Seconds);
    }

    /// <summary>
    /// Formats the duration with filter.
    /// </summary>
    /// <returns>The duration.</returns>
    /// <param name="time">Time.</param>
    public static string FormatDuration (TimeSpan time)
    {
        // Shows only the two largest units present, e.g. 3700 seconds gives "1{1} 1{2}" and then
        // one hour and one minute with their tickers; seconds appear only under a minute.
        string template = "{3:D}{{3}}";
        if (time.TotalDays >= 1 )
        {
            template = "{0:D}{{0}} {1:D}{{1}}";

        }
        else if (time.TotalHours >= 1)
        {
            template = "{1:D}{{1}} {2:D}{{2}}";
        }
        else if (time.TotalMinutes >= 1)
        {
            template = "{2:D}{{2}} {3:D}{{3}}";
        }
        string output = string.Format (template, time.Days, time.Hours, time.Minutes, time.Seconds);
        LocalizedStrings localizer = LocalizedStrings.Instance;
        return string.Format(output, 
        	localizer.GetString ("days_ticker"), 
        	localizer.GetString ("hours_ticker"),
        	localizer.GetString ("minutes_ticker"),
        	localizer.GetString ("seconds_ticker"));
    }

    /// <summary>
    /// Lists every nonzero component, so a zero duration yields an empty string and 90 seconds
    /// gives minutes and seconds.
    /// </summary>
    public static string ShortFormatDuration (TimeSpan time)
    {
        string template = string.Empty;
		if (time.Days > 0) {
			template += "{0}{{0}} ";
		}
		if (time.Hours > 0) {
            template += "{1}{{1}} ";
        }
		if (time.Minutes > 0) {
            template += "{2}{{2}} ";
        }
		if (time.Seconds > 0) {
            template += "{3}{{3}}";
        }
        string output = string.Format (template, time.Days, time.Hours, time.Minutes, time.Seconds);
        LocalizedStrings localizer = LocalizedStrings.Instance;
        return string.Format (output, 
                              localizer.GetString ("days_ticker"), 
                              localizer.GetString ("hours_ticker"),
                              localizer.GetString ("minutes_ticker"),
                              localizer.GetString ("seconds_ticker"));
    }

	public static string FormatTime(long milliseconds, string format = "HH:mm:ss.fff")
	{
		// The milliseconds are counted from DateTime.MinValue, so the default format shows a time
		// of day and whole days go into the unshown date part.
		return new DateTime(milliseconds * TimeSpan.TicksPerMillisecond).ToString(format);
	}

	public static string FormatPrice(int price)
	{
		// Branches that divide integers drop the remainder before formatting, e.g. 15,700 gives
		// "15K" and 1,500 gives "1.5K"; the decimal separator follows the current culture.
		if (price >= 100000000) return (price/1000000).ToString("#")+"M";
		if (price >= 10000000) return (price/1000000).ToString("0.#")+"M";
		if (price >= 1000000) return (price/1000000f).ToString("#.#")+"M";
		if (price >= 100000) return (price/1000).ToString("#")+"K";
		if (price >= 10000) return (price/1000).ToString("0.#")+"K";
		if (price >= 1000) return (price/1000f).ToString("#.#")+"K";
		return price.ToString();
	}

	public static string FormatIntWithSeparator (int num, string separator = " ")
	{
		// The invariant format is read-only, so a clone is changed instead; 1234567 with the
		// default separator gives "1 234 567".
		var numberFormatInfo = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
		numberFormatInfo.NumberGroupSeparator = separator;
		return num.ToString("#,0", numberFormatInfo);
	}

	public static string FormatFloat(float num)
	{
		// Keeps at most one decimal, e.g. 2.46 gives "2.5" and 3.0 gives "3", in the current
		// culture.
		return num.ToString("0.#");
	}

}
