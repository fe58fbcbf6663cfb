/*
 * Image button contract: image by name, hex background colour, ImageAspect scaling, Visibility and
 * a click Action.
 */
using System;

namespace UtilityLib.ViewModel
{
    public interface IImageButtonViewModel
    {
        void SetImage(string iImageName);
        void SetBackgroundColor(string hexString);
        void SetImageMode(ImageAspect iAspect);
        void SetVisibility(Visibility viewStatus);
        Visibility GetVisibility();
        void CustomClick(Action iAction);
    }
}
