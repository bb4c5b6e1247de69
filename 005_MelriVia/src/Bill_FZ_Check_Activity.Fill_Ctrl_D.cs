/*
 * Builds the detail-entry section of the bill screen inside the given LinearLayout, using the
 * control definition rows in D_CtrlRows. The rows are ordered by their XMove value. Each row's ID
 * is then looked up in the MessageColumns table for Bill_XMLID. One matching entry becomes a
 * single-field row and two become a side-by-side pair, both inflated from layout resources, while
 * a BarCode entry is bound to the existing EText_Barcode box instead. Each generated field is
 * described by a CtrlMessage that is added to D_CtrlList and passed to Set_D_Ctrl_Edit, and focus,
 * clear, key and click handlers are attached. When image display is on, an image table is inserted
 * beside up to three fields, and unless isChangeGoodsMessage is true a red note row with two
 * buttons is appended last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Android.Runtime;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Content.Res;
using Android.Provider;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.Net;
using Java.IO;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Java.Lang;


namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// Rebuilds the whole section on every call. isChangeGoodsMessage only decides whether the
        /// trailing note row is added.
        /// </summary>
        protected virtual void Fill_Ctrl_D(ref LinearLayout New_D_Layout, bool isChangeGoodsMessage)
        {
            try
            {
                // Clearing both the views and D_CtrlList first keeps the list matching the fields
                // actually generated now; otherwise entries from an earlier call would remain and
                // point at EditTexts no longer on screen.
                New_D_Layout.RemoveAllViews();

                D_CtrlList.Clear();

                //明细文字框头宽度
                var D_Label_Width = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                //明细框体高度
                var D_Ctrl_Hight = FunctionSet.GetAndroid_Height( Ctrl_Hight + CommonVariable.System_TextSize * 4);

                // Running counter for view tags. Each field receives the negative of the current
                // value, so tags start at -100 and fall by one per field: a single row or the
                // barcode box uses one value and a pair uses two. For example, a single field
                // followed by a pair gets -100, then -101 and -102.
                int tag = 100;

                //显示图片的表格
                TableLayout tableLayout = null;
                TableRow tableRow_Image = null;
                LinearLayout Image_LinearLayout = null;
                //图片框
                Image_ImageView = null;

                // Number of fields placed in the column beside the image; capped at three,
                // matching the image height set in the card branch.
                int Show_Image_Count = 0;
                // Becomes 1 once a visible single field has been placed the plain way. Until then
                // card placement is not used, so the first visible single field goes straight into
                // New_D_Layout even in image mode.
                int IsShow = 0;

                // The image table exists only in image mode; otherwise Image_ImageView stays null
                // and the card branch is never reached, because it also requires
                // IsDCtrl_ShowImage.
                if (IsDCtrl_ShowImage)
                {

                    tableLayout = new TableLayout(this);
                    tableRow_Image = new TableRow(this);
                    Image_LinearLayout = new LinearLayout(this);
                    Image_ImageView = new Android.Widget.ImageView(this);
                    // Adding each view to its parent gives it layout parameters, which the card
                    // branch later reads and changes; the table itself only gets them once it is
                    // added to New_D_Layout.
                    tableLayout.AddView(tableRow_Image);
                    tableRow_Image.AddView(Image_LinearLayout);
                    tableRow_Image.AddView(Image_ImageView);
                    Image_LinearLayout.Orientation = Android.Widget.Orientation.Vertical;
                    // Column 1 is the ImageView, the second view added to the row, so the image
                    // stretches over whatever width the field column leaves.
                    tableLayout.SetColumnStretchable(1, true);

                    Image_ImageView.Tag = "";
                    Image_ImageView.SetScaleType(ImageView.ScaleType.FitCenter);
                    // The click handler is attached once per rebuild, to the newly created
                    // ImageView.
                    Image_ImageView.Click += ShowBarcodeImage;
                }

                //存储明细已生成的控件
                List<string> IDList = new List<string>();

                //排序
                int[] NLen = new int[D_CtrlRows.Length];
                // IDsLen is sorted in step with NLen, so each position keeps pairing an XMove
                // value with its own row's ID.
                int[] IDsLen = new int[D_CtrlRows.Length];

                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    // Convert.ToInt32 throws on a DBNull or non-numeric XMove or ID, which
                    // abandons the whole build through the outer catch.
                    NLen[i] = Convert.ToInt32(D_CtrlRows[i]["XMove"]);
                    IDsLen[i] = Convert.ToInt32(D_CtrlRows[i]["ID"]);
                }

                // Bubble sort by XMove ascending. The strict greater-than test keeps rows with
                // equal XMove in their original order. For example, XMove {3,1,3} with IDs {7,8,9}
                // ends as XMove {1,3,3} with IDs {8,7,9}.
                for (int i = 0; i < NLen.Length - 1; i++)
                {
                    for (int j = 0; j < NLen.Length - 1 - i; j++)
                    {
                        if (NLen[j] > NLen[j + 1])
                        {
                            int t = NLen[j];
                            NLen[j] = NLen[j + 1];
                            NLen[j + 1] = t;

                            t = IDsLen[j];
                            IDsLen[j] = IDsLen[j + 1];
                            IDsLen[j + 1] = t;
                        }
                    }
                }

                // Walks the IDs in XMove order and maps each back to the first row in D_CtrlRows
                // with that ID. If IDs repeat, every copy resolves to the same row, and once that
                // ID has been built the IDList check stops it being built again.
                for (int c = 0; c < IDsLen.Length; c++)
                {
                    int Index = -1;
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        if (Convert.ToInt32(D_CtrlRows[i]["ID"]) == IDsLen[c])
                        {
                            Index = i;
                            break;
                        }
                    }

                    //控件没有重复
                    if (Index != -1 && D_CtrlRows[Index]["CtrlType"].ToString().Trim() != "")
                    {
                        // ID keeps its text form because it is compared as text with IDList
                        // entries and quoted into the ColumnID filter below.
                        string ID = D_CtrlRows[Index]["ID"].ToString();

                        // IDList holds every ColumnID already built, including the entries of a
                        // pair, so an ID that has already produced fields is skipped.
                        if (!IDList.Contains(ID))
                        {
                            // When IsNotShowPrice is set, a definition whose LabelText contains
                            // any of the six listed terms gets isDisp_U set to false in
                            // D_CtrlRows. Errors here, such as a missing column, are swallowed and
                            // the loop carries on building the field.
                            try
                            {
                                //根据权限，控制单价，金额，成本是否可见
                                if (User_Privilege.IsNotShowPrice)
                                {
                                    if (D_CtrlRows[Index]["LabelText"].ToString().Contains("单价")
                                     || D_CtrlRows[Index]["LabelText"].ToString().Contains("税后价")
                                     || D_CtrlRows[Index]["LabelText"].ToString().Contains("税后合价")
                                     || D_CtrlRows[Index]["LabelText"].ToString().Contains("金额")
                                     || D_CtrlRows[Index]["LabelText"].ToString().Contains("含税合价")
                                     || D_CtrlRows[Index]["LabelText"].ToString().Contains("成本"))
                                    {
                                        D_CtrlRows[Index]["isDisp_U"] = false;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // These are the MessageColumns entries that match this ColumnID and
                            // Bill_XMLID, and their count decides what is built. One entry gives a
                            // single field and two give a side-by-side pair. Zero or more than two
                            // give nothing, and the ID is not added to IDList.
                            DataRow[] DRs_Items;

                            if (IsDCtrl_ShowImage)
                            {
                                //查询单据明细是否已存在行
                                DRs_Items = CommonVariable.DataSet_XML_Message.Tables["MessageColumns"].Select("ColumnID = '" + ID + "' and XMLID = " + Bill_XMLID);
                            }
                            else
                            {
                                string Cus_ID = D_CtrlRows[Index]["ID"].ToString();
                                //查询单据明细是否已存在行
                                DRs_Items = CommonVariable.DataSet_XML_Message.Tables["MessageColumns"].Select("ColumnID = '" + ID + "' and XMLID = " + Bill_XMLID);

                                //出现明细某个控件出现两个情况
                                if (DRs_Items.Length == 2)
                                {
                                    if ((Convert.ToBoolean(DRs_Items[0]["isDisp_U"]) && !Convert.ToBoolean(DRs_Items[1]["isDisp_U"]))
                                        ||
                                        (!Convert.ToBoolean(DRs_Items[0]["isDisp_U"]) && Convert.ToBoolean(DRs_Items[1]["isDisp_U"])))
                                    {
                                        DRs_Items = CommonVariable.DataSet_XML_Message.Tables["MessageColumns"].Select("ColumnID = '" + ID + "' and XMLID = " + Bill_XMLID);
                                    }
                                }


                            }

                            if (DRs_Items.Length == 1)
                            {
                                #region "生成单行控件"

                                // CtrlMessageHolder wraps the new CtrlMessage so a
                                // ClearControlHandler can reach it later. ColumnID goes into
                                // IDList before any view work, so even a barcode entry that leaves
                                // early through continue is marked as built.
                                CtrlMessageHolder DStructure = new CtrlMessageHolder();
                                string ColumnID = DRs_Items[0]["ColumnID"].ToString();
                                //添加已生成单据完毕
                                IDList.Add(ColumnID);

                                DStructure.NewCtrl = new CtrlMessage();

                                // A ColumnType of either total kind is written into CtrlType of
                                // the shared DataRow itself. The change therefore stays in
                                // MessageColumns and is seen by Set_D_Ctrl_Edit and by later
                                // rebuilds.
                                if (DRs_Items[0]["ColumnType"].ToString() == "金额合计" || DRs_Items[0]["ColumnType"].ToString() == "数量合计")
                                {
                                    DRs_Items[0]["CtrlType"] = DRs_Items[0]["ColumnType"];
                                }

                                //控制金额合计、数量合计可见性
                                if (DRs_Items[0]["CtrlType"].ToString().ToUpper() == Bill_FZ_PRC_Check_Activity.SUMTotal.ToUpper())
                                {
                                    // The comparison ignores case, but the stored CtrlType is
                                    // normalised to the exact SUMTotal text, and Is_U_Button is
                                    // set only for this type.
                                    DStructure.NewCtrl.CtrlType = Bill_FZ_PRC_Check_Activity.SUMTotal;
                                    DStructure.NewCtrl.Is_U_Button = true;
                                }
                                else
                                    DStructure.NewCtrl.CtrlType = DRs_Items[0]["CtrlType"].ToString();

                                // Ctrl_DataRow is the MessageColumns row object itself, so later
                                // writes through the CtrlMessage change the table row.
                                DStructure.NewCtrl.Ctrl_DataRow = DRs_Items[0];
                                DStructure.NewCtrl.DataType = DRs_Items[0]["DataType"].ToString();

                                DStructure.NewCtrl.ColumnType = DRs_Items[0]["ColumnType"].ToString();
                                DStructure.NewCtrl.ShowText = ""; //激发OnKeyUp事件后显示的文本
                                DStructure.NewCtrl.ReturnID = "";

                                // Obj5 records the field's layout: "0" for a single row here, and
                                // "1" and "11" for the left and right fields of a pair.
                                DStructure.NewCtrl.Obj5 = "0";

                                // A BarCode entry of either listed ColumnType gets no new row. It
                                // is bound to the existing EText_Barcode box, stored as
                                // Ctrl_D_BarCode, added to D_CtrlList, and then the loop moves on
                                // through continue. Any other BarCode entry falls through and is
                                // built like an ordinary field.
                                if (DRs_Items[0]["CtrlType"].ToString().ToUpper() == "BarCode".ToUpper())
                                {
                                    if (DStructure.NewCtrl.ColumnType == "物料编码" || DStructure.NewCtrl.ColumnType == "物料相关名称")
                                    {
                                        // The barcode box takes the current tag, and the counter
                                        // advances just as it does for a single field.
                                        EText_Barcode.Tag = -tag;
                                        DStructure.NewCtrl.CtrlName = EText_Barcode;
                                        EText_Barcode.SetSingleLine(true);

                                        // A new listener is created on each rebuild and set with
                                        // SetOnKeyListener, which replaces any previous one on
                                        // EText_Barcode instead of adding a second.
                                        EditTextKeyListener _listener = new EditTextKeyListener();
                                        _listener.KeyUpEvent += BarCode_KeyUpEvent;
                                        EText_Barcode.SetOnKeyListener(_listener);
                                        EText_Barcode.SetTextColor(Color.Blue);
                                        Ctrl_D_BarCode = DStructure.NewCtrl;
                                        D_CtrlList.Add(DStructure.NewCtrl);
                                        tag++;
                                        try
                                        {
                                            // barCodeSearchEnabled is true only when the stored
                                            // login setting for this bill reads exactly "1".
                                            barCodeSearchEnabled = FunctionSet.ReadLoginSetValue(this , BillName + "_IsShowCodeAndName" , "").ToString() == "1" ? true : false;
                                            // XConstraint is split on '|': for "A|B", NameLabel
                                            // becomes A and sizeValue becomes B. Without '|', the
                                            // whole text becomes NameLabel and sizeValue falls
                                            // back to the fixed default. An empty XConstraint
                                            // leaves both fields at their earlier values.
                                            var tempStr = DStructure.NewCtrl.Ctrl_DataRow["XConstraint"].ToString();
                                            if (tempStr != "")
                                            {
                                                if (tempStr.Contains("|"))
                                                {
                                                    NameLabel = tempStr.Split('|')[0].ToString();
                                                    sizeValue = tempStr.Split('|')[1].ToString();
                                                }
                                                else
                                                {
                                                    NameLabel = tempStr;
                                                    sizeValue = "编码";
                                                }
                                            }
                                            // The hint and the D_TextView1 caption use sizeValue
                                            // only when search is enabled. A failure anywhere in
                                            // this block is ignored, and the barcode stays
                                            // registered.
                                            if (barCodeSearchEnabled)
                                            {
                                                EText_Barcode.Hint = "请扫描" + sizeValue;
                                                D_TextView1.Text = sizeValue + ":";
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        continue;
                                    }
                                }

                                // ClearControlHandler keeps the holder and its EditText, so the
                                // Del button's ClearText handler, attached at the end of this
                                // branch, clears this field.
                                ClearControlHandler temp1 = new ClearControlHandler();
                                temp1.CtrlHolder = DStructure;
                                D_CtrlList.Add(temp1.CtrlHolder.NewCtrl);

                                #region "布局"
                                // The layout is inflated without a parent, so New_CtrlLayout has
                                // no layout parameters of its own until it is added to a
                                // container; the card branch therefore sets its width only after
                                // AddView.
                                View New_CtrlLayout = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);

                                TableRow tableRow_Ctrl = (TableRow)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                                TextView Ctrl_S_Label = ((TextView)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_Text));

                                EditText Ctrl_Edit = ((EditText)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_Edit));
                                temp1.N_Edit = Ctrl_Edit;
                                #endregion
                                #region "按钮"
                                Button Ctrl_Button_Del = ((Button)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_Del));
                                Button Ctrl_Button_Enter = ((Button)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter));

                                Button Ctrl_Button_Select = ((Button)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select));

                                // All three row buttons start hidden here; Enter and Select are
                                // then handed to Set_D_Ctrl_Edit.
                                Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                                Ctrl_Button_Select.Visibility = ViewStates.Gone;
                                Ctrl_Button_Del.Visibility = ViewStates.Gone;
                                #endregion

                                #region "文本框样式"
                                Ctrl_Edit.SetHintTextColor(HintTextColor);
                                Ctrl_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                                // Left padding is the label width plus 5, with 43 on the right.
                                // The same values are used for the left field of a pair and for
                                // the note row.
                                Ctrl_Edit.SetPadding(D_Label_Width + 5, 0, 43, 0);
                                // Single rows allow multi-line text, unlike the single-line fields
                                // of a pair.
                                Ctrl_Edit.SetSingleLine(false);
                                Ctrl_Edit.SetMinHeight(D_Ctrl_Hight);

                                #endregion

                                #region "右侧标签样式"
                                // The label width is the same D_Label_Width that sets the edit's
                                // left padding.
                                Ctrl_S_Label.LayoutParameters.Width = D_Label_Width;
                                Ctrl_S_Label.Text = DRs_Items[0]["LabelText"].ToString();
                                Ctrl_S_Label.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                #endregion

                                //右侧按钮样式
                                Ctrl_Button_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                Ctrl_Button_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                                // A field whose isDisp_U is false is still fully set up, tagged
                                // and kept in D_CtrlList, but its row is never added to the
                                // screen.
                                if (Convert.ToBoolean(DRs_Items[0]["isDisp_U"]))
                                {

                                    #region "显示明细控件框架模板"
                                    //明细页面区分卡片和九宫格模式
                                    bool IsShowImage = IsDCtrl_ShowImage;
                                    // Card placement needs image mode and an earlier visible
                                    // single field. Trace in image mode with visible single fields
                                    // A to E: A takes the else branch and sets IsShow. B adds the
                                    // image table and goes beside the image, and C and D follow it
                                    // there. E and any later fields go straight into New_D_Layout.
                                    if (IsShowImage && IsShow == 1)
                                    {
                                        #region "卡片模式"
                                        //第一行附带图片
                                        if (Show_Image_Count == 0)
                                        {
                                            // The image table joins New_D_Layout only here, just
                                            // before its first field, so it sits after everything
                                            // already added. Setting -1 and -2 gives Android
                                            // match-parent width and wrap-content height.
                                            New_D_Layout.AddView(tableLayout);

                                            //表格宽度设置满屏
                                            tableLayout.LayoutParameters.Width = -1;
                                            tableLayout.LayoutParameters.Height = -2;


                                            Image_LinearLayout.LayoutParameters.Height = -2;
                                            // The image height covers three fields: field height
                                            // plus 3, times three. For example, a height of 60
                                            // gives 189.
                                            Image_ImageView.LayoutParameters.Height = (D_Ctrl_Hight + 3) * 3;
                                        }

                                        #region "附带图片显示"
                                        // Show_Image_Count caps the image column at three fields,
                                        // matching that image height.
                                        if (Show_Image_Count < 3)
                                        {
                                            Show_Image_Count++;
                                            Image_LinearLayout.AddView(New_CtrlLayout);

                                            //设置单个明细框宽度大小
                                            New_CtrlLayout.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350);
                                            // Obj6 = "1" marks a CtrlMessage whose field sits in
                                            // the image column.
                                            temp1.CtrlHolder.NewCtrl.Obj6 = "1";

                                        }
                                        #endregion
                                        #region "无图片显示"
                                        else
                                        {
                                            New_D_Layout.AddView(New_CtrlLayout);
                                        }

                                        #endregion
                                        #endregion
                                    }
                                    else
                                    {
                                        #region "九宫格模式"
                                        // IsShow is set on every pass through this branch. Outside
                                        // image mode this has no effect, because the card branch
                                        // also requires IsShowImage.
                                        IsShow = 1;
                                        New_D_Layout.AddView(New_CtrlLayout);
                                        #endregion
                                    }
                                    #endregion
                                }

                                // Edit, Enter and Select share the same tag value; the counter
                                // then advances once for the whole row.
                                Ctrl_Edit.Tag = -tag;

                                Ctrl_Button_Enter.Tag = -tag;
                                Ctrl_Button_Select.Tag = -tag;

                                // The CtrlMessage gets its EditText and buttons before
                                // Set_D_Ctrl_Edit runs, and that method receives the message by
                                // reference.
                                temp1.CtrlHolder.NewCtrl.CtrlName = Ctrl_Edit;
                                temp1.CtrlHolder.NewCtrl.Ctrl_Button_Del = Ctrl_Button_Del;
                                temp1.CtrlHolder.NewCtrl.Ctrl_Button = Ctrl_Button_Select;
                                temp1.CtrlHolder.NewCtrl.Ctrl_Button_Enter = Ctrl_Button_Enter;
                                //控制编辑文本框数据、布局内容
                                Set_D_Ctrl_Edit(DRs_Items[0], Ctrl_Edit, Ctrl_S_Label, Ctrl_Button_Enter, Ctrl_Button_Select, ref temp1.CtrlHolder.NewCtrl);



                                tag++;


                                // Focus and clear handlers are attached after Set_D_Ctrl_Edit, and
                                // hidden fields get them too.
                                Ctrl_Edit.FocusChange += New_Edit_FocusChange;

                                Ctrl_Button_Del.Click += temp1.ClearText;

                                #endregion
                            }

                            //重新控制两列之间的布局
                            else if (DRs_Items.Length == 2)
                            {
                                #region "生成双行控件"

                                // Two entries with the same ColumnID are both marked built and
                                // placed in one inflated row, each with its own CtrlMessage held
                                // by a ClearTwoControlsHandler.
                                ClearTwoControlsHandler DStructure = new ClearTwoControlsHandler();

                                IDList.Add(DRs_Items[0]["ColumnID"].ToString());
                                IDList.Add(DRs_Items[1]["ColumnID"].ToString());

                                View New_CtrlLayout_Double = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Double_Layout, null);

                                TableLayout tableLayout1 = (TableLayout)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout1);
                                TableLayout tableLayout2 = (TableLayout)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout2);

                                TableRow tableRow1 = (TableRow)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow1);
                                TableRow tableRow2 = (TableRow)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow2);

                                TextView S_Label = (TextView)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_Text1);
                                TextView S_Label2 = (TextView)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_Text2);

                                EditText Ctrl_Edit1 = ((EditText)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit1));
                                EditText Ctrl_Edit2 = ((EditText)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit2));
                                DStructure.N_Edit1 = Ctrl_Edit1;
                                DStructure.N_Edit2 = Ctrl_Edit2;

                                Button Ctrl_Button_Del1 = ((Button)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_Del1));
                                Button Ctrl_Button_Del2 = ((Button)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_Del2));

                                Button Ctrl_Button_Select1 = ((Button)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select1));
                                Button Ctrl_Button_Select2 = ((Button)New_CtrlLayout_Double.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select2));

                                Ctrl_Button_Del1.Visibility = ViewStates.Gone;
                                Ctrl_Button_Del2.Visibility = ViewStates.Gone;
                                Ctrl_Button_Select1.Visibility = ViewStates.Gone;
                                Ctrl_Button_Select2.Visibility = ViewStates.Gone;

                                Ctrl_Edit1.SetHintTextColor(HintTextColor);
                                Ctrl_Edit2.SetHintTextColor(HintTextColor);

                                Ctrl_Edit1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                Ctrl_Edit2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                                Ctrl_Edit1.SetPadding(D_Label_Width + 5, 0, 43, 0);
                                // The right field's label is 40 narrower than the left one, and
                                // its left padding shrinks by the same 40; both return to full
                                // width when only the right field is shown.
                                Ctrl_Edit2.SetPadding(D_Label_Width - 40 + 5, 0, 43, 0);

                                // Pair fields are single-line, unlike single rows.
                                Ctrl_Edit1.SetSingleLine(true);
                                Ctrl_Edit2.SetSingleLine(true);

                                Ctrl_Edit1.SetMinHeight(D_Ctrl_Hight);
                                Ctrl_Edit2.SetMinHeight(D_Ctrl_Hight);

                                S_Label.LayoutParameters.Width = D_Label_Width;
                                S_Label2.LayoutParameters.Width = D_Label_Width -40;

                                S_Label.Text = DRs_Items[0]["LabelText"].ToString();
                                S_Label2.Text = DRs_Items[1]["LabelText"].ToString();

                                S_Label.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                S_Label2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                                Ctrl_Button_Select1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                Ctrl_Button_Select2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                                #region "控制文本框可见性--布局显示控制,两列全部不可见时,不添加布局"
                                // The row is added only if at least one of its fields is visible.
                                // When both are visible, full-width and ASCII colons are stripped
                                // from the right label. When only one is visible, that side's
                                // table is stretched to match-parent and the other table is set to
                                // Gone.
                                if (Convert.ToBoolean(DRs_Items[0]["isDisp_U"])
                                    || Convert.ToBoolean(DRs_Items[1]["isDisp_U"]))
                                {
                                    if (Convert.ToBoolean(DRs_Items[0]["isDisp_U"])
                                        && Convert.ToBoolean(DRs_Items[1]["isDisp_U"]))
                                    {
                                        New_D_Layout.AddView(New_CtrlLayout_Double);
                                        S_Label2.Text = S_Label2.Text.Trim().Replace("：", "").Replace(":", "");
                                    }
                                    else if (Convert.ToBoolean(DRs_Items[0]["isDisp_U"]))
                                    {
                                        New_D_Layout.AddView(New_CtrlLayout_Double);
                                        tableLayout1.LayoutParameters.Width = -1;
                                        tableLayout2.Visibility = ViewStates.Gone;
                                    }
                                    else if (Convert.ToBoolean(DRs_Items[1]["isDisp_U"]))
                                    {
                                        New_D_Layout.AddView(New_CtrlLayout_Double);
                                        tableLayout2.LayoutParameters.Width = -1;

                                        tableLayout1.Visibility = ViewStates.Gone;

                                        Ctrl_Edit2.SetPadding(D_Label_Width + 5, 0, 43, 0);
                                        S_Label2.LayoutParameters.Width = D_Label_Width;
                                    }
                                }
                                #endregion

                                // The left field and its Select button share one tag and the right
                                // field takes the next, so a pair consumes two tag values.
                                Ctrl_Edit1.Tag = -tag;
                                Ctrl_Button_Select1.Tag = -tag;
                                tag++;

                                Ctrl_Edit2.Tag = -tag;
                                Ctrl_Button_Select2.Tag = -tag;
                                tag++;

                                #region ""
                                DStructure.NewCtrl_1 = new CtrlMessage();

                                // Each entry of the pair gets the same total-type rewrite and
                                // SUMTotal normalisation as a single field does.
                                if (DRs_Items[0]["ColumnType"].ToString() == "金额合计" || DRs_Items[0]["ColumnType"].ToString() == "数量合计")
                                {
                                    DRs_Items[0]["CtrlType"] = DRs_Items[0]["ColumnType"];
                                }

                                if (DRs_Items[0]["CtrlType"].ToString().ToUpper() == SUMTotal.ToUpper())
                                {
                                    DStructure.NewCtrl_1.CtrlType = SUMTotal;
                                    DStructure.NewCtrl_1.Is_U_Button = true;
                                }
                                else
                                    DStructure.NewCtrl_1.CtrlType = DRs_Items[0]["CtrlType"].ToString();

                                DStructure.NewCtrl_1.Ctrl_DataRow = DRs_Items[0];
                                DStructure.NewCtrl_1.DataType = DRs_Items[0]["DataType"].ToString();

                                DStructure.NewCtrl_1.ColumnType = DRs_Items[0]["ColumnType"].ToString();

                                DStructure.NewCtrl_1.ShowText = ""; //激发OnKeyUp事件后显示的文本
                                DStructure.NewCtrl_1.ReturnID = "";

                                DStructure.NewCtrl_1.CtrlName = Ctrl_Edit1;
                                D_CtrlList.Add(DStructure.NewCtrl_1);

                                DStructure.NewCtrl_1.Ctrl_Button_Del = Ctrl_Button_Del1;
                                DStructure.NewCtrl_1.Ctrl_Button = Ctrl_Button_Select1;

                                // Pair fields have no Enter button, so Set_D_Ctrl_Edit receives
                                // null in its place.
                                Set_D_Ctrl_Edit(DRs_Items[0], Ctrl_Edit1, S_Label, null, Ctrl_Button_Select1, ref DStructure.NewCtrl_1);

                                #endregion

                                #region ""
                                DStructure.NewCtrl_2 = new CtrlMessage();

                                if (DRs_Items[1]["ColumnType"].ToString() == "金额合计" || DRs_Items[1]["ColumnType"].ToString() == "数量合计")
                                {
                                    DRs_Items[1]["CtrlType"] = DRs_Items[1]["ColumnType"];
                                }

                                if (DRs_Items[1]["CtrlType"].ToString().ToUpper() == SUMTotal.ToUpper())
                                {
                                    DStructure.NewCtrl_2.CtrlType = SUMTotal;
                                    DStructure.NewCtrl_2.Is_U_Button = true;
                                }
                                else
                                    DStructure.NewCtrl_2.CtrlType = DRs_Items[1]["CtrlType"].ToString();

                                DStructure.NewCtrl_2.Ctrl_DataRow = DRs_Items[1];
                                DStructure.NewCtrl_2.DataType = DRs_Items[1]["DataType"].ToString();

                                DStructure.NewCtrl_2.ColumnType = DRs_Items[1]["ColumnType"].ToString();

                                DStructure.NewCtrl_2.ShowText = ""; //激发OnKeyUp事件后显示的文本
                                DStructure.NewCtrl_2.ReturnID = "";

                                DStructure.NewCtrl_2.CtrlName = Ctrl_Edit2;
                                D_CtrlList.Add(DStructure.NewCtrl_2);

                                DStructure.NewCtrl_2.Ctrl_Button_Del = Ctrl_Button_Del2;
                                DStructure.NewCtrl_2.Ctrl_Button = Ctrl_Button_Select2;

                                Set_D_Ctrl_Edit(DRs_Items[1], Ctrl_Edit2, S_Label2, null, Ctrl_Button_Select2, ref DStructure.NewCtrl_2);
                                #endregion


                                Ctrl_Edit1.FocusChange += New_Edit_FocusChange;
                                Ctrl_Edit2.FocusChange += New_Edit_FocusChange;

                                DStructure.NewCtrl_1.Obj5 = "1";
                                DStructure.NewCtrl_2.Obj5 = "11";

                                // Obj4 is "0" when one side was set to Gone above. Otherwise both
                                // fields record the left table's layout width, unchanged from the
                                // inflated layout.
                                if (tableLayout1.Visibility == ViewStates.Gone || tableLayout2.Visibility == ViewStates.Gone)
                                {
                                    DStructure.NewCtrl_1.Obj4 = "0";
                                    DStructure.NewCtrl_2.Obj4 = "0";
                                }
                                else
                                {
                                    DStructure.NewCtrl_1.Obj4 = tableLayout1.LayoutParameters.Width;
                                    DStructure.NewCtrl_2.Obj4 = tableLayout1.LayoutParameters.Width;
                                }

                                // Each Del button clears only its own field, through the shared
                                // handler.
                                Ctrl_Button_Del1.Click += DStructure.ClearFirstText;
                                Ctrl_Button_Del2.Click += DStructure.ClearSecondText;


                                #endregion
                            }
                        }
                    }
                }


                //  设置尾部备注内容框
                if (!isChangeGoodsMessage)
                {
                    // The note row is added after all detail fields. It is not added to D_CtrlList
                    // and gets no tag.
                    FocusBackgroundHandler DStructure = new FocusBackgroundHandler();

                    View New_CtrlLayout = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);

                    DStructure.tableRow_Number = (TableRow)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                    TextView Ctrl_S_Label = ((TextView)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_Text));

                    DStructure.N_Edit_Number = ((EditText)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_Edit));

                    Button Ctrl_Button_Del = ((Button)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_Del));
                    Button Ctrl_Button_Enter = ((Button)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter));
                    Button Ctrl_Button_Select = ((Button)New_CtrlLayout.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select));

                    Ctrl_Button_Del.Visibility = ViewStates.Gone;


                    DStructure.N_Edit_Number.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    DStructure.N_Edit_Number.SetPadding(D_Label_Width + 5, 0, 43, 0);
                    DStructure.N_Edit_Number.SetSingleLine(false);

                    // InputType Null keeps the soft keyboard from editing the note text directly;
                    // the buttons below are the way to change it.
                    DStructure.N_Edit_Number.InputType = Android.Text.InputTypes.Null;
                    DStructure.N_Edit_Number.SetMinHeight(D_Ctrl_Hight);

                    Ctrl_S_Label.LayoutParameters.Width = D_Label_Width;
                    Ctrl_S_Label.Text = VoucherNoteText;
                    Ctrl_S_Label.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                    Ctrl_Button_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    Ctrl_Button_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                    Ctrl_S_Label.SetTextColor(Color.Red);
                    DStructure.N_Edit_Number.SetTextColor(Color.Red);

                    New_D_Layout.AddView(New_CtrlLayout);

                    // The note EditText and the row's Enter and Select buttons are stored in the
                    // priceTextView, cancelButton and confirmButton fields for use elsewhere.
                    // cancelButton and Ctrl_Button_Enter are the same button.
                    priceTextView = DStructure.N_Edit_Number;

                    cancelButton = Ctrl_Button_Enter;
                    confirmButton = Ctrl_Button_Select;

                    cancelButton.Text = "修改";

                    // Unlike the detail rows, both buttons are shown here with the captions set
                    // above, while the Del button stays hidden.
                    Ctrl_Button_Enter.Visibility = ViewStates.Visible;
                    confirmButton.Visibility = ViewStates.Visible;
                    confirmButton.Text = "选择";

                    cancelButton.Click += Add_Goods_Enter_Click;
                    confirmButton.Click += ResetDetailInput;

                    // FocusBackgroundHandler holds the row and its EditText, and its focus handler
                    // is attached to that EditText.
                    DStructure.N_Edit_Number.FocusChange += DStructure.OnNumberFocusChanged;
                }
                #region "捕获错误信息"
            }
            catch (System.Exception Ex)
            {
                // Any exception stops the build at that point. Views and D_CtrlList entries added
                // so far remain, and BillName is passed as empty text when it is null.
                FunctionSet.MessgeError(this, Ex, "", "控制明细控件布局", BillName ?? "", true);
            }
            #endregion
        }
    }
}
