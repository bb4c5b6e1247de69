using System;
using System.Data;
using Android.App;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace XH_Bill
{
    // Members of Bill_Assemble_Activity that its halves call under names no file declares (helper p004c).
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>Shows the loaded header row in the header fields (Bill_Assemble_Activity.26.cs): DefaultToEditText,
        /// the screen's bridge from a data row to the fields, which nothing else calls.</summary>
        private void tcvQRsjkEj(DataRow row)
        {
            DefaultToEditText(row);
        }

        /// <summary>The first button of the quantity-total row (Bill_Assemble_Activity.11.cs). The bill screen's copy of
        /// the same row (Bill_Activity.15.cs, 完成核对 / 选择产品) gives both its buttons empty handlers; the total
        /// itself is read-only (InputTypes.Null), so there is nothing for a tap to change.</summary>
        private void btn_Number_Click(object sender, EventArgs e)
        {
        }

        /// <summary>The second button of the quantity-total row: as the first.</summary>
        private void Btn_Number_Select_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Buttons of the date dialog that ComBox_OnClick (Bill_Assemble_Activity.19.cs) opens for a date field: 确认
        /// writes the picked date into the field, "<<" clears it, 取消 leaves it. The field is the one that was tapped
        /// (it has the focus); the picker is the dialog's. Dates are written as this screen writes its date defaults
        /// (XH_Date.DateFormatString.YMD). The dialog closes itself after the button.
        /// </summary>
        private void DatePickerOnClick(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
            EditText field = CurrentFocus as EditText;
            Button button = sender as Button;
            if (field == null || button == null)
                return;
            if (button.Text == "<<")
            {
                field.Text = "";
            }
            else if (button.Text == "确认")
            {
                DatePicker picker = FindInDialog<DatePicker>(button.RootView);
                if (picker != null)
                    field.Text = picker.DateTime.ToString(XH_Date.DateFormatString.YMD);
            }
        }

        /// <summary>
        /// Buttons of the time dialog (Bill_Assemble_Activity.19.cs): 确认 writes the picked time into the tapped field,
        /// 缺省 (default) writes the current time, as a new time field gets it (DateTime.Now when empty). Hours and
        /// minutes as 24-hour "HH:mm", the picker's own view.
        /// </summary>
        private void TimePickerOnClick(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
            EditText field = CurrentFocus as EditText;
            Button button = sender as Button;
            if (field == null || button == null)
                return;
            if (button.Text == "缺省")
            {
                field.Text = DateTime.Now.ToString("HH:mm");
            }
            else if (button.Text == "确认")
            {
                TimePicker picker = FindInDialog<TimePicker>(button.RootView);
                if (picker != null)
                    field.Text = ((int)picker.CurrentHour).ToString("00") + ":" + ((int)picker.CurrentMinute).ToString("00");
            }
        }

        /// <summary>The first view of the given kind under a dialog's root view.</summary>
        private static T FindInDialog<T>(View view) where T : View
        {
            if (view is T found)
                return found;
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    T inner = FindInDialog<T>(group.GetChildAt(i));
                    if (inner != null)
                        return inner;
                }
            }
            return null;
        }
    }
}
