/*
 * Adapts a ListView to the table view model for items of type T. The TableModelMethod callbacks
 * handle rows and their rendering. SetDataset only stores the list and passes it to
 * CallbackSetDataset. Clicks look up the item at the clicked position in that same list.
 */
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using UtilityLib.ViewModel;

namespace UtilityLib.Andro
{
    public class TableModelAndro<T> : BaseModelAndro, ITableViewModel<T>
    {
       
        /// <summary>
        /// Both click handlers index into this list by row position.
        /// </summary>
        public List<T> _dataset;

        TableModelMethod<T> _tableModelMethod = null;
        TableRowSelected<T> _clickAction = null;

        public TableModelAndro(ListView iTable, Activity iContext, TableModelMethod<T> aTableModelMethod)
        {
            this.objView = iTable;
            _tableModelMethod = aTableModelMethod;

            ((ListView)this.objView).ItemClick += (sender, e) =>
            {
                // The callbacks are checked at click time, so a callback assigned on the
                // TableModelMethod after construction is still used.
                if (_tableModelMethod != null && _tableModelMethod.CallbackSelected != null)
                {
                    // The adapter must show _dataset in the same order, or the item passed here
                    // will not match the row clicked.
                    _tableModelMethod.CallbackSelected(e.Position, this._dataset[e.Position]);
                }
            };

        }


        #region ITableViewModel

        public void SetDataset(List<T> iDataset)
        {
            _dataset = iDataset;

            // Rows are not bound here. CallbackSetDataset is the only step that gets the list onto
            // the ListView.
            if (_tableModelMethod != null && _tableModelMethod.CallbackSetDataset != null)
            {
                _tableModelMethod.CallbackSetDataset(_dataset);
            }

        }

        /// <summary>
        /// Adds an ItemClick handler on the first call, alongside the constructor's
        /// CallbackSelected handler; both fire on a click. A later call only swaps the action.
        /// </summary>
        public void SetClickAction(TableRowSelected<T> iClickAction)
        {
            bool lPrimaVolta = _clickAction == null;
            _clickAction = iClickAction;
            if (!lPrimaVolta)
                return;

            ((ListView)this.objView).ItemClick += (sender, e) =>
            {
                this._clickAction(e.Position, this._dataset[e.Position]);
            };
        }

        public void refreshDataset()
        {
            // Re-runs CallbackSetDataset with the current list, for example after items were
            // changed in place.
            SetDataset(_dataset);
        }

        #endregion
    }

}
