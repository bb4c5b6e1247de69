namespace FentaRix
{
    /// <summary>Intent extra keys of the library's screens.</summary>
    public static class MSG
    {
        /// <summary>放大圖片 (MaxImage_Activity): the picture as bytes.</summary>
        public const string Max_Img_Bytes_Key = "Max_Img_Bytes";
    }
}
