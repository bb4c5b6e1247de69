using Android.Content;
using FentaRix;

namespace XH_Bill
{
    /// <summary>
    /// Text-by-language look-ups of Bill_Activity.Save_Update_Bill.cs and .SaveComplete.cs. The caller passes the text in the
    /// app's own language (Chinese); no other language pack is in the project, so the text given is
    /// the text shown.
    /// </summary>
    internal static class PDA_Language
    {
        /// <summary>The text of a prompt in the current language (section, text in the app's language).</summary>
        public static string LoadLanguage(string section, string text)
        {
            return text;
        }
    }

    internal static class PromptTextExtensions
    {
        /// <summary>A prompt's text in the current language (the text given, see PDA_Language).</summary>
        public static string PromptText(this string text)
        {
            return PDA_Language.LoadLanguage("", text);
        }
    }

    /// <summary>Message box of the save-and-update step (Bill_Activity.Save_Update_Bill.cs): the app's message dialog.</summary>
    internal static class User_My_iphone_style
    {
        public static void Messagebox(Context context, string message)
        {
            Global_Variables.FunctionSet.MessgeError(context, null, message, "", "", true);
        }

        /// <summary>The same message with an OK button that runs the given step (Bill_Activity.Save_Update_Bill.cs passes FinishClick).</summary>
        public static void Messagebox(Context context, string message, System.EventHandler onOk)
        {
            User_Dialog dialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
            dialog.SetMessage(message);
            dialog.SetButton1("确定", onOk);
            dialog.Show();
        }
    }

    /// <summary>Captions of bill tables.</summary>
    internal static class Control_Title
    {
        /// <summary>The caption of a table kind given by its CE name: its name itself, as no caption table is in the project.</summary>
        public static string GetType_Explain(ref string TableName_CE)
        {
            return TableName_CE;
        }
    }
}
