/*
 * Holds plain data for tracking a bill's loading progress and for a table/column text replacement,
 * and shows a full-screen image passed in from another screen. DiffData and ReplaceItem are
 * property bags with no behaviour beyond their getters and setters, apart from Max, which
 * substitutes a default. MaxImage_Activity reads encoded image bytes from its starting Intent,
 * decodes them into a bitmap, and closes when the image is tapped. The activity does no
 * validation: any failure while loading the image is swallowed and leaves the view empty.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Bluetooth;
using Android.Media;
using ZXing;
using Android.Graphics;
using Android.Database;
using System.Data;
using Newtonsoft.Json;
using Java.Lang.Reflect;
using Android.Telephony;
using Android.Content.PM;
using Android.Webkit;

#pragma warning disable
namespace FentaRix
{
    /// <summary>
    /// Groups a bill's ID and name, display font size, progress counters, a state string, and four
    /// parallel sets of table name, DataTable and SQL text under the M, D, SN and CS prefixes.
    /// Every accessor is marked NoInlining, so each property access is a real method call.
    /// </summary>
    public class DiffData
    {
        private string BillID_Field;

        private string BillName_Field;

        private float FontSize_Field;

        private int Progress_Field;

        private int Max_Field;

        private string State_Field;

        private string M_TableName_Field;

        private System.Data.DataTable M_Table_Field;

        private string M_SQL_Field;

        private string D_TableName_Field;

        private System.Data.DataTable D_Table_Field;

        private string D_SQL_Field;

        private string SN_TableName_Field;

        private System.Data.DataTable SN_Table_Field;

        private string SN_SQL_Field;

        private string CS_TableName_Field;

        private System.Data.DataTable CS_Table_Field;

        private string CS_SQL_Field;

        private string Msg_Field;

        /// <summary>
        /// Only a reference is stored here. Nothing in this class reads or updates the widget, so
        /// changing Progress or Max does not move the bar; a caller has to copy those values across
        /// itself.
        /// </summary>
        private ProgressBar ProgressBar_Field;

        /// <summary>
        /// Defaults to false until a caller sets it.
        /// </summary>
        private bool IsLoad_Field;


        public string BillID
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.BillID_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.BillID_Field = value;
            }
        }


        public string BillName
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.BillName_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.BillName_Field = value;
            }
        }


        public float FontSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.FontSize_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.FontSize_Field = value;
            }
        }


        /// <summary>
        /// Stored exactly as given. It is not clamped to zero or checked against Max, so it can be
        /// negative or larger than Max.
        /// </summary>
        public int Progress
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.Progress_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.Progress_Field = value;
            }
        }


        /// <summary>
        /// Falls back to 100 when no positive maximum has been stored, so callers can divide by it
        /// or size a bar with it even before it is set.
        /// </summary>
        public int Max
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                // For example, an unset field (0) or a stored -5 reads back as 100, while a stored
                // 250 reads back as 250.
                if (Max_Field <= 0) { return 100; }
                return this.Max_Field;
            }
            // Stores the raw value, so the property does not round-trip: setting 0 and then
            // reading gives 100, not 0.
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.Max_Field = value;
            }
        }


        public string State
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.State_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.State_Field = value;
            }
        }


        public string M_TableName
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.M_TableName_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.M_TableName_Field = value;
            }
        }


        /// <summary>
        /// Holds the DataTable by reference; the getter returns the same instance that was set, so
        /// rows changed through it are seen by every holder of that table. The D, SN and CS table
        /// properties behave the same way.
        /// </summary>
        public System.Data.DataTable M_Table
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.M_Table_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.M_Table_Field = value;
            }
        }


        public string M_SQL
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.M_SQL_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.M_SQL_Field = value;
            }
        }


        public string D_TableName
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.D_TableName_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.D_TableName_Field = value;
            }
        }


        public System.Data.DataTable D_Table
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.D_Table_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.D_Table_Field = value;
            }
        }


        public string D_SQL
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.D_SQL_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.D_SQL_Field = value;
            }
        }


        public string SN_TableName
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.SN_TableName_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.SN_TableName_Field = value;
            }
        }


        public System.Data.DataTable SN_Table
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.SN_Table_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.SN_Table_Field = value;
            }
        }


        public string SN_SQL
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.SN_SQL_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.SN_SQL_Field = value;
            }
        }


        public string CS_TableName
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.CS_TableName_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.CS_TableName_Field = value;
            }
        }


        public System.Data.DataTable CS_Table
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.CS_Table_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.CS_Table_Field = value;
            }
        }


        public string CS_SQL
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.CS_SQL_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.CS_SQL_Field = value;
            }
        }


        public string Msg
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.Msg_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.Msg_Field = value;
            }
        }


        public ProgressBar ProgressBar
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.ProgressBar_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.ProgressBar_Field = value;
            }
        }


        public bool IsLoad
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.IsLoad_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.IsLoad_Field = value;
            }
        }
    }
}

namespace FentaRix
{
    /// <summary>
    /// Describes one text replacement tied to a table name and a column name, with the text to
    /// match, the text to put in its place, a split string and a contains flag. No matching or
    /// splitting logic lives here; the class only carries the values.
    /// </summary>
    public class ReplaceItem
    {
        private string TableName_Field;

        private string ColumnName_Field;

        private string Context_Field;

        private string ReplaceContext_Field;
        private string Split_Field;
        /// <summary>
        /// Defaults to false, and the string fields default to null, until a caller sets them.
        /// </summary>
        private bool IsContains_Field;

        public string TableName
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.TableName_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.TableName_Field = value;
            }
        }


        public string ColumnName
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.ColumnName_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.ColumnName_Field = value;
            }
        }


        public string Context
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.Context_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.Context_Field = value;
            }
        }


        public string ReplaceContext
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.ReplaceContext_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.ReplaceContext_Field = value;
            }
        }

        public string Split
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.Split_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.Split_Field = value;
            }
        }

        public bool IsContains
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return this.IsContains_Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                this.IsContains_Field = value;
            }
        }
    }
}


namespace FentaRix
{
    /// <summary>
    /// Full-screen viewer for one image. The caller starts it with the encoded image bytes in the
    /// Intent extras, and tapping the image closes it.
    /// </summary>
    [Activity(Label = "放大图片")]
    public class MaxImage_Activity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Must run before SetContentView below, because Android rejects window feature
            // requests once content has been added.
            base.RequestWindowFeature(WindowFeatures.NoTitle);

            // Create your application here
            SetContentView(Resource.Layout.MaxImage_Layout);
            // The layout must contain this id. The lookup and the setup on the next lines run
            // outside the try block, so a missing view would throw out of OnCreate.
            var Max_ImageView = this.FindViewById<ImageView>(Resource.Id.Max_ImageView);
            // FitCenter scales the bitmap to fit inside the view while keeping its aspect ratio,
            // and centres it.
            Max_ImageView.SetScaleType(ImageView.ScaleType.FitCenter);
            // The click handler is attached before the image is loaded, so a tap still closes the
            // screen even when decoding fails.
            Max_ImageView.Click += Max_ImageView_Click;

            try
            {
                // Expects the caller to have put a byte array under MSG.Max_Img_Bytes_Key. If the
                // extras or the key are absent, the null result makes btImage.Length throw, the
                // catch below swallows it, and the view stays blank.
                var btImage = Intent.Extras.GetByteArray(MSG.Max_Img_Bytes_Key);
                // Decodes the whole array, from offset 0 for its full length. BitmapFactory
                // returns null for data it cannot decode, and passing that null to SetImageBitmap
                // leaves the view without an image.
                Bitmap img = BitmapFactory.DecodeByteArray(btImage, 0, btImage.Length);

                Max_ImageView.SetImageBitmap(img);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Closes this activity and returns to the screen that started it; any exception from
        /// Finish is ignored.
        /// </summary>
        private void Max_ImageView_Click(object sender, EventArgs e)
        {
            try
            {
                Finish();
            }
            catch
            {

            }
        }
    }
}
