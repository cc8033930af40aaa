/*
 * Time-axis step helpers for the trend graph. GetMajorInterval chooses a major tick step from the
 * displayed time span. GetMajorSpanCount takes a step and returns how many of them fill a larger
 * span chosen by bracket. Used together, a 2-hour display gives a 30-minute step, and 86400 / 1800
 * = 48 steps per span. Every bracket bound is exclusive, so a value exactly on a bound moves to
 * the next bracket.
 */
using System;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public static class TrendGraphUtil
    {
        /// <summary>
        /// The span is picked by bracket and divided by the interval, and the cast to int truncates
        /// the result. Examples: 50 ms gives 1 / 0.05 = 20; 500 ms gives 30 / 0.5 = 60; 45 min
        /// gives 86400 / 2700 = 32; 18 h gives 2592000 / 64800 = 40. A zero interval divides by
        /// zero, and casting the resulting infinity to int yields no meaningful count.
        /// </summary>
        public static int GetMajorSpanCount(TimeSpan interval)
        {
            if (interval < TimeSpan.FromMilliseconds(100))
            {
                return (int)(TimeSpan.FromSeconds(1).TotalSeconds / interval.TotalSeconds);
            }
            else if (interval < TimeSpan.FromSeconds(1))
            {
                return (int)(TimeSpan.FromSeconds(30).TotalSeconds / interval.TotalSeconds);
            }
            else if (interval < TimeSpan.FromSeconds(10))
            {
                return (int)(TimeSpan.FromMinutes(1).TotalSeconds / interval.TotalSeconds);
            }
            else if (interval < TimeSpan.FromSeconds(30))
            {
                return (int)(TimeSpan.FromMinutes(10).TotalSeconds / interval.TotalSeconds);
            }
            else if (interval < TimeSpan.FromMinutes(30))
            {
                return (int)(TimeSpan.FromHours(1).TotalSeconds / interval.TotalSeconds);
            }
            else if (interval < TimeSpan.FromHours(1))
            {
                return (int)(TimeSpan.FromDays(1).TotalSeconds / interval.TotalSeconds);
            }
            else if (interval < TimeSpan.FromHours(12))
            {
                return (int)(TimeSpan.FromDays(3).TotalSeconds / interval.TotalSeconds);
            }
            else if (interval < TimeSpan.FromDays(1))
            {
                return (int)(TimeSpan.FromDays(30).TotalSeconds / interval.TotalSeconds);
            }
            else
            {
                return (int)(TimeSpan.FromDays(60).TotalSeconds / interval.TotalSeconds);
            }
        }

        /// <summary>
        /// Maps the displayed span to a tick step through ascending exclusive bounds. Exactly 30 s
        /// is not under 30 s, so it gets 5 s rather than 1 s. A 3-day display falls under 4 days
        /// and gets 6 h. Anything of 1920 days or more gets 360 days.
        /// </summary>
        public static TimeSpan GetMajorInterval(TimeSpan display)
        {
            if (display < TimeSpan.FromSeconds(30))
            {
                return TimeSpan.FromSeconds(1);
            }
            else if (display < TimeSpan.FromMinutes(1))
            {
                return TimeSpan.FromSeconds(5);
            }
            else if (display < TimeSpan.FromMinutes(5))
            {
                return TimeSpan.FromSeconds(20);
            }
            else if (display < TimeSpan.FromMinutes(15))
            {
                return TimeSpan.FromSeconds(30);
            }
            else if (display < TimeSpan.FromMinutes(30))
            {
                return TimeSpan.FromMinutes(1);
            }
            else if (display < TimeSpan.FromHours(1))
            {
                return TimeSpan.FromMinutes(10);
            }
            else if (display < TimeSpan.FromHours(12))
            {
                return TimeSpan.FromMinutes(30);
            }
            else if (display < TimeSpan.FromDays(1))
            {
                return TimeSpan.FromHours(1);
            }
            else if (display < TimeSpan.FromDays(2))
            {
                return TimeSpan.FromHours(2);
            }
            else if (display < TimeSpan.FromDays(4))
            {
                return TimeSpan.FromHours(6);
            }
            else if (display < TimeSpan.FromDays(30))
            {
                return TimeSpan.FromDays(1);
            }
            else if (display < TimeSpan.FromDays(60))
            {
                return TimeSpan.FromDays(4);
            }
            else if (display < TimeSpan.FromDays(90))
            {
                return TimeSpan.FromDays(12);
            }
            else if (display < TimeSpan.FromDays(120))
            {
                return TimeSpan.FromDays(15);
            }
            else if (display < TimeSpan.FromDays(240))
            {
                return TimeSpan.FromDays(30);
            }
            else if (display < TimeSpan.FromDays(480))
            {
                return TimeSpan.FromDays(60);
            }
            else if (display < TimeSpan.FromDays(720))
            {
                return TimeSpan.FromDays(90);
            }
            else if (display < TimeSpan.FromDays(960))
            {
                return TimeSpan.FromDays(120);
            }
            else if (display < TimeSpan.FromDays(1920))
            {
                return TimeSpan.FromDays(240);
            }
            else
            {
                return TimeSpan.FromDays(360);
            }
        }
    }
}
