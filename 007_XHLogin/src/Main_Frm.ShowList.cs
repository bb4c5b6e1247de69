/*
 * Builds the bill lists on the main activity from comma-separated configuration strings. Each
 * entry splits on '/' into at least three parts: the first is the bill name and the third is a
 * number. All three methods use the same filter. An entry is dropped when its third part is -1, or
 * when Open_Bill finds a row with an empty CE_TableName. It is kept only when MainFrm_IsShowBill
 * accepts it and its name is not one of the excluded stock bills. GetShowList turns the kept
 * entries into checkable items, MainShowList turns them into grid tiles for one bill group, and
 * ShowSystemList groups system entries into headed sections for ListView1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using FentaRix;

namespace XH_Login
{
    public partial class Main_Frm : Activity
    {
        /// <summary>
        /// 显示列表
        /// </summary>
        public List<ListCheckData> GetShowList(string Show_List, string GroupType, string SelectList)
        {
            // An empty Show_List returns this empty list.
            List<ListCheckData> lc = new List<ListCheckData>();
            if (Show_List != "")
            {
                // Each entry must split into at least three '/' parts, and the third must parse as
                // a 16-bit integer. Otherwise the indexing or Convert.ToInt16 throws and no list
                // is returned.
                string[] S1 = Show_List.Split(',');
                for (int i = 0; i < S1.Length; i++)
                {
                    string[] S2 = S1[i].Split('/');
                    // A third part of -1 hides the entry. Any other value, such as "0" or "1",
                    // lets it go on to the bill checks.
                    if (Convert.ToInt16(S2[2].ToString()) != -1)
                    {
                        
                        DataRow Dr = Global_Variables.FunctionSet.Open_Bill(S2[0].ToString());

                        // A null row means no bill record was found, and the entry is still kept.
                        // Only a found row with an empty CE_TableName skips it.
                        if (Dr != null)
                        {
                            if (Dr["CE_TableName"].ToString() == "")//如果没设置,就不显示这个BILL
                            {
                                continue;
                            }
                        }

                        //显示单据
                        if ((XH_Bill.User_ChangeClass.MainFrm_IsShowBill(this, S2[0].ToString())) && S2[0].ToString() != "RP_StockFree" && S2[0].ToString() != "RD_StockFree" && S2[0].ToString() != "RP_StockOnFree")
                        {

                            ListCheckData LCD = new ListCheckData();
                            LCD.CheckText = S2[0].ToString();
                            // The checked state is a substring test on SelectList. For GroupType
                            // "盘点单据" and entry "A/1/0", the item is ticked when SelectList
                            // contains "盘点单据-A/1/0". TagObj and TagString keep the two parts of
                            // that key.
                            if (SelectList.Contains(GroupType + "-" + S1[i]))
                            {
                                LCD.CheckedValue = true;
                            }
                            else
                            {
                                LCD.CheckedValue = false;
                            }


                            LCD.TagObj = S1[i];
                            LCD.TagString = GroupType;
                            lc.Add(LCD);
                        }
                    }
                }
            }
            return lc;
        }

        /// <summary>
        /// 重要:如果已经设置为显示单据,却没有选择配置,则不显示单据
        /// </summary>
        public void MainShowList(string Show_List,string GroupType)
        {
            // The tile list is rebuilt on every call, so an empty Show_List leaves the grid with
            // no tiles.
            List<Animal> mAnimals = new List<Animal>();

            if (Show_List != "")
            {
                string[] S1 = Show_List.Split(',');
                for (int i = 0; i < S1.Length; i++)
                {
                    string[] S2 = S1[i].Split('/');
                    // This is the same entry format and filter as GetShowList.
                    if (Convert.ToInt16(S2[2].ToString()) != -1)
                    {
                       
                        DataRow Dr=Global_Variables.FunctionSet.Open_Bill(S2[0].ToString());
                        
                        if (Dr != null)
                        {
                            if (Dr["CE_TableName"].ToString() == "")//如果没设置,就不显示这个BILL
                            {
                                continue;
                            }
                        }

                        //显示单据
                        if ((XH_Bill.User_ChangeClass.MainFrm_IsShowBill(this, S2[0].ToString())) && S2[0].ToString() != "RP_StockFree" && S2[0].ToString() != "RD_StockFree" && S2[0].ToString() != "RP_StockOnFree")
                        {
                            int imgindex = 0;
                            #region 指定图片属性
                            // imgindex picks the icon family passed to GetImageIndex. The value 1
                            // (inventory group) also triggers the table-name lookup below. Unknown
                            // groups keep 0.
                            switch (GroupType)
                            {
                                case "调拨单据":
                                 imgindex = 2;
                                    break;
                                case "盘点单据":
                                    imgindex = 1;
                                    break;
                                case "镜像拆分":
                                    imgindex = 4;
                                    break;
                                case "小水果拆分":
                                    imgindex = 3;
                                    break;
                                default:
                                    break;
                            }
                            #endregion

                            // Transfer bills always get OutOrIn 0, whatever their configured third
                            // part. Writing into S2 changes only this local split, not Show_List.
                            if (GroupType == "调拨单据")
                            {
                                S2[2] = "0";
                            }

                            // In the 镜像拆分 group, only OtPitopodc and OtPitopodz keep their
                            // configured value. For example, "X/1/1" ends with OutOrIn 0, while
                            // "OtPitopodc/1/1" keeps 1.
                            if (GroupType == "镜像拆分")
                            {
                                if (S2[0] != "OtPitopodc" && S2[0] != "OtPitopodz")
                                {
                                    S2[2] = "0";
                                }
                            }
                              
                            Animal mAni = new Animal();
                            mAni.ImageIndex = XH_Bill.User_ChangeClass.GetImageIndex(S2[0].ToString(), imgindex);
                            mAni.Name = S2[0].ToString();
                            mAni.LabText = S2[0].ToString();
                            // This conversion runs after the overrides above, so a forced "0" is
                            // what lands in OutOrIn.
                            mAni.OutOrIn = Convert.ToInt16(S2[2].ToString());
                            // The default is empty; only inventory-group tiles can get a table
                            // name below.
                            mAni.CE_TableName = "";
                             mAni.Obj1 = GroupType;
                            mAni.IsLower = 0;

                            //取出盘点单据的CE_TableName
                            if (imgindex == 1)
                            {
                                try
                                {
                                    // This is a two-step lookup in the cached XML dataset. The
                                    // MS_CodeEditor row whose GeneralBillSheetID equals the bill
                                    // name gives PInventory_CE_GUID. That value then selects the
                                    // MS_SystemDefined row by ID_GUID. Indexing [0] throws when
                                    // either Select finds nothing, and the outer catch then leaves
                                    // CE_TableName empty while the tile is still added.
                                    string PInventory_CE_GUID = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["MS_CodeEditor"].Select("GeneralBillSheetID = '" + S2[0].ToString() + "'")[0]["PInventory_CE_GUID"].ToString();
                                    DataRow mRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["MS_SystemDefined"].Select("ID_GUID = '" + PInventory_CE_GUID + "'")[0];

                                    string Iitem_TableName = "";

                                    // TEXT_Config wins when it can be read and is non-empty. A
                                    // failure to read it is swallowed here so the fallback below
                                    // still runs.
                                    try
                                    {
                                        Iitem_TableName = mRow["TEXT_Config"].ToString();
                                    }
                                    catch
                                    {
                                    }

                                    if (Iitem_TableName == "")
                                    {
                                        // The fallback name is CE_TableName + "Item0" + M_Layer.
                                        // For example, table "PD" with layer "1" gives "PDItem01".
                                        Iitem_TableName = mRow["CE_TableName"].ToString() + "Item0" + mRow["M_Layer"].ToString();
                                    }

                                    mAni.CE_TableName = Iitem_TableName;
                                }
                                catch
                                {

                                }
                            }

                            //添加条目
                            mAnimals.Add(mAni);
                        }
                    }
                }
            }

            //刷新
            GridView1.Adapter = null;
            // A new adapter over the rebuilt tiles replaces the one cleared just above. Text color
            // comes from the TextColor resource.
            var adapter = new AnimalGridAdapter(this, mAnimals, this.Resources.GetColor(Resource.Color.TextColor));
                GridView1.Adapter = adapter;
        }

        public void ShowSystemList()
        {
            // Only this local copy is extended, so SystemSet_List itself keeps its configured
            // value between calls.
            string systemset_list = SystemSet_List;//显示设置界面

            //权限管理
            #region 权限管理
                //各个单据
            string ChangeUserCaption = "";
            try
            {
                // Only the exact string "True" adds the ChangeUser entry. Any failure while
                // reading UserManage is swallowed and leaves the entry out.
                if (Global_Variables.FunctionSet.Get_SystemValue("UserManage").ToString() == "True")
                {
                    ChangeUserCaption = ",ChangeUser/0/0";
                }
            }
            catch
            {
                
            }

            //收货储位管理
            try
            {
                // A non-empty default for Cl_P_ContainerCodeCount adds the container-info entry.
                // It is prepended, so it comes before ChangeUser.
                if (Global_Variables.FunctionSet.Get_DefValue_ID("Cl_P_ContainerCodeCount") != "")
                {
                    ChangeUserCaption = ",PAAContainerInfolist/0/0"+ChangeUserCaption;
                }
            }
            catch
            {
            }

            //缴费管理
            bool BBillIsUse = false;
            // IsShow_Pay reports through the ref flag. Unlike the two lookups above, an exception
            // here is not caught.
            XH_Bill.User_ChangeClass.IsShow_Pay(ref BBillIsUse);
            
                if (BBillIsUse)
                {
                    ChangeUserCaption = ",MaintenanceFees/0/0"+ChangeUserCaption;
                }

            // The separator leads the added block only when at least one entry was added. With all
            // three enabled,
            // ",sep/0/0,MaintenanceFees/0/0,PAAContainerInfolist/0/0,ChangeUser/0/0" is appended;
            // with none enabled, nothing is. Each added entry's third part is 0, so it passes the
            // -1 check.
            if (ChangeUserCaption != "")
            {
                ChangeUserCaption = ",sep/0/0"+ChangeUserCaption;
            }

            systemset_list += ChangeUserCaption;
            
            #endregion

            #region 权限
            // The entry format and filter are the same as in the other methods, except that
            // RP_StockOnFree is not excluded here. mAnimals holds plain menu entries, and L1 to L6
            // hold entries that get their own headed sections.
            string[] AA = systemset_list.Split(',');
            List<string> mAnimals = new List<string>();//菜单
            List<string> L1 = new List<string>();
            List<string> L2 = new List<string>();
            List<string> L3 = new List<string>();
            List<string> L4 = new List<string>();
            List<string> L5 = new List<string>();

            List<string> L6 = new List<string>();

            for (int i = 0; i < AA.Length; i++)
            {
                string[] BB = AA[i].Split('/');
                if (Convert.ToInt16(BB[2].ToString()) != -1)
                {
                    DataRow Dr = Global_Variables.FunctionSet.Open_Bill(BB[0].ToString());
                    if (Dr != null)
                    {
                        if (Dr["CE_TableName"].ToString() == "")//如果没设置,就不显示这个BILL
                        {
                            continue;
                        }
                    }

                    //显示单据
                    if ((XH_Bill.User_ChangeClass.MainFrm_IsShowBill(this, BB[0].ToString())) && BB[0].ToString() != "RP_StockFree" && BB[0].ToString() != "RD_StockFree")
                    {
                        //放置在左边按钮
                        switch (BB[0].ToString())
                        {
                            // User entries go to the user-settings section, including the
                            // ChangeUser entry added above. sep and PAAContainerInfolist fall
                            // through to default and become ordinary menu entries.
                            case "ChangeUser":
                            case "ChangePassword":
                                L1.Add(AA[i]);
                                break;
                            // ALLorSelectPart goes to the front of L2, so it precedes any
                            // SelectPart entries whatever their configured order.
                            case "ALLorSelectPart":
                                L2.Insert(0, AA[i]);
                                break;
                            case "SelectPart":
                                L2.Add(AA[i]);
                                break;
                            case "DeleteALLorSelectPart":
                                L3.Add(AA[i]);
                                break;
                            case "BALLorSelectPart":
                                L4.Add(AA[i]);
                                break;
                            case "DeleteBALLorSelectPart":
                                L5.Add(AA[i]);
                                break;
                            case "PAAContainer":
                                L6.Add(AA[i]);
                                break;
                            default:
                                mAnimals.Add(AA[i]);
                                break;
                        }

                    }
                }

                
            }

            //特殊条目,插入及有图片
            if (L2.Count == 1)
            {
                // A section with exactly one entry gets no header; the entry moves to the top of
                // the main menu instead. The moves run in the order L2, L6, L5, and each insert
                // pushes the earlier one down, so the menu then starts L5, L6, L2. L3 and L4 are
                // not moved and keep a header even with a single entry.
                mAnimals.Insert(0, L2[0]);
                L2.Clear();
            }

            if (L6.Count == 1)
            {
                mAnimals.Insert(0, L6[0]);
                L6.Clear();
            }

            if (L5.Count == 1)
            {
                mAnimals.Insert(0, L5[0]);
                L5.Clear();
            }

            #endregion

            // The flat list gives each non-empty group a header row (ImageIndex -1, IsLower 1,
            // OutOrIn 0) followed by its entries (IsLower 0). The groups appear in fixed order:
            // L1, main menu, L2, L3, L4, L5, L6.
            List<Animal> ListMenu = new List<Animal>();//菜单

            #region 构造菜单
            
            //L1
            for (int i = 0; i < L1.Count; i++)
            {
                // The header is added only before the first entry, so an empty group contributes
                // no rows at all.
                if (i == 0)
                {
                    Animal MMwName1 = new Animal();
                    MMwName1.ImageIndex = -1;
                    MMwName1.Name = "用户设置";
                    MMwName1.LabText = "用户设置";
                    MMwName1.OutOrIn = 0;
                    MMwName1.IsLower = 1;
                    ListMenu.Add(MMwName1);
                }

                string[] B = L1[i].Split('/');

                Animal MM1 = new Animal();
                MM1.ImageIndex = XH_Bill.User_ChangeClass.GetImageIndex(B[0].ToString(), 0);
                MM1.Name = B[0].ToString();
                MM1.LabText = B[0].ToString();
                // OutOrIn is the configured third part as is; there are no group overrides here,
                // unlike in MainShowList.
                MM1.OutOrIn = Convert.ToInt16(B[2].ToString());
                MM1.IsLower = 0;
                ListMenu.Add(MM1);
            }

            //mAnimals
            for (int i = 0; i < mAnimals.Count; i++)
            {
                // The main-menu header appears only when entries remain there, including
                // single-entry sections moved in above.
                if (i == 0)
                {
                    Animal MMwName = new Animal();
                    MMwName.ImageIndex = -1;
                    MMwName.Name = "操作菜单";
                    MMwName.LabText = "操作菜单";
                    MMwName.OutOrIn = 0;
                    MMwName.IsLower = 1;
                    ListMenu.Add(MMwName);
                }

                string[] B = mAnimals[i].Split('/');

                Animal MM1 = new Animal();
                MM1.ImageIndex = XH_Bill.User_ChangeClass.GetImageIndex(B[0].ToString(), 0);
                MM1.Name = B[0].ToString();
                MM1.LabText = B[0].ToString();
                MM1.OutOrIn = Convert.ToInt16(B[2].ToString());
                MM1.IsLower = 0;
                ListMenu.Add(MM1);
            }

            //L2
            for (int i = 0; i < L2.Count; i++)
            {
                // After the single-entry move, L2 is non-empty here only with two or more entries,
                // so this header never stands over a lone item.
                if (i == 0)
                {
                    Animal MMwName2 = new Animal();
                    MMwName2.ImageIndex = -1;
                    MMwName2.Name = "ALL按钮";
                    MMwName2.LabText = "ALL按钮";
                    MMwName2.OutOrIn = 0;
                    MMwName2.IsLower = 1;
                    ListMenu.Add(MMwName2);
                }

                string[] B = L2[i].Split('/');

                Animal MM2 = new Animal();
                MM2.ImageIndex = XH_Bill.User_ChangeClass.GetImageIndex(B[0].ToString(), 0);
                MM2.Name = B[0].ToString();
                MM2.LabText = B[0].ToString();
                MM2.OutOrIn = Convert.ToInt16(B[2].ToString());
                MM2.IsLower = 0;
                ListMenu.Add(MM2);
            }

            //L3
            for (int i = 0; i < L3.Count; i++)
            {
                // L3 is not merged into the main menu, so its header appears even for one entry.
                if (i == 0)
                {
                    Animal MMwName3 = new Animal();
                    MMwName3.ImageIndex = -1;
                    MMwName3.Name = "删除ALL按钮";
                    MMwName3.LabText = "删除ALL按钮";
                    MMwName3.OutOrIn = 0;
                    MMwName3.IsLower = 1;
                    ListMenu.Add(MMwName3);
                }

                string[] B = L3[i].Split('/');

                Animal MM3 = new Animal();
                MM3.ImageIndex = XH_Bill.User_ChangeClass.GetImageIndex(B[0].ToString(), 0);
                MM3.Name = B[0].ToString();
                MM3.LabText = B[0].ToString();
                MM3.OutOrIn = Convert.ToInt16(B[2].ToString());
                MM3.IsLower = 0;
                ListMenu.Add(MM3);
            }

            //L4
            for (int i = 0; i < L4.Count; i++)
            {
                // L4 keeps its own header even for one entry, as L3 does.
                if (i == 0)
                {
                    Animal MMwName4 = new Animal();
                    MMwName4.ImageIndex = -1;
                    MMwName4.Name = "BALL按钮";
                    MMwName4.LabText = "BALL按钮";
                    MMwName4.OutOrIn = 0;
                    MMwName4.IsLower = 1;
                    ListMenu.Add(MMwName4);
                }

                string[] B = L4[i].Split('/');

                Animal MM4 = new Animal();
                MM4.ImageIndex = XH_Bill.User_ChangeClass.GetImageIndex(B[0].ToString(), 0);
                MM4.Name = B[0].ToString();
                MM4.LabText = B[0].ToString();
                MM4.OutOrIn = Convert.ToInt16(B[2].ToString());
                MM4.IsLower = 0;
                ListMenu.Add(MM4);
            }

            //L5
            for (int i = 0; i < L5.Count; i++)
            {
                // L5 reaches this loop only with two or more entries; a single one was moved to
                // the main menu.
                if (i == 0)
                {
                    Animal MMwName5 = new Animal();
                    MMwName5.ImageIndex = -1;
                    MMwName5.Name = "删除BALL按钮";
                    MMwName5.LabText = "删除BALL按钮";
                    MMwName5.OutOrIn = 0;
                    MMwName5.IsLower = 1;
                    ListMenu.Add(MMwName5);
                }

                string[] B = L5[i].Split('/');

                Animal MM5 = new Animal();
                MM5.ImageIndex = XH_Bill.User_ChangeClass.GetImageIndex(B[0].ToString(), 0);
                MM5.Name = B[0].ToString();
                MM5.LabText = B[0].ToString();
                MM5.OutOrIn = Convert.ToInt16(B[2].ToString());
                MM5.IsLower = 0;
                ListMenu.Add(MM5);
            }

            //L6
            for (int i = 0; i < L6.Count; i++)
            {
                // L6 is handled like L5 and only holds PAAContainer entries; PAAContainerInfolist
                // went to the main menu.
                if (i == 0)
                {
                    Animal MMwName6 = new Animal();
                    MMwName6.ImageIndex = -1;
                    MMwName6.Name = "储位管理";
                    MMwName6.LabText = "储位管理";
                    MMwName6.OutOrIn = 0;
                    MMwName6.IsLower = 1;
                    ListMenu.Add(MMwName6);
                }

                string[] B = L6[i].Split('/');

                Animal MM6 = new Animal();
                MM6.ImageIndex = XH_Bill.User_ChangeClass.GetImageIndex(B[0].ToString(), 0);
                MM6.Name = B[0].ToString();
                MM6.LabText = B[0].ToString();
                MM6.OutOrIn = Convert.ToInt16(B[2].ToString());
                MM6.IsLower = 0;
                ListMenu.Add(MM6);
            }
           
            //刷新
            AnimalListViewAdapter adapter = new AnimalListViewAdapter(this, ListMenu, this.Resources.GetColor(Resource.Color.TextColor));
            // ListView1 is given the new adapter directly, without the null reset used for
            // GridView1.
            ListView1.Adapter = adapter;
            #endregion
        }
    }
}
