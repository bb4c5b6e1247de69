using System;
using System.IO;
using System.Xml;

namespace FentaRix
{
    public partial class Global_Variables
    {
        /// <summary>
        /// 系統設定檔 Config/XHConfig.xml under CommonVariable.CE_FileAddress_Path: the default
        /// captions of the common dialogs (User_Dialog), each an attribute picked by an XPath.
        /// </summary>
        public static class XHConfigClass
        {
            public const string ConfigFileName = "Config/XHConfig.xml";

            public const string Global_Message_DefaultTitle_XPath = "/XHConfig/Global/Message/DefaultTitle/@Text";
            public const string Global_Message_DefaultButton1_XPath = "/XHConfig/Global/Message/DefaultButton1/@Text";
            public const string Global_Message_DefaultButton2_XPath = "/XHConfig/Global/Message/DefaultButton2/@Text";
            public const string Global_Message_DefaultButton3_XPath = "/XHConfig/Global/Message/DefaultButton3/@Text";
            public const string Global_Message_DefaultButton4_XPath = "/XHConfig/Global/Message/DefaultButton4/@Text";
            public const string Global_Message_OK_XPath = "/XHConfig/Global/Message/OK/@Text";
            public const string Global_Message_PagerItemSelect_XPath = "/XHConfig/Global/Message/PagerItemSelect/@Text";

            /// <summary>
            /// The value of the attribute the XPath selects, or "" when the file, the node or the
            /// attribute is missing or the file cannot be read.
            /// </summary>
            public static string ReadAttributeValue(string xPath)
            {
                try
                {
                    string path = Path.Combine(CommonVariable.CE_FileAddress_Path ?? "", ConfigFileName);
                    if (!File.Exists(path))
                    {
                        return "";
                    }
                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);
                    XmlNode node = doc.SelectSingleNode(xPath);
                    return node == null ? "" : (node.Value ?? node.InnerText ?? "");
                }
                catch
                {
                    return "";
                }
            }
        }
    }
}
