using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using FentaRix;
using Mono.Data.Sqlite;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    // Members of Bill_Check_Activity that its halves .13, .38 and .43 use under names no file declares (helper p004d).
    // Where the screen has the thing under its own name the member forwards to it; the rest are written from callers.
    public partial class Bill_Check_Activity : Activity
    {
        #region Bill_Check_Activity.13.cs (SaveComplete)
        /// <summary>
        /// A list of the check screen as SaveComplete refreshes it: the grid's rows (its adapter), and a refresh that
        /// redraws them after their saved state changed.
        /// </summary>
        private sealed class CheckListGrid
        {
            private readonly Func<GridViewAdapter> Adapter;

            public CheckListGrid(Func<GridViewAdapter> adapter)
            {
                Adapter = adapter;
            }

            public int CellsCount => Adapter()?.Count ?? 0;

            /// <summary>Redraws the rows after the bill's rows in TableName (keyed by KeyValues) were saved.</summary>
            public void RefreshChangedStatus(SqliteConnection Connection, string TableName, List<string> KeyValues)
            {
                Adapter()?.NotifyDataSetChanged();
            }
        }

        /// <summary>The checked lines (NewAdapter) and the source lines (NewAdapter_Source).</summary>
        private CheckListGrid gv_CheckList_M => new CheckListGrid(() => NewAdapter);
        private CheckListGrid gv_CheckList_D => new CheckListGrid(() => NewAdapter_Source);

        /// <summary>The key values of the bill on screen: its master ID.</summary>
        private List<string> GetKeyColumnValueList()
        {
            return new List<string> { M_Main_ID ?? "" };
        }

        /// <summary>A message to the user on this screen.</summary>
        private void ShowMessage(string Message)
        {
            FunctionSet.MessageBox(this, Message, BillName ?? "");
        }

        /// <summary>How this screen was opened: to enter check bills.</summary>
        private Global_Variables.ApplicationType c_ApplicationType = Global_Variables.ApplicationType.Bill;

        /// <summary>Opens screens of the bill flow.</summary>
        private sealed class JxcManager
        {
            /// <summary>Opens a new screen of Current's kind with Current's extras (and Extras), closing Current when
            /// Finish_Current is set: a new bill after a save.</summary>
            public void ShowActivity(Activity Current, Bundle Extras, string Title, bool Finish_Current)
            {
                Intent NewIntent = new Intent(Current, Current.GetType());
                if (Current.Intent?.Extras != null)
                {
                    NewIntent.PutExtras(Current.Intent.Extras);
                }
                if (Extras != null)
                {
                    NewIntent.PutExtras(Extras);
                }
                Current.StartActivity(NewIntent);
                if (Finish_Current)
                {
                    Current.Finish();
                }
            }
        }

        private readonly JxcManager dJxcManager = new JxcManager();

        /// <summary>单据预览: the saved bill shown again (its header read back into the fields).</summary>
        private void Bill_Preview()
        {
            if (M_DataTable != null && M_DataTable.Rows.Count > 0)
            {
                ShowValue(M_DataTable.Rows[0]);
            }
        }

        /// <summary>The arguments of a change of the screen's buttons' enabled state.</summary>
        private sealed class FBBtnEnableEventArgs : EventArgs
        {
            public readonly bool Enabled;

            public FBBtnEnableEventArgs(bool enabled)
            {
                Enabled = enabled;
            }
        }

        /// <summary>Enables or disables the screen's save button (Bill_Btn_Save).</summary>
        private void os_Action(FBBtnEnableEventArgs e)
        {
            if (Bill_Btn_Save != null)
            {
                Bill_Btn_Save.Enabled = e.Enabled;
            }
        }
        #endregion

        #region Bill_Check_Activity.38.cs
        /// <summary>The screen's hook object (IBill_Check_Activity), kept in m_bill_check_activity.</summary>
        private IBill_Check_Activity Bill_Event => m_bill_check_activity;

        /// <summary>The configuration UserLinearLayout is given (nothing in it is read).</summary>
        public class XML_Configuration
        {
        }

        /// <summary>"+" of a group of UserLinearLayout: the group's field row is shown.</summary>
        private void btn_first_add_Click(object sender, EventArgs e)
        {
            if (((View)sender)?.Parent is View Row)
            {
                Row.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>"-" of a group of UserLinearLayout: the group's field row is hidden.</summary>
        private void btn_first_del_Click(object sender, EventArgs e)
        {
            if (((View)sender)?.Parent is View Row)
            {
                Row.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>The screen's left and right set panels (layout2, layout1), whose widths the fields leave out.</summary>
        private LinearLayout LinearLayoutLeft => layout2;
        private LinearLayout LinearLayoutRight => layout1;

        /// <summary>The amount and pay-code fields of the pay dialog.</summary>
        private EditText money_Edit;
        private EditText payCode_Edit;
        private EditText Money_Edit => money_Edit ??= new EditText(this);
        private EditText PayCode_Edit => payCode_Edit ??= new EditText(this);

        /// <summary>完成: the paid bill is saved, as the save button does.</summary>
        private void AdjustTransfer_ClickBtn_Complete(object sender, EventArgs e)
        {
            Btn_Save_Click(sender, e);
        }

        /// <summary>The bill's master ID (M_Main_ID), sent to the PC print.</summary>
        private string M_SeedID => M_Main_ID;

        /// <summary>The caption of the title being edited: the screen's title.</summary>
        private string Lab_Text => Title;
        #endregion

        #region Bill_Check_Activity.43.cs
        /// <summary>A new background task on this screen (Bill_Check_Activity_Task runs one per load).</summary>
        private Generic_Int_Task LoadTask => new Generic_Int_Task(this);

        /// <summary>Writes the loaded header row into the header fields (ShowValue).</summary>
        private void SetCtrlData(DataRow Row)
        {
            ShowValue(Row);
        }

        /// <summary>The date and time pickers of the date dialog, and the pick-list dialog.</summary>
        private DatePicker NewDataPicker;
        private TimePicker NewTimePicker;
        private User_Dialog ShowList;
        #endregion
    }
}
