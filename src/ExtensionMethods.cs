using UnityEngine;

namespace ExtensionMethods
{
    /// <summary>
    /// Race time helpers for the timer text and the leaderboard.
    /// </summary>
    public static class TimeExtensions
    {
        /// <summary>
        /// Minutes, seconds and hundredths, e.g. 83.456 seconds reads "01:23.45".
        /// </summary>
        public static string FormatTime(this float time)
        {
            int hundredths = (int)(time * 100);
            return string.Format("{0:00}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
        }

        /// <summary>
        /// The time in milliseconds, so a faster time gives a lower score, which the track's
        /// leaderboard ranks first.
        /// </summary>
        public static int TimeToScore(this float time)
        {
            return Mathf.RoundToInt(time * 1000);
        }
    }
}
