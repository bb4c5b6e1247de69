/*
 * Gives the SN bill check screen its scan feedback and reset handlers. Scan errors play the shared
 * error sound and vibrate, and the report variants also show a message; those that read the
 * barcode box then empty it. Event handlers clear the detail controls, show the goods image in a
 * dialog, lower IsGridReady when a dialog ends, and rebuild the count line in GoodsNumTextView.
 * Save-completion helpers dismiss progressDialog first and then report the result; after a
 * successful save they run statements on the master, detail and SN temporary tables before
 * clearing the inputs. They all share activity state such as EText_Barcode, billCheckHandler,
 * SN_Privilege, M_SqlRow and D_DataTable.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;

using XH_Bill;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// Passes the trimmed barcode box text, an empty second argument and stored string 1338 to
        /// Goods_SelectMessage with the flag true, and returns its result unchanged, so blanks
        /// around the scanned text never reach the lookup.
        /// </summary>
        string BuildBarcodeSelectMessage()
        {
            return Goods_SelectMessage(this, true, EText_Barcode.Text.Trim(), "",
                            ResourceStrings.ReadStoredString(1338));
        }

        /// <summary>
        /// Builds the same call as BuildBarcodeSelectMessage, so both give the same result for the
        /// same barcode text.
        /// </summary>
        string BuildBarcodeSelectMessageRetry()
        {
            return Goods_SelectMessage(this, true, EText_Barcode.Text.Trim(), "",
                            ResourceStrings.ReadStoredString(1338));
        }

        #region 事件
        /// <summary>
        /// Event handler that reloads the bill data through LoadBillData2; the sender and event
        /// arguments are not used.
        /// </summary>
        void OnDestroyCleanup(object e, EventArgs i)
        {
            LoadBillData2();
        }

        /// <summary>
        /// Runs three statements, each built from stored string 5854, a table name and a closing
        /// stored string: one on the master temporary table and two on the detail temporary table,
        /// all passing 60 and the same flags.
        /// </summary>
        void ClearTemporaryTables(object e, EventArgs i)
        {
            FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default,
                ResourceStrings.ReadStoredString(5854) + M_TableName_CE + ResourceStrings.ReadStoredString(16796), false, 60, false, true);
            FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default,
                ResourceStrings.ReadStoredString(5854) + D_TableName_CE + ResourceStrings.ReadStoredString(16832), false, 60, false, true);
            FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default,
                ResourceStrings.ReadStoredString(5854) + D_TableName_CE + ResourceStrings.ReadStoredString(16872), false, 60, false, true);
            // Temporary rows are removed for both flag values on billCheckHandler, while
            // ResetAllInputs and ShowSaveSuccess remove them only for false.
            if (billCheckHandler != null)
            {
                billCheckHandler.Bill_TemporaryDel_Last(this, BillName, true);
            }
            if (billCheckHandler != null)
            {
                billCheckHandler.Bill_TemporaryDel_Last(this, BillName, false);
            }
            // The SN table is touched only when SN_Privilege exists, SN_Type is 1 and its table
            // name is non-empty; for any other SN_Type or an empty name the SN temporary rows
            // stay.
            if (SN_Privilege != null && SN_Privilege.SN_Type == 1 && SN_Privilege.SN_TableName_CE != "")
            {
                // Unlike the statements above, these two pass null instead of the activity as the
                // first argument.
                FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Default,
                    ResourceStrings.ReadStoredString(5854) + SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(16832), false, 60, false, true);
                FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Default,
                    ResourceStrings.ReadStoredString(5854) + SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(16872), false, 60, false, true);
            }
        }

        /// <summary>
        /// Re-enables typing in the bill number control only when its input type is Null, by
        /// showing the cursor and switching to plain text input; any other input type is left as it
        /// is, and exceptions are swallowed.
        /// </summary>
        void ShowBillNumberCursor(object e, EventArgs i)
        {
            try
            {
                if (Ctrl_Bill_Number.CtrlName.InputType == InputTypes.Null)
                {
                    Ctrl_Bill_Number.CtrlName.SetCursorVisible(true);
                    Ctrl_Bill_Number.CtrlName.InputType = InputTypes.ClassText;
                }
            }
            catch { }
        }

        /// <summary>
        /// 图片
        /// </summary>  
        void ShowGoodsImage(object e, EventArgs i)
        {
            // Does nothing when no goods bitmap is loaded; otherwise the bitmap is wrapped in a
            // new ImageView and shown as the message view of a dialog whose single button has an
            // empty handler.
            try
            {
                if (Image_D_Ctrl_Bmp != null)
                {
                    ImageView image = new ImageView(this);
                    image.SetImageBitmap(Image_D_Ctrl_Bmp);

                    FentaRix.User_Dialog dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    dialog.SetMessageView(image);
                    dialog.SetTitle(ResourceStrings.ReadStoredString(15500));
                    dialog.SetButton1(ResourceStrings.ReadStoredString(410), delegate { });

                    dialog.Show();
                    // The height is set only after Show; if LayoutParameters is still null here,
                    // the exception falls into the catch and the dialog stays shown at its default
                    // size.
                    image.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Clears detail values and UI with false, drops the selected row and returns focus to the
        /// detail barcode control, making it focusable first because RequestFocus does nothing on a
        /// view that cannot take focus.
        /// </summary>
        void ClearSelectionAndFocusBarcode(object e, EventArgs i)
        {
            Clear_D_CtrlListText_Value(false);
            Clear_D_CtrlListText_UI(false);
            if (SelectRow != null)
            {
                SelectRow = null;
            }
            if (Ctrl_D_BarCode != null)
            {
                Ctrl_D_BarCode.CtrlName.Focusable = true;
                Ctrl_D_BarCode.CtrlName.FocusableInTouchMode = true;
                Ctrl_D_BarCode.CtrlName.RequestFocus();
            }
        }

        /// <summary>
        /// Lowers IsGridReady when a dialog closes; the dismiss, cancel, hide and stop handlers
        /// have the same body, so any of those events leaves the flag false.
        /// </summary>
        void ResetScanFlagOnClose(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsGridReady = false;
                }
                catch { }
            }
            catch { }

        }

        void ResetScanFlagOnDismiss(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsGridReady = false;
                }
                catch { }
            }
            catch { }

        }

        void ResetScanFlagOnCancel(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsGridReady = false;
                }
                catch { }
            }
            catch { }

        }

        void ResetScanFlagOnHide(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsGridReady = false;
                }
                catch { }
            }
            catch { }

        }

        #endregion

        /// <summary>
        /// Full reset for a new entry: clears the master, the detail values, the detail UI and the
        /// detail message, passing true where the event handlers pass false.
        /// </summary>
        void ResetAllInputs()
        {
            Clear_M_CtrlListText(true);
            Clear_D_CtrlListText_Value(true);
            Clear_D_CtrlListText_UI(true);
            Clear_D_Message();
            if (billCheckHandler != null)
            {
                billCheckHandler.Bill_TemporaryDel_Last(this, BillName, false);
            }
        }

        #region 显示条码
        /// <summary>
        /// Copies the decoded value from barCodeMessage into the barcode box, so barCodeMessage
        /// must already hold the latest scan.
        /// </summary>
        void ShowScannedBarcode()
        {
            EText_Barcode.Text = barCodeMessage.BarCodeValue;
        }
        #endregion

        #region 错误提示
        /// <summary>
        /// Plays the error sound, vibrates and shows stored error text 15516, then empties the
        /// barcode box and sets select-all-on-focus so text typed later is selected and replaced by
        /// the next scan.
        /// </summary>
        void ReportBarcodeNotFound()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15516), "", "", true);
            EText_Barcode.Text = "";
            EText_Barcode.SetSelectAllOnFocus(true);
        }

        /// <summary>
        /// Same feedback as ReportBarcodeNotFound, but the message embeds the current barcode text
        /// and says it is already in the detail; the text is read into the message before the box
        /// is cleared.
        /// </summary>
        void ReportBarcodeError()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
            FunctionSet.MessgeError(this, null, "条码" + EText_Barcode.Text + "已在单身存在！", "", "", true);
            EText_Barcode.Text = "";
            EText_Barcode.SetSelectAllOnFocus(true);
        }

        /// <summary>
        /// Same sequence, with a message embedding the barcode and saying it does not exist.
        /// </summary>
        void ReportBarcodeWarning()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
            FunctionSet.MessgeError(this, null, "条码" + EText_Barcode.Text + "不存在！", "", "", true);
            EText_Barcode.Text = "";
            EText_Barcode.SetSelectAllOnFocus(true);
        }

        /// <summary>
        /// Reports Select_SN_Value as not existing; unlike the barcode reports, the barcode box
        /// keeps its text.
        /// </summary>
        void ReportSnError()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
            FunctionSet.MessgeError(this, null, "条码" + Select_SN_Value + "不存在！", "", "", true);
        }

        /// <summary>
        /// Wraps Select_SN_Value between stored strings 18126 and 18146; the barcode box again
        /// keeps its text.
        /// </summary>
        void ReportSnDuplicate()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(18126) + Select_SN_Value + ResourceStrings.ReadStoredString(18146), "", "", true);
        }

        /// <summary>
        /// This and the five Signal methods below give only the error sound and vibration, with no
        /// message and no change to the barcode box.
        /// </summary>
        void SignalScanError()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        void SignalScanFailure()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        void SignalScanWarning()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        void SignalScanReject()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        void SignalScanAlert()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        void SignalScanNotice()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }
        #endregion

        #region 工作线程声明开始
        /// <summary>
        /// Changes the text of the running progress dialog; any exception, including one from a
        /// null progressDialog, is ignored.
        /// </summary>
        void UpdateProgressMessage()
        {
            try
            {
                progressDialog.SetMessage(ResourceStrings.ReadStoredString(15474));
            }
            catch { }
        }

        /// <summary>
        /// Dismiss has its own try, so a missing dialog does not stop the success message and the
        /// cleanup below.
        /// </summary>
        void ShowSaveSuccess()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch { }

            // After a committed save (SaveBillChanges) the success message is shown first, as the SN
            // bill's ResetBillData shows it; the temporary tables of the saved bill are then removed
            // and the master and detail controls cleared for the next bill.
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15434), "", "", true);
            try
            {
                // A failure in any cleanup statement skips the rest of this block, but the
                // controls are still cleared afterwards.
                FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default,
                    ResourceStrings.ReadStoredString(5854) + M_TableName_CE + ResourceStrings.ReadStoredString(16796), false, 60, false, true);
                FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default,
                    ResourceStrings.ReadStoredString(5854) + D_TableName_CE + ResourceStrings.ReadStoredString(16832), false, 60, false, true);
                FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default,
                    ResourceStrings.ReadStoredString(5854) + D_TableName_CE + ResourceStrings.ReadStoredString(16872), false, 60, false, true);
                if (billCheckHandler != null)
                {
                    billCheckHandler.Bill_TemporaryDel_Last(this, BillName, false);
                }
                if (SN_Privilege != null && SN_Privilege.SN_Type == 1 && SN_Privilege.SN_TableName_CE != "")
                {
                    FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default,
                        ResourceStrings.ReadStoredString(5854) + SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(16832), false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default,
                        ResourceStrings.ReadStoredString(5854) + SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(16872), false, 60, false, true);
                }
            }
            catch { }

            // Clears in the order detail values, detail UI, then master.
            Clear_D_CtrlListText_Value(false);
            Clear_D_CtrlListText_UI(false);
            Clear_M_CtrlListText(false);
        }

        /// <summary>
        /// Dismisses the progress dialog, then shows stored error text 15448 with BillName as an
        /// extra argument, replaced by an empty string when BillName is null.
        /// </summary>
        void ShowBillError()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch { }
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15448), "", BillName ?? "", true);
        }

        /// <summary>
        /// Same clearing as the end of ShowSaveSuccess, without touching the progress dialog or any
        /// table.
        /// </summary>
        void ClearDetailAndMaster()
        {
            Clear_D_CtrlListText_Value(false);
            Clear_D_CtrlListText_UI(false);
            Clear_M_CtrlListText(false);
        }

        /// <summary>
        /// Same as ClearDetailAndMaster, preceded by dismissing the progress dialog.
        /// </summary>
        void ResetDetailInputs()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch { }
            Clear_D_CtrlListText_Value(false);
            Clear_D_CtrlListText_UI(false);
            Clear_M_CtrlListText(false);
        }

        #region 考虑到要后台再进行传递单据
        /// <summary>
        /// Both methods hand the activity to Auto_Bill_Class.Auto_UpdateBill with true; they differ
        /// only by name.
        /// </summary>
        void AutoUpdateBills()
        {
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }
        void AutoUpdateBillsOnResume()
        {
            Auto_Bill_Class.Auto_UpdateBill(this, true);

        }
        #endregion

        #region 关闭关闭等待进程
        /// <summary>
        /// The null check lets this run when no progress dialog was ever created; any other
        /// exception from Dismiss is ignored.
        /// </summary>
        void DismissProgress()
        {
            try
            {
                if (progressDialog != null)
                {
                    progressDialog.Dismiss();
                }
            }
            catch { }
        }
        #endregion
        #endregion

        #region 工作线程声明结束
        #region 关闭关闭等待进程
        /// <summary>
        /// Same body as DismissProgress.
        /// </summary>
        void DismissProgressSafely()
        {
            try
            {
                if (progressDialog != null)
                {
                    progressDialog.Dismiss();
                }
            }
            catch { }
        }
        #endregion
        #endregion



        /// <summary>
        /// Builds the summary from the detail row count, the quantity column sum and a
        /// GoodsSumValue result keyed by the master row's bill number column, joined by stored
        /// separator 2798; with 3 detail rows the text starts with "3", then the separator and the
        /// quantity result.
        /// </summary>
        void RefreshGoodsSummary(object e, EventArgs i)
        {
            Clear_D_CtrlListText_Value(false);
            Clear_D_CtrlListText_UI(false);
            // currentBarcode is emptied before the totals are rebuilt, as in the other two summary
            // refresh handlers.
            currentBarcode = "";
            // M_SqlRow and D_DataTable must be loaded before this handler runs, since neither is
            // checked for null and there is no catch.
            GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, "数量")
                + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), "单据号");
        }
        
        /// <summary>
        /// Same steps as RefreshGoodsSummary.
        /// </summary>
        void RefreshGoodsSummaryOnChange(object e, EventArgs i)
        {
            Clear_D_CtrlListText_Value(false);
            Clear_D_CtrlListText_UI(false);
            currentBarcode = "";
            GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, "数量")
                + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), "单据号");
        }
        
        /// <summary>
        /// Same steps as RefreshGoodsSummary.
        /// </summary>
        void RefreshGoodsSummaryOnLoad(object e, EventArgs i)
        {
            Clear_D_CtrlListText_Value(false);
            Clear_D_CtrlListText_UI(false);
            currentBarcode = "";
            GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, "数量")
                + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), "单据号");
        }

        /// <summary>
        /// Chooses between two summary forms: the bill number part is appended when there is no
        /// price control, or when the price control's data row flag in the column named by stored
        /// string 7352 is true.
        /// </summary>
        void RefreshGoodsSummaryByPrice()
        {
            try
            {
                bool isDataRow = true;

                if (Ctrl_D_Price != null)
                {
                    // A value Convert.ToBoolean cannot convert throws into the empty catch, and
                    // GoodsNumTextView keeps its previous text.
                    if (!Convert.ToBoolean(Ctrl_D_Price.Ctrl_DataRow[ResourceStrings.ReadStoredString(7352)]))
                        isDataRow = false;
                }

                if (isDataRow)
                {
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, "数量")
                         + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), "单据号");
                }
                else
                {
                    // Short form: row count and quantity sum only, without the bill number part.
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, "数量");
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The same IsGridReady reset, here for a stop event.
        /// </summary>
        void ResetScanFlagOnStop(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsGridReady = false;
                }
                catch { }
            }
            catch { }

        }
        
    }
}
