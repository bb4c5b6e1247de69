/*
 * Turns raw layout and data values into strings and flags. getBoolean and getString interpret
 * property text from the layout file. The getValue overloads pull a field's or parameter's value
 * out of a JSON record and shape it by the field's value type. Failed lookups are caught and give
 * null, while conversions of formatted numbers are not caught.
 */
using System;

using Java.Util;
using Android.Database;
using Android.Graphics;
using Android.Content.Res;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.define;

using Newtonsoft.Json.Linq;

namespace lanvalia.dorvirio.util
{
    public class GridValueUtil
    {
		
        /// <summary>
        /// Returns true only for a fixed set of exact, case-sensitive spellings. Anything else,
        /// including "y", "true", null or empty text, gives false.
        /// </summary>
        public static bool getBoolean(string s)
        {
            if (CString.isNullOrEmpty(s))
            {
                return false;
            }
			
            if (s.Equals("Y"))
            {
                return true;
            }
            else if (s.Equals("True"))
            {
                return true;
            }
            else if (s.Equals("ON"))
            {
                return true;
            }
            else if (s.Equals("1"))
            {
                return true;
            }
            else if (s.Equals("T"))
            {
                return true;
            }
            else if (s.Equals("י"))
            {
                return true;
            }
			
            return false;
        }
		
        /// <summary>
        /// Strips one pair of surrounding double quotes, so "\"Qty\"" becomes "Qty". Null or empty
        /// gives "", and other text comes back unchanged.
        /// </summary>
        public static string getString(string s)
        {
            if (CString.isNullOrEmpty(s))
            {
                return "";
            }
			
            if (s.StartsWith("\"", StringComparison.Ordinal) && s.EndsWith("\"", StringComparison.Ordinal))
            {
                return s.Substring(1, s.Length - 1 - 1);
            }
			
            return s;
        }

        /// <summary>
        /// getValue
        /// </summary>
        public static string getValue(GridField gridField, JObject _Dlist)
        {
            // Needs a field with a value type; it looks up DBFieldName first, then Name.
            if (gridField != null && _Dlist != null && gridField.ValueType != null)
            {
                string itemObj = null;
                // A missing property yields a null token whose ToString throws. The catch turns
                // that into a fallback to Name and, if that also fails, a null result.
                try
                {
                    itemObj = _Dlist [gridField.DBFieldName].ToString ();
                }
                catch {
                }

                if (itemObj == null) {
                    try
                    {
                        itemObj = _Dlist [gridField.Name].ToString ();
                    }
                    catch {
                    }
                }

                if (itemObj != null)
                {
				
                    object o = itemObj;
				
                    // Value types with no case here fall through to null.
                    switch (gridField.ValueType.InnerEnumValue())
                    {
                    case GridValueType.InnerEnum.GridString:
                        {
                            return o.ToString();
                        }
                    case GridValueType.InnerEnum.GridInteger:
                        {
                            if (CString.isNullOrEmpty(gridField.Format))
                            {
                                return o.ToString();
                            }
                            else
                            {
                                // Only the presence of Format matters; its text is not applied.
                                // With a Format, "0042" becomes "42", while text that is not a
                                // whole number throws from Convert and is not caught here.
                                return Convert.ToInt32(o).ToString();
                            }
                        }

                    case GridValueType.InnerEnum.GridFloat:
                        {
                            if (CString.isNullOrEmpty(gridField.Format))
                            {
                                return o.ToString();
                            }
                            else
                            {
                                // With a Format, "3.50" becomes "3.5" under the current culture,
                                // and unparsable text throws.
                                return Convert.ToSingle(o).ToString();
                            }
                           
                        }

                    case GridValueType.InnerEnum.GridDateTime:
                        {
                            try
                            {
                                // The parse only checks that the text is a date, and the original
                                // text is returned. Text that is not a date throws a .NET
                                // FormatException, and null is returned.
                                DateTime temp = Convert.ToDateTime(o);
                                return o.ToString();
                            }
                            catch (Java.Lang.Exception e)
                            {
                                e.PrintStackTrace();
                                return null;
                            }
                            catch (FormatException)
                            {
                                return null;
                            }
                        }
                        
                    }
                }
            }
			
            return null;
        }

       


        /// <summary>
        /// getValue
        /// </summary>
        public static string getValue(GridField gridField, JToken _Dlist)
        {
            // Same lookup as the JObject version; any failure while indexing the token is caught.
            if (gridField != null && _Dlist != null && gridField.ValueType != null)
            {
                string itemObj = null;
                try
                {
                    itemObj = _Dlist [gridField.DBFieldName].ToString ();
                }
                catch {
                }

                if (itemObj == null) {
                    try
                    {
                        itemObj = _Dlist [gridField.Name].ToString ();
                    }
                    catch {
                    }
                }

                if (itemObj != null)
                {
				
                    object o = itemObj;
				
                    switch (gridField.ValueType.InnerEnumValue())
                    {
                    case GridValueType.InnerEnum.GridString:
                        {
                            return o.ToString();
                        }
                    case GridValueType.InnerEnum.GridInteger:
                        {
                            if (CString.isNullOrEmpty(gridField.Format))
                            {
                                return o.ToString();
                            }
                            else
                            {
                                return Convert.ToInt32(o).ToString();
                            }
                        }

                    case GridValueType.InnerEnum.GridFloat:
                        {
                            if (CString.isNullOrEmpty(gridField.Format))
                            {
                                return o.ToString();
                            }
                            else
                            {
                                return Convert.ToSingle(o).ToString();
                            }

                        }

                    case GridValueType.InnerEnum.GridDateTime:
                        {
                            // Unlike the JObject version, the text is parsed with
                            // DateUtil.parseDefault and reformatted. The Java Date's milliseconds
                            // are added to 1970-01-01 UTC, shifted to local time and printed in
                            // the current culture's default format. Example: d.Time of 86400000
                            // gives 1970-01-02 00:00 UTC before the shift.
                            Java.Util.Date d = DateUtil.parseDefault (o.ToString ());
                            if (d != null)
                            {
                                try
                                {
                                    DateTime temp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(d.Time).ToLocalTime();
                                    return temp.ToString();
                                }
                                catch (Java.Lang.Exception e)
                                {
                                    e.PrintStackTrace();
                                    return null;
                                }
                            }
                            // A null parse result leaves the switch, so the method returns null.
                            break;                            
                        }
                        
                    }
                }
            }        

            return null;
        }


        /// <summary>
        /// getValue
        /// </summary>
        public static string getValue(GridParameter gridField, JObject _Dlist)
        {
            // Reads the property named by the parameter's Tag. An empty Tag, a missing property or
            // a failed lookup gives null.
            if (gridField != null && _Dlist != null)
            {
			
                string v = null;
			
                if (gridField.Tag == "")
                {
                    return null;
                }
			
                try
                {
                    v = _Dlist [gridField.Tag].ToString ();
                }
                catch {
                }
				
                return v;
            }
			
            return null;
        }

        /// <summary>
        /// getValue
        /// </summary>
        public static string getValue(GridParameter gridField, JToken _Dlist)
        {
            // Same as the JObject version, through the token indexer.
            if (gridField != null && _Dlist != null)
            {

                string v = null;

                if (gridField.Tag == "")
                {
                    return null;
                }

                try
                {
                    v = _Dlist[gridField.Tag].ToString();
                }
                catch {
                }

                return v;
            }

            return null;
        }

    }
}
