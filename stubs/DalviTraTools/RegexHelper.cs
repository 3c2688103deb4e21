// Stand-in for the editor host: its input checks.
using System.Text.RegularExpressions;

namespace DalviTra
{
    public static class RegexHelper
    {
        public static bool IsDigit(string text)
        {
            return text != null && Regex.IsMatch(text, "^[0-9]+$");
        }
    }
}
