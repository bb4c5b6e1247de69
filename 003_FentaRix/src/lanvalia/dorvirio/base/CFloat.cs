/*
 * Converts text to a float without throwing: empty or unparsable input yields 0, and the
 * two-argument form replaces a 0 result with a default.
 */
using System.Runtime.CompilerServices;
using Java.Lang;

namespace lanvalia.dorvirio.@base
{
	public class CFloat
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static float valueOf(string s)
		{
			float result;
			if (CString.isNullOrEmpty(s)) result = 0f; else
			{
				try
				{
					result = System.Convert.ToSingle(s);
				}
				catch (Exception ex)
				{
					  ex.PrintStackTrace();
					result = 0f;
				}
				catch (System.Exception)
				{
					result = 0f;
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static float valueOf(string s, float n)
		{
			float num = valueOf(s);
			// A string that parses to 0, such as "0", also gets the default.
			float result;if (num == 0f) result = n; else result = num;
			return result;
		}
	}
}
