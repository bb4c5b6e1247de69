// Stand-in for the hidden-string accessor le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7 of 003 (FentaRix, lanvalia.dorvirio.*).
// Called qualified and under `using le4viLpgdpvkrbBtOh;`.
namespace le4viLpgdpvkrbBtOh
{
    public static class eEuLqLX3Xb4PrKUDj7
    {
        public static string swSa8eg5Gr(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
