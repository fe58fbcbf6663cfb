// Stand-in for the Android platform (the device's screen and touches on views): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content.Res;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.Host
{
    public partial class Device
    {
        // The visible view tree as indented text: each view with its type, #id, text, image and
        // background colour where set; layouts with nothing to show only indent their children.
        public string RenderView(View root)
        {
            var lSb = new StringBuilder();
            RenderTree(lSb, root, "");
            return lSb.ToString();
        }

        public static void RenderTree(StringBuilder sb, View view, string indent)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return;
            string lLine = Describe(view);
            if (lLine != null) sb.Append(indent).AppendLine(lLine);
            string lInner = lLine != null ? indent + "  " : indent;
            if (view is ViewGroup lGroup && !(view is AdapterView))
            {
                foreach (var lChild in lGroup.VisibleChildren().ToList()) RenderTree(sb, lChild, lInner);
            }
            view.RenderExtra(sb, lInner);
        }

        // The name of a resource id (drawables, icons) as the screen shows it.
        public static string DrawableName(int id) => ResourceTable.NameOf(id) ?? id.ToString();

        static string IdName(int id)
        {
            if (id == View.NoId) return null;
            var lEntry = ResourceTable.Find(id);
            return lEntry != null && lEntry.Type == "Id" && !lEntry.IsPlatform ? lEntry.Name : null;
        }

        static string Describe(View view)
        {
            var lParts = new List<string>();
            string lId = IdName(view.Id);
            if (lId != null) lParts.Add("#" + lId);
            string lText = view.RenderText();
            if (!string.IsNullOrEmpty(lText)) lParts.Add("\"" + lText.Replace("\r", "").Replace("\n", "\\n") + "\"");
            if (view is ImageView lImage && lImage.ImageName != null) lParts.Add("[" + lImage.ImageName + "]");
            var lColor = view.Background?.ShownColor;
            if (lColor.HasValue) lParts.Add("bg=" + lColor.Value);
            if (!view.Enabled) lParts.Add("(disabled)");
            bool lPlainLayout = view.GetType() == typeof(View) || view is ViewGroup && !(view is AdapterView)
                && view.GetType().Namespace == "Android.Widget" || view.GetType() == typeof(ViewGroup);
            if (lParts.Count == 0 && lPlainLayout) return null;
            lParts.Insert(0, view.GetType().Name);
            return string.Join(" ", lParts);
        }

        // The launcher's touches on views: tap/type/key/item/pick/check <id> ...
        public bool TouchView(string verb, string[] args)
        {
            switch (verb)
            {
                case "tap":
                case "type":
                case "key":
                case "item":
                case "pick":
                case "check":
                    break;
                default:
                    return false;
            }
            if (args.Length == 0) throw new ArgumentException(verb + ": which view? (an id name of Resource.Id)");
            // "<id>:<k>" is the k-th view shown with that id (list rows repeat ids); a view
            // without id is named by its type ("Spinner", "Spinner:1").
            string lIdName = args[0];
            int lWhich = 0;
            int lColon = lIdName.LastIndexOf(':');
            if (lColon > 0)
            {
                if (!int.TryParse(lIdName.Substring(lColon + 1), out lWhich))
                    throw new ArgumentException(verb + " " + lIdName + ": after ':' comes a number");
                lIdName = lIdName.Substring(0, lColon);
            }
            var lView = FindShownView(lIdName, lWhich);

            switch (verb)
            {
                case "tap":
                    Tap(lView);
                    break;
                case "type":
                    if (!(lView is EditText lEdit)) throw new ArgumentException(lIdName + " takes no text");
                    lEdit.Text = string.Join(" ", args.Skip(1));
                    break;
                case "key":
                    if (args.Length < 2 || args[1] != "enter") throw new ArgumentException("key <id> enter");
                    if (!(lView is EditText lField)) throw new ArgumentException(lIdName + " takes no keys");
                    var lAction = lField.ImeOptions == ImeAction.Unspecified ? ImeAction.Done : lField.ImeOptions;
                    lField.OnEditorAction(lAction, new KeyEvent(KeyEventActions.Up, Keycode.Enter));
                    break;
                case "item":
                {
                    int lRow = Number(args, verb);
                    if (!(lView is ListView lList)) throw new ArgumentException(lIdName + " is no list");
                    lList.LayoutRows();
                    if (lRow < 0 || lRow >= lList.ChildCount) throw new ArgumentException(lIdName + " has no row " + lRow);
                    lList.PerformItemClick(lList.GetChildAt(lRow), lRow, lList.Adapter.GetItemId(lRow));
                    break;
                }
                case "pick":
                {
                    int lPos = Number(args, verb);
                    if (lView is Spinner lSpinner)
                    {
                        if (lPos < 0 || lPos >= lSpinner.Count) throw new ArgumentException(lIdName + " has no item " + lPos);
                        if (!lSpinner.Enabled) break;
                        lSpinner.SetSelection(lPos);
                    }
                    else if (lView is RadioGroup lGroup)
                    {
                        var lButtons = Enumerable.Range(0, lGroup.ChildCount).Select(lGroup.GetChildAt).OfType<RadioButton>()
                            .Where(b => b.Visibility == ViewStates.Visible).ToList();
                        if (lPos < 0 || lPos >= lButtons.Count) throw new ArgumentException(lIdName + " has no choice " + lPos);
                        if (lButtons[lPos].Enabled) lButtons[lPos].PerformClick();
                    }
                    else throw new ArgumentException(lIdName + " has nothing to pick");
                    break;
                }
                case "check":
                    if (!(lView is CompoundButton lCheck)) throw new ArgumentException(lIdName + " is no check box");
                    if (lCheck.Enabled) lCheck.PerformClick();
                    break;
            }
            return true;
        }

        static int Number(string[] args, string verb)
        {
            if (args.Length < 2 || !int.TryParse(args[1], out int n)) throw new ArgumentException(verb + " <id> <n>");
            return n;
        }

        // A tap: the touch handlers first; if none takes it, the click goes to the view or the
        // nearest parent that handles clicks (a list row: the list's ItemClick), as on Android.
        static void Tap(View view)
        {
            // Both events are at (0, 0); on a device a tap's events carry the coordinates of the
            // touch point, so a handler that reads the position sees the view's origin here.
            bool lTaken = view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, 0));
            lTaken |= view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 0, 0));
            if (lTaken) return;
            View lTarget = view;
            while (lTarget != null)
            {
                if (!lTarget.Enabled) return;
                if (lTarget.HasClickHandler || lTarget is CompoundButton)
                {
                    lTarget.PerformClick();
                    return;
                }
                if (lTarget.Parent is ListView lList)
                {
                    int lPos = lList.IndexOfChild(lTarget);
                    lList.PerformItemClick(lTarget, lPos, lList.Adapter.GetItemId(lPos));
                    return;
                }
                lTarget = lTarget.Parent as View;
            }
        }

        // The which-th shown view with that id name (or of that type when Resource.Id has no
        // such name): the dialog's views first, then the top activity's.
        View FindShownView(string idName, int which)
        {
            var lIds = new HashSet<int>(ResourceTable.FindByName("Id", idName, false).Select(e => e.Id));
            Func<View, bool> lMatch = lIds.Count > 0 ? v => lIds.Contains(v.Id) : v => v.GetType().Name == idName;
            var lFound = new List<View>();
            foreach (var lRoot in TouchRoots())
                Collect(lRoot, lMatch, lFound);
            if (lFound.Count == 0)
                throw new ArgumentException(lIds.Count > 0 ? "#" + idName + " is not on the screen" : "no id '" + idName + "' in Resource.Id, nor a " + idName + " on the screen");
            if (which < 0 || which >= lFound.Count) throw new ArgumentException(idName + " is shown " + lFound.Count + " time(s)");
            return lFound[which];
        }

        static void Collect(View view, Func<View, bool> match, List<View> found)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return;
            if (match(view)) found.Add(view);
            if (view is ListView lList) lList.LayoutRows();
            if (view is ViewGroup lGroup && !(view is Spinner))
            {
                foreach (var lChild in lGroup.VisibleChildren().ToList()) Collect(lChild, match, found);
            }
        }

        IEnumerable<View> TouchRoots()
        {
            var lDialog = ShownDialog;
            if (lDialog?.ContentView != null) yield return lDialog.ContentView;
            var lActivity = TopActivity;
            if (lActivity?.ContentRoot != null) yield return lActivity.ContentRoot;
        }
    }
}
