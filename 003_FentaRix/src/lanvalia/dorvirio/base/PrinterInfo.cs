namespace lanvalia.dorvirio.@base
{
    /// <summary>
    /// 打印機資料, passed to the printer bitmaps' second constructor (BasePrinterBitmap,
    /// JPLBitmap), which keep nothing of it.
    /// </summary>
    public class PrinterInfo
    {
    }
}
