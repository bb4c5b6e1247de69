/*
 * Models nine grid control kinds as shared singleton instances, each pairing a name with a
 * creation ordinal and a matching InnerEnum member. The static fields are built first, in
 * declaration order, and the static constructor then gathers them into valueList, so values(),
 * valueOf and ordinal() all see the same nine objects. valueOfString maps stored text to an
 * instance leniently and falls back to None, while valueOf is strict and throws on an unknown
 * name.
 */
using System.Collections.Generic;
using lanvalia.dorvirio.@base;

namespace lanvalia.dorvirio.define
{
	/// <summary>
	///  控件类型
	/// </summary>
	public sealed class GridControlType
	{
		/// <summary>
		/// Field order fixes each ordinal because initializers run top to bottom, so Barcode gets 0
		/// and PictureBox 8, matching the InnerEnum positions.
		/// </summary>
		public static readonly GridControlType Barcode = new GridControlType("Barcode", InnerEnum.Barcode);
		public static readonly GridControlType ColumnTitleCell = new GridControlType("ColumnTitleCell", InnerEnum.ColumnTitleCell);
		/// <summary>
		/// 文本框（数据区/组合信息区）
		/// </summary>
		public static readonly GridControlType FieldBox = new GridControlType("FieldBox", InnerEnum.FieldBox);
		/// <summary>
		/// 备注文本框（数据区/组合信息区）
		/// </summary>
		public static readonly GridControlType MemoBox = new GridControlType("MemoBox", InnerEnum.MemoBox);
		public static readonly GridControlType None = new GridControlType("None", InnerEnum.None);
		/// <summary>
		/// 静态文本框
		/// </summary>
		public static readonly GridControlType StaticBox = new GridControlType("StaticBox", InnerEnum.StaticBox);
		/// <summary>
		/// 合计文本框
		/// </summary>
		public static readonly GridControlType SummaryBox = new GridControlType("SummaryBox", InnerEnum.SummaryBox);
		/// <summary>
		/// 系统变量文本框
		/// </summary>
		public static readonly GridControlType SystemVarBox = new GridControlType("SystemVarBox", InnerEnum.SystemVarBox);
		/// <summary>
		/// 图片框
		/// </summary>
		public static readonly GridControlType PictureBox = new GridControlType("PictureBox", InnerEnum.PictureBox);

		private static readonly List<GridControlType> valueList = new List<GridControlType>();

		/// <summary>
		/// Runs after every static field initializer, so each instance added here is already built;
		/// adding in declaration order keeps values()[i].ordinal() equal to i.
		/// </summary>
		static GridControlType()
		{
			valueList.Add(Barcode);
			valueList.Add(ColumnTitleCell);
			valueList.Add(FieldBox);
			valueList.Add(MemoBox);
			valueList.Add(None);
			valueList.Add(StaticBox);
			valueList.Add(SummaryBox);
			valueList.Add(SystemVarBox);
			valueList.Add(PictureBox);
		}

		public enum InnerEnum
		{
			Barcode,
			ColumnTitleCell,
			FieldBox,
			MemoBox,
			None,
			StaticBox,
			SummaryBox,
			SystemVarBox,
			PictureBox
		}

		private readonly string nameValue;
		private readonly int ordinalValue;
		private readonly InnerEnum innerEnumValue;
		private static int nextOrdinal = 0;

		/// <summary>
		/// Matches exactly and case-sensitively; any unlisted text, including "ColumnTitleCell" and
		/// "None", also yields None, so an unknown name and "None" give the same result.
		/// </summary>
		public static GridControlType valueOfString(string s)
		{
			if (CString.isNullOrEmpty(s))
			{
				return None;
			}
			if (s.Equals("StaticBox"))
			{
				return StaticBox;
			}
			if (s.Equals("SummaryBox"))
			{
				return SummaryBox;
			}
			if (s.Equals("FieldBox"))
			{
				return FieldBox;
			}
			if (s.Equals("MemoBox"))
			{
				return MemoBox;
			}
			if (s.Equals("Barcode"))
			{
				return Barcode;
			}
			if (s.Equals("SystemVarBox"))
			{
				return SystemVarBox;
			}
			if (s.Equals("PictureBox"))
			{
				return PictureBox;
			}
			return None;
		}

		private GridControlType(string name, InnerEnum innerEnum)
		{
			this.nameValue = name;
			this.ordinalValue = nextOrdinal++;
			this.innerEnumValue = innerEnum;
		}

		public static List<GridControlType> values()
		{
			return valueList;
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
		/// Scans the nine instances in order with ordinal string equality; a null or unmatched name
		/// throws ArgumentException carrying that name.
		/// </summary>
		public static GridControlType valueOf(string name)
		{
			foreach (GridControlType enumInstance in values())
			{
				if (enumInstance.nameValue == name)
				{
					return enumInstance;
				}
			}
			throw new System.ArgumentException(name);
		}
	}
}
