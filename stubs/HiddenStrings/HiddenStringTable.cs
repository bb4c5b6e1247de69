// Stand-in for the app's hidden (encrypted) string table, which is not in the project.
// Every hidden-string accessor of the app ends here. It answers with a marker naming the offset
// (for example "#9412"), never with text: nothing is decoded, guessed or written in its place.
namespace HiddenStrings
{
    public static class HiddenStringTable
    {
        public static string Get(int offset) => "#" + offset;

        // The one caller that looks a string up by name (FentaRix.RM.GetString) gets the name as its marker.
        public static string Get(string name) => "#" + name;
    }
}
