// Stand-in for the Android platform (Android.Widget): not the real SDK; see README.
using System;
using Android.Views;

namespace Android.Widget
{
    public partial interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public partial interface IListAdapter : IAdapter { }

    public partial interface ISpinnerAdapter : IAdapter { }

    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter() { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) =>
            GetView(position, convertView, parent);
    }

    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        // The item as a Java object: strings become Java strings, other values are wrapped.
        public override Java.Lang.Object GetItem(int position)
        {
            object lItem = this[position];
            switch (lItem)
            {
                case null: return null;
                case Java.Lang.Object lJava: return lJava;
                case string lString: return new Java.Lang.String(lString);
                default: return new Java.Lang.Object.Boxed(lItem);
            }
        }
    }
}
