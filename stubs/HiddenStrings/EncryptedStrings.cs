// Stand-in for the hidden-string accessor EncryptedStrings, called unqualified as EncryptedStrings.Decrypt(n) in 004 (XH_Bill).
public static class EncryptedStrings
{
    public static string Decrypt(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
}
