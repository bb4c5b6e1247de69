/*
 * Collects price-tag barcodes and quantities on the device and uploads them to a SQL Server
 * database. OnCreate makes sure the local SQLite table QRCollectPriceTag_Data exists, loads it
 * into m_mDataTable through ShowListView, binds that table to a multi-line grid and wires the add,
 * clear and upload buttons. Each scan either adds a new line through BarCode_Save_New or adds onto
 * an existing line through BarCode_Save_Update, and the SQLite table, m_mDataTable and the grid
 * adapter are updated together. An upload runs on a background task, either Update_Table_Server or
 * Update_Server, while the progress dialog's cancel button clears the shared IsLoop flag that
 * their loops read. The sSelect field holds the SQL text for every query in turn.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using FentaRix;
using static FentaRix.Global_Variables;

using Android;
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

using Environment = System.Environment;

namespace XH_Bill
{
    /// <summary>
    /// 采集价签界面
    /// </summary>
    [Activity( Label = "采集价签" )]
    public class CollectPriceTag : Activity
    {

        /// <summary>
        /// Stays null unless this activity object also implements ICollectPriceTag. While it is
        /// null, the barcode existence check and the per-row Up_Data hook in Update_Server are
        /// skipped.
        /// </summary>
        private ICollectPriceTag myInterface;
        /// <summary>
        /// When checked, which OnCreate sets as the default, a scan of a barcode already in the
        /// list is added onto that line. When unchecked, every scan becomes a new line.
        /// </summary>
        private CheckBox collectpricetag_isNewRow;
        public const string title = "采集价签";

        protected EditText collectpricetag_number;
        protected EditText collectpricetag_barcode;
        protected Button collectpricetag_add;
        protected Button collectpricetag_clear;
        protected Button collectpricetag_update;
        /// <summary>
        /// When this box is checked and myInterface is set, each barcode goes through
        /// IsBarCode_Exist before it is saved.
        /// </summary>
        public CheckBox collectpricetag_checkexists;
        /// <summary>
        /// Holds the snapshot of local rows that an upload sends. Update_Table_Server reads it
        /// inside a using block, and Update_Server disposes it and sets it to null after a run.
        /// </summary>
        private DataTable m_UploadDataTable;
        private DataGridView_MultiLine myDataGridView;

        /// <summary>
        /// The order of steps matters. The local table must exist before ShowListView fills
        /// m_mDataTable, and the grid columns must be set before Set_SourceDataTable binds that
        /// table at the end.
        /// </summary>
        protected override void OnCreate( Bundle bundle )
        {
            base.OnCreate( bundle );

            // Android requires RequestWindowFeature to be called before SetContentView. Otherwise
            // it throws.
            this.RequestWindowFeature( WindowFeatures.NoTitle );
            SetContentView( Resource.Layout.CollectPriceTag );
            this.Title = title;

            //设置界面为竖屏显示
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            // Any failure in this block is swallowed, so myInterface may stay null and the page
            // still opens.
            try
            {
                FindViewById<Button>( Resource.Id.collectpricetag_BtnLeft ).Click += delegate
                {
                    Finish();
                };

                // The type test succeeds only for an object that implements ICollectPriceTag. A
                // plain CollectPriceTag leaves myInterface null.
                if ( this is ICollectPriceTag )
                {
                    this.myInterface = (ICollectPriceTag) this;
                }
            }
            catch
            {
                
            }

            collectpricetag_isNewRow = FindViewById<CheckBox>( Resource.Id.collectpricetag_isNewRow );


            collectpricetag_number = FindViewById<EditText>( Resource.Id.collectpricetag_number );
            collectpricetag_number.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
            // Each scan uses this quantity. The add handler clears only the barcode afterwards, so
            // the quantity carries over to the next scan.
            collectpricetag_number.Text = "1";


            collectpricetag_barcode = FindViewById<EditText>( Resource.Id.collectpricetag_barcode );
            // Focus starts on the barcode field so scanner input lands there. Single-line mode
            // lets Enter arrive as a key event instead of inserting a new line.
            collectpricetag_barcode.RequestFocus();
            collectpricetag_barcode.SetSingleLine( true );                

            // 回车键直接加入暂存区
            EditTextKeyListener mEditTextKey = new EditTextKeyListener();
            // BarCode_KeyUpEvent treats Enter as a press of the add button. This lets a scanner
            // that ends with Enter store each code without a tap.
            mEditTextKey.KeyUpEvent += new KeyEventHander( BarCode_KeyUpEvent );
            collectpricetag_barcode.SetOnKeyListener( mEditTextKey );


            collectpricetag_add = FindViewById<Button>( Resource.Id.collectpricetag_add );
            collectpricetag_clear = FindViewById<Button>( Resource.Id.collectpricetag_clear );
            collectpricetag_update = FindViewById<Button>( Resource.Id.collectpricetag_update );
            ListView mListView = FindViewById<ListView>( Resource.Id.collectpricetag_list );
            // This ListView stays hidden. The rows are shown in the DataGridView_MultiLine that is
            // added to the layout further down.
            mListView.Visibility = Android.Views.ViewStates.Gone;

            collectpricetag_checkexists = FindViewById<CheckBox>( Resource.Id.collectpricetag_checkexists );
            // Ticking the box on a device that is not a PDA, while Ping_IP cannot reach the server
            // port, shows a message and unticks the box. The untick raises CheckedChange again,
            // but Checked is then false, so the handler does nothing the second time.
            collectpricetag_checkexists.CheckedChange += (s,e) =>
            {
                if ( collectpricetag_checkexists.Checked && CommonVariable.System_IsPDA == false && FunctionSet.Ping_IP( Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false ) == false )
                {
                    FunctionSet.MessgeError( this, null, "PDA设备连接不到数据库服务器,系统将关闭检查存在选项", "系统提示", "", true );
                    collectpricetag_checkexists.Checked = false;
                    return;
                }
            };



            collectpricetag_isNewRow.SetButtonDrawable( Resource.Drawable.CSS_Checkbox_Style );
            collectpricetag_checkexists.SetButtonDrawable( Resource.Drawable.CSS_Checkbox_Style );
            // The existence lookup is probed once with an empty barcode. If it returns false, the
            // check is switched off and the box is hidden. If it throws, the box is left as it is.
            if ( myInterface != null )
            {
                try
                {
                    string sMessage = "";
                    bool Is_Exists = false;
                    if ( myInterface.IsBarCode_Exist( this, "", ref Is_Exists,ref sMessage ) == false )
                    {
                        collectpricetag_checkexists.Checked = false;
                        collectpricetag_checkexists.Visibility = Android.Views.ViewStates.Gone;
                    }
                }
                catch
                {
                    
                }
                
            }
            // Merging scans into existing lines is the default.
            collectpricetag_isNewRow.Checked = true;

            collectpricetag_add.Click += new EventHandler( collectpricetag_add_Click );
            collectpricetag_clear.Click += new EventHandler( collectpricetag_clear_Click );
            collectpricetag_update.Click += new EventHandler( collectpricetag_update_Click );

            // This clears only the barcode text. The quantity field keeps its value.
            FindViewById<Button>( Resource.Id.collectpricetag_barcode_Del ).Click += delegate( object e, EventArgs i )
            {
                collectpricetag_barcode.Text = "";
            };

            // 构造PDA进出库系统平台表名称
            QRCollectPriceTag_Data_Server = "QRCollectPriceTag_Data" + CommonVariable.Android_Number + "";

            #region 加载条码数据列表

            LinearLayout mLinearLayout_DataGird = FindViewById<LinearLayout>( Resource.Id.PrintFormat_LinearLayout10 );
            // The layout's text sizes are reset with the value -100 before the grid is added.
            FunctionSet.ReSetView_TextSize( mLinearLayout_DataGird, -100 );

            // 确认是否存在采集系统平台表，不存在直接创建
            try
            {
                // A count of zero means sqlite_master has no entry with this name, so the
                // three-column table is created. SQLite still gives each row a rowid, which
                // ShowListView reads back as QRCollectPriceTag_Serial.
                sSelect = "Select Count(name) from sqlite_master where name='QRCollectPriceTag_Data' ";
                if ( Convert.ToInt64( FunctionSet.Sqlite_ExecuteScalar( this,  ConnectionType.DataBase, sSelect,false,60,false,true ) ) == 0 )
                {
                    sSelect = "Create table QRCollectPriceTag_Data " + Environment.NewLine;
                    sSelect += "(" + Environment.NewLine;
                    sSelect += "QRCollectPriceTag_Barcode nvarchar(75), " + Environment.NewLine;
                    sSelect += "QRCollectPriceTag_Number float, " + Environment.NewLine;
                    sSelect += "QRCollectPriceTag_updateTime nvarchar(25) " + Environment.NewLine;
                    sSelect += ")" + Environment.NewLine;
                    FunctionSet.Sqlite_ExecuteNonQuery( this,  ConnectionType.DataBase, sSelect,false,60,false,true );
                }
            }
            catch ( Exception )
            {
            }

            try
            {
                // The Alter runs when the filled result has no QRCollectPriceTag_updateTime
                // column. Any error from the query or the Alter is swallowed.
                sSelect = "Select * from sqlite_master where name='QRCollectPriceTag_Data' ";
                DataTable dt = FunctionSet.Sqlite_ExecuteFill( this,  ConnectionType.DataBase, sSelect,false, "", 60, false, true );
                if ( dt.Columns.Contains( "QRCollectPriceTag_updateTime" ) == false )
                {
                    sSelect = "Alter table QRCollectPriceTag_Data Add QRCollectPriceTag_updateTime nvarchar(25) ";
                    FunctionSet.Sqlite_ExecuteNonQuery( this,  ConnectionType.DataBase, sSelect,false,60,false,true );
                }
            }
            catch ( Exception )
            {
            }

            // Loads m_mDataTable before the grid is created and bound to it.
            ShowListView();

            myDataGridView = new DataGridView_MultiLine( this );
            myDataGridView.ParentScroll = null;
            mLinearLayout_DataGird.AddView( myDataGridView );
            // The size settings are applied after AddView because the layout parameters are set by
            // that call.
            myDataGridView.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
            myDataGridView.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

            // The grid shows a sum row and a row number column. ReSet_SumData is called after
            // every change so the sum stays current.
            myDataGridView.IsShow_SumRow = true;
            myDataGridView.IsShow_RowSN  = true;
            myDataGridView.DataRow_Height = 40;
            myDataGridView.ChangeColumn_ReductionButton = false;
            string sColumn = "";
            // Each entry in the '|'-separated list has a number and '?' before the column name,
            // then an alignment, an Edit or NoEdit flag, an empty field and a type name. Only
            // QRCollectPriceTag_Number is marked Edit.
            sColumn  =  "50?QRCollectPriceTag_Serial; Center; NoEdit;  ; Number";
            sColumn +=  "|120?QRCollectPriceTag_Barcode; Left; NoEdit;  ; String";
            sColumn +=  "|70?QRCollectPriceTag_Number; Right; Edit;   ; Double";
            sColumn +=  "|160?QRCollectPriceTag_updateTime; Center; NoEdit;  ; DateTime  ";

            myDataGridView.SetDataGroidColumn( sColumn );
            // With this label the clear handler always opens the clear-all confirmation. Only the
            // label 重新采集 takes its reset branch.
            collectpricetag_clear.Text = "清除全部";
            // i.Position is used as an index into both m_mDataTable and the adapter's ListItem.
            // Every insert in this file goes to position 0 in both, and ShowListView loads newest
            // first, so the two stay in the same order.
            myDataGridView.DataListView_ItemClick += delegate( object e, AdapterView.ItemClickEventArgs i )
            {
                try
                {
                    DataRow dr = m_mDataTable.Rows[i.Position];
                    User_Dialog Module_Dialog = new User_Dialog( this, Resource.Style.MyDialog );
                    Module_Dialog.SetDialogType( 1, true, InputTypes.Null );
                    Module_Dialog.IsPassWordType = true;
                    // QRCollectPriceTag_Serial is the SQLite rowid, so the title shows the row
                    // number that the delete and update statements use.
                    Module_Dialog.SetTitle( "对第 " + dr["QRCollectPriceTag_Serial"].ToString() + " 行数据进行: " );
                    Module_Dialog.SetButton1( "取消", ( s1, e1 ) =>
                    {
                        try
                        {
                            // Setting IsColse to true lets the dialog close. The keyboard is then
                            // toggled back.
                            Module_Dialog.IsColse = true;
                            ( (InputMethodManager) GetSystemService( Context.InputMethodService ) ).ToggleSoftInput( ShowFlags.Forced, HideSoftInputFlags.None );
                        }
                        catch
                        {
                        }
                    } );
                    // Delete asks for a second confirmation before anything is removed.
                    Module_Dialog.SetButton2( "删除", ( s1, e1 ) =>
                    {
                        try
                        {
                            Module_Dialog.IsColse = true;
                            User_Dialog mUser_Dialog = new User_Dialog( this, Resource.Style.MyDialog );
                            mUser_Dialog.SetMessage( "删除后,数据将不可恢复,真的要删除么?" );
                            mUser_Dialog.SetButton1( "取消", delegate( object s2, EventArgs e2 ) { } );
                            mUser_Dialog.SetButton2( "删除", delegate( object s2, EventArgs e2 )
                            {
                                // The row is deleted by its rowid, taken from
                                // QRCollectPriceTag_Serial. The SQL text is built before dr is set
                                // to null.
                                sSelect = "Delete From QRCollectPriceTag_Data Where rowid=" + dr["QRCollectPriceTag_Serial"].ToString() + " ";
                                dr = null;
                                try
                                {
                                    // The in-memory row is removed before the SQLite delete runs.
                                    // The adapter's ListItem at the same position is removed only
                                    // after the delete succeeds.
                                    m_mDataTable.Rows.RemoveAt( i.Position );
                                }
                                catch ( Exception )
                                {                                    
                                }
                                try
                                {
                                    FunctionSet.Sqlite_ExecuteNonQuery( this,  ConnectionType.DataBase, sSelect, true, 60, false, true );

                                    try
                                    {
                                        ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).ListItem.RemoveAt( i.Position );
                                        ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).Grid_DataTable = m_mDataTable;
                                        ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).NotifyDataSetChanged();
                                        // Recomputes the sum row after the line is gone.
                                        myDataGridView.ReSet_SumData();
                                    }
                                    catch
                                    {                                        
                                    }                                    

                                    // The toast appears only when the SQLite delete did not throw.
                                    Toast.MakeText( this, "删除完成!", ToastLength.Short ).Show();
                                }
                                catch
                                {
                                }
                            } );
                            mUser_Dialog.Show();
                        }
                        catch ( Exception ex )
                        {
                            FunctionSet.MessgeError( this, ex, "", "", "删除数据出错", true );
                        }
                    } );
                    // Modify replaces the line's quantity with the entered number; it does not add
                    // to it.
                    Module_Dialog.SetButton3( "修改", ( s1, e1 ) =>
                    {
                        try
                        {
                            // Setting IsColse to false keeps the dialog open when the input is
                            // empty, so the user can type a value.
                            if ( Module_Dialog.InputEdit.Text.Trim() == "" )
                            {
                                Toast.MakeText( this, "条码量不能为空!", ToastLength.Short ).Show();
                                Module_Dialog.IsColse = false;
                                return;
                            }
                            Module_Dialog.IsColse = true;
                            // The line keeps the time written here, which a later merge of the same
                            // barcode matches on.
                            string editTime = DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" );
                            sSelect = "Update QRCollectPriceTag_Data Set " + Environment.NewLine;
                            // The text is parsed with Convert.ToInt32. Input such as "2.5" throws
                            // FormatException, which is caught below and reported as an edit error
                            // without changing anything.
                            sSelect += "QRCollectPriceTag_Number=" + Convert.ToInt32( Module_Dialog.InputEdit.Text.Trim() ).ToString() + "," + Environment.NewLine;
                            sSelect += "QRCollectPriceTag_updateTime='" + editTime + "'" + Environment.NewLine;
                            sSelect += "Where QRCollectPriceTag_Barcode='" + SqlText( dr["QRCollectPriceTag_Barcode"].ToString() ) + "'" + Environment.NewLine;
                            // Matches by barcode and the line's rowid alias, as the delete does.
                            sSelect += "And rowid=" + dr["QRCollectPriceTag_Serial"].ToString() + Environment.NewLine;
                            // The SQLite update runs first. The DataRow and the adapter row are
                            // changed only after it returns without an exception.
                            FunctionSet.Sqlite_ExecuteNonQuery( this,  ConnectionType.DataBase, sSelect, true, 60, false, true );

                            dr["QRCollectPriceTag_Number"] = Convert.ToInt32( Module_Dialog.InputEdit.Text.Trim() );
                            dr["QRCollectPriceTag_updateTime"] = editTime;

                            // The adapter's row is updated as well as m_mDataTable. SetSelection
                            // then scrolls the edited line back into view before the refresh.
                            myDataGridView.SourceData = m_mDataTable;
                            ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).Grid_DataTable = m_mDataTable;
                            ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter )[i.Position].SourceRow["QRCollectPriceTag_Number"] = dr["QRCollectPriceTag_Number"];
                            myDataGridView.DataGrid_ListView.SetSelection( i.Position );
                            ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).NotifyDataSetChanged();
                            myDataGridView.ReSet_SumData();
                        }
                        catch ( Exception ex )
                        {
                            FunctionSet.MessgeError( this, ex, "", "", "修改数据出错", true );
                        }
                    } );
                    // The dialog cannot be dismissed with Back, so it closes only through one of
                    // its three buttons.
                    Module_Dialog.SetCancelable( false );
                    Module_Dialog.Show();
                    // The input is filled with the current quantity after Show. SelectAll makes
                    // the first key press replace the whole value.
                    Module_Dialog.InputEdit.Text = dr["QRCollectPriceTag_Number"].ToString();
                    Module_Dialog.InputEdit.InputType = Android.Text.InputTypes.ClassNumber;
                    Module_Dialog.InputEdit.SelectAll();
                }
                catch 
                {
                } 
                
            };
            
            // Binds the loaded m_mDataTable to the grid once the item-click handler is in place.
            myDataGridView.Set_SourceDataTable( m_mDataTable, false, "", 0, 0, 0, "", "" );
            // Hides the soft keyboard when the page opens, even though focus starts in the barcode
            // field.
            RunOnUiThread(() =>
            {
                Window.SetSoftInputMode( SoftInput.StateHidden );
            });

            #endregion

        }

        /**************************** 自定义的所有函数 **********************/

        #region 自定义函数

        public bool BarCode_KeyUpEvent( Android.Views.View v, Android.Views.KeyEvent e )
        {
            try
            {
                // A null key event is treated as Enter, so calling this without an event adds the
                // current barcode. Back closes the page. The method returns true in every case.
                Android.Views.Keycode keyCode = e == null ? Keycode.Enter : e.KeyCode;
                switch ( keyCode )
                {
                    case Android.Views.Keycode.Back:
                        Finish();
                        break;
                    // 按下了回车键
                    case Android.Views.Keycode.Enter:
                        // collectpricetag_add is passed as the sender because
                        // collectpricetag_add_Click does nothing for any other sender.
                        collectpricetag_add_Click( collectpricetag_add, null );
                        break;
                }
            }
            catch ( System.Exception )
            {
                
            }
            return true;
        }
            

        /// <summary>
        ///  加入暂存到列表最前面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 按钮：加入暂存区   显示条码类型
        protected void collectpricetag_add_Click( object sender, EventArgs e )
        {
            // A null sender fails this comparison, so nothing happens. A sender that is not a
            // Button throws at the cast before the try block.
            if ( (Button) sender == collectpricetag_add )
            {
                try
                {
                    /* 检查输入的数据是否合法  */               
                    if ( string.IsNullOrWhiteSpace( collectpricetag_number.Text.Trim()) )
                    {
                        FunctionSet.Play_Error_Sound( this, CommonVariable.System_SoundMessage_Def );
                        FunctionSet.MessgeError( this, null, "采集的数量不能为空!", "系统提示", "", true );
                        collectpricetag_number.RequestFocus();
                        return;
                    }
                    // The text is converted with Convert.ToInt64. For example, 1000 passes and
                    // 1001 is rejected, while a decimal such as 2.5 throws and is reported by the
                    // outer catch as a failed add.
                    if ( Convert.ToInt64( collectpricetag_number.Text.Trim() ) > 1000 )
                    {
                        FunctionSet.Play_Error_Sound( this, CommonVariable.System_SoundMessage_Def );
                        FunctionSet.MessgeError( this, null, "采集的数量不能大张,请检查后再采集!", "系统提示", "", true );
                        collectpricetag_number.RequestFocus();
                        return;
                    }
                    if ( string.IsNullOrWhiteSpace( collectpricetag_barcode.Text.Trim() ) )
                    {
                        FunctionSet.Play_Error_Sound( this, CommonVariable.System_SoundMessage_Def );
                        Toast.MakeText( this, "条码不能为空!", ToastLength.Short ).Show();
                        collectpricetag_barcode.RequestFocus();
                        return;
                    }

                    // The lookup runs only when an ICollectPriceTag object is present and the
                    // check box is ticked. If the lookup returns false, the barcode is added as
                    // typed.
                    bool Is_Exists = false;
                    if ( myInterface != null && collectpricetag_checkexists.Checked )
                    {
                        string sActual_Barcode = "";
                        if (myInterface.IsBarCode_Exist(this, collectpricetag_barcode.Text.Trim(), ref Is_Exists, ref sActual_Barcode))
                        {

                            // A non-empty sActual_Barcode from the lookup replaces the typed text.
                            // That replaced value is what gets saved and compared below.
                            if ( sActual_Barcode != "" && sActual_Barcode != null )
                            {
                                try
                                {
                                    collectpricetag_barcode.Text = sActual_Barcode;
                                }
                                catch
                                {
                                }
                            }

                            if ( collectpricetag_checkexists.Checked )
                            {
                                // On a device that is not a PDA, the server must answer Ping_IP
                                // before a barcode is accepted. If it does not, nothing is saved.
                                if ( CommonVariable.System_IsPDA == false && FunctionSet.Ping_IP( Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false ) == false )
                                {
                                    FunctionSet.MessgeError( this, null, "PDA设备连接不到数据库服务器,请检查后再操作", "系统提示", "", true );
                                    return;
                                }
                                // An unknown barcode is rejected and the field is cleared for the
                                // next scan.
                                if ( Is_Exists == false )
                                {
                                    FunctionSet.Play_Error_Sound( this, CommonVariable.System_SoundMessage_Def );
                                    FunctionSet.MessgeError( this, null, "条码:" + collectpricetag_barcode.Text.Trim() + "资料表中没找到,请检查是否错误", "系统提示", "", true );
                                    collectpricetag_barcode.Text = "";
                                    collectpricetag_barcode.RequestFocus();
                                    return;
                                }
                            }
                        }
                    }

                    
                    // 先取系统日期时间
                    DateTime updateDateTime = System.DateTime.Now;


                    // Unchecked means every scan becomes its own line. updateDateTime is taken
                    // once above, so the SQLite row and the in-memory row hold the same
                    // second-precision text.
                    if ( collectpricetag_isNewRow.Checked == false )
                    {
                        // Returns the new rowid as text, or an empty string when the insert or the
                        // rowid query fails.
                        string Serial = BarCode_Save_New( updateDateTime );

                        DataRow dr = m_mDataTable.NewRow();
                        dr["QRCollectPriceTag_Serial"] = Serial;
                        dr["QRCollectPriceTag_Barcode"] = collectpricetag_barcode.Text.Trim();
                        dr["QRCollectPriceTag_Number"] = collectpricetag_number.Text.Trim();
                        dr["QRCollectPriceTag_updateTime"] = updateDateTime.ToString( "yyyy-MM-dd HH:mm:ss" );

                        // The row goes to position 0 of both m_mDataTable and the adapter's
                        // ListItem. This keeps the item-click positions aligned and matches the
                        // newest-first order that ShowListView loads.
                        m_mDataTable.Rows.InsertAt( dr, 0 );
                        DataGridViewType mDataRow = new DataGridViewType();
                        mDataRow.SourceRow = dr;
                        mDataRow.Index = 0;
                        mDataRow.IsSelect = false;
                        ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).ListItem.Insert( 0, mDataRow );
                        ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).Grid_DataTable = m_mDataTable;
                        myDataGridView.SourceData = m_mDataTable;
                        myDataGridView.DataGrid_ListView.SetSelection( 0 );
                        ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).NotifyDataSetChanged();
                        myDataGridView.ReSet_SumData();
                    }
                    else
                    {
                        // SqlText doubles quotes, which DataTable.Select filter expressions also
                        // require. For example, O'K becomes 'O''K'. A match is exact on the
                        // trimmed text.
                        DataRow[] mDataRows = m_mDataTable.Select( "QRCollectPriceTag_Barcode='" + SqlText( collectpricetag_barcode.Text.Trim() ) + "'" );
                        // The barcode is not in the list yet, so it is stored as a new line, just
                        // as in the unchecked case.
                        if ( mDataRows.Length == 0 )       // 不存在
                        {
                            string Serial = BarCode_Save_New( updateDateTime );
                            DataRow dr = m_mDataTable.NewRow();
                            dr["QRCollectPriceTag_Serial"] = Serial;
                            dr["QRCollectPriceTag_Barcode"] = collectpricetag_barcode.Text.Trim();
                            dr["QRCollectPriceTag_Number"] = collectpricetag_number.Text.Trim();
                            dr["QRCollectPriceTag_updateTime"] = updateDateTime.ToString( "yyyy-MM-dd HH:mm:ss" );
                            m_mDataTable.Rows.InsertAt( dr, 0 );

                            DataGridViewType mDataRow = new DataGridViewType();
                            mDataRow.SourceRow = dr;
                            mDataRow.Index = 0;
                            mDataRow.IsSelect = false;
                            ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).ListItem.Insert( 0, mDataRow );
                            ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).Grid_DataTable = m_mDataTable;
                            myDataGridView.SourceData = m_mDataTable;
                            myDataGridView.DataGrid_ListView.SetSelection( 0 );
                            ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).NotifyDataSetChanged();
                            myDataGridView.ReSet_SumData();
                        }
                        else                             // 存在
                        {
                            // The in-memory line changes only when the SQLite update reports at
                            // least one changed row. For example, a stored 3 plus an entered 2
                            // becomes 5 in SQLite (Number+2) and in memory (3.0 + 2.0).
                            if ( BarCode_Save_Update( mDataRows[0], updateDateTime ) == true )
                            {
                                // The table index doubles as the adapter position, which holds
                                // because both lists are kept in the same order.
                                int i = m_mDataTable.Rows.IndexOf( mDataRows[0] );
                                mDataRows[0]["QRCollectPriceTag_Number"] = Convert.ToDouble( mDataRows[0]["QRCollectPriceTag_Number"] ) + Convert.ToDouble( collectpricetag_number.Text.Trim() );
                                // Writing the new time here keeps the in-memory time equal to the
                                // stored one. BarCode_Save_Update matches on that time for the
                                // next merge.
                                mDataRows[0]["QRCollectPriceTag_updateTime"] = updateDateTime.ToString( "yyyy-MM-dd HH:mm:ss" );

                                myDataGridView.SourceData = m_mDataTable;
                                ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).Grid_DataTable = m_mDataTable;
                                ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter )[i].SourceRow["QRCollectPriceTag_Number"] = mDataRows[0]["QRCollectPriceTag_Number"];
                                myDataGridView.DataGrid_ListView.SetSelection( i );
                                ( (DataGridView_MultiLine_ItemAdapter) myDataGridView.DataGrid_ListView.Adapter ).NotifyDataSetChanged();
                                myDataGridView.ReSet_SumData();
                            }
                        }
                    }
                    // Only the barcode is cleared after a successful add. The quantity stays for
                    // the next scan.
                    collectpricetag_barcode.Text = "";
                    collectpricetag_barcode.RequestFocus();
                }
                catch ( Exception ex )
                {
                    FunctionSet.MessgeError( this, ex, "", "加入当前数据失败!", "", true );
                }
            }
        }

        /// <summary>
        /// 清除采集数量：
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 按钮：清除采集数量
        protected void collectpricetag_clear_Click( object sender, EventArgs e )
        {
            // The button label selects the action. Only 重新采集 resets the inputs, and every other
            // label opens the clear-all confirmation.
            string mName = collectpricetag_clear.Text;
            switch ( mName )
            {
                case "重新采集":
                    collectpricetag_number.Text = "1";
                    collectpricetag_barcode.Text = "";
                    collectpricetag_barcode.Enabled = true;
                    collectpricetag_add.Text = "加入暂存区";
                    collectpricetag_clear.Text = "清除当前";
                    return;
            }

            // Yes deletes every local row, empties m_mDataTable and rebinds the grid. No does
            // nothing.
            User_Dialog openloadDialog = new User_Dialog( this, Resource.Style.MyDialog );
            openloadDialog.SetTitle( "系统提示" );
            openloadDialog.SetMessage( "确定要清除 全部采集资料 么？" );
            openloadDialog.SetButton1( "否", ( s1, e1 ) => { } );
            openloadDialog.SetButton2( "是", delegate
            {
                sSelect = "Delete From QRCollectPriceTag_Data";
                FunctionSet.Sqlite_ExecuteNonQuery( this,  ConnectionType.DataBase, sSelect, true, 60, false, true );
                Toast.MakeText( this, "清除当前全部资料成功!", ToastLength.Short ).Show();

                // m_mDataTable is emptied in place rather than replaced, so the grid is rebound to
                // the same object.
                if ( m_mDataTable != null )
                {
                    m_mDataTable.Rows.Clear();
                }

                myDataGridView.Set_SourceDataTable( m_mDataTable, false, "", 0, 0, 0, "", "" );

            } );
            openloadDialog.Show();

        }

        /// <summary>
        /// 上传采集资料到服务器.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 按钮：上传
        protected virtual void collectpricetag_update_Click( object sender, EventArgs e )
        {
            try
            {
                // Devices flagged as PDA cannot upload and get a message instead.
                if ( CommonVariable.System_IsPDA == true )
                {
                    FunctionSet.MessgeError( this, null, "系统要PDA从服务器上拿资料,请到PC端上操作!", "系统提示", "", true );
                    return;
                }

                // The first button starts Update_Table_Server, which replaces this device's rows
                // in QRCollectPriceTag_Data_Server in one transaction. The second starts
                // Update_Server, which writes one server row per unit.
                User_Dialog mUser_Dialog = new User_Dialog( this, FentaRix.Resource.Style.MyDialog );
                mUser_Dialog.SetTitle( "系统提示" );
                mUser_Dialog.SetMessage( "上传采集到服务器，是否上传\n如果系统重新上传，是否保留原有资料." );
                mUser_Dialog.SetButton1( "保留", delegate
                {
                    try
                    {
                        User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog( this, FentaRix.Resource.Style.MyDialog );
                        // IsLoop is set back to true before each run, so a cancel from an earlier
                        // upload does not stop this one. The dialog's cancel button clears it, and
                        // the background loop reads it before each row.
                        IsLoop = true;
                        NewShowDialog.SetTitle( "系统提示" );
                        NewShowDialog.SetMessage( "上传中,请稍后." );
                        NewShowDialog.SetButton( "取消", ( s2, e2 ) =>
                            {
                                try
                                {
                                    IsLoop = false;
                                }
                                catch
                                { }
                            } );
                        NewShowDialog.SetCancelable( false );
                        NewShowDialog.Show();
                        // The upload runs on a thread-pool task. Both upload methods post UI
                        // changes such as the progress text and the dismissal through
                        // RunOnUiThread.
                        Task.Factory.StartNew( () => this.Update_Table_Server( this, NewShowDialog ) );
                    }
                    catch
                    {
                    }
                } );
                mUser_Dialog.SetButton2( "重新", delegate
                {
                    try
                    {
                        User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog( this, FentaRix.Resource.Style.MyDialog );
                        IsLoop = true;
                        NewShowDialog.SetTitle( "系统提示" );
                        NewShowDialog.SetMessage( "上传中,请稍后." );
                        NewShowDialog.SetButton( "取消", ( s2, e2 ) =>
                        {
                            try
                            {
                                IsLoop = false;
                            }
                            catch
                            { }
                        } );
                        NewShowDialog.SetCancelable( false );
                        NewShowDialog.Show();
                        Task.Factory.StartNew( () => this.Update_Server( this, NewShowDialog ) );
                    }
                    catch
                    { }
                } );
                mUser_Dialog.SetCancelable( false );
                mUser_Dialog.Show();
            }
            catch
            { }
        }

        /// <summary>
        /// Sends every local row to QRCollectPriceTag_Data_Server inside one SQL Server
        /// transaction. Any error is shown through MessgeError, and the progress bar is dismissed
        /// in finally.
        /// </summary>
        public void Update_Table_Server( Context context, User_ProgressBarDialog PBar )
        {
            try
            {
                // An unreachable server is turned into an exception so the outer catch shows it
                // and finally still dismisses the progress bar.
                if ( FunctionSet.Ping_IP( Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false ) == false )
                {
                    throw new Exception( "采集器设备连接不到数据库服务器,请检查后再操作" );
                }
                // dtMaster and m_UploadDataTable refer to the same table, which the using block
                // disposes when the upload ends.
                using ( DataTable dtMaster = m_UploadDataTable = FunctionSet.Sqlite_ExecuteFill( context, ConnectionType.DataBase, "Select * From QRCollectPriceTag_Data", true, "", 60, false, true ) )
                {
                    if ( m_UploadDataTable.Rows.Count == 0 )
                    {
                        throw new Exception( "采集器PDA设备没有采集到需要上传的数据,请检查是否数据丢失." );
                    }


                    using ( SqlConnection connection = new SqlConnection( FunctionSet.ReturnConnect_String( Struct_SqlMessage.Sql_DataBase, "", "", "", "", false ) ) )
                    {
                        connection.Open();
                        // The command starts as the table existence query. The same command then
                        // runs the create, delete and insert statements, all inside the
                        // transaction begun next.
                        using ( SqlCommand mCommand = new SqlCommand( "Select Count(name) from sysobjects where name='QRCollectPriceTag_Data_Server' ", connection ) )
                        {
                            // Every later statement runs on this transaction, so the delete and
                            // all inserts are committed or rolled back together.
                            mCommand.Transaction = connection.BeginTransaction();
                            try
                            {

                                // (1) 确认平台库存在表
                                // (2) 创建表
                                if ( Convert.ToDouble( mCommand.ExecuteScalar() ) == 0 )
                                {
                                    mCommand.CommandText = "Create table QRCollectPriceTag_Data_Server( " +
                                        "Android_Number nvarchar(50), " +
                                        "QRCollectPriceTag_Barcode nvarchar(75), " +
                                        "QRCollectPriceTag_Number float, " +
                                        "QRCollectPriceTag_updateTime Datetime default getdate() " +
                                        ")";
                                    mCommand.ExecuteNonQuery();
                                }


                                // (3) 完成上传前工作, 排除重复
                                mCommand.CommandText = "Delete From QRCollectPriceTag_Data_Server Where Android_Number='" + CommonVariable.Android_Number + "'";
                                // Removes this device's earlier upload, matched by Android_Number,
                                // so sending again replaces those rows instead of adding to them.
                                mCommand.ExecuteNonQuery();

                                // kk counts the rows sent. str collects "barcode,number" pairs
                                // joined by ';', so rows (A,2) and (B,1) give "A,2;B,1".
                                int kk = 0;
                                string str = "";
                                foreach ( DataRow dr in m_UploadDataTable.Rows )
                                {
                                    // If the upload is cancelled partway, the transaction is
                                    // rolled back, so the server keeps this device's earlier rows.
                                    if ( IsLoop == false )
                                    {
                                        mCommand.Transaction.Rollback();
                                        // Returning here leaves the using blocks and still runs
                                        // the outer finally that dismisses the progress bar. No
                                        // completion message is shown.
                                        return;
                                    }

                                    // (4) 上传
                                    mCommand.CommandText = "Insert Into QRCollectPriceTag_Data_Server Values ('" + CommonVariable.Android_Number +
                                        "', '" + SqlText( dr["QRCollectPriceTag_Barcode"].ToString() ) +
                                        "', '" + SqlText( dr["QRCollectPriceTag_Number"].ToString() ) +
                                        "', '" + SqlText( dr["QRCollectPriceTag_updateTime"].ToString() ) +
                                        "') ";
                                    // Values go in column order: Android_Number, barcode,
                                    // quantity, time. The quantity and time are sent as quoted
                                    // text for the server to convert into the float and datetime
                                    // columns.
                                    mCommand.ExecuteNonQuery();

                                    kk++;
                                    if ( str == "" )
                                    {
                                        str = dr["QRCollectPriceTag_Barcode"].ToString() + "," + dr["QRCollectPriceTag_Number"].ToString();
                                    }
                                    else
                                    {
                                        str = str + ";" + dr["QRCollectPriceTag_Barcode"].ToString() + "," + dr["QRCollectPriceTag_Number"].ToString();
                                    }
                                    try
                                    {
                                        ( (Activity) context ).RunOnUiThread( () =>
                                        {
                                            try
                                            {
                                                // Updates the progress text to show the count of
                                                // rows sent out of the total number of local rows.
                                                PBar.SetMessage( "上传中(" + kk.ToString() + "/" + m_UploadDataTable.Rows.Count.ToString() + ")." );
                                            }
                                            catch
                                            {
                                            }
                                        } );
                                    }
                                    catch
                                    {
                                    }
                                }
                                try
                                {
                                    // The pair list is written to a file whose name ends in the
                                    // current time as yyyyMMddHHmmss. A failure to write it is
                                    // ignored and does not block the commit.
                                    if ( str != "")
                                    {
                                        FunctionSet.CreateTxt( context, "/App_Data/ADL/Collect/PriceTag" + System.DateTime.Now.ToString( "yyyyMMddHHmmss" ), str, "", "" );
                                    }
                                }
                                catch
                                {
                                    
                                }

                          
                                // The commit happens only after every insert has run. The success
                                // message follows it.
                                mCommand.Transaction.Commit();
                                FunctionSet.MessgeError( context, null, "已全部上传到服务器中,已自动保存不丢失！", "系统提示", "", true );
                            }
                            catch ( Exception ex )
                            {
                                // Any failure inside the transaction rolls it back and rethrows,
                                // so the outer catch shows the message.
                                mCommand.Transaction.Rollback();
                                throw new Exception( ex.Message, ex );
                            }
                        }
                        
                    }
                }
            }
            catch ( Exception ex )
            {
                FunctionSet.MessgeError( context, ex, ex.Message, "系统提示", "", true );
            }
            finally
            {
                try
                {
                    ( (Activity) context ).RunOnUiThread( () =>
                    {
                        try
                        {
                            PBar.Dismiss();
                        }
                        catch
                        {
                        }
                    } );
                }
                catch
                {
                    
                }
                
            }
        }

        /// <summary>
        /// Sends each row with a positive quantity to QRCollectPriceTag_Barcode_Server, one
        /// statement at a time without a transaction, tagging every row with the table name plus
        /// Upload_TimeFlag.
        /// </summary>
        public void Update_Server( Context context, User_ProgressBarDialog PBar )
        {
            string mMessage = "以下BarCode在服务器端不存在:" + QRCollectPriceTag_Data_Server + Upload_TimeFlag + Environment.NewLine + Environment.NewLine;
            try
            {

                if ( FunctionSet.Ping_IP( Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false ) == false )
                {
                    FunctionSet.MessgeError( context, null, "采集器设备连接不到数据库服务器,请检查后再操作", "系统提示", "", true );
                    return;
                }

                try
                {
                    // (1) 确认服务器上的表存在
                    sSelect = "If Not Exists(Select name From sysobjects Where name='QRCollectPriceTag_Barcode_Server') Begin " + Environment.NewLine;
                    // The batch creates QRCollectPriceTag_Barcode_Server and the one-column
                    // QRCollectPriceTag_Time_Server only when sysobjects lacks them. Any failure
                    // is reported as a lost connection and stops the upload.
                    sSelect += "Create Table QRCollectPriceTag_Barcode_Server([QRCollectPriceTag_Barcode] nvarchar(75), [QRCollectPriceTag_Number] float, [QRCollectPriceTag_Table] nvarchar(255)) " + Environment.NewLine;
                    sSelect += "End " + Environment.NewLine;
                    sSelect += "If Not Exists(Select name From sysobjects Where name='QRCollectPriceTag_Time_Server') Begin Create Table QRCollectPriceTag_Time_Server([DateTime] nvarchar(255)) " + Environment.NewLine;
                    sSelect += "End " + Environment.NewLine;
                    FunctionSet.ExecuteNonQuery( context, sSelect, false, false, false );
                }
                catch ( Exception )
                {
                    FunctionSet.MessgeError( context, null, "连接不到数据库服务器,can't connection server", "系统提示", "", true );
                    return;
                }

                try
                {
                    // The server's getdate() is formatted with year, month and day markers, and
                    // ":00" is appended to form Upload_TimeFlag. If this fails, Time_Server falls
                    // back to device time while Upload_TimeFlag keeps its earlier value.
                    Time_Server = Convert.ToDateTime( FunctionSet.ExecuteScalar( context, "Select getdate()", false, true, false ) ).ToString( "yyyy年MM月dd日 HH:mm:ss" );
                    Upload_TimeFlag = Time_Server + ":00";
                }
                catch ( Exception )
                {
                    Time_Server = System.DateTime.Now.ToString( "yyyy年MM月dd日 HH:mm:ss" );
                }

                try
                {
                    // Two rows are written to QRCollectPriceTag_Time_Server: the bare table name
                    // and the name followed by the time flag. Failures here are ignored.
                    sSelect = "Insert Into QRCollectPriceTag_Time_Server Values('" + QRCollectPriceTag_Data_Server + "')";
                    FunctionSet.ExecuteNonQuery( context, sSelect, false, true, false );

                    sSelect = "Insert Into QRCollectPriceTag_Time_Server([DateTime]) Values('" + QRCollectPriceTag_Data_Server + Upload_TimeFlag + "')";
                    FunctionSet.ExecuteNonQuery( context, sSelect, false, true, false );
                }
                catch ( Exception )
                {

                }

                // (4) (PDA核心部分)上传SQLLite手机数据库中的保存数据到Server服务器数据库.
                try
                {

                    // Reads a fresh snapshot of all local rows. An empty table throws, and the
                    // completion message is skipped.
                    m_UploadDataTable = FunctionSet.Sqlite_ExecuteFill( context,  ConnectionType.DataBase, "Select * From QRCollectPriceTag_Data", true, "", 60, false, true );
                    if ( m_UploadDataTable.Rows.Count == 0 )
                    {
                        throw new Exception( "采集器PDA设备没有采集到需要上传的数据,请检查是否数据丢失." );
                    }

                    int k = 0;
                    // Only rows with a quantity above 0 are sent. The progress total still counts
                    // every local row.
                    foreach ( DataRow mRow in m_UploadDataTable.Select( "QRCollectPriceTag_Number > 0 " ) )
                    {
                        // A cancel stops the loop here. Rows already inserted stay on the server
                        // because no transaction wraps them, and the completion message is still
                        // shown.
                        if ( IsLoop == false )
                            break;
                        k++;
                        try
                        {
                            ( (Activity) context ).RunOnUiThread( () =>
                            {
                                try
                                {
                                    PBar.SetMessage( "上传中(" + k.ToString() + "/" + m_UploadDataTable.Rows.Count.ToString() + ")." );
                                }
                                catch
                                { }
                            } );
                        }
                        catch
                        { }

                        // _IsDeleteReP starts as true and _Serial as empty. Up_Data may change
                        // both when an ICollectPriceTag object is present, and a null return is
                        // treated as empty.
                        bool _IsDeleteReP = true;
                        string _Serial = "";
                        if ( myInterface != null )
                        {
                            _Serial = myInterface.Up_Data( context, mRow, ref _IsDeleteReP );
                        }
                        if ( _Serial == null )
                        {
                            _Serial = "";
                        }
                        // The row is expanded into one server row per unit, each with quantity 1.
                        // For example, a quantity of 3 gives three rows. Convert.ToInt64 rounds a
                        // fractional quantity to the nearest even whole number, so 2.5 gives 2.
                        if ( _IsDeleteReP == true )
                        {
                            // 往Server上传	
                            for ( int i = 0; i < Convert.ToInt64( mRow["QRCollectPriceTag_Number"] ); i++ )
                            {
                                FunctionSet.ExecuteNonQuery( context, "Insert Into QRCollectPriceTag_Barcode_Server Select '" + SqlText( mRow["QRCollectPriceTag_Barcode"].ToString() ) + "', 1, '" + QRCollectPriceTag_Data_Server + Upload_TimeFlag + "'", false, true, false );
                            }
                        }
                        else if ( _Serial == "" )
                        {
                            // When Up_Data sets _IsDeleteReP to false but returns no serial, the
                            // barcode is expanded per unit in the same way.
                            for ( int i = 0; i < Convert.ToInt64( mRow["QRCollectPriceTag_Number"] ); i++ )
                            {
                                FunctionSet.ExecuteNonQuery( context, "Insert Into QRCollectPriceTag_Barcode_Server Select '" + SqlText( mRow["QRCollectPriceTag_Barcode"].ToString() ) + "', 1, '" + QRCollectPriceTag_Data_Server + Upload_TimeFlag + "'", false, true, false );
                            }
                        }
                        else
                        {
                            // A serial returned by Up_Data replaces the barcode and is sent once,
                            // whatever the quantity.
                            FunctionSet.ExecuteNonQuery( context, "Insert Into QRCollectPriceTag_Barcode_Server Select '" + SqlText( _Serial ) + "', 1, '" + QRCollectPriceTag_Data_Server + Upload_TimeFlag + "'", false, true, false );
                        }
                    }

                }
                catch ( Exception )
                {
                    // No rows to send, or a failed read: the outer catch shows it instead of the
                    // completion message.
                    throw;
                }

                // Shows the header built at the start of the method.
                FunctionSet.MessgeError( context, null, mMessage, "系统提示", "", true );

                try
                {
                    ( (Activity) context ).RunOnUiThread( () =>
                    {
                        try
                        {
                            // Reloads m_mDataTable from SQLite on the UI thread once the upload
                            // finishes.
                            ShowListView();
                        }
                        catch
                        {
                        }
                    } );
                }
                catch
                {
                    
                }

                // Releases the snapshot so the next upload reads a fresh one.
                if ( m_UploadDataTable != null )
                {
                    m_UploadDataTable.Dispose();
                }
                m_UploadDataTable = null;
            }
            catch ( Exception ex )
            {
                FunctionSet.MessgeError( context, ex, ex.Message, "采集价签重新上传失败", "", true );
            }

            try
            {
                // Switches the server session back to the configured database. Any error is
                // ignored.
                sSelect = "Use [" + Struct_SqlMessage.Sql_DataBase + "]" + Environment.NewLine;
                FunctionSet.ExecuteNonQuery( context, sSelect, false, true, false );
            }
            catch ( Exception )
            {
            }
            // Dismisses the progress bar on the UI thread whether the upload ended normally or
            // through the catch above. The early return at the failed Ping_IP check exits before
            // this point.
            try
            {
                ( (Activity) context ).RunOnUiThread( () =>
                {
                    try
                    {
                        PBar.Dismiss();
                    }
                    catch
                    { }
                } );
            }
            catch
            { }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        protected bool BarCode_Save_Update( DataRow _Row, DateTime updateDateTime )
        {
            // Adds the entered quantity to the stored line that matches both the barcode and the
            // row's stored time text. It returns true only when at least one row changed, so a
            // time that differs leaves both copies untouched.
            try
            {
                sSelect = "Update QRCollectPriceTag_Data Set " +
                    Environment.NewLine +
                    "QRCollectPriceTag_Number=QRCollectPriceTag_Number+" + collectpricetag_number.Text.Trim() + "," + Environment.NewLine +
                    "QRCollectPriceTag_updateTime='" + updateDateTime.ToString( "yyyy-MM-dd HH:mm:ss" ) + "'" + Environment.NewLine +
                    "Where QRCollectPriceTag_Barcode='" + SqlText( collectpricetag_barcode.Text.Trim() ) + "'" + Environment.NewLine +
                    "And QRCollectPriceTag_updateTime='" + Convert.ToDateTime( _Row["QRCollectPriceTag_updateTime"] ).ToString( "yyyy-MM-dd HH:mm:ss" ) + "'" + Environment.NewLine;

                // Sqlite_ExecuteNonQuery's result is compared with 0 as a count of changed rows.
                // Two stored lines with the same barcode and the same second would both be
                // increased.
                if ( FunctionSet.Sqlite_ExecuteNonQuery( this,  ConnectionType.DataBase, sSelect, true, 60, false, true ) > 0 )
                    return true;
                else
                    return false;
            }
            catch ( Exception )
            {
                FunctionSet.MessgeError( this, null, "将采集后的资料保存出错.", "提示信息", "", false );
                return false;
            }
        }

        /// <summary>
        /// Inserts the scan as a new local row and returns its rowid as text. On failure it returns
        /// an empty string after showing an error.
        /// </summary>
        protected string BarCode_Save_New( DateTime updateDateTime )
        {
            try
            {
                // The insert lists values by position, so their order must match the table:
                // barcode, quantity, then time.
                sSelect = "Insert Into QRCollectPriceTag_Data values(" + Environment.NewLine;
                sSelect += "'" + SqlText( collectpricetag_barcode.Text.Trim() ) + "'," + Environment.NewLine;
                sSelect += "'" + collectpricetag_number.Text.Trim() + "'," + Environment.NewLine;
                sSelect += "'" + updateDateTime.ToString( "yyyy-MM-dd HH:mm:ss" ) + "')" + Environment.NewLine;
                FunctionSet.Sqlite_ExecuteNonQuery( this,  ConnectionType.DataBase, sSelect, true, 60, false, true );

                // The new row is found by barcode and time. Max(rowid) picks the later one when
                // the same barcode is stored twice in the same second.
                sSelect = "Select Max(rowid) From QRCollectPriceTag_Data Where QRCollectPriceTag_Barcode='" + SqlText( collectpricetag_barcode.Text.Trim() ) + "' And QRCollectPriceTag_updateTime='" + updateDateTime.ToString( "yyyy-MM-dd HH:mm:ss" ) + "'";
                return FunctionSet.Sqlite_ExecuteScalar( this,  ConnectionType.DataBase, sSelect, true, 60, false, true ).ToString();
            }
            catch ( Exception )
            {
                FunctionSet.MessgeError( this, null, "将采集后的资料保存出错.", "提示信息", "", false );
                return "";
            }
        }

        /// <summary>
        /// 显示当前界面需要采集的商品列表
        /// </summary>
        protected void ShowListView()
        {
            // Rebuilds m_mDataTable from SQLite with the rowid exposed as
            // QRCollectPriceTag_Serial, newest first. Sorting the time text works because the
            // yyyy-MM-dd HH:mm:ss format sorts the same way as the times.
            try
            {
                m_mDataTable = new DataTable();               
                m_mDataTable = FunctionSet.Sqlite_ExecuteFill( this,  ConnectionType.DataBase, "Select rowid As QRCollectPriceTag_Serial, * From QRCollectPriceTag_Data Order By QRCollectPriceTag_updateTime Desc", false, "", 60, false, true );

                try
                {
                    // When the fill returns a table with no columns, the four expected columns are
                    // added so the grid and the Select filter in the add handler still find them.
                    if ( m_mDataTable.Columns.Count == 0 )
                    {
                        m_mDataTable.Columns.Add( "QRCollectPriceTag_Serial", typeof( int ) );
                        m_mDataTable.Columns.Add( "QRCollectPriceTag_Number", typeof( double ) );
                        m_mDataTable.Columns.Add( "QRCollectPriceTag_Barcode", typeof( string ) );
                        m_mDataTable.Columns.Add( "QRCollectPriceTag_updateTime", typeof( DateTime ) );
                    }
                }
                catch
                {
                }
            }
            catch ( Exception ex )
            {
                FunctionSet.MessgeError( this, ex, "", "显示已经采集过的商品数量出错", "", true );
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText( string value )
        {
            // Null becomes an empty string, and each single quote is doubled for use inside a
            // quoted SQL or filter literal, so O'K becomes O''K.
            return value == null ? "" : value.Replace( "'", "''" );
        }
        #endregion




        // 重载启动声明
        protected override void OnResume()
        {
            // Android calls OnResume after OnCreate as well, so the list is loaded twice when the
            // page first opens and again each time the user returns to it.
            base.OnResume();
            ShowListView(); // 启动页面的时候 显示当前已经已有的控件
        }

        #region 变量

        /// <summary>
        /// Holds SQL text shared by every query in this class. Each method overwrites it just
        /// before running a statement.
        /// </summary>
        private string sSelect = "";
        /// <summary>
        /// OnCreate appends CommonVariable.Android_Number to this name. Update_Server uses the
        /// result, with Upload_TimeFlag, as the tag on each server row it writes.
        /// </summary>
        private string QRCollectPriceTag_Data_Server = "QRCollectPriceTag_Data";
        /// <summary>
        /// Stays empty until Update_Server reads the server time successfully. It then holds that
        /// time followed by ":00".
        /// </summary>
        private string Upload_TimeFlag = "";
        private string Time_Server = "";
        /// <summary>
        /// The in-memory copy of the local rows that the grid shows. ShowListView replaces it with
        /// a new table, while the add, edit, delete and clear handlers change it in place.
        /// </summary>
        private DataTable m_mDataTable = new DataTable();
        /// <summary>
        /// The cancel flag shared between the progress dialog's cancel button on the UI thread and
        /// the upload loop on the background task.
        /// </summary>
        private bool IsLoop = true;
        #endregion
    }
}
