/*
 * Converts text to an int without throwing: empty or unparsable input yields 0, and a Java
 * exception also prints its stack trace. The two-argument form replaces any 0 result with the
 * given default, so "0" with default 5 returns 5.
 */
using System.Runtime.CompilerServices;
using Java.Lang;

namespace lanvalia.dorvirio.@base
{
	public class CInteger
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int valueOf(string s)
		{
			int result;
			if (CString.isNullOrEmpty(s)) result = 0; else
			{
				try
				{
					result = System.Convert.ToInt32(s);
				}
				catch (Exception ex)
				{
					 ex.PrintStackTrace();
					result = 0;
				}
				catch (System.Exception)
				{
					result = 0;
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int valueOf(string s, int n)
		{
			int num = valueOf(s);
			int result;if (num == 0) result = n; else result = num;
			return result;
		}
	}
}
