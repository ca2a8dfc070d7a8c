/*
 * Stores and reads a timestamp per runtime type in PlayerPrefs, and measures the time since it was
 * saved. The key is built from obj.GetType(), so a null argument cannot be used.
 */
using UnityEngine;
using System;

public static class TimeCheck
{
    // Usadas para las variables que generan nuevas clases entrantes, así el contador está bien calibrado
    public static DateTime GetTimeFromLastCharge<T>(T obj)
    {
        // The stored value is DateTime.ToBinary as a string. When no value exists the default is
        // the current time, so the difference measured is close to zero.
        long tempString = Convert.ToInt64(PlayerPrefs.GetString("LastJSONClassCheck" + obj.GetType().ToString(), DateTime.Now.ToBinary().ToString()));
        return DateTime.FromBinary(tempString);
    }

    public static TimeSpan GetTimeDifferenceFromLastCharge<T>(T obj)
    {
        DateTime tempTime = GetTimeFromLastCharge(obj);
        DateTime timeNow = DateTime.Now;
        TimeSpan ts = timeNow.Subtract(tempTime);
        return ts;
    }

    public static void SaveTimeNow<T>(T obj)
    {
        PlayerPrefs.SetString("LastJSONClassCheck" + obj.GetType().ToString(), DateTime.Now.ToBinary().ToString());
    }
}
