/*
 * Static helpers for rounding seconds to minutes, finding a month's last day, and building a short
 * relative-time label.
 */
using System;
public class TimeParser
{
	public TimeParser()
	{
	}
	
	public static int SecondToMinute(int Second)
	{
		// Rounds up, so 61 gives 2 and 60 gives 1.
		decimal a = (decimal)Second / new decimal(60);
		return Convert.ToInt32(Math.Ceiling(a));
	}
		
	public static int GetMonthLastDate(int year,int month)
	{
		DateTime dd = new DateTime(year, month, System.DateTime.DaysInMonth(year, month));
		int lastdata = dd.Day;
		
		return lastdata;

	}
	
	public static string DateDiff(DateTime DateTime1, DateTime DateTime2)
    {
        string dateDiff = null;
        try
        {
            TimeSpan ts = DateTime2 - DateTime1;
			// Whole days give DateTime1's month and day with Chinese suffixes; otherwise whole
			// hours are used, else minutes, so 2h30m gives 2小时前.
			if(ts.Days >= 1)
			{
				dateDiff = DateTime1.Month.ToString() + "月" + DateTime1.Day.ToString() +"日";
			}
			else if(ts.Hours >= 1)
			{
				dateDiff = ts.Hours.ToString() + "小时前";
			}
			else
			{
				dateDiff = ts.Minutes.ToString() + "分钟前";
			}
        }
        catch
        {
			
        }
        return dateDiff;
    }
}
