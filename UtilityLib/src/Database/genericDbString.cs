/*
 * A class that wraps one settable string property, valueStr.
 */
namespace UtilityLib.Database
{
    public class genericDbString
    {
        public string valueStr { get; set; }
    }
}
