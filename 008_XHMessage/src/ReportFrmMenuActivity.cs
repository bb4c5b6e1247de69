/*
 * Builds a grid menu of report bills from the global "Menu_Bill" table and opens the report data
 * screen for the tapped entry. OnCreate turns each shown row into a "name/SetID/0/IsLower" token
 * and joins the tokens with commas. It then adds an upload entry, or uses a single no-data entry,
 * and hands the string to MainShowList, which parses it into Animal items for the grid adapter. A
 * tap comes back through the adapter's ImageButton_Click event, where the item passes bill and
 * PDA/network checks before its name and SetID are bundled into an intent. If this activity
 * implements IReportMenu, that hook can change the bundle or cancel the launch.
 */
using Android.OS;
using Android.Content;
using Android.App;
using System;
using Android.Widget;
using System.Data;
using System.Collections.Generic;
using Android.Views;
using FentaRix;
using XH_Bill;

namespace XH_Message
{
    [Activity(Label = "报表查询菜单")]
    public class ReportFrmMenuActivity : Activity
    {
        /// <summary>
        /// Comma-separated menu string built in OnCreate; MainShowList splits each token on '/'
        /// into name, SetID, OutOrIn and an optional IsLower.
        /// </summary>
        private string MainFrmShow="";                       //显示内容
        private bool firstinit = true;                      //初始化
        /// <summary>
        /// Set only when this activity itself implements IReportMenu; while null, the click handler
        /// skips the hook.
        /// </summary>
        private IReportMenu myFrm = null;                              //窗体接口

        private GridView GridView_Menu;        //菜单主窗体
        private TextView TV_Title;                                 //标题

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Any exception during setup is caught here, so a missing table or control leaves the
            // screen partly built without a message.
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.Main_Interface);
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                //查找控件
                GridView_Menu = FindViewById<GridView>(Resource.Id.Main_Menu_GridView);
                TV_Title = FindViewById<TextView>(Resource.Id.Main_Menu_Title);

                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Menu_Bill"].Rows.Count > 0)
                {
                    for (int i = 0; i < Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Menu_Bill"].Rows.Count; i++)
                    {
                        // Rows whose Show value does not convert to true are left out of the menu
                        // entirely.
                        if (Convert.ToBoolean(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Menu_Bill"].Rows[i]["Show"]))
                        {
                            // The comma goes before the second and later tokens only, so the
                            // string never starts with a separator.
                            if (MainFrmShow != "")
                            {
                                MainFrmShow = MainFrmShow + ",";
                            }
                            // Stays "0" unless the trimmed IsLower text is exactly "true"; the
                            // empty catch keeps the default if the column is missing.
                            string IsLowerFlag = "0";    //是否下拉
                            try
                            {
                                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Menu_Bill"].Rows[i]["IsLower"].ToString().Trim() == "true")
                                {
                                    IsLowerFlag = "1";
                                }
                                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Menu_Bill"].Rows[i]["IsLower"].ToString().Trim() == "false")
                                {
                                    IsLowerFlag = "0";
                                }
                            }
                            catch
                            {
                            }

                            // Example: BillName "A", SetID "7", IsLower "true" gives "A/7/0/1";
                            // the fixed 0 is the OutOrIn field.
                            MainFrmShow = MainFrmShow + Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Menu_Bill"].Rows[i]["BillName"].ToString() + "/" + Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Menu_Bill"].Rows[i]["SetID"].ToString() + "/0/" + IsLowerFlag;
                        }
                    }
                }


                // The no-data token has only three fields, so MainShowList gives it IsLower 0; the
                // upload entry gets OutOrIn 100.
                if (MainFrmShow == "")
                {
                    MainFrmShow = "NoData/Has/0";
                }
                else
                {
                    MainFrmShow = MainFrmShow + ",DataUpload/Upload/100";

                }
                TV_Title.Text = "报表查询功能菜单";
               
                // MainShowList replaces the title set just above with one that carries the mode
                // star.
                MainShowList(MainFrmShow, "报表查询功能菜单");


                try
                {
                    //因为查询菜单界面需要实现接口，所以这里强制转换处理一下
                    if (this is IReportMenu)
                    {
                        myFrm = (IReportMenu)this;
                    }
                }
                catch
                {
                  
                } 


            }
            catch
            {
            }
        }

