/*
 * Packs an expiration moment into five bytes so that it fits the primitive data header. The five
 * bytes are minute, hour, day, month and years since 2000. It converts to and from DateTime.
 */
using System;

namespace LormeNix.Portability.ModelFile.PrimitiveStream
{
	/// <summary>
	/// Provides construction and conversion for expiration information to be stored in a primitive stream header.
	/// </summary>
	public struct ExpirationInfo
	{
		private byte minute;
		private byte hour;
		private byte day;
		private byte month;
		private byte year;

		public byte TimeMinute { get { return minute; } set { minute = value; } }
		public byte TimeHour { get { return hour; } set { hour = value; } }
		public byte Day { get { return day; } set { day = value; } }
		public byte Month { get { return month; } set { month = value; } }
		public byte Year2K { get { return year; } set { year = value; } }

		public ExpirationInfo(byte expireMinute, byte expireHour, byte expireDay,
			byte expireMonth, byte expireYear)
		{
			minute = expireMinute;
			hour = expireHour;
			day = expireDay;
			month = expireMonth;
			year = expireYear;
		}

		public static ExpirationInfo FromDateTime(DateTime expireDateTime)
		{
			// Seconds are dropped and the year is kept as an offset from 2000. For example,
			// 2125-03-04 10:30 becomes bytes 30, 10, 4, 3, 125. Only years 2000 to 2255 fit in the
			// byte.
			ExpirationInfo result = new ExpirationInfo((byte)expireDateTime.Minute, (byte)expireDateTime.Hour, (byte)expireDateTime.Day,
				(byte)expireDateTime.Month, (byte)(expireDateTime.Year - 2000));
			return result;
		}

		public static DateTime ToDateTime(ExpirationInfo expireInfo)
		{
            // The DateTime constructor throws ArgumentOutOfRangeException when the bytes form no
            // valid date. A default-constructed struct has day 0 and month 0, so it throws here.
            DateTime result = new DateTime(2000 + expireInfo.year, expireInfo.month, expireInfo.day, expireInfo.hour, expireInfo.minute, 0);
			return result;
		}

		public override string ToString()
		{
			// Goes through ToDateTime, so it throws for the same invalid byte combinations.
			return ToDateTime(this).ToString();
		}
	}
}
