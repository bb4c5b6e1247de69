/*
 * Builds a form at runtime with one caption and one text box for each field named in the extras,
 * checks the required fields when saving, then inserts one row through the shared SQL connection.
 * OnCreate fills Fields in the order the pairs arrive, and SaveButton_Click walks that same list.
 * The column order in the statement and the parameter numbering therefore follow the extras.
 * TableName and MustFields are read once in OnCreate and are used only when saving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Android.App;
using Android.OS;
using Android.Widget;
using FentaRix;

namespace XH_Bill_SN
{
    /// <summary>
    /// "新增" of a header pick-list (Bill_SN_Activity.SelectClick.cs): a form for a new entry of the list's
    /// table. The caller sends the table (Ctrl_TableName), the fields as "column/caption" pairs
    /// (ShowCtrl_Exce; "noshow" ones are sent after the shown ones) and the fields that must be
    /// filled (Ctrl_MustFields). 保存 inserts the entry into the table on the server (values as
    /// parameters) and closes the form; 取消 closes it.
    /// </summary>
    [Activity(Label = "新增")]
    public class Edit_Activity : Activity
    {
        /// <summary>
        /// Each column name is paired with the box that holds its value, in the order of the
        /// ShowCtrl_Exce entries that pass the filter. A column sent twice gets two boxes.
        /// </summary>
        private readonly List<KeyValuePair<string, EditText>> Fields = new List<KeyValuePair<string, EditText>>();
        private string TableName = "";
        /// <summary>
        /// A comma-separated list of column names; when it is empty, nothing is required.
        /// </summary>
        private string MustFields = "";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Missing extras become empty strings, so the form then shows only the two buttons.
            Bundle Extras = Intent.Extras ?? new Bundle();
            TableName = Extras.GetString("Ctrl_TableName") ?? "";
            MustFields = Extras.GetString("Ctrl_MustFields") ?? "";
            Title = (Extras.GetString("BillName") ?? "") + " - 新增";

            LinearLayout Layout = new LinearLayout(this);
            Layout.Orientation = Orientation.Vertical;
            foreach (string Entry in (Extras.GetString("ShowCtrl_Exce") ?? "").Split(','))
            {
                string[] Pair = Entry.Split('/');
                // Entries with no slash or a blank column, such as "Code" or "/Name", are skipped.
                // Parts after the second are ignored, so "A/B/C" gives the caption "B".
                if (Pair.Length < 2 || Pair[0].Trim() == "")
                {
                    continue;
                }
                TextView Caption = new TextView(this);
                Caption.Text = Pair[1];
                Layout.AddView(Caption);
                EditText Value = new EditText(this);
                Layout.AddView(Value);
                Fields.Add(new KeyValuePair<string, EditText>(Pair[0].Trim(), Value));
            }
            Button SaveButton = new Button(this);
            SaveButton.Text = "保存";
            SaveButton.Click += SaveButton_Click;
            Layout.AddView(SaveButton);
            Button CancelButton = new Button(this);
            CancelButton.Text = "取消";
            CancelButton.Click += (s, e) => Finish();
            Layout.AddView(CancelButton);
            SetContentView(Layout);
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // The message names the first required column, in MustFields order, whose box is
            // blank. A required name with no matching box is never checked.
            foreach (string Must in MustFields.Split(','))
            {
                foreach (KeyValuePair<string, EditText> Field in Fields)
                {
                    if (Must.Trim() != "" && Field.Key == Must.Trim() && Field.Value.Text.Trim() == "")
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "[" + Field.Key + "]必须填写!", "", "", true);
                        return;
                    }
                }
            }
            // When there is nothing to insert, the form closes without a message.
            if (TableName == "" || Fields.Count == 0)
            {
                Finish();
                return;
            }
            try
            {
                string Columns = "";
                string Values = "";
                SqlConnection Conn = Global_Variables.DataBaseConnection.SqlConn;
                // The connection is shared, so it is opened only when it is not already open, and
                // it is left open afterwards.
                if (Conn.State != ConnectionState.Open)
                {
                    Conn.Open();
                }
                SqlCommand Cmd = new SqlCommand("", Conn);
                // With two fields Code and Name, Columns becomes "[Code],[Name]", Values becomes
                // "@p0,@p1", and @p0 and @p1 hold the trimmed texts.
                for (int i = 0; i < Fields.Count; i++)
                {
                    Columns += (i == 0 ? "" : ",") + "[" + Fields[i].Key + "]";
                    Values += (i == 0 ? "" : ",") + "@p" + i;
                    // A blank box is sent as an empty string, not as NULL.
                    Cmd.Parameters.AddWithValue("@p" + i, Fields[i].Value.Text.Trim());
                }
                Cmd.CommandText = "INSERT INTO " + TableName + " (" + Columns + ") VALUES (" + Values + ")";
                Cmd.ExecuteNonQuery();
                Toast.MakeText(this, "新增成功", ToastLength.Short).Show();
                Finish();
            }
            catch (Exception ex)
            {
                // Finish is skipped on failure. The exception goes to MessgeError together with
                // the action name and the table name.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "新增", TableName, true);
            }
        }
    }
}
