/*
 * Models a fixed set of paper widths as class instances. Each instance carries a name looked up
 * from a string table, an InnerEnum tag, a string resource id from R and a width factor. The
 * static constructor registers the four instances in declaration order, so values() and valueOf()
 * see them in that order, and each ordinal matches its place from 0 to 3. valuesForPaper() hands
 * out a fresh list that leaves out the first entry, and getPx() turns the width factor into a
 * pixel count. R holds the integer resource ids that these entries point to.
 */
using System;
using System.Collections.Generic;
using lanvalia.dorvirio;


namespace lanvalia.dorvirio
{
	using lanvalia.dorvirio;

	public sealed class PrintPaperWidth
	{
		/// <summary>
		/// This entry reuses the 58 label and the 4.8 factor, so getPx gives the same pixels as for
		/// W_58; only its name and tag differ.
		/// </summary>
		public static readonly PrintPaperWidth JQ_JLP352_W_MAX = new PrintPaperWidth(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(0), InnerEnum.JQ_JLP352_W_MAX, R.@string.item_PaperWidth_58, 4.8f);
		public static readonly PrintPaperWidth W_58 = new PrintPaperWidth(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(34), InnerEnum.W_58, R.@string.item_PaperWidth_58, 4.8f);
		public static readonly PrintPaperWidth W_76 = new PrintPaperWidth(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(46), InnerEnum.W_76, R.@string.item_PaperWidth_76, 6.4f);
		public static readonly PrintPaperWidth W_80 = new PrintPaperWidth(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(58), InnerEnum.W_80, R.@string.item_PaperWidth_80, 7.2f);

		/// <summary>
		/// Filled only by the static constructor; values() returns this same list.
		/// </summary>
		private static readonly List<PrintPaperWidth> allValues = new List<PrintPaperWidth>();
		
		static PrintPaperWidth()
		{
			allValues.Add(JQ_JLP352_W_MAX);
			allValues.Add(W_58);
			allValues.Add(W_76);
			allValues.Add(W_80);
		}

		private readonly string nameValue;
		private readonly int ordinalValue;
		private readonly InnerEnum innerEnumValue;

		/// <summary>
		/// Bumped once per constructed instance, giving 0 for the first declared entry through 3
		/// for the last.
		/// </summary>
		private static int nextOrdinal = 0;
		private int nameId;
		private float validWidth;
		
		private PrintPaperWidth(string name, InnerEnum innerEnum, int mNameId, float mValidWidth)
		{
			nameId = mNameId;
			validWidth = mValidWidth;
			nameValue = name;
			ordinalValue = nextOrdinal++;
			innerEnumValue = innerEnum;
		}

		/// <summary>
		/// Builds a new list on each call, so callers may change it freely; JQ_JLP352_W_MAX is left
		/// out.
		/// </summary>
		public static List<PrintPaperWidth> valuesForPaper()
		{
			List<PrintPaperWidth> list = new List<PrintPaperWidth>();
			list.Add(W_58);
			list.Add(W_76);
			list.Add(W_80);
			return list;
		}

		public int NameId
		{
			get
			{
				return nameId;
			}
		}
		

		/// <summary>
		/// Divides n by 2.54, scales by the width factor and rounds up; for W_58 with n = 203, 203
		/// / 2.54 ≈ 79.92, times 4.8 ≈ 383.6, giving 384.
		/// </summary>
		public int getPx(int n)
		{
			return (int) Math.Ceiling((double) (validWidth * (n / 2.54f)));
		}

		/// <summary>
		/// Returns the shared static list itself, not a copy, so a caller that edits it changes
		/// what later values() and valueOf() calls see.
		/// </summary>
		public static List<PrintPaperWidth> values()
		{
			return allValues;
		}

		public InnerEnum InnerEnumValue()
		{
			return innerEnumValue;
		}

		public int ordinal()
		{
			return ordinalValue;
		}

		public override string ToString()
		{
			return nameValue;
		}

		/// <summary>
		/// Compares names with ordinal string equality in registration order and throws
		/// ArgumentException carrying the name when none matches.
		/// </summary>
		public static PrintPaperWidth valueOf(string name)
		{
			foreach (PrintPaperWidth enumInstance in PrintPaperWidth.values())
			{
				if (enumInstance.nameValue == name)
				{
					return enumInstance;
				}
			}
			throw new System.ArgumentException(name);
		}
		public enum InnerEnum
		{
			JQ_JLP352_W_MAX,
			W_58,
			W_76,
			W_80
		}
	}
	public sealed class R
	{
		public R()
		{
		}

		public sealed class color
		{
			public const int colorAccent = 2131492886;
			public const int colorPrimary = 2131492896;
			public const int colorPrimaryDark = 2131492897;
		}

		public sealed class attr
		{

		}

		public sealed class dimen
		{

			public const int activity_horizontal_margin = 2130968576;
			public const int activity_vertical_margin = 2130968577;
		}

		public sealed class drawable
		{
			public const int blackwhite1 = 2130837504;
			public const int blackwhite111 = 2130837505;
			public const int blackwhite3 = 2130837506;
			public const int gprinter = 2130837507;
			public const int ic_launcher = 2130837508;
		}

		public sealed class id
		{
			public const int Height = 2131230729;
			public const int Width = 2131230728;
			public const int action_settings = 2131230730;
			public const int buttonCash = 2131230726;
			public const int buttonCut = 2131230727;
			public const int conTest = 2131230722;
			public const int plInputIP = 2131230720;
			public const int printf = 2131230723;
			public const int printfData = 2131230721;
			public const int printfLog = 2131230725;
			public const int textValmeVia = 2131230724;
		}

		public sealed class layout
		{
			public const int activity_main = 2130903040;
		}

		public sealed class menu
		{
			public const int main = 2131165184;
		}

		public sealed class mipmap
		{
			public const int ic_launcher = 2130903045;
		}

		public sealed class @string
		{
			public const int app_name = 2131165205;
			public const int item_ConnectType_Bluetooth = 2131165253;
			public const int item_ConnectType_TcpIp = 2131165254;
			public const int item_PaperWidth_58 = 2131165304;
			public const int item_PaperWidth_76 = 2131165305;
			public const int item_PaperWidth_80 = 2131165306;
			public const int item_PrinterModel_Common = 2131165318;
			public const int item_PrinterModel_JQ_JLP352 = 2131165319;
			public const int item_PrinterModel_JoliMark_PP76D = 2131165320;
			public const int item_PrinterModel_SPRT_SP_L31 = 2131165321;
			public const int item_PrinterModel_TSC_30B = 2131165322;
			public const int item_PrinterModel_ZJ_5802 = 2131165323;
			public const int item_PrinterModel_Zicox_XT4131A = 2131165324;
			public const int item_PrinterModel_Zicox_XT4131A_W = 2131165325;
		}

		public sealed class style
		{
			public const int AppBaseTheme = 2131099648;
			public const int AppTheme = 2131099649;
		}
	}
}
