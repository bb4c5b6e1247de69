using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// The grid as a list of a table's rows: the bill's line list built from its controls and a table, where a tap
    /// on a line raises OnItemDoClick, and the lines as an array; the columns a row is laid out in; the keys of the
    /// ticked rows; and the names that redraw the grid after its rows changed.
    /// </summary>
    public partial class GridViewAdapter
    {
        /// <summary>
        /// 刷新（即 NotifyDataSetChanged）
        /// </summary>
        public void Update()
        {
            NotifyDataSetChanged();
        }

        public void Adapter_NotifyDataSetChanged()
        {
            NotifyDataSetChanged();
        }

        /// <summary>
        /// 勾选行的键（行号）列表，按勾选先后排列
        /// </summary>
        public CheckKeyList L_Check = new CheckKeyList();

        /// <summary>
        /// 以键（而非位置）移除的字串列表
        /// </summary>
        public class CheckKeyList : List<string>
        {
            public void RemoveAt(string Key)
            {
                Remove(Key);
            }
        }

        /// <summary>列数: how many columns a row is laid out in (Bill_Activity.OnActivityResult.cs sets it from the stored LineCount).</summary>
        public int ColumnCount { get; set; }

        private DataTable sourceTable;

        /// <summary>The bill's line controls the list shows.</summary>
        public List<Struct_Class.CtrlMessage> ControlMessageList { get; set; }

        /// <summary>The table whose rows are the list's lines; setting it refills the lines.</summary>
        public DataTable DataTable
        {
            get { return sourceTable; }
            set
            {
                sourceTable = value;
                if (GoodsList == null)
                {
                    GoodsList = new List<GridViewType>();
                }
                GoodsList.Clear();
                if (value != null)
                {
                    foreach (DataRow row in value.Rows)
                    {
                        GridViewType item = new GridViewType();
                        item.SourceRow = row;
                        item.CheckedValue = false;
                        GoodsList.Add(item);
                    }
                }
            }
        }

        /// <summary>A line of the list was tapped.</summary>
        public event ItemDoClickHandler OnItemDoClick;

        public GridViewType[] ImageTextArray
        {
            get { return GoodsList == null ? new GridViewType[0] : GoodsList.ToArray(); }
        }

        /// <summary>
        /// A list of Table's rows with the columns StrArr, for the bill's line controls CtrlList,
        /// shown in ListView (inside ListLayout and ListScroll). A tap on a line raises OnItemDoClick.
        /// </summary>
        public GridViewAdapter(Activity context1, List<Struct_Class.CtrlMessage> CtrlList, DataTable Table, List<string> StrArr,
            bool ShowCheckBox, bool IsRadioValue, int WinWidth, Activity Owner, ListView ListView, LinearLayout ListLayout,
            ScrollView ListScroll, object Extra1, object Extra2, bool IsGroupShow)
            : this(context1, "", "", new List<GridViewType>(), StrArr, ShowCheckBox, IsRadioValue, false)
        {
            ControlMessageList = CtrlList;
            DataTable = Table;
            if (ListView != null)
            {
                ListView.ItemClick += (sender, e) =>
                {
                    if (OnItemDoClick == null || e.Position < 0 || e.Position >= GoodsList.Count)
                    {
                        return;
                    }
                    Data_LablClickEvent click = new Data_LablClickEvent();
                    click.IsC = GoodsList[e.Position].CheckedValue;
                    click.Message = e.Position.ToString();
                    click.Message_long = e.Position;
                    OnItemDoClick(click, EventArgs.Empty);
                };
            }
        }

        /// <summary>Redraws the grid after the line at position changed (the row's new
        /// quantities are read from its DataRow when the row is drawn again).</summary>
        public void UpdataGridViewAdapter(int position, int Column_Index, int Row_Count)
        {
            NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// A row click of the bill's line list as the FZ bill screen reads it (005 Bill_FZ_Activity.OnActivityResult.axml.cs):
    /// IsC the row was ticked, Message and Message_long the row's position in the list's table.
    /// </summary>
    public class Data_LablClickEvent
    {
        public bool IsC;
        public string Message;
        public long Message_long;
    }

    public delegate void ItemDoClickHandler(Data_LablClickEvent sender, EventArgs e);
}
