/*
 * Map contract: sets up pins and a starting PointD position, plus Visibility control.
 */
using System.Collections.Generic;
using UtilityLib.General;

namespace UtilityLib.ViewModel
{
    public interface IMapViewModel
    {
        void SetUpMappa(List<cPinItem> iPins, PointD iStartGeoPos);
        void SetVisibility(Visibility viewStatus);
        Visibility GetVisibility();
    }
}
