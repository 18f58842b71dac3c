/*
 * Turns raw numbers into coarse bucket labels for analytics parameters, so event values group into
 * a small set of strings. Each method is a stateless static mapping. The fixed-width methods share
 * one scheme: a multiple of the band width is the top of its band, so 20 falls in 11-20 and 21
 * starts 21-30.
 */
using UnityEngine;

public class AnalyticsHelper
{
    /// <summary>
    /// Bands are upper-inclusive and measured in seconds: 300 gives 0-5min and 301 gives 5-10min.
    /// Anything at or below zero gives 0min.
    /// </summary>
    public static string GetTimeRange(float time)
    {
        if (time <= 0)
        {
            return "0min";
        }
        else if (time <= 5 * 60)
        {
            return "0-5min";
        }
        else if (time <= 10 * 60)
        {
            return "5-10min";
        }
        else if (time <= 30 * 60)
        {
            return "10-30min";
        }
        else if (time <= 1 * 60 * 60)
        {
            return "30-60min";
        }
        else if (time <= 2 * 60 * 60)
        {
            return "1-2h";
        }
        else if (time <= 6 * 60 * 60)
        {
            return "2-6h";
        }
        else if (time <= 12 * 60 * 60)
        {
            return "6-12h";
        }
        else if (time <= 18 * 60 * 60)
        {
            return "12-18h";
        }
        else if (time <= 24 * 60 * 60)
        {
            return "18-24h";
        }
        else
        {
            return "24+h";
        }
    }

    /// <summary>
    /// Bands are upper-inclusive: 3 gives 1-3 and 4 gives 4-6. Any amount above 150 collapses into
    /// 150+.
    /// </summary>
    public static string GetGemsRange(int amount)
    {
        if (amount <= 0)
        {
            return "0";
        }
        else if (amount <= 3)
        {
            return "1-3";
        }
        else if (amount <= 6)
        {
            return "4-6";
        }
        else if (amount <= 9)
        {
            return "7-9";
        }
        else if (amount <= 15)
        {
            return "10-15";
        }
        else if (amount <= 25)
        {
            return "16-25";
        }
        else if (amount <= 50)
        {
            return "26-50";
        }
        else if (amount <= 75)
        {
            return "51-75";
        }
        else if (amount <= 100)
        {
            return "76-100";
        }
        else if (amount <= 120)
        {
            return "101-120";
        }
        else if (amount <= 150)
        {
            return "121-150";
        }
        else
        {
            return "150+";
        }
    }
    
    /// <summary>
    /// Ten-wide bands for values 1 to 99, clamped so the top band ends at 99: 23 gives 21-30, 20
    /// gives 11-20 and 95 gives 91-99. Zero, 100 and any value outside 1-99 are returned as the
    /// bare number.
    /// </summary>
    public static string RangeProgress(int progress)
    {
        if (progress > 0 && progress < 100)
        {
            int max;
            int min;
            if (progress % 10 == 0)
            {
                max = Mathf.Clamp(progress, 1, 99);
                min = Mathf.Clamp(progress - 9, 1, 99);
            }
            else
            {
                min = Mathf.Clamp(progress - progress % 10 + 1, 1, 99);
                max = Mathf.Clamp(min + 9, 1, 99);
            }
            
            return min + "-" + max;
        }
        else
        {
            return progress.ToString();
        }
    }
    
    public static string RangeRaidTime(int time)
    {
        // Fifteen-wide bands starting at zero: 37 rounds down to 30 and gives 30-44. Negative
        // values clamp into 0-14.
        if (time < 300)
        {
            int min = Mathf.Clamp(time - time % 15, 0, 299);
            int max = Mathf.Clamp(min + 14, 0, 299);
            return min + "-" + max;
        }
        else
        {
            return "300+";
        }
    }
    
    public static string RangeDamage(int damage)
    {
        // Ten-wide bands from 1 to 300: 45 gives 41-50 and 300 gives 291-300. Zero returns 0, and
        // every other value, including negatives, returns 300+.
        if (damage > 0 && damage <= 300)
        {
            int max;
            int min;
            if (damage % 10 == 0)
            {
                max = Mathf.Clamp(damage, 1, 300);
                min = Mathf.Clamp(damage - 9, 1, 300);
            }
            else
            {
                min = Mathf.Clamp(damage - damage % 10 + 1, 1, 300);
                max = Mathf.Clamp(min + 9, 1, 300);
            }
            
            return min + "-" + max;
        }
        else
        {
            return damage == 0 ? "0" : "300+";
        }
    }
    
    public static string RangeRoomsOpened(int percent)
    {
        if (percent > 0 && percent < 100)
        {
            int max;
            int min;
            // Five-wide bands: 15 is a band top and gives 11-15, and 7 gives 6-10. 97 gives 96-99
            // because of the clamp.
            if (percent % 5 == 0)
            {
                max = Mathf.Clamp(percent, 1, 99);
                min = Mathf.Clamp(percent - 4, 1, 99);
            }
            else
            {
                min = Mathf.Clamp(percent - percent % 5 + 1, 1, 99);
                max = Mathf.Clamp(min + 4, 1, 99);
            }
            
            return min + "-" + max;
        }
        else
        {
            return percent.ToString();
        }
    }
}
