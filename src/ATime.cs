/*
 * Parses an HTTP-style date text (weekday, day, month abbreviation, year, hh:mm:ss, zone) into
 * numeric fields and a DateTime. The parameterless constructor must build the month lookup before
 * SetDate reads it, which is why the string constructor chains to it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ATime
{
    public int dayOfMonth;

    public int year;

    public int month;

    public int day;

    public int hour;

    public int minute;

    public int second;

    public int dayOfYear;

    public int secondOfDay;


    public DateTime dateTime;

    public Dictionary<string, int> mon = new Dictionary<string, int>();

    public string dateStr = string.Empty;

    public string timeString = string.Empty;

    public enum Month
    {
        Jan = 1,
        Feb = 2,
        Mar = 3,
        Apr = 4,
        May = 5,
        Jun = 6,
        Jul = 7,
        Aug = 8,
        Sep = 9,
        Oct = 10,
        Nov = 11,
        Dec = 12
    }


    public ATime()
    {
        for (int i = 1; i <= 12; i++)
        {
            // Enum names give the keys "Jan" to "Dec", mapped to 1 to 12, which match the month
            // token of the text.
            mon.Add(((Month)i).ToString(), i);
        }
    }

    public ATime(string str) : this()
    {
        dateStr = str;

        SetDate(dateStr);
    }

    public void SetDate(string str)
    {
        // Tokens are split on single spaces, and index 0 (weekday) and index 5 (zone) are not
        // read. A bad number, an unknown month or an invalid date throws.
        string[] strs = str.Split(' ');

        dayOfMonth = int.Parse(strs[1]);

        month = mon[strs[2]];
        year = int.Parse(strs[3]);
        timeString = strs[4];
        string[] timestrs = timeString.Split(':');
        hour = int.Parse(timestrs[0]);
        minute = int.Parse(timestrs[1]);
        second = int.Parse(timestrs[2]);

        dateTime = new DateTime(year, month, dayOfMonth, hour, minute, second);

        dayOfYear = dateTime.DayOfYear;

        // For a time token of 12:05:30 this gives 12*3600 + 5*60 + 30 = 43530.
        secondOfDay = dateTime.Hour * 3600 + dateTime.Minute * 60 + dateTime.Second;
        Debug.Log(year + "-" + month +"-" + dayOfMonth+"-"+ hour +"-" + minute + "-" + second +"-");
    }
}
