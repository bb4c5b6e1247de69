namespace FentaRix
{
    /// <summary>
    /// 颜色: the colours the choice dialogs give their rows (Bill_Activity.BarCodeInput.cs passes them to
    /// User_Dialog.ShowDialog_Show), as colour strings; each name spells its colour.
    /// </summary>
    public static class Color_ColorImage_Class
    {
        public static class Colors
        {
            public const string HeightBrightGreen = "#00FF00";
            public const string NormalWhite = "#FFFFFF";
        }
    }
}
