/*
 * Supplies a list of cListPanelItem to an adapter view, showing each item's DESCR as a TextView
 * both for the closed selection and for drop-down rows. The public style fields are read only when
 * a row view is first created.
 */
using System.Collections.Generic;
using UtilityLib.General;
using Android.Views;
using Android.App;
using Android.Widget;
using Android.Graphics;
using Android.Util;

namespace UtilityLib.Andro
{
    public class cListPanelAdapter : BaseAdapter<string>
    {
        /// <summary>
        /// Count and the rows read this list directly, so they follow the caller's list.
        /// </summary>
        private List<cListPanelItem> items;
        private Activity context;
        public Color textColor = Color.Black;
        public Color textBackgroundColor = Color.White;
        public Color dropDownTextColor = Color.Black;
        public Color dropDownBackgroundColor = Color.White;
        public GravityFlags textAlignment = GravityFlags.Left;

        public cListPanelAdapter(Activity context, List<cListPanelItem> items)
        {
            this.context = context;
            this.items = items;
        }

        /// <summary>
        /// The id is just the position, so an id follows the slot, not the item.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override string this[int position]
        {
            get { return items[position].DESCR; }
        }

        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView tv;
            // Styling is applied only to newly created views; a recycled convertView keeps its
            // earlier style, so later changes to the color fields reach only rows created
            // afterwards.
            if (convertView == null)
            {
                tv = new TextView(this.context);
                tv.SetTextSize(ComplexUnitType.Dip, 14);
                tv.SetTextColor(this.textColor);
                tv.SetBackgroundColor(this.textBackgroundColor);
                // Padding is in pixels: 15 on the left and right, none on top and bottom.
                tv.SetPadding(15, 0, 15, 0);
                tv.Gravity = textAlignment;
            }
            else
                tv = (TextView)convertView;

            tv.Text = items[position].DESCR;
            return tv;
        }
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            TextView tv;
            if (convertView == null)
            {
                tv = new TextView(this.context);
                tv.SetTextSize(ComplexUnitType.Dip, 14);
                tv.SetTextColor(this.dropDownTextColor);
                tv.SetBackgroundColor(this.dropDownBackgroundColor);
                // Drop-down rows get 25 pixels on every side and no gravity, so textAlignment
                // affects only the closed view.
                tv.SetPadding(25, 25, 25, 25);
            }
            else
                tv = (TextView)convertView;

            tv.Text = items[position].DESCR;
            return tv;
        }
    }
}
