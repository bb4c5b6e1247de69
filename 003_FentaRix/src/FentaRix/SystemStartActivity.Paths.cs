namespace FentaRix
{
    public partial class SystemStartActivity
    {
        // 主要目錄: <Sdcard_Path>/FentaRix/<package> (the same folder VersionUp_Other uses).
        protected const string SdcardXA_REC_MAIN = "/FentaRix/";
        // 設定檔目錄 under the main folder; the key file is kept here too (XHSystemString.KEYSYSTEMDIRECTORY2).
        protected const string SdcardXA_REC_PRODUCT__REMOTEOFF = "/Product/RemoteOff";
        // 廠區包號 text file in that folder.
        protected const string SdcardXA_REC_PACKAGENAMES = "PackageNames";
        // 舊版程式 marker under the main folder, and the text file naming the old file to delete.
        protected const string SdcardXA_REC_OBTALOREZPDA_DIRECTORY = "/ObtalorEZPDA";
        protected const string SdcardXA_REC_INFORMATIONALUPDATE = "InformationalUpdate";
        // 啟動圖片 under CE_FileAddress_Path: the one OpenImage_Activity saves, then the older start picture.
        protected const string SdcardXA_REC_LOGO_PICTURE = "Image_OpenSyststem.jpg";
        protected const string SdcardXA_REC_PDA_LOGO_PICTURE = "StartPic.jpg";
    }
}
