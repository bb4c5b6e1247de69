// Stand-in for Android.Text: input types, the text-change event data and editable text.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        NumberFlagSigned = 0x1000, NumberFlagDecimal = 0x2000, NumberVariationNormal = 0, NumberVariationPassword = 0x10,
        TextFlagCapCharacters = 0x1000, TextFlagCapWords = 0x2000, TextFlagAutoCorrect = 0x8000, TextFlagMultiLine = 0x20000,
        TextFlagNoSuggestions = 0x80000,
        TextVariationNormal = 0, TextVariationUri = 0x10, TextVariationEmailAddress = 0x20, TextVariationPersonName = 0x60,
        TextVariationPassword = 0x80, TextVariationVisiblePassword = 0x90,
        DatetimeVariationNormal = 0, DatetimeVariationDate = 0x10, DatetimeVariationTime = 0x20,
        MaskClass = 0xF, MaskVariation = 0xFF0, MaskFlags = 0xFFF000,
        Number = ClassNumber, Datetime = ClassDatetime, Phone = ClassPhone, Text = ClassText,
    }

    /// <summary>Data of TextChanged and BeforeTextChanged: the text and the span that changed.</summary>
    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int beforeCount, int afterCount)
        { Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
        public string Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public partial class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    /// <summary>The changeable text of a text view.</summary>
    public partial interface IEditable : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// Only Length is given here; Android's Editable also changes the text in place (Append,
        /// Insert, Delete, Replace, Clear).
        /// </summary>
        int Length();
    }

    /// <summary>A text view's text as an IEditable.</summary>
    public partial class Editable : Java.Lang.Object, IEditable
    {
        readonly Android.Widget.TextView view;
        public Editable(Android.Widget.TextView view) { this.view = view; }
        public int Length() => view.Text.Length;
        public override string ToString() => view.Text;
    }
}
