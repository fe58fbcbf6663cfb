/*
 * Asks for a CustomLocation given an accuracy and a timeout value.
 */
namespace UtilityLib.General
{
    public interface IGps
    {
        CustomLocation GetLocation(int accuracy, int timeout);
    }
}
