// The string table that Global_Variables.BarCodeRuleAndUpdateDB reads by key as EncryptionSystem.EncryptA23("n") (SQL,
// messages, default values) is not in the project: each key goes to the hidden-string stand-in,
// which answers with a marker naming it ("#n"), never with text.
namespace FentaRix
{
    public static class EncryptionSystem
    {
        public static string EncryptA23(string key)
        {
            return HiddenStrings.HiddenStringTable.Get(key);
        }
    }
}
