/*
 * Handles taps on the main screen's menu: a grid tap and a list tap each read an Animal item from
 * their adapter and route it by its Obj1 category and LabText caption. Routing goes to IMain
 * navigation hooks, falling back to starting an Activity where the hook is absent or declines, or
 * to Open_Function with a category string. Both handlers refuse items whose OutOrIn value does not
 * suit the current device type, as given by CommonVariable.System_IsPDA. BarCode_RuleHandle is
 * separate: it splits a scanned barcode into code, colour and size following a rule template with
 * three placeholders.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;
using XH_Message;

namespace XH_Login
{
    public partial class Main_Frm : Activity
    {
        /// <summary>
        /// Grid tap handler. It syncs two tables, clears IsReady, and handles shortcut-list and
        /// add-shortcut items before the device check. It then picks a navigation path by the
        /// item's Obj1 category. An Obj1 matching no branch does nothing beyond the syncs and the
        /// IsReady change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnGridItemClick(object e, Android.Widget.AdapterView.ItemClickEventArgs i)
        {
            // Errors that escape the inner blocks reach the catch at the end, which shows them
            // through MessgeError. The report branches catch their own errors, so theirs never get
            // there.
            try
            {
                // Both syncs run on every tap before the item is looked up or any branch is
                // chosen. They also run for items that the device check rejects further down.
                SyncTableRows(SecureResources.ResourceStrings.DecodeString(6670));
                SyncTableRows(SecureResources.ResourceStrings.DecodeString(6702));
                // IsReady is cleared here and is not set back anywhere in this method.
                this.IsReady = false;
                // The item comes from the grid adapter's indexer at the tapped position.
                FentaRix.Animal animal = ((FentaRix.AnimalGridAdapter)GridView1.Adapter)[i.Position];
                // Shortcut-list items ("快捷列表") and the "-1" add entry return before the device
                // check below, so OutOrIn is never consulted for them.
                if (animal.Obj1 == "快捷列表")
                {
                    this.Open_Function(animal.LabText, "快捷列表");
                    return;
                }
                else if (animal.Obj1 == "-1")
                {
                    Shortcut_Menu_Add(this);
                    return;
                }
                // On a PDA, items with OutOrIn 1 are refused; otherwise items with OutOrIn 2 are
                // refused. Any other OutOrIn value passes on both.
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    if (animal.OutOrIn == 1)
                    {
                        FunctionSet.MessgeError(this, (System.Exception)null, "该功能不允许PC端操作！", "", "", true);
                        return;
                    }
                }
                else
                {
                    if (animal.OutOrIn == 2)
                    {
                        FunctionSet.MessgeError(this, (System.Exception)null, "该功能不允许PDA端操作！", "", "", true);
                        return;
                    }
                }
                string obj1 = animal.Obj1;
                if (obj1 == "销售开单")
                {
                    // Billing goes only through IMain. When IMain is null, the tap does nothing
                    // and no fallback screen is opened.
                    if (FentaRix.Global_Variables.IMain != null)
                    {
                        // The caption is passed as "BillName" so the target screen knows which
                        // bill type was chosen.
                        global::Android.OS.Bundle bundle = new Android.OS.Bundle();
                        bundle.PutString("BillName", animal.LabText);
                        FentaRix.Global_Variables.IMain.GoTo_Bill_New(this, bundle);
                    }
                }
                else if (obj1 == "单据查询")
                {
                    if (FentaRix.Global_Variables.IMain != null)
                    {
                        global::Android.OS.Bundle bundle2 = new Android.OS.Bundle();
                        bundle2.PutString("BillName", animal.LabText);
                        FentaRix.Global_Variables.IMain.GoTo_Bill_Check(this, bundle2);
                    }
                }
                else if (obj1 == "信息相关")
                {
                    // The goods-data caption has its own IMain hook with an empty bundle. With
                    // IMain null it also does nothing.
                    if (animal.LabText == "商品资料")
                    {
                        if (FentaRix.Global_Variables.IMain != null)
                        {
                            global::Android.OS.Bundle bundle3 = new Android.OS.Bundle();
                            FentaRix.Global_Variables.IMain.GoTo_GoodsMessage(this, bundle3);
                        }
                    }
                    else
                    {
                        // Other information captions share one bundle: the caption as "This_Obj1",
                        // the category menu switched on, and an empty "Ues_Obj1".
                        global::Android.OS.Bundle bundle4 = new Android.OS.Bundle();
                        bundle4.PutString("This_Obj1", animal.LabText);
                        bundle4.PutBoolean("IsShowMenu_Obj1Choose", true);
                        bundle4.PutString("Ues_Obj1", "");
                        if (FentaRix.Global_Variables.IMain != null)
                        {
                            // A false return from GoTo_AddMessage means the hook did not open a
                            // screen, so the built-in Message_ADD_Activity is started with the
                            // same bundle.
                            if (!FentaRix.Global_Variables.IMain.GoTo_AddMessage(this, bundle4))
                            {
                                global::Android.Content.Intent intent = new global::Android.Content.Intent(this, typeof(global::XH_Message.Message_ADD_Activity));
                                intent.PutExtras(bundle4);
                                this.StartActivity(intent);
                            }
                        }
                        else
                        {
                            // Without IMain, the built-in add screen is used directly.
                            global::Android.Content.Intent intent2 = new global::Android.Content.Intent(this, typeof(global::XH_Message.Message_ADD_Activity));
                            intent2.PutExtras(bundle4);
                            this.StartActivity(intent2);
                        }
                    }
                }
                else if (obj1 == "统计报表")
                {
                    // Every ExtraMenuItem comparison also requires IMain. With IMain null, each
                    // report caption falls through to Open_Function at the end of this chain,
                    // including the data-clearing item.
                    if (animal.LabText == this.ExtraMenuItem1 && FentaRix.Global_Variables.IMain != null)
                    {
                        // The empty catch drops any failure from the hook. The error dialog is not
                        // shown and the tap has no visible effect.
                        try
                        {
                            FentaRix.Global_Variables.IMain.GoTo_Obj1(this, this.ExtraMenuItem1);
                        }
                        catch
                        {
                        }
                    }
                    else if (animal.LabText == this.ExtraMenuItem2 && FentaRix.Global_Variables.IMain != null)
                    {
                        try
                        {
                            FentaRix.Global_Variables.IMain.GoTo_Obj2(this, this.ExtraMenuItem2);
                        }
                        catch
                        {
                        }
                    }
                    else if (animal.LabText == this.ExtraMenuItem3 && FentaRix.Global_Variables.IMain != null)
                    {
                        try
                        {
                            FentaRix.Global_Variables.IMain.GoTo_Obj3(this, this.ExtraMenuItem3);
                        }
                        catch
                        {
                        }
                    }
                    else if (animal.LabText == this.ExtraMenuItem4 && FentaRix.Global_Variables.IMain != null)
                    {
                        try
                        {
                            FentaRix.Global_Variables.IMain.GoTo_Obj4(this, this.ExtraMenuItem4);
                        }
                        catch
                        {
                        }
                    }
                    else if (animal.LabText == this.ExtraMenuItem5 && FentaRix.Global_Variables.IMain != null)
                    {
                        try
                        {
                            FentaRix.Global_Variables.IMain.GoTo_Obj5(this, this.ExtraMenuItem5);
                        }
                        catch
                        {
                        }
                    }
                    else if (animal.LabText == this.ExtraMenuItem6 && FentaRix.Global_Variables.IMain != null)
                    {
                        try
                        {
                            FentaRix.Global_Variables.IMain.GoTo_Obj6(this, this.ExtraMenuItem6);
                        }
                        catch
                        {
                        }
                    }
                    else if (animal.LabText == this.ExtraMenuItem7 && FentaRix.Global_Variables.IMain != null)
                    {
                        try
                        {
                            FentaRix.Global_Variables.IMain.GoTo_Obj7(this, this.ExtraMenuItem7);
                        }
                        catch
                        {
                        }
                    }
                    else if (animal.LabText == this.ExtraMenuItem8 && FentaRix.Global_Variables.IMain != null)
                    {
                        try
                        {
                            FentaRix.Global_Variables.IMain.GoTo_Obj8(this, this.ExtraMenuItem8);
                        }
                        catch
                        {
                        }
                    }
                    else if (animal.LabText == this.ExtraMenuItem9 && FentaRix.Global_Variables.IMain != null)
                    {
                        try
                        {
                            FentaRix.Global_Variables.IMain.GoTo_Obj9(this, this.ExtraMenuItem9);
                        }
                        catch
                        {
                        }
                    }
                    else if (animal.LabText == this.ExtraMenuItem10 && FentaRix.Global_Variables.IMain != null)
                    {
                        try
                        {
                            // The data-clearing item shows the device error on a PDA and asks for
                            // confirmation elsewhere.
                            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                            {
                                FunctionSet.MessgeError(this, (System.Exception)null, "该功能不允许PC端操作！", "", "", true);
                            }
                            else
                            {
                                User_Dialog user_Dialog = new User_Dialog(this, XH_Login.Resource.Style.MyDialog);
                                // The prompt asks whether to delete all data: permissions are
                                // reset, all business data is removed, only base data remains, and
                                // the step cannot be undone.
                                user_Dialog.SetMessage("是否删除所有数据？（初始化权限设置,删除所有业务资料，仅剩基础资料，此操作不可恢复！）");
                                // Cancel only closes the dialog.
                                user_Dialog.SetButton2("取消", (s, ev) =>
                                {
                                });
                                // StartLoadTask runs only when the user confirms.
                                user_Dialog.SetButton1("确定", new EventHandler(StartLoadTask));
                                user_Dialog.Show();
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Report captions that match none of the ten extra items open through
                        // Open_Function with the report category.
                        this.Open_Function(animal.LabText, "统计报表");
                    }
                }
                else if (obj1 == SecureResources.ResourceStrings.DecodeString(6840))
                {
                    // The report screen receives the caption as "MenuChar" and the item's SetID.
                    global::Android.OS.Bundle bundle5 = new Android.OS.Bundle();
                    bundle5.PutString("MenuChar", animal.LabText);
                    bundle5.PutString("SetID", animal.SetID);
                    try
                    {
                        if (FentaRix.Global_Variables.IMain != null)
                        {
                            // A false return means the hook did not handle the request, so the
                            // built-in ReportFrm_DataActivity is started instead.
                            if (!FentaRix.Global_Variables.IMain.GoTo_ReportFrm_Message(this, bundle5))
                            {
                                global::Android.Content.Intent intent3 = new global::Android.Content.Intent(this, typeof(global::XH_Message.ReportFrm_DataActivity));
                                intent3.PutExtras(bundle5);
                                this.StartActivity(intent3);
                            }
                        }
                        else
                        {
                            global::Android.Content.Intent intent4 = new global::Android.Content.Intent(this, typeof(global::XH_Message.ReportFrm_DataActivity));
                            intent4.PutExtras(bundle5);
                            this.StartActivity(intent4);
                        }
                    }
                    catch
                    {
                        // If the hook throws, the built-in report screen is still started with the
                        // same bundle.
                        global::Android.Content.Intent intent5 = new global::Android.Content.Intent(this, typeof(global::XH_Message.ReportFrm_DataActivity));
                        intent5.PutExtras(bundle5);
                        this.StartActivity(intent5);
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception goes to MessgeError with empty text fields.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "", true);
            }
        }

        /// <summary>
        /// Splits _barCode into Code, color and size by a rule template. The template holds the
        /// placeholders 【编码】, 【颜色】 and 【尺码】 with literal text between them, and the sizes of the
        /// colour and size parts are fixed by color_len and size_len. It first strips and checks
        /// the outer prefix and suffix. It then picks one of four branches by the placeholder
        /// order, peeling size and colour off the ends and checking the inner literal segments as
        /// they come free. What is left becomes Code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BarCode_RuleHandle(string _barCode, string BarCode_Rule, int color_len, int size_len, ref string Code, ref string color, ref string size)
        {
            // Every failure lands in the empty catch: a wrong segment, a template without enough
            // placeholders, or a barcode too short for a slice. The ref outputs then keep whatever
            // was set before the failure. Code is assigned last in every branch, so an empty Code
            // marks a failed or skipped parse even if size or color were filled.
            try
            {
                // Outputs are reset first, so a barcode that fails the length check below returns
                // three empty strings.
                Code = "";
                color = "";
                size = "";
                string sbarCode_C_Head = "";
                string sBarCode_C_Behind = "";
                string sBarCode_S_Head = "";
                string sBarCode_S_Behind = "";
                // Each placeholder becomes one separator. Example: "A【编码】-【颜色】【尺码】Z" becomes
                // "A■-■■Z" and splits into "A", "-", "" and "Z". A template with fewer than three
                // placeholders yields under four pieces, and the indexing below throws.
                string[] barRule = BarCode_Rule.Replace("【编码】", "■").Replace("【颜色】", "■").Replace("【尺码】", "■").Split('■');
                // The pieces are kept by position: [0] before the first placeholder, [1] between
                // the first and second, [2] between the second and third, and [3] after the last.
                sbarCode_C_Head = barRule[0];
                sBarCode_S_Head = barRule[1];
                sBarCode_S_Behind = barRule[2];
                sBarCode_C_Behind = barRule[3];
                string barCode = _barCode;
                // The barcode must be strictly longer than all literal text plus color_len and
                // size_len, which leaves at least one character for Code. With the example
                // template, color_len 2 and size_len 1, the limit is 1+1+0+1+2+1 = 6. A
                // 9-character "a123-RDMz" passes, and one of 6 characters is left unparsed.
                if (_barCode.Length > sbarCode_C_Head.Length + sBarCode_S_Head.Length
                    + sBarCode_S_Behind.Length + sBarCode_C_Behind.Length + color_len + size_len)
                {
                    if (sbarCode_C_Head != "")//前置1
                    {
                        // '*' in a segment matches any character. Other characters must match
                        // case-insensitively, through ToUpper on both sides.
                        for (int i = 0; i < sbarCode_C_Head.Length; i++)
                        {
                            if (sbarCode_C_Head[i].ToString() != "*")
                            {
                                if (_barCode[i].ToString().ToUpper() != sbarCode_C_Head[i].ToString().ToUpper())
                                {
                                    throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                }
                            }
                        }
                        // The prefix is checked against _barCode but removed from the working
                        // copy. Example: "a123-RDMz" becomes "123-RDMz".
                        barCode = barCode.Remove(0, sbarCode_C_Head.Length);
                    }
                    if (sBarCode_C_Behind != "")//后置1
                    {
                        // The suffix is checked from its last character backwards, each time
                        // against the current last character of the working copy, which is then
                        // cut. Example: 'z' matches 'Z', leaving "123-RDM".
                        for (int i = sBarCode_C_Behind.Length - 1; i >= 0; i--)
                        {
                            if (sBarCode_C_Behind[i].ToString() != "*")
                            {
                                if (barCode[barCode.Length - 1].ToString().ToUpper() != sBarCode_C_Behind[i].ToString().ToUpper())
                                {
                                    throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                }
                            }
                            // The removal is outside the wildcard test, so a '*' position is still
                            // consumed.
                            barCode = barCode.Remove(barCode.Length - 1, 1);
                        }
                    }
                    int index_S = 0;
                    int index_C = 0;
                    int index_Last = 0;
                    // The placeholder positions in the original template decide which part sits at
                    // which end. In the example, code is at 1, colour at 6 and size at 10.
                    index_S = BarCode_Rule.IndexOf("【编码】");
                    index_C = BarCode_Rule.IndexOf("【颜色】");
                    index_Last = BarCode_Rule.IndexOf("【尺码】");
                    // Size placeholder last, so size is at the end of what remains. Code and
                    // colour come first in either order.
                    if (index_Last > index_C && index_Last > index_S)
                    {
                        // Example: size_len 1 takes "M" from "123-RDM", leaving "123-RD".
                        size = barCode.Substring(barCode.Length - size_len, size_len);//尺码
                        barCode = barCode.Remove(barCode.Length - size_len, size_len);
                        if (sBarCode_S_Behind != "")//尺后
                        {
                            for (int i = sBarCode_S_Behind.Length - 1; i >= 0; i--)
                            {
                                if (sBarCode_S_Behind[i].ToString() != "*")
                                {
                                    if (barCode[barCode.Length - 1].ToString().ToUpper() != sBarCode_S_Behind[i].ToString().ToUpper())
                                    {
                                        throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                    }
                                }
                                barCode = barCode.Remove(barCode.Length - 1, 1);
                            }
                        }
                        // Order code, colour, size: colour is next at the end, and segment [1]
                        // lies between it and the code.
                        if (index_C > index_S)
                        {
                            // Example: color_len 2 takes "RD", leaving "123-". The check below
                            // strips "-", and Code is "123".
                            color = barCode.Substring(barCode.Length - color_len, color_len);//颜色
                            barCode = barCode.Remove(barCode.Length - color_len, color_len);
                            if (sBarCode_S_Head != "")//尺前
                            {
                                for (int i = sBarCode_S_Head.Length - 1; i >= 0; i--)
                                {
                                    if (sBarCode_S_Head[i].ToString() != "*")
                                    {
                                        if (barCode[barCode.Length - 1].ToString().ToUpper() != sBarCode_S_Head[i].ToString().ToUpper())
                                        {
                                            throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                        }
                                    }
                                    barCode = barCode.Remove(barCode.Length - 1, 1);
                                }
                            }
                            Code = barCode;//编码
                        }
                        else
                        {
                            // Order colour, code, size: colour is at the front, and segment [1]
                            // follows it.
                            color = barCode.Substring(0, color_len);//颜色
                            barCode = barCode.Remove(0, color_len);
                            if (sBarCode_S_Head != "")//尺前
                            {
                                for (int i = 0; i < sBarCode_S_Head.Length; i++)
                                {
                                    if (sBarCode_S_Head[i].ToString() != "*")
                                    {
                                        if (barCode[i].ToString().ToUpper() != sBarCode_S_Head[i].ToString().ToUpper())
                                        {
                                            throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                        }
                                    }
                                }
                                barCode = barCode.Remove(0, sBarCode_S_Head.Length);
                            }
                            Code = barCode;//编码
                        }
                    }
                    else if (index_C > index_Last && index_C > index_S)
                    {
                        // Colour placeholder last: colour comes off the end, then segment [2] is
                        // checked backwards.
                        color = barCode.Substring(barCode.Length - color_len, color_len);//颜色
                        barCode = barCode.Remove(barCode.Length - color_len, color_len);
                        if (sBarCode_S_Behind != "")//尺后
                        {
                            for (int i = sBarCode_S_Behind.Length - 1; i >= 0; i--)
                            {
                                if (sBarCode_S_Behind[i].ToString() != "*")
                                {
                                    if (barCode[barCode.Length - 1].ToString().ToUpper() != sBarCode_S_Behind[i].ToString().ToUpper())
                                    {
                                        throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                    }
                                }
                                barCode = barCode.Remove(barCode.Length - 1, 1);
                            }
                        }
                        // Order code, size, colour: size is taken from the new end, with segment
                        // [1] before it.
                        if (index_Last > index_S)
                        {
                            size = barCode.Substring(barCode.Length - size_len, size_len);//尺码
                            barCode = barCode.Remove(barCode.Length - size_len, size_len);
                            if (sBarCode_S_Head != "")//尺前
                            {
                                for (int i = sBarCode_S_Head.Length - 1; i >= 0; i--)
                                {
                                    if (sBarCode_S_Head[i].ToString() != "*")
                                    {
                                        if (barCode[barCode.Length - 1].ToString().ToUpper() != sBarCode_S_Head[i].ToString().ToUpper())
                                        {
                                            throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                        }
                                    }
                                    barCode = barCode.Remove(barCode.Length - 1, 1);
                                }
                            }
                            Code = barCode;//编码
                        }
                        else
                        {
                            // Order size, code, colour: size is at the front, and segment [1]
                            // follows it.
                            size = barCode.Substring(0, size_len);//尺码
                            barCode = barCode.Remove(0, size_len);
                            if (sBarCode_S_Head != "")//尺前
                            {
                                for (int i = 0; i < sBarCode_S_Head.Length; i++)
                                {
                                    if (sBarCode_S_Head[i].ToString() != "*")
                                    {
                                        if (barCode[i].ToString().ToUpper() != sBarCode_S_Head[i].ToString().ToUpper())
                                        {
                                            throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                        }
                                    }
                                }
                                barCode = barCode.Remove(0, sBarCode_S_Head.Length);
                            }
                            Code = barCode;//编码
                        }
                    }
                    else if (index_Last < index_C && index_Last < index_S)
                    {
                        // Size placeholder first, so code is last and the front is peeled: size,
                        // then segment [1].
                        size = barCode.Substring(0, size_len);//尺码
                        barCode = barCode.Remove(0, size_len);
                        if (sBarCode_S_Head != "")//尺前
                        {
                            for (int i = 0; i < sBarCode_S_Head.Length; i++)
                            {
                                if (sBarCode_S_Head[i].ToString() != "*")
                                {
                                    if (barCode[i].ToString().ToUpper() != sBarCode_S_Head[i].ToString().ToUpper())
                                    {
                                        throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                    }
                                }
                            }
                            barCode = barCode.Remove(0, sBarCode_S_Head.Length);
                        }
                        // Order size, code, colour: colour is at the end, with segment [2] before
                        // it.
                        if (index_C > index_S)
                        {
                            color = barCode.Substring(barCode.Length - color_len, color_len);//颜色
                            barCode = barCode.Remove(barCode.Length - color_len, color_len);
                            if (sBarCode_S_Behind != "")//尺后
                            {
                                for (int i = sBarCode_S_Behind.Length - 1; i >= 0; i--)
                                {
                                    if (sBarCode_S_Behind[i].ToString() != "*")
                                    {
                                        if (barCode[barCode.Length - 1].ToString().ToUpper() != sBarCode_S_Behind[i].ToString().ToUpper())
                                        {
                                            throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                        }
                                    }
                                    barCode = barCode.Remove(barCode.Length - 1, 1);
                                }
                            }
                            Code = barCode;//编码
                        }
                        else
                        {
                            // Order size, colour, code: colour follows segment [1] at the front,
                            // then segment [2] is checked forwards.
                            color = barCode.Substring(0, color_len);//颜色
                            barCode = barCode.Remove(0, color_len);
                            if (sBarCode_S_Behind != "")//尺后
                            {
                                for (int i = 0; i < sBarCode_S_Behind.Length; i++)
                                {
                                    if (sBarCode_S_Behind[i].ToString() != "*")
                                    {
                                        if (barCode[i].ToString().ToUpper() != sBarCode_S_Behind[i].ToString().ToUpper())
                                        {
                                            throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                        }
                                    }
                                }
                                barCode = barCode.Remove(0, sBarCode_S_Behind.Length);
                            }
                            Code = barCode;//编码
                        }
                    }
                    else if (index_C < index_Last && index_C < index_S)
                    {
                        // Colour placeholder first, so code is last: colour is taken from the
                        // front, then segment [1].
                        color = barCode.Substring(0, color_len);//颜色
                        barCode = barCode.Remove(0, color_len);
                        if (sBarCode_S_Head != "")//尺前
                        {
                            for (int i = 0; i < sBarCode_S_Head.Length; i++)
                            {
                                if (sBarCode_S_Head[i].ToString() != "*")
                                {
                                    if (barCode[i].ToString().ToUpper() != sBarCode_S_Head[i].ToString().ToUpper())
                                    {
                                        throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                    }
                                }
                            }
                            barCode = barCode.Remove(0, sBarCode_S_Head.Length);
                        }
                        // Order colour, code, size: size is at the end, with segment [2] before
                        // it.
                        if (index_Last > index_S)
                        {
                            size = barCode.Substring(barCode.Length - size_len, size_len);//尺码
                            barCode = barCode.Remove(barCode.Length - size_len, size_len);
                            if (sBarCode_S_Behind != "")//尺后
                            {
                                for (int i = sBarCode_S_Behind.Length - 1; i >= 0; i--)
                                {
                                    if (sBarCode_S_Behind[i].ToString() != "*")
                                    {
                                        if (barCode[barCode.Length - 1].ToString().ToUpper() != sBarCode_S_Behind[i].ToString().ToUpper())
                                        {
                                            throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                        }
                                    }
                                    barCode = barCode.Remove(barCode.Length - 1, 1);
                                }
                            }
                            Code = barCode;//编码
                        }
                        else
                        {
                            // Order colour, size, code: size follows segment [1] at the front,
                            // then segment [2] is checked forwards.
                            size = barCode.Substring(0, size_len);//尺码
                            barCode = barCode.Remove(0, size_len);
                            if (sBarCode_S_Behind != "")//尺后
                            {
                                for (int i = 0; i < sBarCode_S_Behind.Length; i++)
                                {
                                    if (sBarCode_S_Behind[i].ToString() != "*")
                                    {
                                        if (barCode[i].ToString().ToUpper() != sBarCode_S_Behind[i].ToString().ToUpper())
                                        {
                                            throw new Exception("自定义录入商品编码，取得扫描值的编码前置验证不通过！");
                                        }
                                    }
                                }
                                barCode = barCode.Remove(0, sBarCode_S_Behind.Length);
                            }
                            // Placeholder orders that satisfy none of the four conditions, as when
                            // a placeholder is missing, leave all outputs empty.
                            Code = barCode;//编码
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// List tap handler. Unlike the grid handler, it does no table sync and leaves IsReady
        /// alone, and it runs the device check for every item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnListItemClick(object e, Android.Widget.AdapterView.ItemClickEventArgs i)
        {
            try
            {
                FentaRix.Animal animal = ((FentaRix.AnimalListViewAdapter)ListView1.Adapter)[i.Position];
                // Items flagged IsLower 1 are ignored without a message.
                if (animal.IsLower == 1)
                {
                    return;
                }
                // Same device check as the grid: OutOrIn 1 is refused on a PDA and 2 elsewhere.
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    if (animal.OutOrIn == 1)
                    {
                        FunctionSet.MessgeError(this, (System.Exception)null, "该功能不允许PC端操作！", "", "", true);
                        return;
                    }
                }
                else
                {
                    if (animal.OutOrIn == 2)
                    {
                        FunctionSet.MessgeError(this, (System.Exception)null, "该功能不允许PDA端操作！", "", "", true);
                        return;
                    }
                }
                // Every accepted list item opens through Open_Function with the shortcut-list
                // category, whatever its Obj1.
                this.Open_Function(animal.LabText, "快捷列表");

            }
            catch (System.Exception ex)
            {
                // Errors are shown through MessgeError, as in the grid handler.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "", true);
            }
        }

    }
}
