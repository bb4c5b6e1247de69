/*
 * Shows a portrait screen for two sets of payment credentials, each an app id, merchant id and
 * key, in two tabs, with the second tab's header hidden. On open, each set is read from a stored
 * text entry, decoded with GetPassWord and a fixed number, and split on commas into the three
 * fields. Save joins the trimmed fields with commas, encodes them with SetPassWord and the same
 * number, and writes both entries. It then copies the values into WxPayConfig and CommonVariable.
 * Every failure is caught and ignored, so a problem leaves the screen partly filled or unsaved
 * without a message.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace FentaRix.SystemSetting
{
    [Activity(Label = "支付参数设置")]
    public class PaySet_Activity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TraceDroid.Trace(this);
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Pay_Layout);
            this.RequestedOrientation = ScreenOrientation.Portrait;

            try
            {
                //stabhost
                TabHost tabhost = FindViewById<TabHost>(Resource.Id.Pay_tabHost1);
                tabhost.Setup();
                tabhost.AddTab(tabhost.NewTabSpec("TabSpec1").SetIndicator("微信支付接口").SetContent(Resource.Id.Pay_Layout1));
                tabhost.AddTab(tabhost.NewTabSpec("TabSpec2").SetIndicator("富邦通（拨拉米）支付接口").SetContent(Resource.Id.Pay_Layout2));
                // Enlarges and recolors the two tab titles. This relies on each indicator holding
                // a TextView with the platform Title id; otherwise the cast throws and the outer
                // catch skips all remaining setup.
                ViewGroup views = tabhost.TabWidget;
                ((TextView)(((ViewGroup)views.GetChildAt(0)).FindViewById(Android.Resource.Id.Title))).TextSize = 20;
                ((TextView)(((ViewGroup)views.GetChildAt(1)).FindViewById(Android.Resource.Id.Title))).TextSize = 20;
                ((TextView)(((ViewGroup)views.GetChildAt(0)).FindViewById(Android.Resource.Id.Title))).SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                ((TextView)(((ViewGroup)views.GetChildAt(1)).FindViewById(Android.Resource.Id.Title))).SetTextColor(Global_Variables.CommonVariable.EditTextColor);

                // Gone hides only the second header; its fields are still loaded and saved below.
                views.GetChildAt(1).Visibility = ViewStates.Gone;

                EditText Edit_Pay_WX_AppID = FindViewById<EditText>(Resource.Id.Pay_WX_AppID);
                EditText Edit_Pay_WX_MCHID = FindViewById<EditText>(Resource.Id.Pay_WX_MCHID);
                EditText Edit_Pay_WX_MCHKEY = FindViewById<EditText>(Resource.Id.Pay_WX_MCHKEY);

                EditText Edit_Pay_AppID = FindViewById<EditText>(Resource.Id.Pay_AppID);
                EditText Edit_Pay_MCHID = FindViewById<EditText>(Resource.Id.Pay_MCHID);
                EditText Edit_Pay_MCHKEY = FindViewById<EditText>(Resource.Id.Pay_MCHKEY);

                Button btn_WX_AppID_Del = FindViewById<Button>(Resource.Id.Pay_WX_AppID_Del);
                Button btn_WX_MCHID_Del = FindViewById<Button>(Resource.Id.Pay_WX_MCHID_Del);
                Button btn_WX_MCHKEY_Del = FindViewById<Button>(Resource.Id.Pay_WX_MCHKEY_Del);

                Button btn_Pay_AppID_Del = FindViewById<Button>(Resource.Id.Pay_AppID_Del);
                Button btn_Pay_MCHID_Del = FindViewById<Button>(Resource.Id.Pay_MCHID_Del);
                Button btn_Pay_MCHKEY_Del = FindViewById<Button>(Resource.Id.Pay_MCHKEY_Del);




                // Each delete button only clears its own field; nothing is stored until Save is
                // pressed.
                btn_WX_AppID_Del.Click += delegate
                {
                    Edit_Pay_WX_AppID.Text = "";
                };
                btn_WX_MCHID_Del.Click += delegate
                {
                    Edit_Pay_WX_MCHID.Text = "";
                };
                btn_WX_MCHKEY_Del.Click += delegate
                {
                    Edit_Pay_WX_MCHKEY.Text = "";
                };

                btn_Pay_AppID_Del.Click += delegate
                {
                    Edit_Pay_AppID.Text = "";
                };
                btn_Pay_MCHID_Del.Click += delegate
                {
                    Edit_Pay_MCHID.Text = "";
                };
                btn_Pay_MCHKEY_Del.Click += delegate
                {
                    Edit_Pay_MCHKEY.Text = "";
                };

                Button btnSave = FindViewById<Button>(Resource.Id.Pay_btnSave);

                // Each set loads in its own try, so a bad first entry does not stop the second
                // from loading.
                try
                {
                    string str1 = Global_Variables.FunctionSet.ReadFileTxt(this, "WX_AppID", "", "");

                    // Decoding uses the same number that the save handler passes to SetPassWord
                    // for this entry.
                    str1 = Global_Variables.FunctionSet.GetPassWord(str1, 7456);
                    if (str1 != "")
                    {
                        // Fewer than three comma parts throws at the missing index and leaves only
                        // the earlier fields filled. A comma typed into a field shifts the parts,
                        // so a stored "a,b,c,d" loads as a, b and c.
                        string[] ss = str1.Split(',');
                        Edit_Pay_WX_AppID.Text = ss[0].ToString();
                        Edit_Pay_WX_MCHID.Text = ss[1].ToString();
                        Edit_Pay_WX_MCHKEY.Text = ss[2].ToString();
                    }

                }
                catch { }

                 try
                {
                    string str1 = Global_Variables.FunctionSet.ReadFileTxt(this, "Pay_AppID", "", "");

                    str1 = Global_Variables.FunctionSet.GetPassWord(str1, 8521);
                    if (str1 != "")
                    {
                        string[] ss = str1.Split(',');
                        Edit_Pay_AppID.Text = ss[0].ToString();
                        Edit_Pay_MCHID.Text = ss[1].ToString();
                        Edit_Pay_MCHKEY.Text = ss[2].ToString();
                    }

                }
                catch { }

                btnSave.Click += delegate
                {
                    try
                    {
                        // Fields are joined in the same id, merchant, key order that the loader
                        // splits them back into.
                        string str1 = Edit_Pay_WX_AppID.Text.Trim() + "," + Edit_Pay_WX_MCHID.Text.Trim() + "," + Edit_Pay_WX_MCHKEY.Text.Trim();
                        string str2 = Edit_Pay_AppID.Text.Trim() + "," + Edit_Pay_MCHID.Text.Trim() + "," + Edit_Pay_MCHKEY.Text.Trim();
                        str1 = Global_Variables.FunctionSet.SetPassWord(str1, 7456);
                        str2 = Global_Variables.FunctionSet.SetPassWord(str2, 8521);

                        // Files are written before the runtime values are set, so if writing
                        // throws, the runtime settings are not updated and no toast is shown.
                        Global_Variables.FunctionSet.CreateTxt(this, "WX_AppID", str1, "", "");
                        Global_Variables.FunctionSet.CreateTxt(this, "Pay_AppID", str2, "", "");

                        // The running app gets the trimmed values at once, without reading the
                        // file again.
                        WxPayConfig.APPID = Edit_Pay_WX_AppID.Text.Trim();
                        WxPayConfig.MCHID = Edit_Pay_WX_MCHID.Text.Trim();
                        WxPayConfig.KEY = Edit_Pay_WX_MCHKEY.Text.Trim();

                        Global_Variables.CommonVariable.Pay_APPID = Edit_Pay_AppID.Text.Trim();
                        Global_Variables.CommonVariable.Pay_MCHID = Edit_Pay_MCHID.Text.Trim();
                        Global_Variables.CommonVariable.Pay_MCHKEY = Edit_Pay_MCHKEY.Text.Trim();

                        Toast.MakeText(this, "设置已保存！", ToastLength.Short).Show();
                    }
                    catch { };
                };

            }

            catch
            { }

        }
    }
}
