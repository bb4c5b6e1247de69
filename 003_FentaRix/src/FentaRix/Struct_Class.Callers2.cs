namespace FentaRix
{
    /// <summary>
    /// Struct_Class groups that the colour/size check screen imports with "using static"; it
    /// reads no member of them yet.
    /// </summary>
    public partial class Struct_Class
    {
        public static partial class DataSet_Android { }

        public static partial class ErpDataSet_Android { }

        public static partial class KeyboardSet_Android { }
    }
}
