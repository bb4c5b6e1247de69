/*
 * Defines twenty-six barcode symbology values as a class-based enumeration, each with a name from
 * the le4viLpgdpvkrbBtOh lookup, a declaration-order ordinal and an InnerEnum twin. valueOfString
 * turns a stored name into an instance, and parseFormat turns an instance into a
 * ZXing.BarcodeFormat. Together they form the usual path from a name to a format that ZXing
 * understands, with Code128Auto and CODE_128 as the respective fallbacks. values and valueOf work
 * from the shared list built in the static constructor.
 */
using System;
using System.Collections.Generic;
using lanvalia.dorvirio.@base;

namespace lanvalia.dorvirio.define
{
    public sealed class GridBarcodeType
    {
        /// <summary>
        /// Ordinals run 0 to 25 in this declaration order (Code128A 0, QRCode 25) because each
        /// initializer takes the next counter value before the later reset of nextOrdinal.
        /// </summary>
        public static readonly GridBarcodeType Code128A = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1758), InnerEnum.Code128A);
        public static readonly GridBarcodeType Code128Auto = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1778), InnerEnum.Code128Auto);
        public static readonly GridBarcodeType Code128B = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1804), InnerEnum.Code128B);
        public static readonly GridBarcodeType Code128C = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1824), InnerEnum.Code128C);
        public static readonly GridBarcodeType Code25_Industrial = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1844), InnerEnum.Code25_Industrial);
        public static readonly GridBarcodeType Code25_Interleaved = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1882), InnerEnum.Code25_Interleaved);
        public static readonly GridBarcodeType Code25_Matrix = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1922), InnerEnum.Code25_Matrix);
        public static readonly GridBarcodeType Code39 = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1952), InnerEnum.Code39);
        public static readonly GridBarcodeType Code39Extended = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1968), InnerEnum.Code39Extended);
        public static readonly GridBarcodeType Code93 = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2000), InnerEnum.Code93);
        public static readonly GridBarcodeType Code93Extended = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2016), InnerEnum.Code93Extended);
        public static readonly GridBarcodeType CodeCodabar = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2048), InnerEnum.CodeCodabar);
        public static readonly GridBarcodeType CodeEAN128A = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2074), InnerEnum.CodeEAN128A);
        public static readonly GridBarcodeType CodeEAN128B = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2100), InnerEnum.CodeEAN128B);
        public static readonly GridBarcodeType CodeEAN128C = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2126), InnerEnum.CodeEAN128C);
        public static readonly GridBarcodeType CodeEAN13 = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2152), InnerEnum.CodeEAN13);
        public static readonly GridBarcodeType CodeEAN8 = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2174), InnerEnum.CodeEAN8);
        public static readonly GridBarcodeType CodeMSI = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2194), InnerEnum.CodeMSI);
        public static readonly GridBarcodeType CodePostNet = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2212), InnerEnum.CodePostNet);
        public static readonly GridBarcodeType CodeUPC_A = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2238), InnerEnum.CodeUPC_A);
        public static readonly GridBarcodeType CodeUPC_E0 = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2260), InnerEnum.CodeUPC_E0);
        public static readonly GridBarcodeType CodeUPC_E1 = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2284), InnerEnum.CodeUPC_E1);
        public static readonly GridBarcodeType CodeUPC_Supp2 = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2308), InnerEnum.CodeUPC_Supp2);
        public static readonly GridBarcodeType CodeUPC_Supp5 = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2338), InnerEnum.CodeUPC_Supp5);
        public static readonly GridBarcodeType PDF417 = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2368), InnerEnum.PDF417);
        public static readonly GridBarcodeType QRCode = new GridBarcodeType(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2384), InnerEnum.QRCode);

        /// <summary>
        /// Declared after the instances but filled only in the static constructor, which runs after
        /// every field initializer, so all twenty-six references are set when they are added.
        /// </summary>
        private static readonly List<GridBarcodeType> valueList = new List<GridBarcodeType>();

        static GridBarcodeType()
        {
            valueList.Add(Code128A);
            valueList.Add(Code128Auto);
            valueList.Add(Code128B);
            valueList.Add(Code128C);
            valueList.Add(Code25_Industrial);
            valueList.Add(Code25_Interleaved);
            valueList.Add(Code25_Matrix);
            valueList.Add(Code39);
            valueList.Add(Code39Extended);
            valueList.Add(Code93);
            valueList.Add(Code93Extended);
            valueList.Add(CodeCodabar);
            valueList.Add(CodeEAN128A);
            valueList.Add(CodeEAN128B);
            valueList.Add(CodeEAN128C);
            valueList.Add(CodeEAN13);
            valueList.Add(CodeEAN8);
            valueList.Add(CodeMSI);
            valueList.Add(CodePostNet);
            valueList.Add(CodeUPC_A);
            valueList.Add(CodeUPC_E0);
            valueList.Add(CodeUPC_E1);
            valueList.Add(CodeUPC_Supp2);
            valueList.Add(CodeUPC_Supp5);
            valueList.Add(PDF417);
            valueList.Add(QRCode);
        }

        /// <summary>
        /// Keeps the same order as the instances, so a member's numeric value equals the ordinal of
        /// the matching instance; parseFormat switches on it.
        /// </summary>
        public enum InnerEnum
        {
            Code128A,
            Code128Auto,
            Code128B,
            Code128C,
            Code25_Industrial,
            Code25_Interleaved,
            Code25_Matrix,
            Code39,
            Code39Extended,
            Code93,
            Code93Extended,
            CodeCodabar,
            CodeEAN128A,
            CodeEAN128B,
            CodeEAN128C,
            CodeEAN13,
            CodeEAN8,
            CodeMSI,
            CodePostNet,
            CodeUPC_A,
            CodeUPC_E0,
            CodeUPC_E1,
            CodeUPC_Supp2,
            CodeUPC_Supp5,
            PDF417,
            QRCode
        }

        private readonly string nameValue;
        private readonly int ordinalValue;
        private readonly InnerEnum innerEnumValue;

        /// <summary>
        /// Textual initializer order means this runs after all twenty-six constructors have used
        /// the counter, which started from its default of zero.
        /// </summary>
        private static int nextOrdinal = 0;

        private GridBarcodeType(string name, InnerEnum innerEnum)
        {
            nameValue = name;
            ordinalValue = nextOrdinal++;
            innerEnumValue = innerEnum;
        }

        /// <summary>
        /// Collapses the symbology variants into the coarser ZXing formats: both Code39 types give
        /// CODE_39, both Code93 types give CODE_93, UPC_E0 and UPC_E1 give UPC_E, and both
        /// supplement types give UPC_EAN_EXTENSION. For example, Code39Extended returns CODE_39,
        /// and CodeMSI, which has no case, returns CODE_128.
        /// </summary>
        public static ZXing.BarcodeFormat parseFormat(GridBarcodeType gridBarcodeType)
        {
            // A null type also comes back from valueOfString on null or empty input, so that path
            // still ends at CODE_128.
            if (gridBarcodeType == null)
            {
                return ZXing.BarcodeFormat.CODE_128;
            }

            // Fourteen members have a case here. Any member without one drops out of the switch to
            // the default below.
            switch (gridBarcodeType.InnerEnumValue())
            {
                case InnerEnum.Code39:
                case InnerEnum.Code39Extended:
                    return ZXing.BarcodeFormat.CODE_39;
                case InnerEnum.Code93:
                case InnerEnum.Code93Extended:
                    return ZXing.BarcodeFormat.CODE_93;
                case InnerEnum.CodeCodabar:
                    return ZXing.BarcodeFormat.CODABAR;
                case InnerEnum.CodeEAN8:
                    return ZXing.BarcodeFormat.EAN_8;
                case InnerEnum.CodeEAN13:
                    return ZXing.BarcodeFormat.EAN_13;
                case InnerEnum.CodeUPC_A:
                    return  ZXing.BarcodeFormat.UPC_A;
                case InnerEnum.CodeUPC_E0:
                case InnerEnum.CodeUPC_E1:
                    return ZXing.BarcodeFormat.UPC_E;
                case InnerEnum.CodeUPC_Supp2:
                case InnerEnum.CodeUPC_Supp5:
                    return ZXing.BarcodeFormat.UPC_EAN_EXTENSION;
                case InnerEnum.PDF417:
                    return ZXing.BarcodeFormat.PDF_417;
                case InnerEnum.QRCode:
                    return ZXing.BarcodeFormat.QR_CODE;
            }
            // Reached by the remaining twelve types: the four Code128 types, the three Code25
            // types, the three EAN128 types, CodeMSI and CodePostNet.
            return ZXing.BarcodeFormat.CODE_128;
        }

        /// <summary>
        /// Tests s against each of the twenty-six name keys in turn with case-sensitive ordinal
        /// equality, and the first match wins. Null or empty input returns null, while a non-empty
        /// string that matches nothing returns Code128Auto. So an empty string and an unknown name
        /// give different results here but the same CODE_128 from parseFormat.
        /// </summary>
        public static GridBarcodeType valueOfString(string s)
        {
            if (CString.isNullOrEmpty(s))
            {
                return null;
            }

            // These checks use the same keys as the constructors, so each instance's ToString
            // value maps back to that instance.
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1882)))
            {
                return Code25_Interleaved;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1844)))
            {
                return Code25_Industrial;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1922)))
            {
                return Code25_Matrix;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1952)))
            {
                return Code39;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1968)))
            {
                return Code39Extended;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1758)))
            {
                return Code128A;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1804)))
            {
                return Code128B;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1824)))
            {
                return Code128C;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1778)))
            {
                return Code128Auto;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2000)))
            {
                return Code93;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2016)))
            {
                return Code93Extended;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2194)))
            {
                return CodeMSI;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2212)))
            {
                return CodePostNet;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2048)))
            {
                return CodeCodabar;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2174)))
            {
                return CodeEAN8;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2152)))
            {
                return CodeEAN13;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2238)))
            {
                return CodeUPC_A;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2260)))
            {
                return CodeUPC_E0;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2284)))
            {
                return CodeUPC_E1;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2308)))
            {
                return CodeUPC_Supp2;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2338)))
            {
                return CodeUPC_Supp5;
            }

            // The three EAN128 variants are checked after the UPC names; a match here returns the
            // instance built from the same key.
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2074)))
            {
                return CodeEAN128A;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2100)))
            {
                return CodeEAN128B;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2126)))
            {
                return CodeEAN128C;
            }

            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2368)))
            {
                return PDF417;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2384)))
            {
                return QRCode;
            }
            // Unrecognised names become Code128Auto rather than null, so callers get a usable type
            // for any non-empty input.
            return Code128Auto;
        }

        /// <summary>
        /// Returns the shared list itself rather than a copy, so its contents are the ones valueOf
        /// searches.
        /// </summary>
        public static List<GridBarcodeType> values()
        {
            return valueList;
        }

        public InnerEnum InnerEnumValue()
        {
            return innerEnumValue;
        }

        public int ordinal()
        {
            return ordinalValue;
        }

        public override string ToString()
        {
            return nameValue;
        }

        /// <summary>
        /// Unlike valueOfString, this has no fallback: it throws ArgumentException with the name
        /// when no instance's name matches exactly, and the == comparison is ordinal.
        /// </summary>
        public static GridBarcodeType valueOf(string name)
        {
            foreach (GridBarcodeType enumInstance in GridBarcodeType.values())
            {
                if (enumInstance.nameValue == name)
                {
                    return enumInstance;
                }
            }
            throw new System.ArgumentException(name);
        }
    }
}
