using System.Collections.Generic;

namespace FentaRix
{
    /// <summary>
    /// Names the other parts use for the adapter's list of rows (ListCheck).
    /// </summary>
    public partial class ListCheckAdapter
    {
        public List<ListCheckData> DataList
        {
            get { return ListCheck; }
            set { ListCheck = value; }
        }

        public List<ListCheckData> List_Data
        {
            get { return ListCheck; }
            set { ListCheck = value; }
        }

        public List<ListCheckData> mListCheckData
        {
            get { return ListCheck; }
            set { ListCheck = value; }
        }
    }
}
