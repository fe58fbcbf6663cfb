// Stand-in for the Android platform (AndroidX.Fragment.App): not the real SDK; see README.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    // A fragment shown in its own dialog: the fragment's view becomes the dialog's view.
    public partial class DialogFragment : Fragment
    {
        public const int StyleNormal = 0, StyleNoTitle = 1, StyleNoFrame = 2, StyleNoInput = 3;

        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; } = true;
        public bool ShowsDialog { get; set; } = true;

        public void SetStyle(int style, int theme) { }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireActivity());

        public virtual void Show(FragmentManager manager, string tag)
        {
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual void Dismiss()
        {
            if (Manager != null) Manager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        public virtual void DismissAllowingStateLoss() => Dismiss();

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (Manager != null && IsAdded) Dismiss();
        }

        public virtual void OnCancel(IDialogInterface dialog) { }

        // The dialog is made before the view (so OnCreateView can reach Dialog.Window); the view is put in it after.
        internal void MakeDialog()
        {
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            Dialog.OwnerFragment = this;
        }

        internal void ShowDialog()
        {
            if (View != null && Dialog.ContentView == null) Dialog.SetContentView(View);
            Dialog.Show();
        }

        internal void CloseDialog()
        {
            if (Dialog == null) return;
            var lDialog = Dialog;
            Dialog = null;
            lDialog.OwnerFragment = null;
            lDialog.Dismiss();
        }
    }
}
