/*
 * String helpers for bill names, pinyin initials and list-driven text replacement. Each one
 * returns a string and treats null or empty input as an empty result or a no-op rather than an
 * error. They share no state and do not depend on one another.
 */
using System;
using System.Text;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// 单据名称对应的单据类型名（"POS"、"采购入库"、"盘点单"…）：
            /// 菜单项上的附加部分（"|打印"、"[征求]"）不算在名称内
            /// </summary>
            public static string BillNameValue(string BillName)
            {
                if (string.IsNullOrEmpty(BillName))
                {
                    return "";
                }
                string name = BillName;
                // The cut at '|' comes first, and the cut at '[' then works on what is left.
                // Either way "采购入库[征求]|打印" and "采购入库|打印[征求]" both become "采购入库".
                int index = name.IndexOf('|');
                if (index >= 0)
                {
                    name = name.Substring(0, index);
                }
                index = name.IndexOf('[');
                if (index >= 0)
                {
                    name = name.Substring(0, index);
                }
                return name.Trim();
            }

            /// <summary>
            /// 取拼音首字母（大写）：英文字母、数字原样(字母转大写)，GB2312 一级汉字取首字母，其余字符不取
            /// </summary>
            public static string GetPY(string Text)
            {
                if (string.IsNullOrEmpty(Text))
                {
                    return "";
                }
                // Registering the code-page provider makes GB2312 available on runtimes that do
                // not include it by default. Registering again on every call has no further
                // effect.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                Encoding gb2312 = Encoding.GetEncoding("GB2312");
                // GB2312 一级汉字按拼音排序，每个首字母从下表的区位码开始（I、U、V 没有汉字）
                int[] areacode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481 };
                StringBuilder py = new StringBuilder();
                foreach (char c in Text)
                {
                    // ASCII is handled directly. Letters and digits are kept, with letters
                    // uppercased, and spaces and punctuation are dropped.
                    if (c < 128)
                    {
                        if (char.IsLetterOrDigit(c))
                        {
                            py.Append(char.ToUpper(c));
                        }
                        continue;
                    }
                    byte[] bytes = gb2312.GetBytes(c.ToString());
                    // Characters that do not encode to exactly two GB2312 bytes are skipped.
                    if (bytes.Length != 2)
                    {
                        continue;
                    }
                    // The two bytes form one number, high byte first, which is compared with the
                    // table's starting codes.
                    int code = bytes[0] * 256 + bytes[1];
                    for (int i = 0; i < 26; i++)
                    {
                        // Each letter covers the range from its own start up to the next letter's
                        // start, and the last letter is bounded by 55290. Equal adjacent starts
                        // make an empty range, so those letters are never produced. A code outside
                        // every range adds nothing.
                        int max = i == 25 ? 55290 : areacode[i + 1];
                        if (areacode[i] <= code && code < max)
                        {
                            py.Append((char)('A' + i));
                            break;
                        }
                    }
                }
                return py.ToString();
            }

            /// <summary>
            /// 内容替换：Context 与 ReplaceContext 是用 Split 分隔的对应列表，逐项把 Context 的第 i 项替换为
            /// ReplaceContext 的第 i 项（Split 为空时整体替换）
            /// </summary>
            public static string ConentReplace(string Content, string Context, string Split, string ReplaceContext)
            {
                if (string.IsNullOrEmpty(Content) || string.IsNullOrEmpty(Context))
                {
                    return Content;
                }
                if (string.IsNullOrEmpty(Split))
                {
                    // With no separator, the whole Context text is replaced, and a null
                    // replacement deletes it.
                    return Content.Replace(Context, ReplaceContext ?? "");
                }
                string[] Contexts = Context.Split(new string[] { Split }, StringSplitOptions.None);
                string[] Replaces = (ReplaceContext ?? "").Split(new string[] { Split }, StringSplitOptions.None);
                for (int i = 0; i < Contexts.Length; i++)
                {
                    // Empty items are skipped because String.Replace throws on an empty search
                    // string.
                    if (Contexts[i] == "")
                    {
                        continue;
                    }
                    // Items are applied in order to the running result, so a later item can match
                    // text that an earlier replacement produced. A Context item with no matching
                    // replacement is deleted. For example, Context "a,b" with ReplaceContext "x"
                    // and Split "," turns "ab" into "xb" and then into "x".
                    Content = Content.Replace(Contexts[i], i < Replaces.Length ? Replaces[i] : "");
                }
                return Content;
            }
        }
    }
}
