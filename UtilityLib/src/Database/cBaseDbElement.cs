/*
 * Gives subclasses firstLetterToUpper, which upper-cases the first character and lower-cases the
 * rest, e.g. "hELLO" becomes "Hello"; null or empty gives "".
 */
using System.Linq;

namespace UtilityLib.Database
{
    public class cBaseDbElement
    {
        protected string firstLetterToUpper(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var firstLetter = text.First();
                return char.ToUpper(firstLetter) + string.Join("", text.Skip(1)).ToLower();
            }
            return "";
        }
    }
}
