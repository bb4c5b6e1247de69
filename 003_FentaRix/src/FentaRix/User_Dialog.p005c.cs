using System;

namespace FentaRix
{
    /// <summary>Button texts given as string resource ids (005 Bill_FZ_Activity.39.cs).</summary>
    public partial class User_Dialog
    {
        public void SetButton1(int Btn_TextId, EventHandler handler = null)
        {
            SetButton1(dialogContext.GetString(Btn_TextId), handler);
        }

        public void SetButton2(int Btn_TextId, EventHandler handler = null)
        {
            SetButton2(dialogContext.GetString(Btn_TextId), handler);
        }
    }
}
