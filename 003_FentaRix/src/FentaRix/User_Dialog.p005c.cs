using System;
using Android.Content;
using Android.Views;

namespace FentaRix
{
    /// <summary>
    /// The one-button form with a DialogClickEventArgs handler, and the message view and title set
    /// as properties (005 Bill_FZ_Activity_1.cs).
    /// </summary>
    public partial class User_Dialog
    {
        /// <summary>The dialog's one button (Android's BUTTON_POSITIVE, -1).</summary>
        public void SetButton(string Btn_Text, EventHandler<DialogClickEventArgs> handler)
        {
            SetButton1(Btn_Text, (sender, e) =>
            {
                if (handler != null)
                {
                    handler(sender, new DialogClickEventArgs(-1));
                }
            });
        }

        private View dialogMessageView;
        private string dialogTitleText;

        /// <summary>The view shown as the dialog's message.</summary>
        public View DialogMessage
        {
            get { return dialogMessageView; }
            set { dialogMessageView = value; SetMessageView(value); }
        }

        /// <summary>The dialog's title.</summary>
        public string DialogTitle_View
        {
            get { return dialogTitleText; }
            set { dialogTitleText = value; SetTitle(value); }
        }
    }
}
