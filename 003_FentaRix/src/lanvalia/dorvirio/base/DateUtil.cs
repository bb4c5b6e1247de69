/*
 * Formats and parses date-time strings with a SimpleDateFormat built once from the pattern
 * returned by swSa8eg5Gr(3706). Now and parseDefault share that instance, while getNow builds a
 * new formatter on each call for a pattern the caller chooses.
 */
using System;
using System.Runtime.CompilerServices;
using Java.Text;
using Java.Util;

namespace lanvalia.dorvirio.@base
{
	public class DateUtil
	{
		private static readonly SimpleDateFormat defaultFormat;

		public const string DefaultDatePattern = "yyyy-MM-dd HH:mm:ss";

		public static string Now
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return defaultFormat.Format(new Date());
			}
		}

		static DateUtil()
		{
			defaultFormat = new SimpleDateFormat(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3706));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getNow(string format)
		{
			return new SimpleDateFormat(format).Format(new Date());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Date parseDefault(string s)
		{
			if (CString.isNullOrEmpty(s))
			{
				return null;
			}
			try
			{
				return defaultFormat.Parse(s);
			}
			catch (global::System.Exception)
			{
				// Any parse failure gives null, the same result as null or empty input.
				return null;
			}
		}
	}
}
