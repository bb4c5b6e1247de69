/*
 * String helpers that pad text to a fixed print width, format prices and quantities through two
 * shared DecimalFormat instances, and build labels with an optional suffix. The static constructor
 * builds both formats once from pattern strings returned by swSa8eg5Gr, and every formatting call
 * reuses them. isNullOrEmpty is the null-or-empty test that the other methods here and the other
 * helper classes rely on.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Java.Text;

namespace lanvalia.dorvirio.@base
{
	public class CString
	{
		public enum Alignment
		{
			Center,
			Left,
			Right
		}

		public static readonly DecimalFormat DefaultPriceDecimalFormat;

		public static readonly DecimalFormat DefaultQtyDecimalFormat;

		public const string Empty = "";

		static CString()
		{
			DefaultQtyDecimalFormat = new DecimalFormat(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4336));
			DefaultPriceDecimalFormat = new DecimalFormat(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4346));
		}

		/// <summary>
		/// Pads s to width n by appending the string from swSa8eg5Gr(4358) once per missing
		/// character. Null or empty input gives an empty string, and input already n characters or
		/// longer comes back unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string fillSpaceToPrint(string s, int n, Alignment alignment)
		{
			if (isNullOrEmpty(s))
			{
				return "";
			}
			string spaceStr = s;
			if (s.Length < n)
			{
				if (alignment == Alignment.Left)
				{
					for (int i = 0; i < n - s.Length; i++)
					{
						spaceStr += le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4358);
					}
				}
				else if (alignment == Alignment.Right)
				{
					string myStr = "";
					for (int j = 0; j < n - s.Length; j++)
					{
						myStr += le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4358);
					}
					spaceStr = myStr + s;
				}
				else if (alignment == Alignment.Center)
				{
					// Math.Round rounds halves to even, so an odd gap can put the extra pad on
					// either side. A gap of 5 gives 2.5, rounded to 2, so 2 pads go left and 3
					// right. A gap of 3 gives 1.5, rounded to 2, so 2 go left and 1 right.
					int tenParaNum = Convert.ToInt32(Math.Round((n - s.Length) / 2f));
					int tenParaNum2 = s.Length;
					string str = "";
					string str2 = "";
					for (int k = 0; k < tenParaNum; k++)
					{
						str += le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4358);
					}
					for (int l = 0; l < n - tenParaNum2 - tenParaNum; l++)
					{
						str2 += le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4358);
					}
					spaceStr = str + s + str2;
				}
			}
			else
			{
				spaceStr = s;
			}
			return spaceStr;
		}

		/// <summary>
		/// Returns format followed by s inserted into the template from swSa8eg5Gr(4364), or format
		/// alone when s is null or empty. The parameter format is reused as scratch only after its
		/// first value is in the builder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getGoodName(string format, string s)
		{
			StringBuilder appendResult = new StringBuilder().Append(format);
			if (isNullOrEmpty(s))
			{
				format = "";
			}
			else
			{
				format = string.Format(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4364), s);
			}
			return appendResult.Append(format).ToString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getPriceFormat(double n)
		{
			return DefaultPriceDecimalFormat.Format(n);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getQtyFormat(double n)
		{
			return DefaultQtyDecimalFormat.Format(n);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getQtyFormatWithUnit(double n, string s)
		{
			if (isNullOrEmpty(s))
			{
				return getQtyFormat(n);
			}
			return getQtyFormat(n) + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4378) + s + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(152);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool isNullOrEmpty(string s)
		{
			if (s == null || s.Equals(""))
			{
				return true;
			}
			return false;
		}
	}
}
