using System;
using Android.App;
using FentaRix;

namespace MelriVia
{
    /// <summary>
    /// "Cancel" handlers of the FZ bill screen's confirmation dialogs. User_Dialog closes itself after
    /// a button's handler; the dialogs opened under CommonVariable.System_IsDialogState (.8.cs) clear
    /// that flag again, as the other buttons of those dialogs do (.21.cs).
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>"取 消" of "save the bill to the main table?": the bill is not saved.</summary>
        private void SaveBeforeCheckAfter_Save(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
        }

        /// <summary>"取 消" of "save the bill to the server?": the bill is not saved.</summary>
        private void SaveBeforeCheck_After_Save(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
        }

        /// <summary>"取 消" of "give up the bill being entered?": the bill stays.</summary>
        private void NewPosition_CancelClick(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
        }

        /// <summary>"取消" of "leave this screen?": the screen stays.</summary>
        private void ExitDialog_Button2_Click(object sender, EventArgs e)
        {
        }
    }
}
