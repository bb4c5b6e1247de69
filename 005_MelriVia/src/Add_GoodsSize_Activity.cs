/*
 * Builds a grid screen for entering size details, with column labels across the top, row labels
 * down the left and one numeric cell for each row/column pair. OnCreate reads the labels from
 * string-array extras of the starting intent and then calls Fill_Ctrl to build the views.
 * Fill_Ctrl nests scroll views and links the header strip with the body horizontally, and the
 * row-label column with the body vertically, through Synchronous_ScrollView. Each cell gets its
 * own CellClickHandler: the first click selects a cell, and a further click opens a number
 * keyboard dialog whose NumberKeyboardHandler writes the value back. currentEditText and
 * IsShowKeyboard are the state these handlers share.
 */
namespace MelriVia
{
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Android.Text;
    using Android.Views;
    using Android.Widget;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using FentaRix;
    using static FentaRix.Global_Variables;

    [Activity(Label="添加尺码明细")]
    public class Add_GoodsSize_Activity : Activity
    {
        /// <summary>
        /// Labels shown down the left edge; its length sets how many cell rows Fill_Ctrl builds and
        /// the body height.
        /// </summary>
        private string[] rowHeaders;
        private string[] rowKeys;
        /// <summary>
        /// Labels across the top; its length sets the cells per row and the width of the header
        /// strip.
        /// </summary>
        private string[] columnHeaders;
        private string[] columnKeys;
        /// <summary>
        /// True while a number dialog is open; set in OnCellClick and cleared by OnNumberEntered or
        /// OnKeyboardDismiss, so a second dialog cannot open on top of the first.
        /// </summary>
        public bool IsShowKeyboard;
        /// <summary>
        /// Every cell in row-major order, so with 3 columns the cell at row 1, column 2 sits at
        /// index 1*3+2 = 5.
        /// </summary>
        private List<EditText> cellEditTexts = new List<EditText>();
        /// <summary>
        /// The selected cell; null until the first click, then replaced on every click.
        /// </summary>
        private EditText currentEditText;

        public Add_GoodsSize_Activity()
        {
        }

        /// <summary>
        /// Each extra is read in its own try, so a read that throws leaves only that field null and
        /// the others still load. The outer catch swallows any failure, including one from
        /// Fill_Ctrl's setup.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            LoginDialogs.DialogHelper.ShowDialog(this);
            base.OnCreate(bundle);
            try
            {
                // Must run before Fill_Ctrl, whose FindViewById lookups use ids from this layout.
                this.SetContentView(Resource.Layout.DataGridView_Table);
                this.RequestedOrientation = ScreenOrientation.Portrait;
                try
                {
                    this.rowHeaders = base.Intent.GetStringArrayExtra(LookupStrings.StringLookup.GetString(0x490));
                }
                catch
                {
                }
                try
                {
                    this.rowKeys = base.Intent.GetStringArrayExtra(LookupStrings.StringLookup.GetString(0x4a6));
                }
                catch
                {
                }
                try
                {
                    this.columnHeaders = base.Intent.GetStringArrayExtra(LookupStrings.StringLookup.GetString(0x4c0));
                }
                catch
                {
                }
                try
                {
                    this.columnKeys = base.Intent.GetStringArrayExtra(LookupStrings.StringLookup.GetString(0x4d4));
                }
                catch
                {
                }
                this.Fill_Ctrl();
            }
            catch
            {
            }
        }

