/*
 * Lets the user choose two pictures and edit an address, a phone text and a rotate flag, all
 * stored under CE_FileAddress_Path. OnCreate fills the fields from saved text files and pictures
 * and attaches every button handler. Save writes the text files, and Default deletes the stored
 * pictures. The two select buttons open a system picker with request code 3 or 4. OnActivityResult
 * turns the returned Uri into a file path and starts a worker thread running CopyFile or
 * CopyFile2, which copies the file to a fixed name and refreshes View1 or View2 on the UI thread.
 * Dialog_ProgressBar and threadLink are shared between that copy and OnKeyDown, so Back can cancel
 * a running copy.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Java.Lang;

namespace FentaRix
{
    [Activity(Label = "更换开启图片", Icon = "@drawable/OpenImage")]
    public class OpenImage_Activity : Activity
    {
        /// <summary>
        /// Thread of the most recent copy started by OnActivityResult, kept so OnKeyDown can abort
        /// it; a second pick replaces the reference, so only the newest copy can be aborted.
        /// </summary>
        private System.Threading.Thread threadLink = null;
        //弹出等待框
        private User_ProgressBarDialog Dialog_ProgressBar = null;

        /// <summary>
        /// View1 shows Image_Login_System.jpg, which CopyFile writes for request code 3; View2
        /// shows Image_OpenSyststem.jpg, which CopyFile2 writes for request code 4.
        /// </summary>
        private ImageView View1 = null;
        private ImageView View2 = null;

        /// <summary>
        /// Builds the screen from saved state. Each text file is read in its own try, so a missing
        /// or unreadable file only leaves that one field unset. The outer catch swallows every
        /// failure, so if a view lookup fails, the handlers after it are silently not attached.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            XH_WaitCra.OverWrite(this);
           
            base.OnCreate(bundle);
            //去除标题
            RequestWindowFeature(WindowFeatures.NoTitle);
            // The title feature is requested before SetContentView because Android rejects window
            // feature requests once content has been set.
            SetContentView(Resource.Layout.OpenSystemImage);

            //设置竖屏
            RequestedOrientation=ScreenOrientation.Portrait;

            try
            {
                //返回按钮
                Button button_OpenSystem_BtnLeft = FindViewById<Button>(Resource.Id.OpenSystem_BtnLeft);
                button_OpenSystem_BtnLeft.Click+=(s,e)=> {
                    this.Finish();
                };

                Button button_OpenSystem_Btn_Save = FindViewById<Button>(Resource.Id.OpenSystem_Btn_Save);
                Button button_OpenSystem_Btn_Select = FindViewById<Button>(Resource.Id.OpenSystem_Btn_Select);
                Button button_OpenSystem_Btn_Def = FindViewById<Button>(Resource.Id.OpenSystem_Btn_Def);
                EditText TextAddress = this.FindViewById<EditText>(Resource.Id.OpenSystem_TextAddress);
                EditText TextPhone = this.FindViewById<EditText>(Resource.Id.OpenSystem_TextPhone);
                Button button_OpenSystem_Btn_Select_Login = FindViewById<Button>(Resource.Id.OpenSystem_Btn_Select_Login);

                try
                {
                    // Name1 holds the address text, which Save writes back trimmed.
                    string IP_http = Global_Variables.FunctionSet.ReadFileTxt(this, Global_Variables.CommonVariable.CE_FileAddress_Name1, Global_Variables.CommonVariable.CE_FileAddress_Path, "");

                    TextAddress.Text = (IP_http);

                }
                catch { }

                try
                {
                    // Name3 holds the phone text, stored the same way as the address.
                    string IP_http = Global_Variables.FunctionSet.ReadFileTxt(this, Global_Variables.CommonVariable.CE_FileAddress_Name3, Global_Variables.CommonVariable.CE_FileAddress_Path, "");

                    TextPhone.Text = (IP_http);

                }
                catch { }

                CheckBox checkBox_IsRotate = this.FindViewById<CheckBox>(Resource.Id.checkBox1);

                checkBox_IsRotate.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                try
                {
                    string IP_http = Global_Variables.FunctionSet.ReadFileTxt(this, Global_Variables.CommonVariable.CE_FileAddress_Name4, Global_Variables.CommonVariable.CE_FileAddress_Path, "");

                    // Save writes "#" when checked and "0" when unchecked, so any stored value
                    // other than "0" checks the box; if reading throws, the box keeps the state
                    // the layout gives it.
                    if (IP_http != "0")
                    {
                        checkBox_IsRotate.Checked = (true);
                    }
                }
                catch { }

                Button OpenSystem_TextAddress_Del = FindViewById<Button>(Resource.Id.OpenSystem_TextAddress_Del);
                Button OpenSystem_TextPhone_Del = FindViewById<Button>(Resource.Id.OpenSystem_TextPhone_Del);

                // The clear buttons only empty the fields; nothing is written to disk until Save
                // is pressed.
                OpenSystem_TextAddress_Del.Click += (s, e) => { TextAddress.Text = ""; };
                OpenSystem_TextPhone_Del.Click += (s, e) => { TextPhone.Text = ""; };

                View1 = FindViewById<ImageView>(Resource.Id.OpenSystem_ImageView1);
                View2 = FindViewById<ImageView>(Resource.Id.OpenSystem_ImageView2);


                // Each view falls back to a drawable resource while its copied picture does not
                // exist yet.
                if (System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_Login_System.jpg"))
                {
                    Android.Net.Uri bitmap_Open = Android.Net.Uri.Parse(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_Login_System.jpg");
                    View1.SetImageURI(bitmap_Open);
                }
                else {
                    View1.SetImageResource(Resource.Drawable.MianLogin);
                }

          


                if (System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_OpenSyststem.jpg"))
                {
                    Android.Net.Uri bitmap_Open = Android.Net.Uri.Parse(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_OpenSyststem.jpg");
                    View2.SetImageURI(bitmap_Open);
                }
                else {

                    View2.SetImageResource(Resource.Drawable.xling);
                }

                // Default asks for confirmation, then deletes the two pictures shown here plus
                // three Face_ pictures this activity never writes, and resets the fields and
                // views. File.Delete does not throw for a file that is already absent, so missing
                // files do not stop the rest. The emptied text is only persisted if Save is
                // pressed afterwards.
                button_OpenSystem_Btn_Def.Click += (s, e) => {

                try
                {
                    User_Dialog adialog_1 = new User_Dialog(this, Resource.Style.MyDialog);
                    adialog_1.SetMessage("\r\n确认清除所有背景图片？\r\n");
                    adialog_1.SetButton1("取消", (s1, e1) => {
                    });
                    adialog_1.SetButton2("确定", (s1, e1) => {

                        try
                        {
                            System.IO.File.Delete(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_OpenSyststem.jpg");
                            System.IO.File.Delete(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_Login_System.jpg");
                            System.IO.File.Delete(Global_Variables.CommonVariable.CE_FileAddress_Path + "Face_Login_System.jpg");
                            System.IO.File.Delete(Global_Variables.CommonVariable.CE_FileAddress_Path + "Face_Login_Left_System.jpg");


                            System.IO.File.Delete(Global_Variables.CommonVariable.CE_FileAddress_Path + "Face_Login_Right_System.jpg");

                            TextPhone.Text = "";
                            TextAddress.Text = "";

                            View1.SetImageResource(Resource.Drawable.MianLogin);
                            View2.SetImageResource(Resource.Drawable.xling);


                        }
                        catch
                        {

                        }

                    });

                    adialog_1.Show();

                }
                catch
                {

                }

                };


                button_OpenSystem_Btn_Save.Click += (s, e) => {

                    // Rotate starts as "#" and becomes "0" only when the box is unchecked; these
                    // are the two values OnCreate tells apart.
                    string Rotate = "#";

                    try
                    {
                        if (!checkBox_IsRotate.Checked)
                        {
                            Rotate = "0";
                        }
                        // The flag write has its own catch, so a failure here still lets the
                        // address and phone files below be written.
                        Global_Variables.FunctionSet.CreateTxt(this, Global_Variables.CommonVariable.CE_FileAddress_Name4, Rotate, Global_Variables.CommonVariable.CE_FileAddress_Path, "");
                    }
                    catch
                    {
                    }


                    Global_Variables.FunctionSet.CreateTxt(this, Global_Variables.CommonVariable.CE_FileAddress_Name1, TextAddress.Text.Trim(), Global_Variables.CommonVariable.CE_FileAddress_Path, "");
                    Global_Variables.FunctionSet.CreateTxt(this, Global_Variables.CommonVariable.CE_FileAddress_Name3, TextPhone.Text.Trim(), Global_Variables.CommonVariable.CE_FileAddress_Path, "");

                    Android.Widget.Toast.MakeText(this, "开启系统保存成功", ToastLength.Short).Show();



                };

                // Asks for any openable image; request code 3 routes the result to CopyFile and
                // View1.
                button_OpenSystem_Btn_Select.Click += (s, e) => {

                    Intent intent = new Intent(Android.Content.Intent.ActionGetContent);
                    intent.SetType("image/*");
                    intent.AddCategory(Intent.CategoryOpenable);

                    try
                    {
                        // If no app can handle the chooser, the exception becomes a toast instead
                        // of ending the activity.
                        StartActivityForResult(Intent.CreateChooser(intent, "选择背景图片"), 3);
                    }
                    catch (System.Exception)
                    {
                        Android.Widget.Toast.MakeText(this, "无法打开相关的资源管理器请安装文件管理器", ToastLength.Short).Show();
                    }

                };

                // Same picker as above, but request code 4 routes the result to CopyFile2 and
                // View2.
                button_OpenSystem_Btn_Select_Login.Click += (s, e) =>
                {

                    Intent intent = new Intent(Android.Content.Intent.ActionGetContent);
                    intent.SetType("image/*");
                    intent.AddCategory(Intent.CategoryOpenable);

                    try
                    {
                        StartActivityForResult(Intent.CreateChooser(intent, "选择背景图片"), 4);
                    }
                    catch (System.Exception)
                    {
                        Android.Widget.Toast.MakeText(this, "无法打开相关的资源管理器请安装文件管理器", ToastLength.Short).Show();
                    }

                };









            }
            catch
            {

            }



        }

        /// <summary>
        /// Turns the picked Uri into a readable file path, refuses paths it cannot resolve or that
        /// contain /DATA, then copies the file on a worker thread. resultCode is not checked: a
        /// cancelled pick is recognised only by data or data.Data being null.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {

                if (data == null)
                {
                    return;
                }

                if (data.Data == null)
                {
                    return;
                }

                Android.Net.Uri Path = data.Data;

                // Uri.Path is tried first as a plain file path, which works for file Uris whose
                // path exists on disk; other Uris fall through to UriGetPath below.
                string FilePath = Path.Path;

                Android.Widget.Toast.MakeText(this, FilePath, ToastLength.Short).Show();

                // IsBoolean records whether any attempt found an existing file, and it alone
                // decides whether the error at the end is shown.
                bool IsBoolean = false;

                global::Java.IO.File file = new global::Java.IO.File(FilePath);
                IsBoolean = file.Exists();

                //如果文件路径无效
                if (!file.Exists())
                {

                    // UriGetPath resolves the Uri another way; a null result would throw on
                    // Contains and land in the outer catch, which reports the error.
                    FilePath = Global_Variables.FunctionSet.UriGetPath(this, Path);


                    // When the resolved path contains "raw", that text is replaced by three folder
                    // names in turn and the first existing file wins. For example, a/raw/b.jpg is
                    // tried as a/eID_CardReader/b.jpg, then a/emrReader/b.jpg, then
                    // a/IDCardReader/b.jpg. Replace changes every occurrence of "raw", not only a
                    // folder name.
                    if (FilePath.Contains("raw"))
                    {

                        file = new Java.IO.File(FilePath.Replace("raw", "eID_CardReader"));
                        if (file.Exists())
                        {

                            FilePath = file.Path; IsBoolean = true;

                        }
                        else
                        {

                            file = new Java.IO.File(FilePath.Replace("raw", "emrReader"));
                            if (file.Exists())
                            {

                                FilePath = file.Path; IsBoolean = true;

                            }
                            else
                            {


                                file = new Java.IO.File(FilePath.Replace("raw", "IDCardReader"));
                                if (file.Exists())
                                {

                                    FilePath = file.Path; IsBoolean = true;

                                }


                            }
                        }

                    }
                    else
                    {
                        file = new Java.IO.File(FilePath);
                        if (file.Exists())
                        {
                            IsBoolean = true;
                        }
                    }

                }

                // IsBoolean is still false here only when every attempt above found no file.
                if (!IsBoolean)
                {

                    Global_Variables.FunctionSet.MessgeError(this, null, "选取的图片路径无法识別", "", "", true);

                    return;

                }

                //选择刷卡背景图
                if (requestCode == 3)
                {

                    // Any path whose upper-cased form contains /DATA is refused. That covers
                    // Android/data and /data paths and also any folder name starting with data
                    // after a slash, e.g. /storage/x/DataFiles/a.jpg.
                    if ((FilePath).ToUpper().Contains("ANDROID/DATA")
                        || (FilePath).ToUpper().Contains("/DATA"))
                    {

                        Global_Variables.FunctionSet.MessgeError(this, null, "选择的文件可能已损坏可尝试用其他文件管理器打开选取或使用原文件", "", "", true);

                        return;
                    }


                    // The dialog is stored in the field before the thread starts, so both the copy
                    // callbacks and OnKeyDown can find and dismiss it.
                    Dialog_ProgressBar = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "文件正在附加加载中", @"如文件过大耐心等待");

                    Dialog_ProgressBar.IsShowBtn = false;

                    Dialog_ProgressBar.Show();

                    string ValueList = FilePath;
                    // The path is passed as the thread's object argument and cast back to string
                    // inside CopyFile.
                    threadLink = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(CopyFile));
                    threadLink.Start(ValueList);
                       

                }
                else if (requestCode == 4)
                {

                    if ((FilePath).ToUpper().Contains("ANDROID/DATA")
                                                || (FilePath).ToUpper().Contains("/DATA"))
                    {

                        Global_Variables.FunctionSet.MessgeError(this, null, "选择的文件可能已损坏可尝试用其他文件管理器打开选取或使用原文件", "", "", true);

                        return;
                    }

                    Dialog_ProgressBar = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "文件正在附加加载中", @"如文件过大耐心等待");

                    Dialog_ProgressBar.IsShowBtn = false;

                    Dialog_ProgressBar.Show();

                    string ValueList = FilePath;
                    // Same flow as request code 3, but CopyFile2 writes the other picture name.
                    threadLink = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(CopyFile2));
                    threadLink.Start(ValueList);




                }


            }
            catch (System.Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "启动自定义刷卡背景图请重新尝试", "OnActivityResult", true);

            }


        }



        //文件拷贝
        public void CopyFile2(object ValueList)
        {
            // Runs on the worker thread and replaces Image_OpenSyststem.jpg with a copy of the
            // picked file. It then switches to the UI thread, because views and dialogs may only
            // be touched there.
            try
            {
                string fileFrom = (string)ValueList;

                // The old picture is deleted before the copy, so if Copy then fails, no file of
                // that name remains and the next OnCreate shows the fallback drawable.
                if (System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_OpenSyststem.jpg"))
                {
                    System.IO.File.Delete(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_OpenSyststem.jpg");
                }

                System.IO.File.Copy(fileFrom, Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_OpenSyststem.jpg", true);

                RunOnUiThread(() => {

                    Android.Net.Uri Food = Android.Net.Uri.Parse(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_OpenSyststem.jpg");
                    View2.SetImageURI(Food);

                    // Dismiss sits in a try because Back may already have dismissed the dialog and
                    // set the field to null, which would make this call throw.
                    try
                    {
                        Dialog_ProgressBar.Dismiss();
                        Dialog_ProgressBar = null;
                    }
                    catch { }

                });


            }
            catch (System.Exception ex)
            {
                // On failure the dialog is closed first, then the error is reported on the UI
                // thread.
                RunOnUiThread(() => {

                    try
                    {
                        Dialog_ProgressBar.Dismiss();
                        Dialog_ProgressBar = null;
                    }
                    catch { }

                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "55结尾文件上传失败请重新尝试", "CopyFile", true);

                });

            }

        }


        //文件拷贝
        public void CopyFile(object ValueList)
        {
            // Same steps as CopyFile2, but for Image_Login_System.jpg and View1, started for
            // request code 3.
            try
            {
                string fileFrom = (string)ValueList;



                if (System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_Login_System.jpg"))
                {

                    System.IO.File.Delete(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_Login_System.jpg");

                }

                // Copy with overwrite true would replace the file anyway; the delete above only
                // matters when the old file exists.
                System.IO.File.Copy(fileFrom, Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_Login_System.jpg", true);

                RunOnUiThread(() => {

                    Android.Net.Uri Food = Android.Net.Uri.Parse(Global_Variables.CommonVariable.CE_FileAddress_Path + "Image_Login_System.jpg");
                    View1.SetImageURI(Food);

                    try
                    {
                        Dialog_ProgressBar.Dismiss();
                        Dialog_ProgressBar = null;
                    }
                    catch { }

                });


            }
            catch (System.Exception ex)
            {
                RunOnUiThread(() => {

                    try
                    {
                        Dialog_ProgressBar.Dismiss();
                        Dialog_ProgressBar = null;
                    }
                    catch { }

                   Global_Variables.FunctionSet.MessgeError(this, ex, "", "50结尾文件上传失败请重新尝试", "CopyFile", true);

                });

            }

        }

        /// <summary>
        /// Handles Back itself: while a copy dialog is open it aborts the worker and closes the
        /// dialog, otherwise it asks before finishing. Returning true stops the base class from
        /// closing the activity on its own; every other key goes to the base class.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if ((keyCode == Keycode.Back) && (e.Action == KeyEventActions.Down))
            {

                // A non-null dialog field means a copy is running, because both copy callbacks set
                // it to null when they finish or fail.
                if (Dialog_ProgressBar != null)
                {

                    try
                    {
                        try
                        {
                            if (threadLink != null)
                            {

                                // The abort has its own catch, so a failure there still lets the
                                // dialog close below.
                                threadLink.Abort();

                            }
                        }
                        catch { }

                        Dialog_ProgressBar.Dismiss();
                        Dialog_ProgressBar = null;
                    }
                    catch { }

                }
                else
                {
                    User_Dialog eDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    eDialog.SetMessage("是否退出界面？");
                    eDialog.SetButton1("取消", (s1, e1) => {
                    });
                    eDialog.SetButton2("确定", (s1, e1) => {

                        this.Finish();
                    });

                    eDialog.Show();
                }
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }



    }
}
