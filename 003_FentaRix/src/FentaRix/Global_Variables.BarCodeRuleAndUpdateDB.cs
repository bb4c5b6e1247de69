/*
 * Static helpers in FunctionSet that read, and in a few places rewrite, shared settings in
 * Global_Variables: printer codes, barcode rules and screen coefficients. Bill_BarCodeRule is the
 * largest part. It first trims a scanned barcode by the configured leading and trailing counts,
 * then slices it into fields, either by fixed 1-based character positions or by 1-based field
 * numbers after splitting on a separator. UpdateDB runs a fixed series of scalar checks through
 * ExecuteScalar, and each zero result triggers a matching ExecuteNonQuery statement, so later
 * checks can rely on what earlier statements produced. The remaining methods are small string,
 * lookup and scaling helpers that swallow most exceptions and fall back to a default result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Renderscripts;
using Android.Widget;
using Android.Views;
using Android.Webkit;
using Android.Text;
using Android.Text.Style;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Preferences;

using Java;
using Java.Util;
using Java.Lang;
using Java.Util.Logging;
using Org.Json;

using Newtonsoft.Json;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// Turns the comma-separated printer code list in Struct_Print_Data.Bill_Print_SN into
            /// a 20-slot flag array, where each recognised code sets its own fixed slot; for
            /// example "Bill-80,RB-58" sets slots 2 and 5.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool[] Get_Printer_Select()
            {
                // Every slot starts false, so an empty, null or unrecognised setting returns 20
                // false flags; any exception is swallowed and returns the flags set so far.
                bool[] _SelectValue = new bool[20];
                try
                {
                    if (Struct_Print_Data.Bill_Print_SN != "")
                    {

                        // This has a side effect: when the setting equals the EncryptA23("0")
                        // value, it is cleared to "" in the shared struct itself, not only for
                        // this call.
                        if (Struct_Print_Data.Bill_Print_SN == EncryptionSystem.EncryptA23("0"))
                        {
                            Struct_Print_Data.Bill_Print_SN = "";
                        }
                        // Codes are matched exactly after splitting, with no trimming, so " RB-58"
                        // with a leading space or "rb-58" matches no case.
                        string[] _PrinterArray = Struct_Print_Data.Bill_Print_SN.Split(',');
                        foreach (string _PrintSN in _PrinterArray)
                        {
                            switch (_PrintSN)
                            {
                                case "A4-6752":
                                    _SelectValue[0] = true;
                                    break;
                                case "A5-6752":
                                    _SelectValue[1] = true;
                                    break;
                                case "Bill-80":
                                    _SelectValue[2] = true;
                                    break;
                                case "Bill-76":
                                    _SelectValue[3] = true;
                                    break;
                                case "RB-61":
                                    _SelectValue[4] = true;
                                    break;
                                case "RB-58":
                                    _SelectValue[5] = true;
                                    break;
                                case "RB-56":
                                    _SelectValue[6] = true;
                                    break;
                                case "58K":
                                    _SelectValue[7] = true;
                                    break;
                                case "80K":
                                    _SelectValue[8] = true;
                                    break;
                                case "80K-U":
                                    _SelectValue[9] = true;
                                    break;
                                case "Bill-80-S":
                                    _SelectValue[10] = true;
                                    break;
                                case "Bill-80-S-U":
                                    _SelectValue[11] = true;
                                    break;
                                case "K3":
                                    _SelectValue[12] = true;
                                    break;
                                case "Bill-57":
                                    _SelectValue[13] = true;
                                    break;
                                case "SMH58C6":
                                    _SelectValue[14] = true;
                                    break;
                                case "TM":
                                    _SelectValue[15] = true;
                                    break;
                                case "DVP":
                                    _SelectValue[16] = true;
                                    break;
                                case "Question":
                                    _SelectValue[17] = true;
                                    break;
                                case "RB-48":
                                    _SelectValue[18] = true;
                                    break;
                                case "RB-38":
                                    _SelectValue[19] = true;
                                    break;
                                // Unknown codes are ignored rather than rejected; several codes
                                // may be set at once, and a repeated code just sets its slot
                                // again.
                                default:
                                    break;
                            }
                        }
                    }
                }
                catch
                {
                }
                return _SelectValue;
            }

            /// <summary>
            /// Counts a display width in which each character that Encoding.Default encodes to two
            /// or more bytes counts as 2 and every other character counts as 1; for example "A"
            /// plus one multi-byte character gives 3. A null input is treated as "" and returns 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int StringByteLength(string Str)
            {
                if (Str == null)
                {
                    Str = "";
                }

                int _ByteCount = 0;

                try
                {
                    for (int i = 0; i < Str.Length; i++)
                    {
                        // Each character is encoded on its own, so a surrogate half or combining
                        // mark is weighed separately from its neighbour; any exception keeps the
                        // count reached so far.
                        if (int.Parse(System.Text.Encoding.Default.GetBytes(Str[i].ToString()).Length.ToString()) >= 2)
                        {
                            _ByteCount = _ByteCount + 2;
                        }
                        else
                        {
                            _ByteCount++;
                        }
                    }
                }
                catch
                {
                }

                return _ByteCount;
            }

            /// <summary>
            /// Returns the zero-based index of the first element equal to _Value using ordinal
            /// string equality, or -1 when there is no match.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int Find_StringList_Index(string[] StrList, string _Value) //傳入下列表,回傳值是第幾個
            {
                try
                {
                    for (int i = 0; i < StrList.Length; i++)
                    {
                        // A null list, or a null element reached before a match, throws inside the
                        // try, and the method returns -1 even if a later element would have
                        // matched.
                        if (StrList[i].ToString() == _Value)
                        {
                            return i;
                        }
                    }
                }
                catch
                {
                }

                return -1;
            }

            /// <summary>
            /// Parses a scanned barcode using the rule stored in
            /// Global_Variables.Struct_BarCodeRule and returns a BarCodeMessage. Fields not covered
            /// by the rule stay "". The method can return null when no rule applies, and it can
            /// throw for a length mismatch, a bad barcode or code position, or a bad separator, so
            /// callers must handle both outcomes.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Struct_Class.BarCodeMessage Bill_BarCodeRule(Context context, string _BarCode)
            {
                Struct_Class.BarCodeMessage _Message = new Struct_Class.BarCodeMessage();
                _Message.BarCodeValue = "";
                _Message.BatchNoValue = "";
                _Message.NumberValue = "";
                _Message.PriceValue = "";
                _Message.SNValue = "";
                _Message.CodeValue = "";
                _Message.ColorValue = "";
                _Message.SizeValue = "";
                // BarCode_ALL keeps the untrimmed input; the final branch compares against it to
                // detect whether trimming changed anything.
                _Message.BarCode_ALL = _BarCode;

                // Null or empty prefix and suffix counts are normalised to the EncryptA23("0")
                // value, which the trimming step treats as "do not trim"; this rewrites the shared
                // rule struct.
                if (string.IsNullOrEmpty(Global_Variables.Struct_BarCodeRule.K_BarCode1) == true)
                {
                    Global_Variables.Struct_BarCodeRule.K_BarCode1 = "";
                }
                if (string.IsNullOrEmpty(Global_Variables.Struct_BarCodeRule.K_BarCode2) == true)
                {
                    Global_Variables.Struct_BarCodeRule.K_BarCode2 = "";
                }

                if (Global_Variables.Struct_BarCodeRule.K_BarCode1 == "")
                {
                    Global_Variables.Struct_BarCodeRule.K_BarCode1 = EncryptionSystem.EncryptA23("0");
                }
                if (Global_Variables.Struct_BarCodeRule.K_BarCode2 == "")
                {
                    Global_Variables.Struct_BarCodeRule.K_BarCode2 = EncryptionSystem.EncryptA23("0");
                }

                // Both trims share one try, so if K_BarCode1 is not a number, the suffix trim is
                // skipped as well and the barcode passes through untouched.
                try
                {
                    if (Global_Variables.Struct_BarCodeRule.K_BarCode1 != EncryptionSystem.EncryptA23("0") && _BarCode.Length > Convert.ToInt32(Global_Variables.Struct_BarCodeRule.K_BarCode1))
                    {
                        // Removes K_BarCode1 leading characters, but only when the barcode is
                        // strictly longer than that count; for example, with a count of 2,
                        // "XY123456" becomes "123456".
                        _BarCode = _BarCode.Remove(0, Convert.ToInt32(Global_Variables.Struct_BarCodeRule.K_BarCode1));
                    }
                    if (Global_Variables.Struct_BarCodeRule.K_BarCode2 != EncryptionSystem.EncryptA23("0") && _BarCode.Length > Convert.ToInt32(Global_Variables.Struct_BarCodeRule.K_BarCode2))
                    {
                        // Removes K_BarCode2 trailing characters from the already prefix-trimmed
                        // value, again only when it is strictly longer than the count; with a
                        // count of 1, "123456" becomes "12345".
                        _BarCode = _BarCode.Remove(_BarCode.Length - Convert.ToInt32(Global_Variables.Struct_BarCodeRule.K_BarCode2), Convert.ToInt32(Global_Variables.Struct_BarCodeRule.K_BarCode2));
                    }
                }
                catch
                { }

                // In the fixed-length rule, every field is a 1-based inclusive character range
                // [x1, x2] of the trimmed barcode.
                if (Struct_BarCodeRule.RuleType == EncryptionSystem.EncryptA23("1"))//定長
                {
                    // An ALLCount of 0 disables the overall length check; otherwise a length
                    // mismatch throws before any field is read.
                    if (Struct_BarCodeRule.ALLCount != 0 && _BarCode.Length != Struct_BarCodeRule.ALLCount)
                    {
                        throw new System.Exception(EncryptionSystem.EncryptA23("3"));
                    }

                    // BarCode uses != 0 rather than > 0, so negative positions also enter here and
                    // fail in Substring, which leads to the throw below.
                    if (Struct_BarCodeRule.BarCode1 != 0 && Struct_BarCodeRule.BarCode2 != 0)
                    {
                        try
                        {
                            // The start is x1 - 1 and the length is x2 - x1 + 1; for example,
                            // BarCode1 = 3 and BarCode2 = 7 take Substring(2, 5), which is
                            // characters 3 to 7 of the barcode.
                            _Message.BarCodeValue = _BarCode.Substring(Global_Variables.Struct_BarCodeRule.BarCode1 - 1, Global_Variables.Struct_BarCodeRule.BarCode2 - Global_Variables.Struct_BarCodeRule.BarCode1 + 1);
                        }
                        catch
                        {
                            _Message.BarCodeValue = "";
                            // The barcode and code fields are mandatory: a range that does not fit
                            // rethrows a new exception out of the method instead of leaving the
                            // field empty.
                            throw new System.Exception(EncryptionSystem.EncryptA23("4"));
                        }
                    }

                    if (Struct_BarCodeRule.Code1 > 0 && Struct_BarCodeRule.Code2 > 0)
                    {
                        try
                        {
                            _Message.CodeValue = _BarCode.Substring(Global_Variables.Struct_BarCodeRule.Code1 - 1, Global_Variables.Struct_BarCodeRule.Code2 - Global_Variables.Struct_BarCodeRule.Code1 + 1);
                        }
                        catch
                        {
                            _Message.CodeValue = "";
                            throw new System.Exception(EncryptionSystem.EncryptA23("5"));
                        }
                    }

                    if (Struct_BarCodeRule.Number1 > 0 && Struct_BarCodeRule.Number2 > 0)
                    {
                        try
                        {
                            _Message.NumberValue = _BarCode.Substring(Global_Variables.Struct_BarCodeRule.Number1 - 1, Global_Variables.Struct_BarCodeRule.Number2 - Global_Variables.Struct_BarCodeRule.Number1 + 1);
                            // When Number3 is set, the EncryptA23("2") text is inserted before the
                            // last Number3 characters; for example, "12345" with Number3 = 2
                            // becomes "123" + that text + "45".
                            if (Struct_BarCodeRule.Number3 > 0)
                            {
                                _Message.NumberValue = _Message.NumberValue.Insert(_Message.NumberValue.Length - Global_Variables.Struct_BarCodeRule.Number3, EncryptionSystem.EncryptA23("2"));
                            }
                        }
                        catch
                        {
                            // Number, price, batch, serial, colour and size are optional: a bad
                            // range or an Insert position below zero only leaves that field as "".
                            _Message.NumberValue = "";
                        }

                    }

                    if (Struct_BarCodeRule.Price1 > 0 && Struct_BarCodeRule.Price2 > 0)
                    {
                        try
                        {
                            _Message.PriceValue = _BarCode.Substring(Global_Variables.Struct_BarCodeRule.Price1 - 1, Global_Variables.Struct_BarCodeRule.Price2 - Global_Variables.Struct_BarCodeRule.Price1 + 1);
                            if (Struct_BarCodeRule.Price3 > 0)
                            {
                                _Message.PriceValue = _Message.PriceValue.Insert(_Message.PriceValue.Length - Global_Variables.Struct_BarCodeRule.Price3, EncryptionSystem.EncryptA23("2"));
                            }
                        }
                        catch
                        {
                            _Message.PriceValue = "";
                        }
                    }

                    if (Struct_BarCodeRule.BatchNo1 > 0 && Struct_BarCodeRule.BatchNo2 > 0)
                    {
                        try
                        {
                            _Message.BatchNoValue = _BarCode.Substring(Global_Variables.Struct_BarCodeRule.BatchNo1 - 1, Global_Variables.Struct_BarCodeRule.BatchNo2 - Global_Variables.Struct_BarCodeRule.BatchNo1 + 1);
                        }
                        catch
                        {
                            _Message.BatchNoValue = "";
                        }

                    }

                    if (Struct_BarCodeRule.SN1 > 0 && Struct_BarCodeRule.SN2 > 0)
                    {
                        try
                        {
                            _Message.SNValue = _BarCode.Substring(Global_Variables.Struct_BarCodeRule.SN1 - 1, Global_Variables.Struct_BarCodeRule.SN2 - Global_Variables.Struct_BarCodeRule.SN1 + 1);
                        }
                        catch
                        {
                            _Message.SNValue = "";
                        }
                    }

                    if (Struct_BarCodeRule.Color1 > 0 && Struct_BarCodeRule.Color2 > 0)
                    {
                        try
                        {
                            _Message.ColorValue = _BarCode.Substring(Global_Variables.Struct_BarCodeRule.Color1 - 1, Global_Variables.Struct_BarCodeRule.Color2 - Global_Variables.Struct_BarCodeRule.Color1 + 1);
                        }
                        catch
                        {
                            _Message.ColorValue = "";
                        }
                    }

                    if (Struct_BarCodeRule.Size1 > 0 && Struct_BarCodeRule.Size2 > 0)
                    {
                        try
                        {
                            _Message.SizeValue = _BarCode.Substring(Global_Variables.Struct_BarCodeRule.Size1 - 1, Global_Variables.Struct_BarCodeRule.Size2 - Global_Variables.Struct_BarCodeRule.Size1 + 1);
                        }
                        catch
                        {
                            _Message.SizeValue = "";
                        }
                    }
                    // The fixed-length branch always returns the message object and never returns
                    // null.
                    return _Message;
                }// '定長條碼規則(end) 

                else if (Struct_BarCodeRule.RuleType == EncryptionSystem.EncryptA23("6"))//分隔號
                {
                    // In the separator rule, x1 is a 1-based field number after splitting, and the
                    // x2 positions are not used; an empty separator returns null before any
                    // parsing.
                    if (Struct_BarCodeRule.Sign_Code == "")
                    {
                        return null;
                    }


                    // Convert.ToChar needs a one-character string, so a longer or null Sign_Code
                    // throws out of the method uncaught.
                    string[] _BarCodeArray = _BarCode.Split(Convert.ToChar(Struct_BarCodeRule.Sign_Code));
                    if (Struct_BarCodeRule.BarCode1 > 0)
                    {
                        // As in the fixed branch, a barcode or code field number beyond the split
                        // count throws, while the optional fields below are skipped silently when
                        // out of range.
                        if (Struct_BarCodeRule.BarCode1 > _BarCodeArray.Length)
                        {
                            _Message.BarCodeValue = "";
                            throw new System.Exception(EncryptionSystem.EncryptA23("7"));
                        }
                        _Message.BarCodeValue = _BarCodeArray[Struct_BarCodeRule.BarCode1 - 1];
                    }

                    if (Struct_BarCodeRule.Code1 > 0)
                    {
                        if (Struct_BarCodeRule.Code1 > _BarCodeArray.Length)
                        {
                            _Message.CodeValue = "";
                            throw new System.Exception(EncryptionSystem.EncryptA23("8"));
                        }
                        _Message.CodeValue = _BarCodeArray[Struct_BarCodeRule.Code1 - 1];
                    }

                    if (Struct_BarCodeRule.BatchNo1 > 0 && Struct_BarCodeRule.BatchNo1 <= _BarCodeArray.Length)
                    {
                        _Message.BatchNoValue = _BarCodeArray[Struct_BarCodeRule.BatchNo1 - 1];
                    }

                    if (Struct_BarCodeRule.Number1 > 0 && Struct_BarCodeRule.Number1 <= _BarCodeArray.Length)
                    {
                        _Message.NumberValue = _BarCodeArray[Struct_BarCodeRule.Number1 - 1];
                        // This Insert has no try around it, so a Number3 larger than the field's
                        // length throws out of the method, unlike the fixed-length branch.
                        if (Struct_BarCodeRule.Number3 > 0)
                        {
                            _Message.NumberValue = _Message.NumberValue.Insert(_Message.NumberValue.Length - Global_Variables.Struct_BarCodeRule.Number3, EncryptionSystem.EncryptA23("2"));
                        }
                    }

                    if (Struct_BarCodeRule.Price1 > 0 && Struct_BarCodeRule.Price1 <= _BarCodeArray.Length)
                    {
                        _Message.PriceValue = _BarCodeArray[Global_Variables.Struct_BarCodeRule.Price1 - 1];
                        if (Struct_BarCodeRule.Price3 > 0)
                        {
                            // The same applies here: a Price3 larger than the price field makes
                            // Insert throw to the caller.
                            _Message.PriceValue = _Message.PriceValue.Insert(_Message.PriceValue.Length - Global_Variables.Struct_BarCodeRule.Price3, EncryptionSystem.EncryptA23("2"));
                        }
                    }

                    if (Struct_BarCodeRule.SN1 > 0 && Struct_BarCodeRule.SN1 <= _BarCodeArray.Length)
                    {
                        _Message.SNValue = _BarCodeArray[Struct_BarCodeRule.SN1 - 1];
                    }
                    if (Struct_BarCodeRule.Color1 > 0 && Struct_BarCodeRule.Color1 <= _BarCodeArray.Length)
                    {
                        _Message.ColorValue = _BarCodeArray[Struct_BarCodeRule.Color1 - 1];
                    }

                    if (Struct_BarCodeRule.Size1 > 0 && Struct_BarCodeRule.Size1 <= _BarCodeArray.Length)
                    {
                        _Message.SizeValue = _BarCodeArray[Struct_BarCodeRule.Size1 - 1];
                    }
                    return _Message;
                }// '分隔號條碼規則(end)

                else
                {
                    // With any other rule type, the trimmed barcode is returned as BarCodeValue,
                    // but only if the prefix or suffix trim actually changed it.
                    if (_BarCode != _Message.BarCode_ALL)
                    {
                        _Message.BarCodeValue = _BarCode;
                        return _Message;
                    }
                }

                // Reached when no rule type matched and trimming changed nothing, so callers get
                // null.
                return null;
            }

            /// <summary>
            /// Splits a string into _number consecutive pieces, all of equal floor size except the
            /// last, which takes the remainder.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static List<string> String_Separate(string _Str, int _number)//將字串分成指定份數
            {
                try
                {
                    List<string> ArrayStringList = new List<string>();
                    // A string no longer than _number, or a _number of 1 or less, comes back whole
                    // as a single-element list.
                    if (_Str.Length > _number && _number > 1)
                    {
                        int ArraySeparate = _Str.Length % _number;
                        // The piece size is (length - length % n) / n; for example, a 10-character
                        // string with n = 3 gives a size of 3, so the pieces are 3, 3 and 4
                        // characters long.
                        ArraySeparate = (_Str.Length - ArraySeparate) / _number;

                        for (int i = 0; i < _number; i++)
                        {
                            string StrSeparateValue = "";
                            if (i != _number - 1)
                            {
                                StrSeparateValue = _Str.Substring(i * ArraySeparate, ArraySeparate);
                            }
                            else
                            {
                                // The last piece runs from i * size to the end, so no characters
                                // are lost when the length does not divide evenly.
                                StrSeparateValue = _Str.Substring(i * ArraySeparate, _Str.Length - i * ArraySeparate);
                            }
                            ArrayStringList.Add(StrSeparateValue);
                        }

                    }
                    else
                    {
                        ArrayStringList.Add(_Str);
                    }

                    return ArrayStringList;
                }
                catch
                {
                    // A null input throws on .Length and ends up here, returning a list that holds
                    // the single null.
                    List<string> ArrayStringList = new List<string>();
                    ArrayStringList.Add(_Str);
                    return ArrayStringList;
                }
            }

            /// <summary>
            /// Runs the schema checks in a fixed order and returns true when the sequence
            /// completes. Any failure after the first check shows an error through MessgeError and
            /// returns false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool UpdateDB(Context context)
            {
                bool FinishUpdateDB = false;
                string CreateDB = "";
                try
                {
                    var SqlVersion = 1;
                    var SqlNewVersion = 1;
                    try
                    {
                        // Only this first check has its own try, so a failure here is ignored and
                        // the remaining steps still run.
                        if (Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("9"), null, false, false)) == 0)
                        {
                            CreateDB = EncryptionSystem.EncryptA23("10");
                            ExecuteNonQuery(context, CreateDB, null, false, false);
                        }
                    }
                    catch
                    { }

                    // Each block builds its scalar query and its follow-up statement by placing a
                    // name from CommonVariable between EncryptA23 fragments; a zero scalar result
                    // runs the statement. Convert.ToInt16 turns a null scalar into 0 as well.
                    if (Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("11") + Global_Variables.CommonVariable.PDATable_Name + EncryptionSystem.EncryptA23("12"), null, false, false)) == 0)
                    {
                        CreateDB = EncryptionSystem.EncryptA23("13") + Global_Variables.CommonVariable.PDATable_Name + EncryptionSystem.EncryptA23("14");
                        ExecuteNonQuery(context, CreateDB, null, false, false);
                    }

                    // The statement for PDAModule_Android_Name is assembled from several fragments
                    // appended in order; their order matters because they are concatenated into
                    // one statement.
                    if (Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("11") + Global_Variables.CommonVariable.PDAModule_Android_Name + EncryptionSystem.EncryptA23("12"), null, false, false)) == 0)
                    {
                        CreateDB = EncryptionSystem.EncryptA23("13") + Global_Variables.CommonVariable.PDAModule_Android_Name + EncryptionSystem.EncryptA23("15");
                        CreateDB += EncryptionSystem.EncryptA23("16");
                        CreateDB += EncryptionSystem.EncryptA23("17");
                        CreateDB += EncryptionSystem.EncryptA23("18");
                        CreateDB += EncryptionSystem.EncryptA23("19");
                        ExecuteNonQuery(context, CreateDB, null, false, false);
                    }

                    // This check and its statement use different fragments ("20"/"21" and
                    // "22"/"23") from the neighbouring blocks, but the same
                    // PDAModule_Android_Name, so the check depends on the block before it.
                    if (Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("20") + Global_Variables.CommonVariable.PDAModule_Android_Name + EncryptionSystem.EncryptA23("21"), null, false, false)) == 0)
                    {
                        CreateDB = EncryptionSystem.EncryptA23("22") + Global_Variables.CommonVariable.PDAModule_Android_Name + EncryptionSystem.EncryptA23("23");
                        ExecuteNonQuery(context, CreateDB, null, false, false);
                    }

                    if (Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("11") + Global_Variables.CommonVariable.PDAPrice_Module_Name + EncryptionSystem.EncryptA23("12"), null, false, false)) == 0)
                    {
                        // Both price module names are paired with the same "24" fragment, so the
                        // two statements differ only in the inserted name.
                        CreateDB = EncryptionSystem.EncryptA23("13") + Global_Variables.CommonVariable.PDAPrice_Module_Name + EncryptionSystem.EncryptA23("24");
                        ExecuteNonQuery(context, CreateDB, null, false, false);
                    }

                    if (Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("11") + Global_Variables.CommonVariable.PDAPrice_Module2_Name + EncryptionSystem.EncryptA23("12"), null, false, false)) == 0)
                    {
                        CreateDB = EncryptionSystem.EncryptA23("13") + Global_Variables.CommonVariable.PDAPrice_Module2_Name + EncryptionSystem.EncryptA23("24");
                        ExecuteNonQuery(context, CreateDB, null, false, false);
                    }

                    if (Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("11") + Global_Variables.CommonVariable.PDAStore_Module_Name + EncryptionSystem.EncryptA23("12"), null, false, false)) == 0)
                    {
                        CreateDB = EncryptionSystem.EncryptA23("13") + Global_Variables.CommonVariable.PDAStore_Module_Name + EncryptionSystem.EncryptA23("25");
                        ExecuteNonQuery(context, CreateDB, null, false, false);
                    }

                    // Unlike the others, this check and its statement are fixed strings with no
                    // name from CommonVariable.
                    if (Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("26"), null, false, false)) == 0)
                    {
                        CreateDB = EncryptionSystem.EncryptA23("27");
                        ExecuteNonQuery(context, CreateDB, null, false, false);
                    }

                    // A zero result runs statements "29" and "30" and finishes; otherwise the
                    // method reads scalar "31" as the stored version number.
                    if (Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("28"), false, false, false)) == 0)
                    {

                        ExecuteNonQuery(context, EncryptionSystem.EncryptA23("29"), null, false, false);
                        ExecuteNonQuery(context, EncryptionSystem.EncryptA23("30"), null, false, false);
                        FinishUpdateDB = true;
                    }
                    else
                    {
                        SqlNewVersion = Convert.ToInt16(ExecuteScalar(context, EncryptionSystem.EncryptA23("31"), null, false, false));
                        // SqlVersion is fixed at 1; any other stored value is raised to at least 3
                        // by the two steps below, and then statement "32" runs.
                        if (SqlNewVersion != SqlVersion)
                        {
                            if (SqlNewVersion < 2)
                            {
                                SqlNewVersion = 2;
                            }

                            if (SqlNewVersion < 3)
                            {
                                SqlNewVersion = 3;
                            }

                            ExecuteNonQuery(context, EncryptionSystem.EncryptA23("32"), null, false, false);
                        }
                        FinishUpdateDB = true;
                    }
                }
                catch (System.Exception doe)
                {
                    // The error text is the EncryptA23("33") prefix followed by the exception
                    // message; the statement that failed is not reported.
                    MessgeError(context, null, EncryptionSystem.EncryptA23("33") + doe.Message, "", EncryptionSystem.EncryptA23("34"), false);
                    FinishUpdateDB = false;
                }

                return FinishUpdateDB;
            }

            /// <summary>
            /// Removes trailing zeros from a decimal string, such as "12.500" becoming "12.5". Text
            /// without "." is returned unchanged, so "100" keeps its zeros.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string DecmailToString(string _Decmail)
            {

                try
                {
                    if (_Decmail.Contains("."))
                    {
                        // For "12.000", TrimEnd('0') gives "12."; the EndsWith test against the
                        // EncryptA23("2") text then decides whether the trailing '.' is also
                        // removed.
                        string _NewDecmail = _Decmail.TrimEnd('0');
                        if (_NewDecmail.EndsWith(EncryptionSystem.EncryptA23("2")))
                        {
                            _NewDecmail = _NewDecmail.TrimEnd('.');
                        }
                        return _NewDecmail;

                    }
                    else
                    {
                        return _Decmail;
                    }
                }
                catch
                {
                    // A null input throws on Contains and is returned unchanged here.
                    return _Decmail;
                }

            }

            /// <summary>
            /// Scales a width by the screen-width coefficient; a coefficient of exactly 0 is
            /// replaced by 1 in the shared setting, so an unset value leaves widths unscaled.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int GetAndroid_Width(int _Width)
            {
                if (CommonVariable.Android_ScreenWidth_Coefficient == 0)
                {
                    CommonVariable.Android_ScreenWidth_Coefficient = 1;
                }

                // Convert.ToInt32 rounds a fractional product to the nearest integer, with ties to
                // even; for example, 100 × 1.5 gives 150. A coefficient between 0 and 1 still
                // shrinks the width.
                return Convert.ToInt32(_Width * CommonVariable.Android_ScreenWidth_Coefficient);
            }

            /// <summary>
            /// Scales a height by the screen-height coefficient, which is first raised to 1 if it
            /// is below 1, so heights are never reduced. The corrected value is stored back into
            /// the shared setting.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int GetAndroid_Height(int _Height)
            {
                if (CommonVariable.Android_ScreenHeight_Coefficient < 1)
                {
                    CommonVariable.Android_ScreenHeight_Coefficient = 1;
                }
                return Convert.ToInt32(_Height * CommonVariable.Android_ScreenHeight_Coefficient);
            }
        }
    }
}
