/*
 * Static helpers that turn a count of milliseconds or seconds into zero-padded text, with an
 * optional hour field.
 */
using UnityEngine;

public class TimeUtil
{
	private const string ZERO = "0";

	private const string DOUBLE_ZERO = "00";

	private TimeUtil()
	{
	}

	/// <summary>
	/// Splits the time into whole seconds and leftover milliseconds, then adds 1, 2 or 3 digits of
	/// fraction. For example, 65432 with 2 digits gives 65 s and 43, so "01 : 05:43". isShowHour
	/// defaults to false here, so from 3600 s on the seconds part is empty.
	/// </summary>
	public static string FormatMilliSecondsToString(int time, int milliSecondsDigitNum = 2, bool isShowHour = false)
	{
		int sec = time / 1000;
		int mSec = time % 1000;
		string result;
		if (milliSecondsDigitNum == 1)
		{
			mSec = mSec / 100;
			result = string.Format("{0}:{1}", TimeUtil.FormatSecondToString(sec, isShowHour), mSec);
		}
		else if (milliSecondsDigitNum == 2)
		{
			mSec = mSec / 10;
			result = string.Format("{0}:{1}", TimeUtil.FormatSecondToString(sec, isShowHour), (mSec >= 10) ? mSec.ToString() : (TimeUtil.ZERO + mSec));
		}
		else
		{
			// Any digit count other than 1 or 2 pads the full milliseconds to three digits; for
			// example, 7 becomes "007".
			result = string.Format("{0}:{1}", TimeUtil.FormatSecondToString(sec, isShowHour), (mSec >= 10) ? ((mSec >= 100) ? mSec.ToString() : (TimeUtil.ZERO + mSec)) : (TimeUtil.DOUBLE_ZERO + mSec));
		}
		return result;
	}

	/// <summary>
	/// Under an hour it gives "mm : ss"; for example, 125 becomes "02 : 05". From 60 minutes on, it
	/// gives "h : mm : ss" when isShowHour is set, so 3725 becomes "1 : 02 : 05", and an empty
	/// string otherwise.
	/// </summary>
	public static string FormatSecondToString(int seconds, bool isShowHour = true)
	{
		int min = seconds / 60;
		int sec = seconds - min * 60;
		string result = string.Empty;
		if (min < 60)
		{
			result = string.Format("{0} : {1}", (min >= 10) ? min.ToString() : (TimeUtil.ZERO + min), (sec >= 10) ? sec.ToString() : (TimeUtil.ZERO + sec));
		}
		else if (isShowHour)
		{
			int hour = seconds / 3600;
			min -= hour * 60;
			result = string.Format("{0} : {1} : {2}", hour, (min >= 10) ? min.ToString() : (TimeUtil.ZERO + min), (sec >= 10) ? sec.ToString() : (TimeUtil.ZERO + sec));
		}
		return result;
	}
}
