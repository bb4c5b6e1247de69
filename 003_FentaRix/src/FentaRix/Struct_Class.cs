/*
 * Declares data holders used across the app: connection settings for FTP, a web service and a SQL
 * database; query-page state with two SQL text helpers; print options; trial counters;
 * input-control state; and barcode values and layout rules. Most are structs, so assignment copies
 * them, while CtrlMessage and BarCodeMessage are classes shared by reference. Each struct has a
 * constructor that takes an ignored string and sets empty strings and defaults; the parameterless
 * form leaves strings null and numbers zero. Only Select_Data_Struct carries logic, in CheckWhere
 * and GetOrderSql, which work on raw SQL text with regular expressions.
 */
using Android.Graphics;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace FentaRix
{
    /// <summary>
    /// 结构体
    /// </summary>
    public partial class Struct_Class
    {
        /// <summary>
        /// ftp上传的 印条码图片
        /// </summary>
        public struct Server_FTP_Message
        {
            public string FTP_Uri; //服务器Uri
            public string FTP_Uri_Port; //端口
            public string FTP_Uri_User; //用户
            public string FTP_Uri_PW; //密码

            /// <summary>
            /// The str1 argument is never read; calling this constructor instead of the
            /// parameterless form is what makes every field an empty string instead of null.
            /// </summary>
            public Server_FTP_Message(string str1)
            {
                FTP_Uri = "";
                FTP_Uri_Port = "";
                FTP_Uri_User = "";
                FTP_Uri_PW = "";
            }
        }

        /// <summary>
        /// 下载WebSer的xml 链接wcf
        /// </summary>
        public struct Server_XH_Message
        {
            public string XH_Server_Uri; //服务器Uri
            public string XH_Server_Uri_Port; //端口
            public string XH_Server_Uri_User; //用户
            public string XH_Server_Uri_PW; //密码
            public string XH_Server_Uri_DataBase; //数据库

            /// <summary>
            /// As with Server_FTP_Message, str1 is ignored and only serves to set every field, the
            /// database name included, to an empty string.
            /// </summary>
            public Server_XH_Message(string str1)
            {
                XH_Server_Uri = "";
                XH_Server_Uri_Port = "";
                XH_Server_Uri_User = "";
                XH_Server_Uri_PW = "";
                XH_Server_Uri_DataBase = "";
            }
        }

        /// <summary>
        /// 链接数据库
        /// </summary>
        public partial struct Sql_Message
        {
            public string Sql_IP;
            public string Sql_Port;
            public string Sql_User;
            public string Sql_DataBase;
            public string Sql_PassWord;
            public string Sql_Prefix;

            /// <summary>
            /// str1 is ignored; the constructor sets all six connection fields, the prefix
            /// included, to empty strings so they can be concatenated or compared without meeting
            /// null.
            /// </summary>
            public Sql_Message(string str1)
            {
                Sql_IP = "";
                Sql_Port = "";
                Sql_User = "";
                Sql_PassWord = "";
                Sql_DataBase = "";
                Sql_Prefix = "";
            }
        }

        /// <summary>
        /// 查询页面
        /// </summary>
        public struct Select_Data_Struct
        {
            /// <summary>
            /// 其他查询条件
            /// </summary>
            public string OtherFiler;

            /// <summary>
            /// 单据支持的过滤条件 索引对应 CommonVariable.Bill_Filter_List
            /// </summary>
            public string FilerList;

            /// <summary>
            /// 查询语句
            /// </summary>
            public string SqlString;

            /// <summary>
            /// 是否为where
            /// </summary>
            public bool IsSqlStringWhere;

            /// <summary>
            /// 是否显示复选框
            /// </summary>
            public bool IsShowCheckBox;

            /// <summary>
            /// 需要显示的列
            /// </summary>
            public List<string> ShowColumnList;
            public string ShowColumnList2;

            /// <summary>
            /// 查询结果表
            /// </summary>
            public DataTable SelectDataTable;

            /// <summary>
            /// 是否查询 false：关闭查询界面 true：继续执行代码
            /// </summary>
            public bool IsSelect;

            /// <summary>
            /// 点击返回的数据
            /// </summary>
            public DataRow Select_DataRow;

            /// <summary>
            /// 选择过滤条件的索引
            /// 含义调整：0~19：CommonVariable.Bill_Filter_List的索引值，40：高级选单的修改条件时保存的过滤条件的序号,41:选单页面的颜色过滤
            /// 42：转单的时候，出去已完成的单据 43 物流跟踪用到的列的顺序
            /// 50:仓库品类app中的库存汇总中的双击单品弹出的选单页面 51:仓库品类app中的库存汇总中的双击日期弹出的选单页面
            /// </summary>
            public object Obj1;

            /// <summary>
            /// 按会员id的特殊处理
            /// </summary>
            public object Obj2;

            /// <summary>
            /// 指定物品 颜色尺码，默认是服装行业的，可以通过这个字段进行配置
            /// </summary>
            public static object Obj3;

            /// <summary>
            /// Obj3 is static, so every instance shares it and this constructor does not reset it.
            /// Copies of this struct share ShowColumnList, SelectDataTable and Select_DataRow
            /// because those are references, while the strings and flags are copied. Obj1 and Obj2
            /// start as empty strings, not null, so code reading them as an index value sees a
            /// string until one is assigned.
            /// </summary>
            public Select_Data_Struct(string str1)
            {
                OtherFiler = "";
                FilerList = "";
                SqlString = "";
                IsSqlStringWhere = false;
                IsShowCheckBox = false;
                ShowColumnList = new List<string>();
                ShowColumnList2 = "";
                SelectDataTable = null;
                IsSelect = false;
                Select_DataRow = null;
                Obj1 = "";
                Obj2 = "";
            }

            /// <summary>
            /// 检查SQL语句的嵌套层次,返回是否含有GroupBy语句。
            /// </summary>
            /// <param name="sql"></param>
            /// <returns></returns>
            public bool CheckWhere(string sql)
            {
                //先把Select字单移除，Select（）部分子句，因为那部分会用Where部句，影响判断。
                string Sql = sql.Replace(" Select ", " ").Replace(" select ", " ");
                // The Replace just before this removes only " Select " and " select " with spaces
                // on both sides. This regex has no IgnoreCase, so it removes only uppercase SELECT
                // ... FROM spans that contain no parentheses. IgnorePatternWhitespace changes
                // nothing here, because the pattern holds no literal spaces. Replace clears every
                // copy of the matched text at once.
                foreach (Match m in new Regex(@"\s*SELECT[^())]*FROM[^())]*", RegexOptions.IgnorePatternWhitespace).Matches(Sql))
                {
                    Sql = Sql.Replace(m.Value, " ");
                }

                // After stripping, the result is true only if the text ends in TOP and a number,
                // optionally after SELECT, in any case. For example, "SELECT TOP 5" is left whole
                // and gives true, while "SELECT TOP 5 * FROM t" is removed entirely by the loop
                // above, leaving " ", and gives false.
                Regex regex = new Regex(@"\s*(SELECT\s+)?TOP\s*\d+(\.\d+)?\s*$", RegexOptions.IgnoreCase);
                if (regex.Matches(Sql).Count > 0)
                {
                    return true;//有顶式 TOP
                }
                else
                {
                    return false;//无顶式 TOP
                }
            }

            /// <summary>
            /// 获取排序语句
            /// </summary>
            /// <param name="sql"></param>
            /// <returns></returns>
            public string GetOrderSql(string sql)
            {
                string Sql = "";
                // The result stays empty unless ORDER BY appears in some case, with any amount of
                // whitespace, or none, between the two words.
                if (Regex.Matches(sql, "order\\s*by", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture).Count > 0)
                {
                    string SQL1 = sql.Replace(" Select ", " ").Replace(" select ", " ");
                    // Without Singleline, .* stops at a line break, so each match runs from an
                    // ORDER BY to the end of its line, including leading whitespace, and the loop
                    // keeps only the last match. For example, "SELECT a FROM t ORDER BY a DESC"
                    // yields " ORDER BY a DESC".
                    foreach (object match in new Regex("\\s*order\\s*by.*\\s*?", RegexOptions.IgnoreCase).Matches(SQL1))
                    {
                        Sql = ((Match)match).Value;
                    }
                }
                return Sql;
            }
        }

        /// <summary>
        /// 打印内容
        /// </summary>
        public struct Print_Data
        {
            public string PrintType; //打印 蓝牙、打印服务、usb, wifi,等方式
            public string Title1; //标题
            public string Title2; //副标题1
            public string Ending1; //尾部1
            public string Ending2; //尾部2
            public string Ending3; //尾部3
            public bool IsPrint_BillName; //是否打印单号。
            public int Print_Number; //打印联数。

            public int TitleSize; //标题字号大小
            public int DataSize; //数据字号大小

            public string Bill_Print_SN; //打印单号
            public int Bill_Print_Number; //单据打印次数
            public string Printer_Width;
            public string Printer_GoRowNum;

            public string SetTitle1_Position;
            public string SetTitle2_Position;

            /// <summary>
            /// str1 is ignored. Unlike the parameterless form, this sets IsPrint_BillName to true
            /// and Print_Number and Bill_Print_Number to 1, while TitleSize and DataSize stay 0 and
            /// all text fields become empty strings.
            /// </summary>
            public Print_Data(string str1)
            {
                PrintType = "";
                Title1 = "";
                Title2 = "";
                TitleSize = 0;
                DataSize = 0;
                Ending1 = "";
                Ending2 = "";
                Ending3 = "";
                IsPrint_BillName = true;
                Print_Number = 1;
                Bill_Print_SN = "";
                Bill_Print_Number = 1;
                Printer_Width = "";
                Printer_GoRowNum = "";
                SetTitle1_Position = "";
                SetTitle2_Position = "";
            }
        }

        /// <summary>
        /// 试用版结构体
        /// </summary>
        public struct TrialVersionMessage
        {
            public int CurrentNumber;
            public int ALLNumber;
            public bool IsTrial;
            public string Trial_Remark; //备注

            /// <summary>
            /// str1 is ignored; a new message starts as not a trial, with both counters at zero and
            /// an empty remark.
            /// </summary>
            public TrialVersionMessage(string str1)
            {
                CurrentNumber = 0;
                ALLNumber = 0;
                IsTrial = false;
                Trial_Remark = "";
            }
        }

        /// <summary>
        /// 输入框名称变量
        /// </summary>
        public partial class CtrlMessage
        {
            /// <summary>
            /// 完成按钮
            /// </summary>
            public Button Ctrl_Button_Enter;

            /// <summary>
            /// 清空按钮
            /// </summary>
            public Button Ctrl_Button;

            /// <summary>
            /// 取消按钮
            /// </summary>
            public Button Ctrl_Button_Del;

            /// <summary>
            /// 输入框控件
            /// </summary>
            public Android.Widget.TextView CtrlName;

            /// <summary>
            /// 输入框控件类型
            /// </summary>
            public string CtrlType;

            /// <summary>
            /// 需处理的行
            /// </summary>
            public DataRow Ctrl_DataRow;

            /// <summary>
            /// 控件返回的ID值
            /// </summary>
            public string ReturnID;

            /// <summary>
            /// 显示值
            /// </summary>
            public string ShowText;

            /// <summary>
            /// 数据类型
            /// </summary>
            public string DataType;

            /// <summary>
            /// 显示类型
            /// </summary>
            public string ColumnType;

            /// <summary>
            /// 选单方式，单选或是多选；多选用串码表保存串码数据
            /// </summary>
            public bool IsButtonSelete = true;

            /// <summary>
            /// 多选时用到的
            /// </summary>
            public System.Data.DataRow Ctrl_SelectDataRow;

            /// <summary>
            /// These two fields have no initialiser, so they start as null and 0, while
            /// IsButtonSelete above starts true. Because CtrlMessage is a class, every holder of an
            /// instance sees changes made through any other holder.
            /// </summary>
            public System.Data.DataTable ComBoxDataTable;
            public int ComBoxItem_Index;

            /// <summary>
            /// Ctrl_ComBox的选项
            /// </summary>
            public string[] ComBox_Items;

            /// <summary>
            /// 是否只读
            /// </summary>
            public bool IsReadOnly;

            /// <summary>
            /// 选择点击的是不是U按钮，true是U按钮，false不是U按钮
            /// </summary>
            public bool Is_U_Button;

            /// <summary>
            /// 通用对象
            /// </summary>
            public object Obj1;
            /// <summary>
            /// Obj2 to Obj7 are untyped slots like Obj1; they stay null until something assigns
            /// them, and a reader must cast whatever they hold.
            /// </summary>
            public object Obj2;
            public object Obj3;
            public object Obj4;
            public object Obj5;
            public object Obj6;
            public object Obj7;
        }

        /// <summary>
        /// 条码图片显示的文本
        /// </summary>
        public class BarCodeMessage
        {
            /// <summary>
            /// Every field starts as an empty string, so a new instance has no null text until a
            /// caller assigns one.
            /// </summary>
            public string BarCode_ALL = "";//完整条码
            public string CodeValue = "";//编码
            public string BarCodeValue = "";//条码自编码
            public string NumberValue = "";//数据
            public string PriceValue = "";//价格
            public string BatchNoValue = "";//批号
            public string SNValue = "";//串号
            public string ColorValue = "";//颜色
            public string SizeValue = "";//尺码
        }

        /// <summary>
        /// 自编条码规则结构体
        /// </summary>
        public struct BarCodeRuleMessage
        {
            public string RuleType; //规则类型 一位类型  商品类型 分隔符类型 定长类型
            public string Sign_Code;//分隔符
            public string K_BarCode1; //扩充条码 首字符
            public string K_BarCode2; //扩充条码 尾字符
            public int Code1; //编码起始位
            public int Code2; //编码结束位
            public int ALLCount; //条码总位数
            public int BarCode1; //条码自编码起始位
            public int BarCode2; //条码自编码结束位
            public int Number1; //数量起始位
            public int Number2; //数量结束位
            public int Number3; //数量小数位数
            public int Price1; //价格起始位
            public int Price2; //价格小数位
            public int Price3; //价格小数位
            public int BatchNo1; //批号起始位
            public int BatchNo2; //批号结束位
            public int SN1; //串号起始位
            public int SN2; //串号结束位
            public int Color1; //颜色起始位
            public int Color2; //颜色结束位
            public int Size1; //尺码起始位
            public int Size2; //尺码结束位

            /// <summary>
            /// str1 is ignored; every position and digit count becomes zero and RuleType, Sign_Code
            /// and both K_BarCode strings become empty, where the parameterless form would leave
            /// the strings null.
            /// </summary>
            public BarCodeRuleMessage(string str1)
            {
                RuleType = "";
                Sign_Code = "";

                Code1 = 0;
                Code2 = 0;
                ALLCount = 0;
                BarCode1 = 0;
                BarCode2 = 0;
                Number1 = 0;
                Number2 = 0;
                Number3 = 0;
                Price1 = 0;
                Price2 = 0;
                Price3 = 0;
                BatchNo1 = 0;
                BatchNo2 = 0;
                SN1 = 0;
                SN2 = 0;
                Color1 = 0;
                Color2 = 0;
                Size1 = 0;
                Size2 = 0;

                K_BarCode1 = "";
                K_BarCode2 = "";
            }
        }
    }
}
