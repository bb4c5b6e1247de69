/*
 * Holds one entry for ComboxItemAdapter: ItemText is the text it displays, with optional slots for
 * a DataRow and extra caller data. TagString1 through TagString5 are typed object despite their
 * names, so they accept any value and must be cast when read.
 */
using System.Data;

namespace FentaRix
{
    public partial class ComBoxItemData
    {
        string itemText;
        /// <summary>
        /// ComboxItemAdapter shows this text with a bullet in front of it.
        /// </summary>
        public string ItemText
        {
            get { return itemText; }
            set { itemText = value; }
        }

        /// <summary>
        /// A DataRow is a reference type, so later edits to the row are visible through this
        /// property.
        /// </summary>
        DataRow itemDataRow;
        public DataRow ItemDataRow
        {
            get { return itemDataRow; }
            set { itemDataRow = value; }
        }
        /// <summary>
        /// TagString is the only tag slot typed as string.
        /// </summary>
        string tagString;
        public string TagString
        {
            get { return tagString; }
            set { tagString = value; }
        }
        /// <summary>
        /// TagObj1 through TagObj6 are untyped slots for whatever the caller needs to keep with the
        /// item.
        /// </summary>
        object tagObj1;
        public object TagObj1
        {
            get { return tagObj1; }
            set { tagObj1 = value; }
        }
        object tagObj2;
        public object TagObj2
        {
            get { return tagObj2; }
            set { tagObj2 = value; }
        }
        object tagObj3;
        public object TagObj3
        {
            get { return tagObj3; }
            set { tagObj3 = value; }
        }
        object tagObj4;
        public object TagObj4
        {
            get { return tagObj4; }
            set { tagObj4 = value; }
        }
        object tagObj5;
        public object TagObj5
        {
            get { return tagObj5; }
            set { tagObj5 = value; }
        }
        object tagObj6;
        public object TagObj6
        {
            get { return tagObj6; }
            set { tagObj6 = value; }
        }
        object tagString1;
        public object TagString1
        {
            get { return tagString1; }
            set { tagString1 = value; }
        }
        object tagString2;
        public object TagString2
        {
            get { return tagString2; }
            set { tagString2 = value; }
        }
        object tagString3;
        public object TagString3
        {
            get { return tagString3; }
            set { tagString3 = value; }
        }
        object tagString4;
        public object TagString4
        {
            get { return tagString4; }
            set { tagString4 = value; }
        }
        object tagString5;
        public object TagString5
        {
            get { return tagString5; }
            set { tagString5 = value; }
        }
    }
}
