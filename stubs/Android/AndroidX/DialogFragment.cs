// Stand-in for the Android platform (AndroidX.Fragment.App): not the real SDK; see README.
using Android.App;
using Android.Content;

namespace AndroidX.Fragment.App
{
    // A fragment shown in its own dialog: the fragment's view becomes the dialog's view.
    public partial class DialogFragment : Fragment
    {
        public const int StyleNoFrame = 2;

        public Dialog Dialog { get; private set; }

        // Styles only change a dialog's frame, which the text screen doesn't draw.
        public void SetStyle(int style, int theme) { }

        public virtual void Show(FragmentManager manager, string tag) =>
            manager.BeginTransaction().Add(this, tag).Commit();

        public virtual void Dismiss()
        {
            if (Manager != null) Manager.BeginTransaction().Remove(this).Commit();
        }

        internal void OnDismiss(IDialogInterface dialog)
        {
            if (Manager != null && Added) Dismiss();
        }

        // The dialog is made before the view (so OnCreateView can reach Dialog.Window); the view goes in it after.
        internal void MakeDialog()
        {
            Dialog = new Dialog(Activity);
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
