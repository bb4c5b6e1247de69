/*
 * Loads goods images in the background for each ID in GoodsIDList that is not yet in either global
 * image cache. A helper either returns a bitmap directly or returns a column, table and filter; in
 * the second case the column is read with a query and the first row's bytes are decoded. Each
 * fetched result, even a null bitmap, goes into the shared cache, and a progress update refreshes
 * the grid adapter on the UI thread. The context must be a Select_Image_Activity, because its
 * IsLoad_Image flag is set around each query and cleared on failure and at completion.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using System.Drawing;
using FentaRix;

namespace XH_Bill
{
    public class GoodsImageTask : AsyncTask<String, Int32, Bitmap>
    {
        public Context context = null;
        /// <summary>
        /// Becomes true in OnPostExecute or OnCancelled.
        /// </summary>
        public bool IsEnd = false;
        /// <summary>
        /// When null, progress updates do nothing.
        /// </summary>
        public Image_AnimalListAdapter GridViewAdapter = null;

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
        }


        public string BillName = "";
        /// <summary>
        /// The background loop reads this list directly, so it must be filled before the task is
        /// executed.
        /// </summary>
        public List<String> GoodsIDList = new List<string>();

        /// <summary>
        /// When false, no ID passes the check in the loop, so nothing is loaded and the task simply
        /// finishes.
        /// </summary>
        public bool IsSelectSqlserverDataImage = true;

        public GoodsImageTask(Context _context, string billName)
        {
            try
            {
                context = _context;
                BillName = billName;
            }
            catch { }
        }


        /// <summary>
        /// A cancelled task does not reach OnPostExecute, so IsEnd is also set here.
        /// </summary>
        protected override void OnCancelled()
        {
            base.OnCancelled();
            IsEnd = true;
        }


        protected override Bitmap RunInBackground(params String[] @params)
        {
            try
            {
                for (int i = 0; i < GoodsIDList.Count; i++)
                {
                    // Appending "" turns a null entry into an empty-string key rather than a null
                    // key.
                    string goodsID = GoodsIDList[i] + "";
                    if (IsCancelled == true) break;
                    if (Global_Variables.System_GoodsImage_List.ContainsKey(goodsID) == false
                        && Global_Variables.System_GoodsImage_List_Path.ContainsKey(goodsID) == false
                        && IsSelectSqlserverDataImage == true)
                    {
                        try
                        {
                            Android.Graphics.Bitmap bitMap_two = null;
                            bool returnValue = true;
                            string getC_C_Code = "";
                            //获取图片
                            string imageTableName = "";
                            string whereSql = "";
                            try
                            {
                                // The helper fills the ref values, either with a ready bitmap or
                                // with a success flag plus a column, table and filter for a query.
                                // Its exceptions are swallowed, so the fallback below runs with
                                // whatever values were set.
                                User_ChangeClass.SelectGoods_Image_Data(context,
                                ref returnValue, ref getC_C_Code
                                , ref imageTableName, ref whereSql
                                , BillName, goodsID, ref bitMap_two);
                            }
                            catch { }
                            if (IsCancelled == true) break;
                            if (bitMap_two == null)
                            {
                                // A query is built only when the helper reported success and all
                                // three parts are non-empty.
                                if (returnValue == true && getC_C_Code != "" && imageTableName != "" && whereSql != "")
                                {
                                    System.Data.DataTable dt = new System.Data.DataTable();
                                    // A filter such as "GoodsID='A1'" becomes " WHERE
                                    // GoodsID='A1'", while one that already has the keyword is
                                    // used as is.
                                    if (whereSql.ToUpper().Contains("WHERE") == false)
                                    {
                                        whereSql = " WHERE  " + whereSql;
                                    }
                                    if (IsCancelled == true) break;
                                    ((Select_Image_Activity)context).IsLoad_Image = true;
                                    // IsLoad_Image stays true only while this query runs.
                                    dt = Global_Variables.FunctionSet.ExecuteFill(context, "Select " + getC_C_Code + " From " + imageTableName + " " + whereSql, null, false, false);
                                    ((Select_Image_Activity)context).IsLoad_Image = false;
                                    if (IsCancelled == true) break;
                                    if (dt.Rows.Count > 0)
                                    {
                                        // Only the first row is used. If the value is not a byte
                                        // array, the cast throws, the inner catch clears the flag,
                                        // and the ID is skipped without being cached.
                                        if (dt.Rows[0][getC_C_Code] != DBNull.Value && dt.Rows[0][getC_C_Code] != null)
                                        {
                                            byte[] buffer = (byte[])dt.Rows[0][getC_C_Code];
                                            if (buffer.Length > 0)
                                            {
                                                bitMap_two = Android.Graphics.BitmapFactory.DecodeByteArray
                                                                        (buffer, 0, buffer.Length);
                                            }
                                        }
                                    }
                                }
                            }
                            // A cancelled ID is never cached, so a later run retries it. A null
                            // bitmap is cached, so IDs without an image are not queried again.
                            if (IsCancelled == true) break;
                            //添加进列表
                            Global_Variables.System_GoodsImage_List.Add(goodsID, bitMap_two);
                            // Carries no values; it only triggers OnProgressUpdate on the UI
                            // thread after each cached entry.
                            PublishProgress();
                        }
                        catch
                        {
                            ((Select_Image_Activity)context).IsLoad_Image = false;
                        }
                    }
                }
            }
            catch
            {
                ((Select_Image_Activity)context).IsLoad_Image = false;
            }
            // The result is always null because images are delivered through the shared cache.
            return null;
        }


        protected override void OnProgressUpdate(params Int32[] values)
        {
            base.OnProgressUpdate(values);
            try
            {
                if (GridViewAdapter != null)
                {
                    GridViewAdapter.NotifyDataSetChanged();
                }
            }
            catch { }
        }


        /// <summary>
        /// Runs only after an uncancelled loop ends, clearing the loading flag and marking the task
        /// finished.
        /// </summary>
        protected override void OnPostExecute(Android.Graphics.Bitmap result)
        {
            ((Select_Image_Activity)context).IsLoad_Image = false;
            base.OnPostExecute(result);
            IsEnd = true;
        }
    }
}
