/*
 * Feeds a list of DiffData entries to an Android list, one DiffItem row per entry. Each row shows
 * the bill name after a fixed prefix, with sizes from the shared FunctionSet helpers, the entry's
 * font size and the shared label color. The adapter wraps the caller's list until Dispose drops
 * its reference.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;


using Newtonsoft.Json;
namespace FentaRix
{
    class DiffviewAdapter : BaseAdapter<FentaRix.DiffData>
    {
        Activity mContext;
        public List<FentaRix.DiffData> DiffList;
        private int _SelectIndex;

        /// <summary>
        /// Lets go of the caller's list without emptying it, so any other holder of that same List
        /// keeps its entries; Count throws after this.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (DiffList != null)
                {
                    DiffList=null;
                }
            }
            catch
            {
            }
            base.Dispose(disposing);
        }
        public int SelectIndex
        {
            get
            {
                return _SelectIndex;
            }
            set
            {
                _SelectIndex = value;
            }
        }

        public DiffviewAdapter(Activity Ac, List<FentaRix.DiffData> diffList) : base()
        {
            this.mContext = Ac;
            this.DiffList = diffList;
            SelectIndex = 0;
        }

        public override int Count
        {
            get { return  DiffList.Count; }
        }

        public override FentaRix.DiffData this[int position]
        {
            get { return  DiffList[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Inflation happens before the try block, so the method returns a row, never null,
            // even when binding fails. A recycled row is reused only when it is a LinearLayout.
            if (convertView == null || !(convertView is LinearLayout))
                view = mContext.LayoutInflater.Inflate(FentaRix.Resource.Layout.DiffItem, parent, false);
            try
            {
                // Out-of-range positions clamp to the last entry. An empty list gives -1, the
                // indexer throws, and the row comes back with whatever content it already had.
                if (position > Count - 1) {
                    position = Count - 1;
                }
                FentaRix.DiffData DiffData = DiffList[position];
                var Lab_BillName = view.FindViewById<TextView>(FentaRix.Resource.Id.DiffItem_BillName);
                var UploadProgressBar = view.FindViewById<ProgressBar>(FentaRix.Resource.Id.DiffItem_ProgressBar);

                //宽度设置
                Lab_BillName.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(200);
                Lab_BillName.Gravity = Android.Views.GravityFlags.CenterVertical;
                UploadProgressBar.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(40);
                Lab_BillName.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(50);
                Lab_BillName.SetText("单据:"+ DiffData.BillName, TextView.BufferType.Normal);
                Lab_BillName.TextSize = DiffData.FontSize;
                Lab_BillName.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);
                // The background is set last, so it is applied only when every earlier binding
                // step succeeded.
                view.SetBackgroundResource(FentaRix.Resource.Drawable.Layout_ALL);
            }
            catch
            {
               
            }
            return view;
        }
    }
}
