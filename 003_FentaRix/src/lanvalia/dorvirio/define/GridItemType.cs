/*
 * Defines twenty-six grid report item kinds as singleton instances in the same name, ordinal and
 * InnerEnum pattern, built in declaration order and gathered into valueList by the static
 * constructor. Three parsers classify raw text. valueOfHeader sorts a line into an object header,
 * an Items block, a single Item, a key=value Property or End; valueOfHeaderForItems refines an
 * Items line by its suffix; and valueOfSectionType reads a section type value. Each parser returns
 * None for text it does not recognise, whereas valueOf throws.
 */
using System.Collections.Generic;
using lanvalia.dorvirio.@base;

namespace lanvalia.dorvirio.define
{
	/// <summary>
	///  表格组成
	/// </summary>
	public sealed class GridItemType
	{
		/// <summary>
		/// Declaration order sets the ordinals, from Column 0 through GroupHeader 25, and InnerEnum
		/// lists its members in the same order, so (int)InnerEnumValue() equals ordinal().
		/// </summary>
		public static readonly GridItemType Column = new GridItemType("Column", InnerEnum.Column);
		public static readonly GridItemType ColumnContent = new GridItemType("ColumnContent", InnerEnum.ColumnContent);
		/// <summary>
		/// 表格格子
		/// </summary>
		public static readonly GridItemType ColumnContentCell = new GridItemType("ColumnContentCell", InnerEnum.ColumnContentCell);
		public static readonly GridItemType ColumnTitle = new GridItemType("ColumnTitle", InnerEnum.ColumnTitle);
		public static readonly GridItemType ColumnTitleCell = new GridItemType("ColumnTitleCell", InnerEnum.ColumnTitleCell);
		//控件Section
		public static readonly GridItemType Control = new GridItemType("Control", InnerEnum.Control);
		//明细表格Section类型
		public static readonly GridItemType DetailGrid = new GridItemType("DetailGrid", InnerEnum.DetailGrid);
		public static readonly GridItemType End = new GridItemType("End", InnerEnum.End);
		public static readonly GridItemType Field = new GridItemType("Field", InnerEnum.Field);
		public static readonly GridItemType Font = new GridItemType("Font", InnerEnum.Font);
		public static readonly GridItemType Item = new GridItemType("Item", InnerEnum.Item);
		public static readonly GridItemType Items = new GridItemType("Items", InnerEnum.Items);
		public static readonly GridItemType None = new GridItemType("None", InnerEnum.None);
		public static readonly GridItemType Object = new GridItemType("Object", InnerEnum.Object);
		public static readonly GridItemType Parameter = new GridItemType("Parameter", InnerEnum.Parameter);
		public static readonly GridItemType Printer = new GridItemType("Printer", InnerEnum.Printer);
		public static readonly GridItemType Property = new GridItemType("Property", InnerEnum.Property);
		public static readonly GridItemType RecordSet = new GridItemType("RecordSet", InnerEnum.RecordSet);
		public static readonly GridItemType Report = new GridItemType("Report", InnerEnum.Report);
		public static readonly GridItemType ReportFooter = new GridItemType("ReportFooter", InnerEnum.ReportFooter);
		public static readonly GridItemType ReportHeader = new GridItemType("ReportHeader", InnerEnum.ReportHeader);
		public static readonly GridItemType Section = new GridItemType("Section", InnerEnum.Section);
		public static readonly GridItemType Border = new GridItemType("Border", InnerEnum.Border);
		public static readonly GridItemType Group = new GridItemType("Group", InnerEnum.Group);
		public static readonly GridItemType GroupFooter = new GridItemType("GroupFooter", InnerEnum.GroupFooter);
		public static readonly GridItemType GroupHeader = new GridItemType("GroupHeader", InnerEnum.GroupHeader);

		private static readonly List<GridItemType> valueList = new List<GridItemType>();

		/// <summary>
		/// Runs after all field initializers, so no null is added; keep this list in declaration
		/// order so that values()[i].ordinal() stays equal to i.
		/// </summary>
		static GridItemType()
		{
			valueList.Add(Column);
			valueList.Add(ColumnContent);
			valueList.Add(ColumnContentCell);
			valueList.Add(ColumnTitle);
			valueList.Add(ColumnTitleCell);
			valueList.Add(Control);
			valueList.Add(DetailGrid);
			valueList.Add(End);
			valueList.Add(Field);
			valueList.Add(Font);
			valueList.Add(Item);
			valueList.Add(Items);
			valueList.Add(None);
			valueList.Add(Object);
			valueList.Add(Parameter);
			valueList.Add(Printer);
			valueList.Add(Property);
			valueList.Add(RecordSet);
			valueList.Add(Report);
			valueList.Add(ReportFooter);
			valueList.Add(ReportHeader);
			valueList.Add(Section);
			valueList.Add(Border);
			valueList.Add(Group);
			valueList.Add(GroupFooter);
			valueList.Add(GroupHeader);
		}

		public enum InnerEnum
		{
			Column,
			ColumnContent,
			ColumnContentCell,
			ColumnTitle,
			ColumnTitleCell,
			Control,
			DetailGrid,
			End,
			Field,
			Font,
			Item,
			Items,
			None,
			Object,
			Parameter,
			Printer,
			Property,
			RecordSet,
			Report,
			ReportFooter,
			ReportHeader,
			Section,
			Border,
			Group,
			GroupFooter,
			GroupHeader
		}

