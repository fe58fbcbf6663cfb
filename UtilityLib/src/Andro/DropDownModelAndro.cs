/*
 * Adapts a Spinner to the drop-down view model, mapping list positions to item IDs. SetDataset
 * installs a cListPanelAdapter over the given list. The spinner's ItemSelected handler reads that
 * same list to record the chosen ID and call the selection callback. Colour and alignment choices
 * are kept in fields and copied onto the adapter by SetAdapterColor, so they carry over to each
 * new dataset.
 */
using Android.Widget;
using Android.Content.Res;
using Android.Graphics;
using System;
using System.Collections.Generic;
using Android.Views;
using UtilityLib.ViewModel;
using UtilityLib.General;

namespace UtilityLib.Andro
{
    public class DropDownModelAndro : BaseModelAndro, IDropDownViewModel
    {
        Android.App.Activity _context;
        List<cListPanelItem> _dataset;
        /// <summary>
        /// This may stay null. The selection handler checks it before calling.
        /// </summary>
        dropDownItemSelected _dropDownItemSelected = null;

        //parametri private
        string _selectedID = "";
        /// <summary>
        /// These defaults reach the adapter only when SetDataset or a setter runs SetAdapterColor.
        /// </summary>
        Color _textColor = Color.Black;
        Color _textBackgroundColor = Color.White;
        Color _dropDownTextColor = Color.Black;
        Color _dropDownBackgroundColor = Color.White;
        GravityFlags _textAlignment = GravityFlags.Left;


        public DropDownModelAndro(Spinner iSpinner, Android.App.Activity iContext, dropDownItemSelected callbackSelected)
        {
            this.objView = iSpinner;
            _context = iContext;
            _dropDownItemSelected = callbackSelected;

            ((Spinner)objView).ItemSelected += (sender, e) =>
            {
                // e.Position indexes _dataset, the list the current adapter was built from. No
                // selection can occur before SetDataset has installed an adapter.
                _selectedID = _dataset[e.Position].ID;

                //callback se definita
                if (_dropDownItemSelected != null)
                {
                    _dropDownItemSelected(_selectedID);
                }
            };

        }


        #region IDropDownViewModel


        public void SetDataset(List<cListPanelItem> iDataset)
        {
            // The list is kept by reference. The adapter, the selection handler and SetValue all
            // read this same list.
            _dataset = iDataset;

            ((Spinner)objView).Adapter = new cListPanelAdapter(_context, _dataset);
            // A new adapter starts with its own colours, so the stored ones are applied to it
            // again.
            this.SetAdapterColor();
        }

        public void SetItemSelectedCallbackAction(dropDownItemSelected iSelectedCallback)
        {
            _dropDownItemSelected = iSelectedCallback;
        }

        public void SetValue(string iValue)
        {
            // The ID match is case-insensitive, and the first match wins. With no match the
            // selection is left as it was. _dataset must already be set. _selectedID changes only
            // through the ItemSelected handler, not here.
            for (int i = 0; i < _dataset.Count; i++)
            {
                if (_dataset[i].ID.ToLower() == iValue.ToLower())
                {
                    ((Spinner)objView).SetSelection(i);
                    break;
                }
            }
        }

        public string GetValue()
        {
            // Empty until the spinner reports a selection.
            return _selectedID;
        }

        public void SetTextColor(string color)
        {
            // An empty colour leaves the current text colour as it is, whereas the three setters
            // below turn an empty colour into transparent.
            if (String.IsNullOrEmpty(color))
            {
                return;
            }

            // A missing '#' is added, so "FF0000" and "#FF0000" parse to the same colour.
            if (color[0] != '#')
            {
                color = "#" + color;
            }
            _textColor = Color.ParseColor(color);
            this.SetAdapterColor();
        }


        public void SetTextBackgroundColor(string color)
        {
            if (String.IsNullOrEmpty(color))
            {
                _textBackgroundColor = Color.Transparent;
            }
            else
            {
                if (color[0] != '#')
                {
                    color = "#" + color;
                }
                _textBackgroundColor = Color.ParseColor(color);
            }
            this.SetAdapterColor();
        }

        public void SetDropDownTextColor(string color)
        {
            if (String.IsNullOrEmpty(color))
            {
                _dropDownTextColor = Color.Transparent;
            }
            else
            {
                if (color[0] != '#')
                {
                    color = "#" + color;
                }
                _dropDownTextColor = Color.ParseColor(color);
            }
            this.SetAdapterColor();
        }

        public void SetDropDownBackgroundColor(string iColor)
        {
            if (String.IsNullOrEmpty(iColor))
            {
                _dropDownBackgroundColor = Color.Transparent;
            }
            else
            {
                if (iColor[0] != '#')
                {
                    iColor = "#" + iColor;
                }
                _dropDownBackgroundColor = Color.ParseColor(iColor);
            }
            this.SetAdapterColor();
        }

        /// <summary>
        /// Only the field changes here. The adapter picks up the alignment at the next SetDataset
        /// or colour setter, because those run SetAdapterColor. Values other than the three listed
        /// leave the alignment unchanged.
        /// </summary>
        public void SetTextAlignment(Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Left:
                    _textAlignment = GravityFlags.Left;
                    break;

                case Alignment.Right:
                    _textAlignment = GravityFlags.Right;
                    break;

                case Alignment.Center:
                    _textAlignment = GravityFlags.Center;
                    break;

                default:
                    break;
            }
        }
        private void SetAdapterColor()
        {
            // Before SetDataset there is no adapter, and the values wait in the fields.
            if (((Spinner)objView).Adapter != null)
            {
                // The cast relies on the adapter having been installed by SetDataset.
                cListPanelAdapter adapterOrg = (cListPanelAdapter)((Spinner)objView).Adapter;
                adapterOrg.textColor = _textColor;
                adapterOrg.textBackgroundColor = _textBackgroundColor;

                adapterOrg.dropDownTextColor = _dropDownTextColor;
                adapterOrg.dropDownBackgroundColor = _dropDownBackgroundColor;

                adapterOrg.textAlignment = _textAlignment;

            }

        }

        public void SetEnabled(bool enabled)
        {
            // The spinner's first child is taken as the TextView of the shown item. It turns Gray
            // when disabled and goes back to the stored text colour when enabled.
            TextView lTextView = (TextView)((ViewGroup)this.objView).GetChildAt(0);


            if (enabled)
            {
                lTextView.SetTextColor(_textColor);
            }
            else
            {
                lTextView.SetTextColor(Color.Gray);
            }
            ((Spinner)objView).Enabled = enabled;

        }


        #endregion

    }
}
