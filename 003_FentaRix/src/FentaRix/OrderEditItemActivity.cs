/*
 * Provides an Android screen for editing one form control's settings, which are held as a row in a
 * shared in-memory DataSet. OnCreate reads the XML id, control id, display name and control type
 * from the launching intent, then setControlData picks the matching row from the master or slave
 * table and fills a text box, three checkboxes and a value box from it. Save writes the widgets
 * back into that row, stores an encrypted copy in the local SQLite database, and then runs
 * Sql_Update against the server connection in one transaction. A grid screen can also be opened,
 * and its result is written into a single column of the same row and saved locally. All these
 * paths depend on XmlID, Control_Id and __type being set in OnCreate first.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using System.Collections.Generic;
using System.Data;
using Android.Widget;
using Android.Graphics;
using Mono.Data.Sqlite;
using System.Data.SqlClient;
using Android.Util;

namespace FentaRix
{
    [Activity(Label = "控件编辑")]
    public class OrderEditItemActivity : Activity
    {
        /// <summary>
        /// XmlID, Control_Id and __type come from intent extras in OnCreate, and every row lookup
        /// and database filter in this class is built from them.
        /// </summary>
        string XmlID = "";
        string Control_Id = "";
        string Control_Name = "";
        float textSize = 20;
        List<object> DataItemList = new List<object>();
        public int Ctrl_TextSize = 16;
        public int Ctrl_Height = 60;
        public int SetLabel_Width = 130;
        public Color Edit_Color = new Color(0, 5, 255);
        public Color HintTextColor = new Color(155, 155, 155);
        /// <summary>
        /// Starts as None, which is also the default when the intent has no type extra; every
        /// switch on it then shows a toast and stops instead of touching data.
        /// </summary>
        private OrderEdit.ControlType __type = OrderEdit.ControlType.None;
        private LinearLayout _MasterControlLayout;

        private bool _init = false;
        private bool is_enable = false;
        private bool _no_format = false;
        private EditText _ed_text;
        private CheckBox _CheckBox1;
        private CheckBox _CheckBox2;
        private CheckBox _CheckBox3;

        private EditText _ed_value;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            textSize = 17;
            // Android requires window features to be requested before SetContentView adds content,
            // so this call has to stay above the next line.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.OrderEditItemFrm);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            if (!_init)
            {
                _init = false;
                XmlID = Intent.GetStringExtra(GlobalVariable.get_str(25456));
                Control_Id = Intent.GetStringExtra(GlobalVariable.get_str(25470));
                Control_Name = Intent.GetStringExtra(GlobalVariable.get_str(25492));
                __type = (OrderEdit.ControlType)Intent.GetIntExtra(GlobalVariable.get_str(25518), (int)OrderEdit.ControlType.None);
                Title = GlobalVariable.get_str(146) + Control_Name + GlobalVariable.get_str(26454);
                // The window title is hidden by NoTitle, so the same prefix + Control_Name +
                // suffix text is also put into the layout's own title TextView.
                FindViewById<TextView>(Resource.Id.New_OrderEditItemFrm_Title_TextView).Text = GlobalVariable.get_str(146) + Control_Name + GlobalVariable.get_str(26454);
                var btnBack = FindViewById<Button>(Resource.Id.New_OrderEditItemFrm_BtnLeft);
                btnBack.Click += OnClicked_btnBack;

                //按键
                var btnSave = FindViewById<Button>(Resource.Id.New_OrderEditItemFrmBtnSave);
                _MasterControlLayout = FindViewById<LinearLayout>(Resource.Id.New_OrderEditItemFrmMain);
                ((Android.Views.View)_MasterControlLayout.Parent).SetBackgroundColor(Color.White);
                btnSave.Click += OnClicked_btnSave;
                // Runs only after the intent fields are set, because its table choice and row
                // filter are built from them.
                setControlData(_MasterControlLayout);
            }
        }

        private void setControlData(LinearLayout _MasterControlLayout)
        {
            // Stays null only when __type matches none of the switch cases, because
            // DataTable.Select returns an array rather than null.
            DataRow[] DataItems = null;
            switch (__type)
            {
                case OrderEdit.ControlType.None:
                    Toast.MakeText(this, GlobalVariable.get_str(25576), ToastLength.Long).Show();
                    return;
                case OrderEdit.ControlType.Master:
                    // Master controls are looked up in one table and slave controls in another,
                    // using the same filter built from the trimmed XmlID and Control_Id.
                    DataItems = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[GlobalVariable.get_str(25082)].Select(GlobalVariable.get_str(26468) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + GlobalVariable.get_str(26506));
                    break;
                case OrderEdit.ControlType.Slave:
                    DataItems = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[GlobalVariable.get_str(25292)].Select(GlobalVariable.get_str(26468) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + GlobalVariable.get_str(26506));
                    break;
            }
            if (DataItems == null)
            {
                Toast.MakeText(this, GlobalVariable.get_str(26626), ToastLength.Long).Show();
                return;
            }
            _ed_text = FindViewById<EditText>(Resource.Id.New_OrderEditItemFrm_Edit1);
            _CheckBox1 = FindViewById<CheckBox>(Resource.Id.New_OrderEditItemFrm_CheckBox1);
            _CheckBox2 = FindViewById<CheckBox>(Resource.Id.New_OrderEditItemFrm_CheckBox2);
            _CheckBox3 = FindViewById<CheckBox>(Resource.Id.New_OrderEditItemFrm_CheckBox3);

            _ed_value = FindViewById<EditText>(Resource.Id.New_OrderEditItemFrm_Edit2);
            _CheckBox1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
            _CheckBox2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
            _CheckBox3.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
            var Btn_1 = FindViewById<Button>(Resource.Id.New_OrderEditItemFrm_Btn1);
            var Btn_1_Layout = FindViewById<FrameLayout>(Resource.Id.New_OrderEditItemFrm_Btn1_Layout);

            // Only DataItems[0] is read, so any further rows that match the filter are ignored.
            _ed_text.Text = DataItems[0][GlobalVariable.get_str(25322)].ToString();
            // These columns must hold values that Convert.ToBoolean accepts; it throws on DBNull,
            // and nothing in this method catches that.
            _CheckBox1.Checked = Convert.ToBoolean(DataItems[0][GlobalVariable.get_str(25340)]);
            _CheckBox2.Checked = Convert.ToBoolean(DataItems[0][GlobalVariable.get_str(25358)]);
            _CheckBox3.Checked = Convert.ToBoolean(DataItems[0][GlobalVariable.get_str(25376)]);

            _ed_value.Text = DataItems[0][GlobalVariable.get_str(26646)].ToString();
            // This column selects the control kind, and below it decides whether the grid button
            // is shown.
            String sss = DataItems[0][GlobalVariable.get_str(25518)].ToString();

            var Edit1_Del = FindViewById<Button>(Resource.Id.New_OrderEditItemFrm_Edit1_Del);
            var Edit2_Del = FindViewById<Button>(Resource.Id.New_OrderEditItemFrm_Edit2_Del);
            Edit1_Del.Click += Edit1_Del_Click;
            Edit2_Del.Click += Edit2_Del_Click;
            // The grid button area is hidden by default and becomes visible only for the one
            // control kind that is matched below.
            Btn_1_Layout.Visibility = Android.Views.ViewStates.Gone;
            // Both sides are lowercased and trimmed, so the kind test ignores case and surrounding
            // spaces.
            if (sss.ToLower().Trim() == GlobalVariable.get_str(26674).ToLower().Trim() ||
                sss.ToLower().Trim() == GlobalVariable.get_str(26702).ToLower().Trim())
            {
                if (sss.ToLower().Trim() == GlobalVariable.get_str(26674).ToLower().Trim())
                {
                    Btn_1_Layout.Visibility = Android.Views.ViewStates.Visible;
                    // The handler captures the DataItems array, so it sends the row's column
                    // values as they are at click time, not as they were when the screen opened.
                    Btn_1.Click += (ss, ee) =>
                    {
                        var intent = new Intent(this, typeof(OrderEdit_GridShowActivity));
                        var bundle = new Bundle();
                        bundle.PutString(GlobalVariable.get_str(27968), DataItems[0][GlobalVariable.get_str(27492)].ToString());
                        bundle.PutString(GlobalVariable.get_str(25322), DataItems[0][GlobalVariable.get_str(25322)].ToString());
                        intent.PutExtras(bundle);
                        // Request code 3 is the value OnActivityResult checks for, so the two must
                        // be changed together.
                        this.StartActivityForResult(intent, 3);
                    };
                }
            }
            is_enable = Convert.ToBoolean(DataItems[0][GlobalVariable.get_str(25394)]);

        }

        //回傳條碼
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                // Only the grid screen's result is handled; results for any other request code are
                // ignored.
                if (requestCode == 3)
                {
                    string readFormatName = data.GetStringExtra(GlobalVariable.get_str(27458));
                    // An empty name means nothing was chosen, so the row and the database are left
                    // unchanged.
                    if (readFormatName == "")
                    {
                        return;
                    }
                    DataRow[] Items = null;
                    switch (__type)
                    {
                        case OrderEdit.ControlType.None:
                            Toast.MakeText(this, GlobalVariable.get_str(25576), ToastLength.Long).Show();
                            return;
                        case OrderEdit.ControlType.Master:
                            Items = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[GlobalVariable.get_str(25082)].Select(GlobalVariable.get_str(26468) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + GlobalVariable.get_str(4358));
                            break;
                        case OrderEdit.ControlType.Slave:
                            Items = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[GlobalVariable.get_str(25292)].Select(GlobalVariable.get_str(26468) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + "");
                            break;
                    }
                    if (Items == null)
                    {
                        return;
                    }
                    // BeginEdit/EndEdit group the change, so row-change events on the DataTable
                    // fire once at EndEdit.
                    Items[0].BeginEdit();
                    // Writes the returned name into the same column whose value was sent to the
                    // grid screen in setControlData.
                    Items[0][GlobalVariable.get_str(27492)] = readFormatName;
                    Items[0].EndEdit();


                    switch (__type)
                    {
                        case OrderEdit.ControlType.None:
                            Toast.MakeText(this, GlobalVariable.get_str(25576), ToastLength.Long).Show();
                            return;
                        case OrderEdit.ControlType.Master:
                            // Copies the row column by column into a new row of the same table
                            // that is not added to it. Encrypt only ever receives this copy, so
                            // the row in the shared DataSet keeps the plain values.
                            DataRow newDrMaster = Items[0].Table.NewRow();
                            for (int i = 0; i < Items[0].Table.Columns.Count; i++)
                            {
                                newDrMaster[i] = Items[0][i];
                            }
                            FDataEncrypt.Encrypt(newDrMaster, FDataEncrypt.IsNewSqlite_PWType);
                            // Unlike the save path, this updates only the local SQLite store and
                            // never calls Sql_Update.
                            Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, Global_Variables.DataBaseConnection.SqliteConnXML, newDrMaster, GlobalVariable.get_str(25082), GlobalVariable.get_str(27532) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + GlobalVariable.get_str(4358));
                            break;
                        case OrderEdit.ControlType.Slave:
                            DataRow newDrSlave = Items[0].Table.NewRow();
                            for (int i = 0; i < Items[0].Table.Columns.Count; i++)
                            {
                                newDrSlave[i] = Items[0][i];
                            }
                            FDataEncrypt.Encrypt(newDrSlave, FDataEncrypt.IsNewSqlite_PWType);
                            Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, Global_Variables.DataBaseConnection.SqliteConnXML, newDrSlave, GlobalVariable.get_str(25292), GlobalVariable.get_str(27532) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + GlobalVariable.get_str(4358));
                            break;
                    }
                    Toast.MakeText(this, GlobalVariable.get_str(27564), ToastLength.Long).Show();
                }
            }
            catch
            {
            }
        }

        private void OnClicked_btnBack(object sender, EventArgs e)
        {
            this.Finish();
        }
        private void OnClicked_btnSave(object sender, EventArgs e)
        {
            try
            {
                DataRow[] Items = null;
                try
                {
                    // An empty display text is rejected before any row is looked up, so clearing
                    // it with Edit1_Del blocks saving until new text is entered.
                    if (_ed_text.Text == "")
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, GlobalVariable.get_str(27578));
                        return;
                    }

                    switch (__type)
                    {
                        case OrderEdit.ControlType.None:
                            Toast.MakeText(this, GlobalVariable.get_str(25576), ToastLength.Long).Show();
                            return;
                        case OrderEdit.ControlType.Master:
                            Items = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[GlobalVariable.get_str(25082)].Select(GlobalVariable.get_str(26468) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + GlobalVariable.get_str(4358));
                            break;
                        case OrderEdit.ControlType.Slave:
                            Items = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[GlobalVariable.get_str(25292)].Select(GlobalVariable.get_str(26468) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + "");
                            break;
                    }
                    if (Items == null)
                    {
                        return;
                    }
                    // Copies all five edited widgets into the in-memory row in one edit block;
                    // these are the same five columns that Sql_Update later binds as parameters.
                    Items[0].BeginEdit();
                    Items[0][GlobalVariable.get_str(25322)] = _ed_text.Text;
                    Items[0][GlobalVariable.get_str(25340)] = _CheckBox1.Checked;
                    Items[0][GlobalVariable.get_str(25358)] = _CheckBox2.Checked;
                    Items[0][GlobalVariable.get_str(25376)] = _CheckBox3.Checked;
                    Items[0][GlobalVariable.get_str(26646)] = _ed_value.Text;
                    Items[0].EndEdit();
                }
                catch { }


                // Persistence repeats the type switch; the Master and Slave branches differ only
                // in the table name passed to the SQLite update and to Sql_Update.
                switch (__type)
                {
                    case OrderEdit.ControlType.None:
                        Toast.MakeText(this, GlobalVariable.get_str(25576), ToastLength.Long).Show();
                        return;
                    case OrderEdit.ControlType.Master:
                        DataRow newDrMaster = Items[0].Table.NewRow();
                        for (int i = 0; i < Items[0].Table.Columns.Count; i++)
                        {
                            newDrMaster[i] = Items[0][i];
                        }
                        // Encrypts a detached copy, so the plain values in Items still reach
                        // Sql_Update below.
                        FDataEncrypt.Encrypt(newDrMaster, FDataEncrypt.IsNewSqlite_PWType);
                        Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, Global_Variables.DataBaseConnection.SqliteConnXML, newDrMaster, GlobalVariable.get_str(25082), GlobalVariable.get_str(27532) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + GlobalVariable.get_str(4358));
                        // The local SQLite update has already run when this is called, so an
                        // exception from the server update reaches the catch blocks below without
                        // undoing the local change.
                        Sql_Update(this, GlobalVariable.get_str(25082), XmlID.Trim(), Control_Id, Items);
                        break;
                    case OrderEdit.ControlType.Slave:
                        DataRow newDrSlave = Items[0].Table.NewRow();
                        for (int i = 0; i < Items[0].Table.Columns.Count; i++)
                        {
                            newDrSlave[i] = Items[0][i];
                        }
                        FDataEncrypt.Encrypt(newDrSlave, FDataEncrypt.IsNewSqlite_PWType);
                        Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, Global_Variables.DataBaseConnection.SqliteConnXML, newDrSlave, GlobalVariable.get_str(25292), GlobalVariable.get_str(27532) + XmlID.Trim() + GlobalVariable.get_str(26486) + Control_Id + GlobalVariable.get_str(4358));
                        Sql_Update(this, GlobalVariable.get_str(25292), XmlID.Trim(), Control_Id, Items);
                        break;
                }

                // Reached only when both the local and the server update returned without
                // throwing; it shows a message and then closes the screen.
                RunOnUiThread(() =>
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, GlobalVariable.get_str(26434));
                    Finish();
                });
            }
            catch (SqliteException ex)
            {
                // SqliteException is caught before the general Exception handler; both log a
                // warning and then show the error dialog, so the screen stays open for another
                // try.
                Log.Warn(GlobalVariable.get_str(26292), ex.Message);
                RunOnUiThread(() =>
                {
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "", GlobalVariable.get_str(26292), true);
                });
            }
            catch (Exception ex)
            {
                Log.Warn(GlobalVariable.get_str(26292), ex.Message);
                RunOnUiThread(() =>
                {
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "", GlobalVariable.get_str(26292), true);
                });
            }
        }

        private void Edit1_Del_Click(object sender, EventArgs e)
        {
            // Clears only the display text; the in-memory row is not changed until Save is
            // pressed.
            _ed_text.Text = "";
        }

        private void Edit2_Del_Click(object sender, EventArgs e)
        {
            // The value box may be left empty, because the save check only looks at the display
            // text.
            _ed_value.Text = "";
        }

        /// <summary>
        /// Writes the five edited column values of Items[0] to the named server table as one batch
        /// in a single transaction. It throws to the caller on any failure after rolling back.
        /// </summary>
        public static void Sql_Update(Context context, String _TableName, string XmlID, String ControlID, DataRow[] Items)
        {
            // Uses the shared server connection, which must already be open, because
            // BeginTransaction throws on a closed connection.
            using (SqlCommand cmd = new SqlCommand("", Global_Variables.DataBaseConnection.SqlConn))
            {
                using (SqlTransaction TripsAction = Global_Variables.DataBaseConnection.SqlConn.BeginTransaction())
                {
                    // A command on a connection with a pending local transaction must have that
                    // transaction assigned, or ExecuteNonQuery throws.
                    cmd.Transaction = TripsAction;
                    try
                    {
                        cmd.Parameters.Clear();
                        // The table name, trimmed XmlID and ControlID are concatenated into the
                        // statement text, while the five edited values are sent as parameters.
                        // Newlines separate the statements, and one ExecuteNonQuery runs them all.
                        string Commands = GlobalVariable.get_str(26722) + _TableName + GlobalVariable.get_str(26782) + XmlID.Trim() + GlobalVariable.get_str(25708) + ControlID + GlobalVariable.get_str(25732) + System.Environment.NewLine;
                        //控件更新
                        Commands += GlobalVariable.get_str(26818) + _TableName + GlobalVariable.get_str(26836) + XmlID.Trim() + GlobalVariable.get_str(25708) + ControlID + GlobalVariable.get_str(1044) + System.Environment.NewLine;
                        Commands += GlobalVariable.get_str(25850) + System.Environment.NewLine;

                        Commands += GlobalVariable.get_str(27072) + _TableName + GlobalVariable.get_str(27100) + ControlID + GlobalVariable.get_str(25976) + XmlID.Trim() + GlobalVariable.get_str(27240) + System.Environment.NewLine;
                        cmd.CommandText = Commands;

                        // Each parameter takes its value from the same row column that
                        // OnClicked_btnSave filled from the widgets.
                        cmd.Parameters.AddWithValue(GlobalVariable.get_str(27348), Items[0][GlobalVariable.get_str(25322)]);
                        cmd.Parameters.AddWithValue(GlobalVariable.get_str(27368), Items[0][GlobalVariable.get_str(25340)]);
                        cmd.Parameters.AddWithValue(GlobalVariable.get_str(27388), Items[0][GlobalVariable.get_str(25358)]);
                        cmd.Parameters.AddWithValue(GlobalVariable.get_str(27408), Items[0][GlobalVariable.get_str(25376)]);
                        cmd.Parameters.AddWithValue(GlobalVariable.get_str(27428), Items[0][GlobalVariable.get_str(26646)]);

                        cmd.ExecuteNonQuery();
                        // Commit is reached only if the whole batch ran, so either all statements
                        // apply or none do.
                        TripsAction.Commit();
                    }
                    catch (SqlException)
                    {
                        // Rolls back and then rethrows with throw; so the original exception and
                        // stack reach OnClicked_btnSave's catch blocks; both handlers here behave
                        // the same.
                        TripsAction.Rollback();
                        throw;
                    }
                    catch (Exception)
                    {
                        TripsAction.Rollback();
                        throw;
                    }
                }
            }
        }

    }
}
