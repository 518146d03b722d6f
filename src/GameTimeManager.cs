/*
 * Converts between Unix epoch seconds and DateTime, measuring from the epoch against the current
 * UTC time with no local time zone conversion.
 */
using System;

public static class GameTimeManager
{
    static readonly DateTime epochStartTime = new DateTime(1970, 1, 1);
  
    public static string GetFormattedStringFromEpochTime(int seconds)
    {
        DateTime time = GetTimeFromEpochTime(seconds);
        // Uses the current culture's short date and time patterns, and shows UTC since the value
        // is never converted to local time.
        return time.ToShortDateString() + " " + time.ToShortTimeString();

    }

    public static int GetEpochTime()
    {
        TimeSpan t =  DateTime.UtcNow - epochStartTime;
        return (int)t.TotalSeconds;
    }

    public static DateTime GetTimeFromEpochTime(int epochSeconds)
    {
        return epochStartTime.AddSeconds(epochSeconds);
    }
  
}
