// Stand-in for Android.Resource: the platform's own resource ids that the app names (android.R).
// Values in the platform's 0x01xxxxxx range.
namespace Android
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int Title = 0x01020016;
            public const int title = Title;
            public const int Text1 = 0x01020014;
            public const int Text2 = 0x01020015;
            public const int Tabcontent = 0x01020011;
            public const int Tabhost = 0x01020012;
            public const int Tabs = 0x01020013;
            public const int List = 0x0102000a;
            public const int Empty = 0x01020004;
        }
        public partial class String
        {
            public const int Cancel = 0x01040000;
            public const int Ok = 0x0104000a;
            public const int DialogAlertTitle = 0x01040014;
            public const int Dialog_Alert = 0x01040015;
        }
        public partial class Drawable
        {
            public const int IcDialogAlert = 0x01080027;
            public const int IcMenuReportImage = 0x0108003f;
            public const int BottomBar = 0x0108009a;
        }
        public partial class Animation
        {
            public const int FadeIn = 0x010a0000;
            public const int FadeOut = 0x010a0001;
            public const int AccelerateInterpolator = 0x010a0005;
            public const int LinearInterpolator = 0x010a0006;
        }
        public partial class Anim
        {
            public const int AccelerateInterpolator = Animation.AccelerateInterpolator;
            public const int LinearInterpolator = Animation.LinearInterpolator;
        }
        public partial class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
            public const int SimpleSpinnerItem = 0x01090008;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
        }
    }
}