		private readonly string nameValue;
		private readonly int ordinalValue;
		private readonly InnerEnum innerEnumValue;
		private static int nextOrdinal = 0;

		public static GridItemType valueOfHeader(string s)
		{
			if (s == null)
			{
				return None;
			}
			// Any line starting with "Object" is judged only by its suffix and never reaches the
			// Property or End tests, so "ObjectX=1" gives None, while "Object Report" ends with
			// "Report" and returns Report.
			if (s.StartsWith("Object", System.StringComparison.Ordinal))
			{
				if (s.EndsWith("Report", System.StringComparison.Ordinal))
				{
					return Report;
				}
				if (s.EndsWith("Printer", System.StringComparison.Ordinal))
				{
					return Printer;
				}
				if (s.EndsWith("DetailGrid", System.StringComparison.Ordinal))
				{
					return DetailGrid;
				}
				if (s.EndsWith("RecordSet", System.StringComparison.Ordinal))
				{
					return RecordSet;
				}
				if (s.EndsWith("ColumnContent", System.StringComparison.Ordinal))
				{
					return ColumnContent;
				}
				if (s.EndsWith("ColumnTitle", System.StringComparison.Ordinal))
				{
					return ColumnTitle;
				}
				if (s.EndsWith("Font", System.StringComparison.Ordinal))
				{
					return Font;
				}
				if (s.EndsWith("Border", System.StringComparison.Ordinal))
				{
					return Border;
				}
			}
			else
			{
				// Tested before the '=' check, so "Items=3" is classified as Items, not Property;
				// valueOfHeaderForItems tells the Items kinds apart.
				if (s.StartsWith("Items", System.StringComparison.Ordinal))
				{
					return Items;
				}
				if (s.Equals("Item"))
				{
					return Item;
				}
				// Needs exactly one '=': "Name=Value" and "Name=" both split into two parts and
				// give Property, while "A=B=C" splits into three parts and ends as None.
				if (s.Contains("=") && s.Split(new char[]{'='}).Length == 2)
				{
					return Property;
				}
				// Whole-string, case-sensitive match, so "End " with a trailing space returns
				// None.
				if (s.Equals("End"))
				{
					return End;
				}
			}
			return None;
		}

		/// <summary>
		/// Rejects null and any text not starting with "Items" with None before looking at
		/// suffixes.
		/// </summary>
		public static GridItemType valueOfHeaderForItems(string s)
		{
			if (s == null || !s.StartsWith("Items", System.StringComparison.Ordinal))
			{
				return None;
			}
			// Suffixes are tried in this order and the first match wins; none of them is a suffix
			// of another, so the order does not change results; for example,
			// "ItemsColumnTitleCell" fails Field and Column and returns ColumnTitleCell.
			if (s.EndsWith("Field", System.StringComparison.Ordinal))
			{
				return Field;
			}
			if (s.EndsWith("Column", System.StringComparison.Ordinal))
			{
				return Column;
			}
			if (s.EndsWith("ColumnTitleCell", System.StringComparison.Ordinal))
			{
				return ColumnTitleCell;
			}
			if (s.EndsWith("ColumnContentCell", System.StringComparison.Ordinal))
			{
				return ColumnContentCell;
			}
			if (s.EndsWith("Control", System.StringComparison.Ordinal))
			{
				return Control;
			}
			if (s.EndsWith("Parameter", System.StringComparison.Ordinal))
			{
				return Parameter;
			}
			if (s.EndsWith("Section", System.StringComparison.Ordinal))
			{
				return Section;
			}
			if (s.EndsWith("ReportHeader", System.StringComparison.Ordinal))
			{
				return ReportHeader;
			}
			if (s.EndsWith("ReportFooter", System.StringComparison.Ordinal))
			{
				return ReportFooter;
			}
			return None;
		}

		/// <summary>
		/// Accepts only the exact texts "ReportHeader" and "ReportFooter"; every other value,
		/// including those CString.isNullOrEmpty flags, gives None.
		/// </summary>
		public static GridItemType valueOfSectionType(string s)
		{
			if (CString.isNullOrEmpty(s))
			{
				return None;
			}
			if (s.Equals("ReportHeader"))
			{
				return ReportHeader;
			}
			if (s.Equals("ReportFooter"))
			{
				return ReportFooter;
			}
			return None;
		}

		private GridItemType(string name, InnerEnum innerEnum)
		{
			this.nameValue = name;
			this.ordinalValue = nextOrdinal++;
			this.innerEnumValue = innerEnum;
		}

		/// <summary>
		/// Returns the shared list itself rather than a copy, so changes made through it are seen
		/// by valueOf and every later caller.
		/// </summary>
		public static List<GridItemType> values()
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
		/// Compares all twenty-six names in order with ordinal equality; unlike the parsers, it
		/// throws ArgumentException, with the name as message, for null or unknown input.
		/// </summary>
		public static GridItemType valueOf(string name)
		{
			foreach (GridItemType enumInstance in values())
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
