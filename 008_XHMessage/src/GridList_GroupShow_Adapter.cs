/*
 * A list adapter that flattens grouped data into one list. Add_Group appends a title item followed
 * by one item per DataTable row, and Del_Group removes a group's items by table name. GetView
 * builds a new horizontal row on each call: a title label, or a fixed-width name label beside the
 * value text. The value text is formatted from the source row at draw time, so changes to the row
 * show on the next redraw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace XH_Message
{
    /// <summary>
    /// 分组显示的列表：每组先有一行组标题，然后每条数据一行“名称 + 值”
    /// </summary>
    public class GridList_GroupShow_Adapter : BaseAdapter<GridList_GroupShowType>
    {
        Context context;

        /// <summary>
        /// 列表项（组标题和数据行）
        /// </summary>
        public List<GridList_GroupShowType> Items = new List<GridList_GroupShowType>();

        /// <summary>
        /// 组标题行高度
        /// </summary>
        public int GroupTitleHeight;
        public Color GroupTitleTextColor = Color.Black;
        public Color GroupTitleBackGroundColor = Color.White;
        public Color TextColor = Color.Black;
        /// <summary>
        /// 名称列宽度
        /// </summary>
        public int LabText_Width = 160;
        public int TextSize = 16;
        /// <summary>
        /// 数据行最小高度
        /// </summary>
        public int MinItemHeight = 50;

        public GridList_GroupShow_Adapter(Context context, int _GroupTitleHeight)
        {
            this.context = context;
            GroupTitleHeight = _GroupTitleHeight;
        }

        /// <summary>
        /// 添加一组：组标题显示 GroupTitle，组按数据表名区分（表没有名称时以标题为名）；
        /// 每行的名称取 LabColumnName 列，值取 ValueColumnName 列，数值按 Float_Num 位小数显示（-1 不处理）
        /// </summary>
        public void Add_Group(DataTable SourceTable, string GroupTitle, string LabColumnName, string ValueColumnName, int Float_Num)
        {
            if (SourceTable == null)
            {
                return;
            }
            // Groups are identified only by TableName, so an unnamed table takes its title as its
            // name; two groups with the same table name are both removed by one Del_Group call.
            if (string.IsNullOrEmpty(SourceTable.TableName))
            {
                SourceTable.TableName = GroupTitle;
            }
            Items.Add(new GridList_GroupShowType(true, GroupTitle, SourceTable));
            foreach (DataRow row in SourceTable.Rows)
            {
                // A missing label column gives empty labels instead of an error; the value column
                // is checked only when the row is drawn.
                string Lab = SourceTable.Columns.Contains(LabColumnName) ? row[LabColumnName].ToString() : "";
                Items.Add(new GridList_GroupShowType(Lab, ValueColumnName, row, Float_Num));
            }
        }

        /// <summary>
        /// 删除数据表名为 TableName 的组（标题与各行）
        /// </summary>
        public void Del_Group(string TableName)
        {
            // Title items match through SourceTable and data items through their row's table, so
            // both kinds are removed. The name is read at removal time, so a table renamed after
            // Add_Group is found under its new name.
            Items.RemoveAll(item => (item.SourceTable != null && item.SourceTable.TableName == TableName)
                || (item.SourceRow != null && item.SourceRow.Table.TableName == TableName));
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        public override GridList_GroupShowType this[int position]
        {
            get { return Items[position]; }
        }

        /// <summary>
        /// Ids are the positions, so they shift after Del_Group.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// 数据行显示的值
        /// </summary>
        string ValueText(GridList_GroupShowType Item)
        {
            // Title items have no SourceRow and get an empty value, as do rows whose value column
            // is missing.
            if (Item.SourceRow == null || string.IsNullOrEmpty(Item.Value_ColumnName) || !Item.SourceRow.Table.Columns.Contains(Item.Value_ColumnName))
            {
                return "";
            }
            string Value = Item.SourceRow[Item.Value_ColumnName].ToString();
            decimal Number;
            // Example: with Float_Num 2, "3.145" shows as "3.15" (midpoint rounded away from
            // zero), while "7" stays "7" because rounding a decimal adds no zeros. A negative
            // Float_Num, or text that does not parse in the current culture, is shown unchanged.
            if (Item.Float_Num >= 0 && decimal.TryParse(Value, out Number))
            {
                Value = Math.Round(Number, Item.Float_Num, MidpointRounding.AwayFromZero).ToString();
            }
            return Value;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            GridList_GroupShowType Item = Items[position];
            // convertView is never reused; every call creates fresh views, so title and data
            // layouts cannot be mixed.
            LinearLayout Row = new LinearLayout(context);
            Row.Orientation = Orientation.Horizontal;
            if (Item.IsGroupTitle)
            {
                TextView Title = new TextView(context);
                Title.Text = Item.LabTextValue;
                Title.TextSize = TextSize;
                Title.SetTextColor(GroupTitleTextColor);
                // GroupTitleHeight, LabText_Width and MinItemHeight are passed as pixels, while
                // TextSize is in scaled points.
                Title.SetMinHeight(GroupTitleHeight);
                Title.Gravity = GravityFlags.CenterVertical;
                Row.SetBackgroundColor(GroupTitleBackGroundColor);
                Row.AddView(Title);
            }
            else
            {
                TextView Lab = new TextView(context);
                Lab.Text = Item.LabTextValue;
                Lab.TextSize = TextSize;
                Lab.SetTextColor(TextColor);
                Lab.SetWidth(LabText_Width);
                Lab.SetMinHeight(MinItemHeight);
                Lab.Gravity = GravityFlags.CenterVertical;
                Row.AddView(Lab);

                TextView Value = new TextView(context);
                Value.Text = ValueText(Item);
                Value.TextSize = TextSize;
                Value.SetTextColor(TextColor);
                Value.SetMinHeight(MinItemHeight);
                Value.Gravity = GravityFlags.CenterVertical;
                Row.AddView(Value);
            }
            return Row;
        }
    }
}
