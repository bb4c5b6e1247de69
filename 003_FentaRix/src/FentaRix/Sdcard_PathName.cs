namespace FentaRix
{
    /// <summary>
    /// 內存或記憶卡地址: the storage roots tried in turn when CommonVariable.Sdcard_Path does not
    /// exist. Both are the device's external storage (no trailing slash).
    /// </summary>
    public static class Sdcard_PathName
    {
        public static string EMMC
        {
            get { return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath; }
        }

        public static string Sdcard
        {
            get { return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath; }
        }
    }
}
