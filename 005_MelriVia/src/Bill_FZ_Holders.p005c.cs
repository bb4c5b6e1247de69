using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace MelriVia
{
    // Holders and small helpers that the FZ bill screen uses and that no file defined. As in
    // Bill_FZ_Holders.cs: a literal that a sibling copy uses at the same place is the value,
    // otherwise a key or column name is its own member name.

    /// <summary>Control type name of the auto-complete detail field (as 004 LandeRio compares it).</summary>
    internal static class UserCtrl_AutoCompleteTextView
    {
        public const string AutoCompleteTextView_NameStatic = "AutoCompleteTextView";
    }

    /// <summary>Control type name of the message button field (as 006 Bill_SN_Activity.33.cs compares it).</summary>
    internal static class UserCtrl_Button
    {
        public const string UserCtrl_ButtonToMsg_NameStatic = "U_BUTTON";
    }

    /// <summary>D_SqlRow column that names the bill-number column handed to the stock report.</summary>
    internal static class User_StockReport_Class
    {
        public const string BillNo_ColumName_ = "BillNo_ColumName_";
    }

    /// <summary>Reads the help file of the rights help ("Help" gives Help.xml in the app's XML folder).</summary>
    internal static class XmlToDataSete
    {
        public static DataSet Help_RightsHelp_XML(Context context, string Name)
        {
            return Global_Variables.FunctionSet.ReadXML(Name + ".xml");
        }
    }

    /// <summary>Waits before a dialog call goes on (Bill_FZ_Activity.7.cs: Delay_Millisecond(500).Dismiss()).</summary>
    internal static class DialogDelayExtensions
    {
        public static T Delay_Millisecond<T>(this T dialog, int Millisecond) where T : Dialog
        {
            System.Threading.Thread.Sleep(Millisecond);
            return dialog;
        }
    }

    /// <summary>
    /// 帮助浏览 (Bill_FZ_Activity.6.cs): the first box lists the help entries (first column of the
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
