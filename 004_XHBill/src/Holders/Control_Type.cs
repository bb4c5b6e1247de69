using System;
using System.ComponentModel;
using System.Reflection;

namespace XH_Bill
{
    /// <summary>
    /// Control kinds of the assembly bill's detail fields, compared by their description text
    /// (Bill_Assemble_Activity.GoodsList_Updata2.cs: G_Enum.EnumDescription(Control_Type.X)). No description is given
    /// anywhere in the project, so each kind reads as its own name.
    /// </summary>
    internal enum Control_Type
    {
        TextBox,
        ComboBox,
        TableComboBox,
        NumericUpDown,
        IntegerUpDown,
        DecimalLabel,
        DateTimePicker
    }

    /// <summary>Enum helpers used with Control_Type.</summary>
    internal static class G_Enum
    {
        /// <summary>The [Description] text of an enum value, or its name when it has none.</summary>
        public static string EnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
