/*
 * Shows help text in a dialog. User_Help loads the first table of a DataSet into the list as the
 * column 0 text and clears the text view. Tapping a row then puts that row's column 1 into the
 * scrolling text below. The list and the text share the row index, so both read the same
 * HelpTable.
 */
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;

namespace MelriVia
{
    /// <summary>
    /// 帮助浏览 (Bill_FZ_Activity.LeftBtnAndGoodsListClick.cs): the first box lists the help entries (first column of the
    /// help table), the second box shows the picked entry's text (second column) and scrolls.
    /// </summary>
    internal class User_RightsHelp : Dialog
    {
        private readonly ListView EntryList;
        private readonly TextView HelpText;
        private DataTable HelpTable;

        public User_RightsHelp(Context context) : base(context)
        {
            LinearLayout layout = new LinearLayout(context);
            layout.Orientation = Orientation.Vertical;
            EntryList = new ListView(context);
            HelpText = new TextView(context);
            ScrollView scroll = new ScrollView(context);
            scroll.AddView(HelpText);
            layout.AddView(EntryList);
            layout.AddView(scroll);
            SetContentView(layout);
            // The guards make a tap do nothing when no table is loaded, when the table has fewer
            // than two columns, or when the position lies past the last row.
            EntryList.ItemClick += (s, e) =>
            {
                if (HelpTable != null && HelpTable.Columns.Count > 1 && e.Position < HelpTable.Rows.Count)
                {
                    HelpText.Text = HelpTable.Rows[e.Position][1].ToString();
                }
            };
        }

        public void User_Help(DataSet HelpSet)
        {
            // A null DataSet, or one with no tables, leaves HelpTable null, so the list is emptied
            // and taps are ignored.
            HelpTable = (HelpSet != null && HelpSet.Tables.Count > 0) ? HelpSet.Tables[0] : null;
            System.Collections.Generic.List<string> entries = new System.Collections.Generic.List<string>();
            if (HelpTable != null && HelpTable.Columns.Count > 0)
            {
                foreach (DataRow row in HelpTable.Rows)
                {
                    entries.Add(row[0].ToString());
                }
            }
            EntryList.Adapter = new ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleListItem1, entries);
            HelpText.Text = "";
        }
    }
}
