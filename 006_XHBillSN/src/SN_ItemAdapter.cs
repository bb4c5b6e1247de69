/*
 * Two independent pieces support serial-number entry on a bill. SN_ItemAdapter renders each
 * ComBoxItemData in the caller's list as a numbered row with a checkbox and a delete image. It
 * keeps row state on the item itself: TagObj1 holds the checked value, TagObj2 the CheckBox last
 * bound to it, and TagObj3 equal to "1" marks a row that cannot be deleted or toggled. A delete
 * asks for confirmation, removes the item from the shared list, refreshes and raises
 * EventButton_Del. SN_ChangeClass is a static facade over one ISN_ChangeClass registered through
 * Set_ISNChange; each call forwards to it when set and otherwise returns a fixed default, and most
 * calls turn exceptions into an error message plus a default result.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

using System.Data.SqlClient;

namespace XH_Bill_SN
{

    public partial class SN_ItemAdapter : BaseAdapter<ComBoxItemData>
    {

        /// <summary>
        /// Drops the item list before the base dispose. The list is the one passed by the caller,
        /// so it is let go, not emptied.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (ListItem != null)
                {
                    ListItem = null;
                }
            }
            catch
            {
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised with null sender and null args, after the confirmed row has been removed and the
        /// adapter has been notified.
        /// </summary>
        public event EventHandler EventButton_Del;
        /// <summary>
        /// Raised with the clicked CheckBox as sender, and only for rows whose TagObj3 is not "1".
        /// </summary>
        public event EventHandler EventCheck_Click;
        /// <summary>
        /// Used both to inflate row layouts and as the owner of the delete confirmation dialog.
        /// </summary>
        private Activity context;
        /// <summary>
        /// Holds the same list object the caller passed in, so deletions made here are visible to
        /// the caller; Count and the indexer read it directly and throw once Dispose has set it to
        /// null.
        /// </summary>
        public List<ComBoxItemData> ListItem;
        private int _text_Size;
        /// <summary>
        /// The row number is drawn two points smaller than this, so the default of 20 gives 18.
        /// </summary>
        public int Text_Size
        {
            get { return _text_Size; }
            set { _text_Size = value; }
        }
        private int _ItemHeight;
        /// <summary>
        /// Zero or less keeps the layout's own row height; a positive value is converted through
        /// FunctionSet.GetAndroid_Height on every bind.
        /// </summary>
        public int ItemHeight
        {
            get { return _ItemHeight; }
            set { _ItemHeight = value; }
        }
        private Color _text_Color;
        /// <summary>
        /// Applied to both the row number and the checkbox text.
        /// </summary>
        public Color Text_Color
        {
            get { return _text_Color; }
            set { _text_Color = value; }
        }
        private GravityFlags _GravityType;
        public GravityFlags GravityType
        {
            get { return _GravityType; }
            set { _GravityType = value; }
        }

        /// <summary>
        /// 单据序列码条目
        /// </summary>
        /// <param name="context1"></param>
        /// <param name="_ListItem"></param>
        public SN_ItemAdapter(Activity context1, List<ComBoxItemData> _ListItem)
        {
            context = context1;
            // The reference is stored rather than copied, which is what lets the delete handler
            // change the caller's data.
            ListItem = _ListItem;
            Text_Size = 20;
            GravityType = GravityFlags.CenterVertical;
            // Zero means GetView never overrides the row height.
            ItemHeight = 0;
            Text_Color = CommonVariable.LabTextColor;
        }

        #region 重载扩展BaseAdapter基类方法，ArrayAdapter类提供就是没找到相应的属性设置修改，所以重载

        //获取到项数
        public override int Count
        {
            // The count is read live, so a removal followed by NotifyDataSetChanged shrinks the
            // list immediately.
            get { return ListItem.Count; }
        }

        //获取to的项
        public override ComBoxItemData this[int position]
        {
            get { return ListItem[position]; }
        }

        //获取项的id
        public override long GetItemId(int position)
        {
            // The id is just the position, so ids shift down by one for every row after a deleted
            // one.
            return position;
        }

        /// <summary>
        /// 设置选中值
        /// </summary>
        /// <param name="position"></param>
        /// <param name="Value"></param>
        public void SetCheckValue(int position, bool Value)
        {
            try
            {
                // TagObj1 is written first, so the stored state still changes when the cast below
                // fails, for example when the row has never been bound and TagObj2 is null; that
                // exception is swallowed.
                this[position].TagObj1 = Value;
                ((CheckBox)this[position].TagObj2).Checked = Value;
            }
            catch
            {
            }
        }

        //变换为自定义View组件，也可以理解为动态代码绘制
        /// <summary>
        /// 变换为自定义View组件，也可以理解为动态代码绘制
        /// </summary>
        /// <param name="position">to项的位置</param>
        /// <param name="convertView">项原有组件</param>
        /// <param name="parent">父组件view</param>
        /// <returns></returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Starts as the recycled view, so a reusable row is rebound in place instead of
            // inflated again.
            View view1 = convertView;          //重新绘制为动态组件
            try
            {
                // A recycled view that is not a LinearLayout is discarded and a fresh row is
                // inflated.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    view1 = context.LayoutInflater.Inflate(Resource.Layout.Add_SN_ListItem, parent, false);
                }
                FrameLayout SN_ItemList_FrameLayout1 = view1.FindViewById<FrameLayout>(Resource.Id.SN_ItemList_FrameLayout11);
                TextView SN_ItemList_Txt_NO = view1.FindViewById<TextView>(Resource.Id.SN_ItemList_Txt_NO);
                CheckBox SN_ItemList_CheckBox = view1.FindViewById<CheckBox>(Resource.Id.SN_ItemList_CheckBox);
                ImageView SN_ItemList_ImageView = view1.FindViewById<ImageView>(Resource.Id.SN_ItemList_ImageView);
                // 这里需要进行判断定位，不然回报错，因为Count会加载一次所以不用担心position访问溢出
                if (position > Count - 1)
                {
                    // For example, with Count 5 a request for position 7 is bound as position 4
                    // and shows the number 5.
                    position = Count - 1;
                }
                // Positions are zero-based, but the displayed number starts at 1.
                SN_ItemList_Txt_NO.Text = (position + 1).ToString();
                SN_ItemList_Txt_NO.TextSize = Text_Size - 2;
                SN_ItemList_CheckBox.Text = this[position].ItemText;
                // Convert.ToBoolean turns a null TagObj1 into false, so a new item shows
                // unchecked.
                SN_ItemList_CheckBox.Checked = Convert.ToBoolean(this[position].TagObj1);
                // The position is stored in Tag on every bind, because the click handlers are
                // attached only once per view and must find the row that view currently shows.
                SN_ItemList_CheckBox.Tag = position;
                // Records which CheckBox now displays this item so SetCheckValue can update it
                // directly.
                this[position].TagObj2 = SN_ItemList_CheckBox;
                //设置关联单据不能删除
                try
                {
                    // A null TagObj3 throws here, and the catch leaves the image visibility as it
                    // was.
                    if (this[position].TagObj3.ToString() == "1")
                    {
                        SN_ItemList_ImageView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        SN_ItemList_ImageView.Visibility = ViewStates.Visible;
                    }
                }
                catch
                {
                }
                // Click handlers are added to the CheckBox and ImageView only when the row is
                // first inflated; they read the current row position from Tag.
                SN_ItemList_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                // A recycled view already carries handlers that refer to its own CheckBox and
                // ImageView, so adding them again would make each click fire several times.
                if (view1 != convertView)
                SN_ItemList_CheckBox.Click += (s, e) =>
                    {
                        // The row is looked up when the click happens, not when the handler was
                        // created.
                        int pos = Convert.ToInt32(SN_ItemList_CheckBox.Tag);
                        // The new checked state is stored before the lock test so that both
                        // branches start from the toggled value.
                        this[pos].TagObj1 = SN_ItemList_CheckBox.Checked;
                        try
                        {
                            // For a locked row the toggle is undone: a click that turned the box
                            // on turns it back off and writes false to TagObj1, and
                            // EventCheck_Click is not raised.
                            if (this[pos].TagObj3.ToString() == "1")
                            {
                                SN_ItemList_CheckBox.Checked = !SN_ItemList_CheckBox.Checked;
                                this[pos].TagObj1 = SN_ItemList_CheckBox.Checked;
                            }
                            else
                            {
                                if (EventCheck_Click != null)
                                {
                                    EventCheck_Click(SN_ItemList_CheckBox, e);
                                }
                            }
                        }
                        catch
                        {
                        }
                    };
                // Refreshed on every bind for the same reason as the CheckBox Tag.
                SN_ItemList_ImageView.Tag = position;
                if (view1 != convertView)
                SN_ItemList_ImageView.Click += (s, e) =>
                    {
                        // A new dialog is built per click, and the row is removed only when the
                        // second button is chosen.
                        User_Dialog my_dlg = new User_Dialog(context, Resource.Style.MyDialog);
                        // The message uses the item text for the Tag position at click time.
                        my_dlg.SetMessage("是否删除 [" + ListItem[Convert.ToInt32(SN_ItemList_ImageView.Tag)].ItemText + "] 序列码信息？");
                        // The first button closes without changing anything.
                        my_dlg.SetButton1("取消", (e1, s1) => { });
                        my_dlg.SetButton2("继续", (e1, s1) =>
                            {
                                try
                                {
                                    // Tag is read again at confirmation, and the item is removed
                                    // from the caller's list itself.
                                    ListItem.RemoveAt(Convert.ToInt32(SN_ItemList_ImageView.Tag));
                                    // Rebinding renumbers every following row, because numbers are
                                    // derived from positions.
                                    base.NotifyDataSetChanged();
                                    if (EventButton_Del != null)
                                    {
                                        EventButton_Del(null, null);
                                    }
                                }
                                catch
                                {

                                }
                            });
                        my_dlg.Show();
                    };

                // Backgrounds and colors are reapplied on every bind, so a recycled view never
                // keeps another row's styling.
                SN_ItemList_FrameLayout1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                SN_ItemList_Txt_NO.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                SN_ItemList_Txt_NO.SetTextColor(Text_Color);
                SN_ItemList_CheckBox.SetTextColor(Text_Color);
                if (ItemHeight > 0)
                {
                    // The row height is changed through the existing LayoutParameters, which
                    // assumes the inflated FrameLayout already has them.
                    SN_ItemList_FrameLayout1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(ItemHeight);
                }
            }
            catch
            {
            }
            // Any exception during binding is swallowed and the view is still returned.
            return view1;
        }
        #endregion
    }

    /// <summary>
    /// 接口类
    /// </summary>
    public partial class SN_ChangeClass
    {
        /// <summary>
        /// One implementation shared by every caller in the process; it stays null until
        /// Set_ISNChange runs, and every method checks it before use.
        /// </summary>
        private static ISN_ChangeClass ISN;

        /// <summary>
        /// 设置接口类
        /// </summary>
        /// <param name="ISN"></param>
        public static void Set_ISNChange(ISN_ChangeClass ISN)
        {
            // Replaces any earlier implementation; calls made before this one get the default
            // results.
            SN_ChangeClass.ISN = ISN;
        }

        #region SN 展式

        public static bool IsBarCode_SN_Bill(string BillName)
        {
            try
            {
                if (ISN != null)
                {
                    // Returns false both when no implementation is set and when it throws; the
                    // exception is not reported.
                    return ISN.IsBarCode_SN_Bill(BillName);
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 删除单据序列码表内容
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SN_Table"></param>
        /// <param name="GoodsRow"></param>
        /// <param name="SN_TableName_CE"></param>
        /// <returns></returns>
        public static bool Del_Goods_SN(Context context, string BillName, ref DataTable SN_Table,
             ref DataRow GoodsRow, string SN_TableName_CE, bool IsCheck)
        {
            try
            {
                if (ISN != null)
                {
                    // The ref table and row go to the implementation, so any replacement it
                    // assigns reaches the caller.
                    return ISN.Del_Goods_SN(context, BillName, ref SN_Table, ref GoodsRow, SN_TableName_CE, IsCheck);
                }
                // With no implementation the deletion counts as successful, unlike most calls
                // here, which default to false.
                return true;

            }
            catch (Exception ex)
            {
                // A failure is shown to the user and then reported as false.
                FunctionSet.MessgeError(context, ex, "", VariableClass.MessgeTitle, BillName, true);
                return false;
            }
        }

        /// <summary>
        /// 检测当前物品是否可以录入序列码信息
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SelectRow"></param>
        /// <param name="GoodsID"></param>
        /// <param name="BillName"></param>
        /// <returns></returns>
        public static bool Get_Goods_IsSN(Context context, string BillName, ref DataRow SelectRow, string GoodsID)
        {
            try
            {
                if (ISN != null)
                {
                    return ISN.Get_Goods_IsSN(context, BillName, ref SelectRow, GoodsID);
                }
                // With no implementation the item is treated as not taking serial numbers.
                return false;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", VariableClass.MessgeTitle + "检测物品是否序列码", BillName, true);
                return false;
            }
        }

        /// <summary>
        /// 获取当前物品已经添加的SN列表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="IsOut"></param>
        /// <param name="GoodsID"></param>
        /// <param name="StockID"></param>
        /// <param name="SN_Value_List">实际自定义的SN----只有进才读此参数</param>
        /// <returns></returns>
        public static List<string> Get_GoodsSN_IsAdd_List(Context context, string BillName, bool IsOut, string GoodsID, string StockID,
            string SN_Value_List, DataRow GoodsRow, List<CtrlMessage> D_CtrlList)
        {
            try
            {
                // Callers get an empty list when nothing is registered and null when the
                // implementation throws, so the two cases can be told apart.
                List<string> NewList = new List<string>();
                if (ISN != null)
                {
                    NewList = ISN.Get_GoodsSN_IsAdd_List(context, BillName, IsOut, GoodsID, StockID, SN_Value_List, GoodsRow, D_CtrlList);
                }
                return NewList;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", VariableClass.MessgeTitle + "获取已经添加SN", BillName, true);
                return null;
            }
        }

        public static List<string> Get_GoodsSN_Out_List(Context context, string BillName, string GoodsID, string StockID, string FilerStr,
            DataRow SelectRow, List<CtrlMessage> D_CtrlList)
        {
            try
            {
                // Same defaults as Get_GoodsSN_IsAdd_List: an empty list when unset, null after a
                // reported error.
                List<string> NewList = new List<string>();
                if (ISN != null)
                {
                    NewList = ISN.Get_GoodsSN_Out_List(context, BillName, GoodsID, StockID, FilerStr, SelectRow, D_CtrlList);
                }
                return NewList;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", VariableClass.MessgeTitle + "获取SN列表信息", BillName, true);
                return null;
            }
        }

        /// <summary>
        /// 得到SN匹配的物品编码
        /// </summary>
        /// <param name="SN_Value"></param>
        /// <param name="context"></param>
        /// <param name="stockID"></param>
        /// <returns></returns>
        public static string Get_SN_IsStock(Context context, string BillName, string SN_Value, ref string stockID)
        {
            // There is no catch here, so exceptions reach the caller; when nothing is registered
            // stockID is left as given and "" is returned.
            string GoodsCode = "";
            if (ISN != null)
            {
                GoodsCode = ISN.Get_SN_IsStock(context, BillName, SN_Value, ref stockID);
            }
            return GoodsCode;
        }

        /// <summary>
        /// 得到物品数量
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="IsOut"></param>
        /// <param name="GoodsID"></param>
        /// <param name="StockID"></param>
        /// <param name="SN_Value">自定义特殊值</param>
        /// <returns></returns>
        public static bool Get_GoodsSN_IsAdd(Context context, string BillName, bool IsOut, string GoodsID, string StockID,
            string SN_Value, DataRow GoodsRow, List<CtrlMessage> D_CtrlList)
        {
            // There is no catch here either; an unset implementation answers false.
            if (ISN != null)
            {
                return ISN.Get_GoodsSN_IsAdd(context, BillName, IsOut, GoodsID, StockID, SN_Value, GoodsRow, D_CtrlList);
            }
            return false;
        }

        /// <summary>
        /// 自动生成具体的序列码
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SelectRow"></param>
        /// <param name="Code_CSS"></param>
        /// <param name="No_Value"></param>
        /// <param name="No_Number"></param>
        /// <returns></returns>
        public static string Get_Auto_Sn_Number(Context context, string BillName, ref DataRow SelectRow, string Code_CSS, string No_Value,
            int No_Number)
        {
            try
            {
                string GoodsModel = "";
                if (ISN != null)
                {
                    // SelectRow is passed by ref and may be replaced by the implementation.
                    GoodsModel = ISN.Get_Auto_Sn_Number(context, BillName, ref SelectRow, Code_CSS, No_Value, No_Number);
                }
                return GoodsModel;
            }
            catch (Exception ex)
            {
                // Unlike the other error reports, the final flag passed to MessgeError is false;
                // the caller receives "" both on failure and when nothing is registered.
                FunctionSet.MessgeError(context, ex, "", VariableClass.MessgeTitle + "自动生成序列码", BillName, false);
                return "";
            }
        }

        /// <summary>
        /// 临时保存序列码
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="IsOut"></param>
        /// <param name="SN_Table"></param>
        /// <param name="StockID"></param>
        /// <param name="SN_Value"></param>
        /// <returns></returns>
        public static bool GoodsSN_AddRow(Context context, string BillName, string BillTypeValue, bool IsOut, ref DataTable SN_Table,
            ref DataRow GoodsRow, string StockID, string SN_Value, string SN_TableName_CE, bool IsCheck)
        {
            try
            {
                if (ISN != null)
                {
                    // The ref arguments let the implementation replace the table and the goods row
                    // seen by the caller.
                    return ISN.GoodsSN_AddRow(context, BillName, BillTypeValue, IsOut, ref SN_Table, ref GoodsRow, StockID, SN_Value, SN_TableName_CE, IsCheck);
                }
                return false;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", VariableClass.MessgeTitle + "保存序列码", BillName, true);
                return false;
            }
        }

        /// <summary>
        /// 获得单据序列码行信息
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SN_Table"></param>
        /// <param name="GoodsRow"></param>
        /// <returns></returns>
        public static DataRow[] Get_Goods_SNList(Context context, string BillName, ref DataTable SN_Table, ref DataRow GoodsRow)
        {
            try
            {
                // Null is returned both when nothing is registered and after a reported failure.
                DataRow[] dr = null;
                if (ISN != null)
                {
                    dr = ISN.Get_Goods_SNList(context, BillName, ref SN_Table, ref GoodsRow);
                }
                return dr;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", VariableClass.MessgeTitle + "获取单据SN数据行", BillName, true);
                return null;
            }
        }
        /// <summary>
        /// 上传单据时，保存序列码
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SqlComm"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_TypeID"></param>
        /// <param name="IsOut"></param>
        /// <param name="M_Main_ID"></param>
        /// <param name="SN_Table"></param>
        /// <param name="M_DataRow"></param>
        /// <param name="D_DataRow"></param>
        /// <param name="SN_Privilege"></param>
        /// <param name="D_Index"></param>
        public static void UpLond_SaveSn_Add(Context context, ref SqlCommand SqlComm, string BillName,
            string Bill_TypeID, bool IsOut, string M_Main_ID, string MID_ColumnName_Type, string D_ID, string SN_TableName, ref DataTable SN_Table,
             ref DataRow M_DataRow, ref DataRow D_DataRow, ref SN_Class SN_Privilege, int D_Index)
        {
            // Parameters are cleared before the check, so the caller's command loses its
            // parameters even when no implementation is registered; exceptions are not caught.
            SqlComm.Parameters.Clear();
            if (ISN != null)
            {
                ISN.UpLond_SaveSn_Add(context, ref SqlComm, BillName, Bill_TypeID, IsOut, M_Main_ID, MID_ColumnName_Type, D_ID, SN_TableName,
                    ref SN_Table, ref M_DataRow, ref D_DataRow, ref SN_Privilege, D_Index);
            }
        }


        /// <summary>
        /// Android单据，保存序列码
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SqlComm"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_TypeID"></param>
        public static void Save_SN_Android(Context context, ref Mono.Data.Sqlite.SqliteCommand SqlComm, string BillName, string Bill_TypeID, string M_ID, string D_ID,
            DataRow M_DataRow, DataRow D_DataRow, DataRow SN_Row)
        {
            if (ISN != null)
            {
                // Unlike the SqlCommand-based calls, the SQLite command's parameters are not
                // cleared here.
                ISN.Save_SN_Android(context, ref SqlComm, BillName, Bill_TypeID, M_ID, D_ID, M_DataRow, D_DataRow, SN_Row);
            }
        }


        /// <summary>
        /// 单据删除序列码
        /// </summary>
        /// <param name="SqlComm"></param>
        /// <param name="M_TableName"></param>
        /// <param name="D_TableName"></param>
        /// <param name="IsOut"></param>
        /// <param name="Main_ID"></param>
        public static void Change_Del_Bill_SN(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string D_TableName,
            bool IsOut, string Main_ID, string MID_ColumnName_Type, ref SN_Class SN_Privileg)
        {
            // As in UpLond_SaveSn_Add, the command's parameters are cleared whether or not an
            // implementation exists.
            SqlComm.Parameters.Clear();
            if (ISN != null)
            {
                ISN.Change_Del_Bill_SN(context, ref SqlComm, BillName, M_TableName, D_TableName,
                   IsOut, Main_ID, MID_ColumnName_Type, ref SN_Privileg);
            }
        }

        /// <summary>
        /// 验证引用单据的表头数据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Source_BillName"></param>
        /// <param name="BillName"></param>
        /// <param name="CallTable"></param>
        /// <param name="DTable"></param>
        public static void Check_Bill_Call_SN(Context context, string Source_BillName, string BillName, ref DataTable CallTable, ref DataTable DTable)
        {
            if (ISN != null)
            {
                // Both tables are passed by ref, so the implementation may replace either; nothing
                // happens when no implementation is set.
                ISN.Check_Bill_Call_SN(context, Source_BillName, BillName, ref CallTable, ref DTable);
            }
        }
        #endregion 

        /// <summary>
        /// 获取单据选择有SN的语句比如：通过下架单，调整单上有SN且选中的数据而只有有SN的单据才需要返回
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SourceBillName"></param>
        /// <param name="MID"></param>
        /// <returns></returns>
        public static string Check_Select_SN_Str(Context context, string BillName, string SourceBillName, string MID)
        {
            try
            {
                if (ISN != null)
                {
                    // Errors are swallowed without a message, and "" is returned in that case and
                    // when nothing is registered.
                    return ISN.Check_Select_SN_Str(context, BillName, SourceBillName, MID);
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// 获取单据选择有SN的语句比如：通过下架单，调整单上有SN且选中的数据而只有有SN的单据才需要返回
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string SetSelectSql_Master(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID,
            Dictionary<string, string> Filters)
        {
            try
            {
                if (ISN != null)
                {
                    // The base Sql and the Filters dictionary pass through unchanged; on failure
                    // or with no implementation the result is "", not the original Sql.
                    return ISN.SetSelectSql_Master(context, BIllName, SourceBill, Sql, ID_ColumnName, MID, Filters);
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// 获取单据选择有SN的语句比如：通过下架单，调整单上有SN且选中的数据而只有有SN的单据才需要返回
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string SetSelectSql_Deatil(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID)
        {
            try
            {
                if (ISN != null)
                {
                    // Same contract as SetSelectSql_Master, but without filters: "" is returned on
                    // failure or when nothing is registered.
                    return ISN.SetSelectSql_Deatil(context, BIllName, SourceBill, Sql, ID_ColumnName, MID);
                }
            }
            catch
            {
            }
            return "";
        }

    }
}