        public void Fill_Ctrl()
        {
            try
            {
                // Cells are androidWidth by androidHeight; num4 is the width of both the row-label
                // column and the corner cell, so the two line up vertically.
                int androidWidth = FunctionSet.GetAndroid_Width(80);
                int androidHeight = FunctionSet.GetAndroid_Height(60);
                int num3 = 15 + CommonVariable.System_TextSize;
                int num4 = FunctionSet.GetAndroid_Width(120);
                Color headColor = Color.Blue;
                Color cellColor = Color.Blue;
                base.FindViewById<LinearLayout>(Resource.Id.DataGridView_Main_Layout);
                LinearLayout layout = base.FindViewById<LinearLayout>(Resource.Id.Column_First_LinearLayout);
                // Left column: a vertical scroll view holding layout2, which receives one row
                // label per row.
                User_ScrollView child = new User_ScrollView(this);
                LinearLayout layout2 = new LinearLayout(this);
                layout.AddView(child);
                // A view built in code has no LayoutParameters until it is added to a parent, so
                // AddView must come before these assignments; -2 is WRAP_CONTENT and -1 is
                // MATCH_PARENT.
                child.LayoutParameters.Width = -2;
                child.LayoutParameters.Height = -1;
                child.AddView(layout2);
                layout2.LayoutParameters.Width = -2;
                layout2.LayoutParameters.Height = -1;
                layout2.Orientation = Android.Widget.Orientation.Vertical;
                // Body: a vertical scroll view whose layout3 holds view37, a horizontal scroll
                // view around layout5, so cells scroll both ways.
                User_ScrollView scrollView = new User_ScrollView(this);
                layout.AddView(scrollView);
                scrollView.LayoutParameters.Width = -1;
                scrollView.LayoutParameters.Height = -1;
                LinearLayout layout3 = new LinearLayout(this);
                scrollView.AddView(layout3);
                layout3.LayoutParameters.Width = -1;
                layout3.LayoutParameters.Height = -1;
                layout3.Orientation = Android.Widget.Orientation.Vertical;
                TextView view2 = base.FindViewById<TextView>(Resource.Id.DataGridView_Head_First_TextView);
                LinearLayout layout4 = base.FindViewById<LinearLayout>(Resource.Id.DataGridView_Head_First_LinearLayout);
                LinearLayout layout5 = new LinearLayout(this);
                User_HorizontalScrollView view37 = new User_HorizontalScrollView(this);
                layout3.AddView(view37);
                view37.LayoutParameters.Width = -1;
                view37.LayoutParameters.Height = -2;
                view37.AddView(layout5);
                layout5.Orientation = Android.Widget.Orientation.Vertical;
                layout5.LayoutParameters.Width = -2;
                layout5.LayoutParameters.Height = -2;
                LinearLayout layout6 = new LinearLayout(this);
                // Header strip placed in the layout's head area; layout6 lines the column labels
                // up horizontally.
                User_HorizontalScrollView headScrollView = new User_HorizontalScrollView(this);
                layout4.AddView(headScrollView);
                headScrollView.LayoutParameters.Width = -1;
                headScrollView.LayoutParameters.Height = -2;
                headScrollView.AddView(layout6);
                layout6.Orientation = Android.Widget.Orientation.Horizontal;
                // Header and body horizontal scrollers reference each other, as do the body's and
                // the row-label column's vertical scrollers.
                headScrollView.Synchronous_ScrollView = view37;
                view37.Synchronous_ScrollView = headScrollView;
                scrollView.Synchronous_ScrollView = child;
                child.Synchronous_ScrollView = scrollView;
                layout6.LayoutParameters.Height = -2;
                // Header width matches one body row: with 4 columns of width w the strip is 4w
                // wide.
                layout6.LayoutParameters.Width = androidWidth * this.columnHeaders.Length;
                view37.LayoutParameters.Height = androidHeight * this.rowHeaders.Length;
                // Top-left corner cell above the row labels, given width num4 to match them.
                view2.Text = LookupStrings.StringLookup.GetString(0x4ec);
                view2.SetTextColor(headColor);
                view2.SetBackgroundResource(Resource.Drawable.CSS_GridData_Head1);
                view2.LayoutParameters.Width = num4;
                view2.SetSingleLine(true);
                view2.TextSize = num3;
                long num = 0L;
                while (num < this.columnHeaders.Length)
                {
                    TextView v = new TextView(this);
                    v.TextSize = num3;
                    v.SetSingleLine(true);
                    layout6.AddView(v);
                    v.LayoutParameters.Width = androidWidth;
                    v.LayoutParameters.Height = androidHeight;
                    v.SetTextColor(headColor);
                    v.SetPadding(8, 8, 8, 8);
                    v.Gravity = GravityFlags.Center;
                    v.Text = this.columnHeaders[(int) num];
                    v.SetBackgroundResource(Resource.Drawable.CSS_GridData_Head2);
                    num += 1L;
                }
                long num2 = 0L;
                // For each row this adds a label to the left column and a horizontal layout7 to
                // the body, then fills that layout with one cell per column.
                while (num2 < this.rowHeaders.Length)
                {
                    TextView view = new TextView(this);
                    view.TextSize = num3;
                    view.SetSingleLine(true);
                    layout2.AddView(view);
                    view.LayoutParameters.Width = num4;
                    view.LayoutParameters.Height = androidHeight;
                    view.SetTextColor(headColor);
                    view.SetPadding(8, 8, 8, 8);
                    view.Gravity = GravityFlags.Center;
                    view.Text = this.rowHeaders[(int) num2];
                    view.SetBackgroundResource(Resource.Drawable.CSS_GridData_LockColumn);
                    LinearLayout layout7 = new LinearLayout(this);
                    layout5.AddView(layout7);
                    layout7.LayoutParameters.Width = -1;
                    layout7.LayoutParameters.Height = -1;
                    long num5 = 0L;
                    while (num5 < this.columnHeaders.Length)
                    {
                        // One handler per cell, holding the cell and the activity so its click can
                        // reach the shared selection state.
                        CellClickHandler class2 = new CellClickHandler();
                        class2.owner = this;
                        class2.Value_TextView = new EditText(this);
                        // Tag is row, a looked-up separator, then column; OnCellClick compares
                        // these strings to tell whether the clicked cell is the one already
                        // selected.
                        class2.Value_TextView.Tag = num2.ToString() + LookupStrings.StringLookup.GetString(0x4fa) + num5.ToString();
                        class2.Value_TextView.TextSize = num3;
                        class2.Value_TextView.SetSingleLine(true);
                        // With no input type and focus off, the system keyboard never opens;
                        // values arrive only through the number dialog.
                        class2.Value_TextView.InputType = InputTypes.Null;
                        layout7.AddView(class2.Value_TextView);
                        class2.Value_TextView.LayoutParameters.Width = androidWidth;
                        class2.Value_TextView.LayoutParameters.Height = androidHeight;
                        class2.Value_TextView.SetTextColor(cellColor);
                        class2.Value_TextView.SetPadding(8, 8, 8, 8);
                        class2.Value_TextView.Gravity = GravityFlags.Center;
                        class2.Value_TextView.Text = "";
                        // The Pressed background marks an unselected cell; OnCellClick swaps in
                        // Focused for the selected one.
                        class2.Value_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Cell_Pressed);
                        this.cellEditTexts.Add(class2.Value_TextView);
                        class2.Value_TextView.Focusable = false;
                        class2.Value_TextView.Click += new EventHandler(class2.OnCellClick);
                        num5 += 1L;
                    }
                    num2 += 1L;
                }
            }
            catch (Exception exception)
            {
                FunctionSet.MessgeError(this, exception, "", LookupStrings.StringLookup.GetString(0x500), "", true);
            }
        }

        /// <summary>
        /// Dismiss callback of the number dialog; clearing the flag lets the next click open a new
        /// dialog.
        /// </summary>
        private void OnKeyboardDismiss(object sender, EventArgs e)
        {
            this.IsShowKeyboard = false;
        }

        /// <summary>
        /// Per-cell click handler that runs a two-step flow: select on first click, edit on a later
        /// click.
        /// </summary>
        private sealed class CellClickHandler
        {
            public EditText Value_TextView;
            public Add_GoodsSize_Activity owner;

            public CellClickHandler()
            {
            }

            internal void OnCellClick(object sender, EventArgs e)
            {
                // Clicking a different cell returns the previous one to unselected and
                // non-focusable, so it needs two clicks again to edit.
                if (this.owner.currentEditText != null && this.Value_TextView.Tag.ToString() != this.owner.currentEditText.Tag.ToString())
                {
                    this.owner.currentEditText.Focusable = false;
                    this.owner.currentEditText.SetBackgroundResource(Resource.Drawable.CSS_GridData_Cell_Pressed);
                }
                this.owner.currentEditText = this.Value_TextView;
                // Focusable doubles as the selected flag: only a cell already selected by an
                // earlier click reaches the dialog.
                if (this.Value_TextView.Focusable)
                {
                    if (!this.owner.IsShowKeyboard)
                    {
                        // A new NumberKeyboardHandler per dialog ties the entered value to this
                        // cell.
                        NumberKeyboardHandler handler = new NumberKeyboardHandler();
                        handler.cellHandler = this;
                        this.owner.IsShowKeyboard = true;
                        handler.NumberDialog = new User_Number_Keyboard_Dialog(this.owner, Resource.Style.MyDialog);
                        handler.NumberDialog.SetEnterEvent(new EventHandler(handler.OnNumberEntered));
                        handler.NumberDialog.SetEventDismiss(new EventHandler(this.owner.OnKeyboardDismiss));
                        // The dialog starts from the cell's current text, so editing extends or
                        // replaces the existing value.
                        handler.NumberDialog.EditNumber = this.Value_TextView.Text;
                        handler.NumberDialog.Show();
                    }
                }
                else
                {
                    // First click on this cell: mark it selected without opening the dialog.
                    this.Value_TextView.Focusable = true;
                    this.Value_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Cell_Focused);
                }
            }
        }

        /// <summary>
        /// Receives the dialog's enter event and copies its number into the cell that opened it.
        /// </summary>
        private sealed class NumberKeyboardHandler
        {
            public User_Number_Keyboard_Dialog NumberDialog;
            public CellClickHandler cellHandler;

            public NumberKeyboardHandler()
            {
            }

            internal void OnNumberEntered(object sender, EventArgs e)
            {
                // The cell ends focusable, so it stays selected and a further click reopens the
                // dialog with the new value.
                this.cellHandler.Value_TextView.Focusable = false;
                this.cellHandler.Value_TextView.Text = this.NumberDialog.EditNumber;
                this.cellHandler.Value_TextView.Focusable = true;
                // Cleared here as well as on dismiss, so entering a value unblocks the next
                // dialog.
                this.cellHandler.owner.IsShowKeyboard = false;
            }
        }
    }
}
