// Stand-in for Android.Text.Method: how a field shows its text (password dots) and which keys it takes.
namespace Android.Text.Method
{
    public partial interface ITransformationMethod : Android.Runtime.IJavaObject
    {
        /// <summary>The text as the field shows it.</summary>
        string GetTransformation(string source, Android.Views.View view);
    }

    /// <summary>Shows every character as a dot.</summary>
    public partial class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
        public string GetTransformation(string source, Android.Views.View view) => new string('\u2022', (source ?? "").Length);
    }

    /// <summary>Shows the text as it is (line breaks as spaces).</summary>
    public partial class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
        public string GetTransformation(string source, Android.Views.View view) => (source ?? "").Replace('\n', ' ').Replace('\r', ' ');
    }
}