        private void ImageButton_Click(object sender, EventArgs e)
        {
            // The frame's Tag holds the item's position, used to index the adapter.
            int Index = (int)((FrameLayout)sender).Tag;
            var Animal_Tag = ((N_AnimalListAdapter)GridView_Menu.Adapter)[Index];

            // The upload entry closes this menu instead of opening a bill.
            if (Animal_Tag.LabText == "DataUpload")
            {
                Finish();
            }
            else
            {
                //接收打开的单据信息
                DataRow drData = Global_Variables.FunctionSet.Open_Bill(Animal_Tag.LabText);
                // A returned row with an empty Sel_FBillNoH counts as an unknown bill number; a
                // null row goes on to the checks below.
                if (drData != null)
                {
                    if (drData["Sel_FBillNoH"].ToString() == "")
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "您输入的单号不存在", "", "", true);
                        return;
                    }
                }

                //PDA控制(无法进行的单据)
                if (Global_Variables.CommonVariable.System_IsPDA == true)
                {
                    // OutOrIn 1 is refused on PDA and 2 on the network build; entries built in
                    // OnCreate carry 0, so they pass both checks.
                    if (Animal_Tag.OutOrIn == 1)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "本单据无法在PDA端进行远程联机处理。", "", "", true);
                        return;
                    }

                }
                else
                {
                    if (Animal_Tag.OutOrIn == 2)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "本单据无法在网络版进行远程联机处理。", "", "", true);
                        return;
                    }
                }
  

                Bundle bundle = new Bundle();
                bundle.PutString("Bill", Animal_Tag.LabText);
                bundle.PutString("SetID", Animal_Tag.SetID);
                // Defaults to true so the screen opens when there is no hook.
                bool result = true;
                //判断是不是有写界面处理权限
                if (myFrm != null)
                {
                    try
                    {
                       // The hook gets the bundle by ref and may replace it; returning false
                       // cancels the launch, and any exception it throws is replaced by this
                       // generic one.
                       result= myFrm.GoTo_NextActivity(this, ref bundle);
                    }
                    catch
                    {
                        throw new Exception("您建立了主菜单的接口(IReportMenu)，但未实现接口方法。");
                    }
                }

                if (result == true)
                {
                    // The same bundle is passed as the intent's extras and as the start options.
                    Intent intent = new Intent(this, typeof(ReportFrm_DataActivity));
                    // Pass the bundle to the intent
                    intent.PutExtras(bundle);
                    // Start the new Activity
                    StartActivity(intent, bundle);
                }

            }
            
        }

     

       
        //显示节点数据
        public void MainShowList(string Show_List, string TitelText, string AddItem = "")
        {
            // A hollow star marks PDA mode and a filled star the other mode.
            if (Global_Variables.CommonVariable.System_IsPDA == true)
            {
                this.Title = TitelText + "    ☆";
            }
            else
            {
                this.Title = TitelText + "    ★";
            }

            TV_Title.Text = this.Title;

            string[] ShowGridView = Show_List.Split(',');

            List<Animal> animals = new List<Animal>();

            for (int i = 0; i < ShowGridView.Length; i++)
            {
                string[] Allow=ShowGridView[i].Split('/');
                // Entries that User_ChangeClass.MainFrm_IsShowBill rejects are dropped; the name
                // also serves as the image key and the label.
                if (User_ChangeClass.MainFrm_IsShowBill(this, Allow[0].ToString()) == true)
                {
                    Animal animal = new Animal();
                    animal.ImageIndex = User_ChangeClass.GetImageIndex(Allow[0].ToString(), 0);
                    animal.Name = Allow[0].ToString();
                    animal.LabText = Allow[0].ToString();
                    animal.SetID = Allow[1].ToString();
                    // Every token needs at least three fields; a non-numeric SetID is fine, but a
                    // non-numeric OutOrIn makes Convert.ToInt16 throw.
                    animal.OutOrIn = Convert.ToInt16(Allow[2].ToString());
                    // Only four-field tokens carry IsLower.
                    if (Allow.Length == 4)
                    {
                        animal.IsLower = Convert.ToInt16(Allow[3].ToString());
                    }
                    else
                    {
                        animal.IsLower = 0;
                    }
                   
                    animals.Add(animal);
                }
            }

            N_AnimalListAdapter AnimalAdapter = new N_AnimalListAdapter(this, animals); //列表显示
            // Taps on grid items reach ImageButton_Click through this event.
            AnimalAdapter.ImageButton_Click += ImageButton_Click;
            GridView_Menu.Adapter = AnimalAdapter;

        }
    }

    /// <summary>
    /// Holds one static report name shared across the process, starting empty.
    /// </summary>
    public class ReportBundleName
    {
        public static string ReportName = "";
    }
}
