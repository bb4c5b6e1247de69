/*
 * Parses strings into nullable longs, turning null, empty or unparseable input into null, with an
 * overload that substitutes a caller-supplied default.
 */
using System;
using System.Runtime.CompilerServices;

namespace lanvalia.dorvirio.@base
{
	public class CLong
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static long? valueOf(string s)
		{
			if (CString.isNullOrEmpty(s))
			{
				return null;
			}
			try
			{
				return Convert.ToInt64(s);
			}
			catch (global::System.Exception e)
			{
				Console.WriteLine(e.ToString());
				Console.Write(e.StackTrace);
				object result;
				result = null;
				return (long?)result;
			}
		}

		/// <summary>
		/// Falls back to n whenever valueOf(s) yields null. For example, valueOf("", 5) gives 5 and
		/// valueOf("12", 5) gives 12.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static long? valueOf(string s, long? n)
		{
			long? val = valueOf(s);
			if (!val.HasValue)
			{
				return n;
			}
			return val;
		}
	}
}
