/*
 * Generic table contract over row type T: set or refresh the dataset, register a row-click
 * callback, and control Visibility.
 */
using System.Collections.Generic;

namespace UtilityLib.ViewModel
{
    /// <summary>
    /// The click callback gets the row position and that row's item.
    /// </summary>
    public delegate void TableRowSelected<T>(int iPosition, T iObj);
    public delegate void SetTableDataset<T>(List<T> iDataset);
    public interface ITableViewModel<T>
    {
        void SetDataset(List<T> iDataset);
        void refreshDataset();
        void SetClickAction(TableRowSelected<T> iClickAction);
        void SetVisibility(Visibility viewStatus);
        Visibility GetVisibility();
    }
}
