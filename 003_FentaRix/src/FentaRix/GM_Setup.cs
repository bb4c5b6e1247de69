namespace FentaRix
{
    /// <summary>
    /// 系統設定: the text encoding of native strings (FDataEncrypt.StringFromNativeUtf81), the
    /// same GB2312 the library's text files use (ReadFileTxt, CreateTxt).
    /// </summary>
    public static class GM_Setup
    {
        public static string M_Encoding = "GB2312";
    }
}
