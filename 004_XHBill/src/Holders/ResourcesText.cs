namespace XH_Bill.Resources
{
    // The texts DefaultFrm reads as Resources.System.* and Resources.UI_User.* (titles, button captions, messages and
    // the two grid-type names). They are the app's string resources of those names, which are not in the project:
    // each reads the marker of its name from HiddenStrings.HiddenStringTable, as the other absent texts do.
    // (Inside an activity the plain name Resources is the activity's own Resources, so DefaultFrm names these XH_Bill.Resources.)
    internal static class System
    {
        private static string Get(string name) => global::HiddenStrings.HiddenStringTable.Get("Resources.System." + name);

        public static string DataGridView_Str => Get(nameof(DataGridView_Str));
        public static string DialogButton_Back => Get(nameof(DialogButton_Back));
        public static string DialogButton_OK => Get(nameof(DialogButton_OK));
        public static string ListView_Str => Get(nameof(ListView_Str));
        public static string MessageEror_AutoBIllSave => Get(nameof(MessageEror_AutoBIllSave));
        public static string MessageEror_SettingSave => Get(nameof(MessageEror_SettingSave));
        public static string MessageError_DefaultErrorInto => Get(nameof(MessageError_DefaultErrorInto));
        public static string MessageError_SampleDefaultSave => Get(nameof(MessageError_SampleDefaultSave));
        public static string My_Cursor => Get(nameof(My_Cursor));
        public static string My_Customer => Get(nameof(My_Customer));
        public static string My_DateFormat => Get(nameof(My_DateFormat));
        public static string My_Employee => Get(nameof(My_Employee));
        public static string Title_DataGridView_Type => Get(nameof(Title_DataGridView_Type));
        public static string Title_Sa_Record => Get(nameof(Title_Sa_Record));
    }

    internal static class UI_User
    {
        private static string Get(string name) => global::HiddenStrings.HiddenStringTable.Get("Resources.UI_User." + name);

        public static string Basedata_Store => Get(nameof(Basedata_Store));
        public static string Dialog_PartnersSelect_Title => Get(nameof(Dialog_PartnersSelect_Title));
        public static string Message_NoFind => Get(nameof(Message_NoFind));
        public static string Toast_Text_Save => Get(nameof(Toast_Text_Save));
    }
}
