/*
 * Styling contract for corner radius and a border width with a colour array.
 */
namespace UtilityLib.ViewModel
{
    public interface IViewModel
    {
        void SetCornerRadius(float iRadius);
        void SetBorder(float iWidth, int[] iColor);
    }
}
