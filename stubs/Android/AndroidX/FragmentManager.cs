// Stand-in for the Android platform (AndroidX.Fragment.App): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity _activity;
        readonly List<Fragment> _fragments = new List<Fragment>();
        readonly Queue<FragmentTransaction> _pending = new Queue<FragmentTransaction>();
        bool _executing;

        internal FragmentManager(FragmentActivity activity) { _activity = activity; }
        internal FragmentManager(Fragment hostFragment) { HostFragment = hostFragment; }

        internal Fragment HostFragment { get; }
        internal FragmentActivity HostActivity => _activity ?? HostFragment?.Activity;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) =>
            tag == null ? null : _fragments.LastOrDefault(f => f.Tag == tag);

        // Nothing here is ever put on the back stack (AddToBackStack), so there is nothing to pop.
        public bool PopBackStackImmediate(string name, int flags)
        {
            ExecPending();
            return false;
        }

        internal void Enqueue(FragmentTransaction transaction, bool now)
        {
            _pending.Enqueue(transaction);
            // Once the host is created, the transaction runs inside this call. AndroidX commit()
            // only schedules its transaction on the main thread, so commit() returns before it
            // runs.
            if (now || HostState() > 0) ExecPending();
        }

        void ExecPending()
        {
            // A nested call, such as a CommitNow from a lifecycle callback, returns at once. What
            // it queued is run by the outer loop. AndroidX throws IllegalStateException ("already
            // executing transactions") in that case.
            if (_executing) return;
            _executing = true;
            try
            {
                while (_pending.Count > 0)
                {
                    var lTransaction = _pending.Dequeue();
                    lTransaction.Apply();
                }
            }
            finally { _executing = false; }
        }

        // The state the fragments of this manager may reach (their host's state).
        internal int HostState()
        {
            if (HostFragment != null) return HostFragment.State;
            if (_activity == null) return 0;
            switch (_activity.State)
            {
                case 1: return Fragment.ActivityCreated;
                case 2: return Fragment.Started;
                case 3: return Fragment.Resumed;
                default: return Fragment.Initializing;
            }
        }

        internal void DispatchState()
        {
            ExecPending();
            foreach (var lFragment in _fragments.ToList())
                MoveToState(lFragment, Target(lFragment));
        }

        int Target(Fragment fragment)
        {
            if (!fragment.Added) return Fragment.Initializing;
            int lTarget = HostState();
            if (fragment.IsDetached) lTarget = Math.Min(lTarget, Fragment.Created);
            return lTarget;
        }

        internal void AddFragment(Fragment fragment, int containerId, string tag)
        {
            if (fragment.Added && _fragments.Contains(fragment))
                throw new InvalidOperationException("Fragment already added: " + fragment);
            if (fragment.Manager != null && fragment.Manager != this)
                throw new InvalidOperationException("Fragment " + fragment + " is already attached to another FragmentManager.");
            if (tag != null) fragment.Tag = tag;
            if (containerId != 0) fragment.ContainerId = containerId;
            fragment.Manager = this;
            fragment.Added = true;
            fragment.IsDetached = false;
            _fragments.Remove(fragment);
            _fragments.Add(fragment);
            MoveToState(fragment, Target(fragment));
        }

        internal void RemoveFragment(Fragment fragment)
        {
            if (!_fragments.Contains(fragment)) return;
            fragment.Added = false;
            MoveToState(fragment, Fragment.Initializing);
            _fragments.Remove(fragment);
            fragment.Manager = null;
        }

        internal void DetachFragment(Fragment fragment)
        {
            if (fragment.IsDetached) return;
            fragment.IsDetached = true;
            MoveToState(fragment, Target(fragment));
        }

        internal void AttachFragment(Fragment fragment)
        {
            if (!_fragments.Contains(fragment)) { AddFragment(fragment, fragment.ContainerId, fragment.Tag); return; }
            if (!fragment.IsDetached) return;
            fragment.IsDetached = false;
            MoveToState(fragment, Target(fragment));
        }

        internal IEnumerable<Fragment> InContainer(int containerId) =>
            _fragments.Where(f => f.Added && f.ContainerId == containerId).ToList();

        ViewGroup FindContainer(int containerId)
        {
            if (containerId == 0) return null;
            View lView = HostFragment != null ? HostFragment.View?.FindViewById(containerId) : _activity.FindViewById(containerId);
            if (lView == null)
                throw new InvalidOperationException("No view found for id 0x" + containerId.ToString("x") + " for fragment");
            return lView as ViewGroup;
        }

        internal void MoveToState(Fragment f, int target)
        {
            var lActivity = HostActivity;
            while (f.State < target)
            {
                switch (f.State)
                {
                    case Fragment.Initializing:
                        f.OnAttach(lActivity);
                        // savedInstanceState is always null here because nothing is saved.
                        // AndroidX passes the saved Bundle when a fragment is recreated.
                        f.OnCreate(null);
                        f.State = Fragment.Created;
                        break;
                    case Fragment.Created:
                        if (f is DialogFragment lDialogFragment) lDialogFragment.MakeDialog();
                        var lContainer = FindContainer(f.ContainerId);
                        var lInflater = LayoutInflater.From(lActivity);
                        f.View = f.OnCreateView(lInflater, lContainer, null);
                        if (f.View != null && lContainer != null)
                        {
                            if (f.View.Parent is ViewGroup lOld) lOld.RemoveView(f.View);
                            lContainer.AddView(f.View);
                        }
                        // Nothing runs between onCreateView and this call, unlike AndroidX, which
                        // calls onViewCreated there.
                        f.OnActivityCreated(null);
                        f.State = Fragment.ActivityCreated;
                        break;
                    case Fragment.ActivityCreated:
                        f.OnStart();
                        if (f is DialogFragment lShown && lShown.Dialog != null) lShown.ShowDialog();
                        f.State = Fragment.Started;
                        break;
                    case Fragment.Started:
                        f.OnResume();
                        f.State = Fragment.Resumed;
                        break;
                }
                f.DispatchChildren();
                if (f.State > target) break;
            }
            while (f.State > target)
            {
                switch (f.State)
                {
                    case Fragment.Resumed:
                        f.State = Fragment.Started;
                        f.DispatchChildren();
                        f.OnPause();
                        break;
                    case Fragment.Started:
                        f.State = Fragment.ActivityCreated;
                        f.DispatchChildren();
                        f.OnStop();
                        break;
                    case Fragment.ActivityCreated:
                        f.State = Fragment.Created;
                        f.DispatchChildren();
                        if (f is DialogFragment lClosed) lClosed.CloseDialog();
                        // The view is dropped without an onDestroyView call, which AndroidX makes
                        // before it releases a fragment's view.
                        if (f.View?.Parent is ViewGroup lParent) lParent.RemoveView(f.View);
                        f.View = null;
                        break;
                    case Fragment.Created:
                        f.State = Fragment.Initializing;
                        f.DispatchChildren();
                        // No onDetach follows, unlike AndroidX, which calls onDetach after
                        // onDestroy when a fragment leaves its manager.
                        f.OnDestroy();
                        break;
                }
            }
        }

        // The options menu items of this manager's fragments and their children.
        internal void GatherMenu(IMenu menu, MenuInflater inflater)
        {
            foreach (var lFragment in _fragments.ToList())
            {
                if (!lFragment.Added || lFragment.IsDetached || lFragment.State < Fragment.Created) continue;
                if (lFragment.HasOptionsMenu && lFragment.MenuVisibility) lFragment.OnCreateOptionsMenu(menu, inflater);
                if (lFragment.MenuVisibility) lFragment.ChildManagerOrNull?.GatherMenu(menu, inflater);
            }
        }

        internal bool DispatchMenuItem(IMenuItem item)
        {
            foreach (var lFragment in _fragments.ToList())
            {
                if (!lFragment.Added || lFragment.IsDetached || !lFragment.MenuVisibility) continue;
                if (lFragment.HasOptionsMenu && lFragment.OnOptionsItemSelected(item)) return true;
                if (lFragment.ChildManagerOrNull != null && lFragment.ChildManagerOrNull.DispatchMenuItem(item)) return true;
            }
            return false;
        }

    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        enum Kind { Add, Replace, Remove, Attach, Detach }

        sealed partial class Op
        {
            public Kind Kind; public int ContainerId; public Fragment Fragment; public string Tag;
        }

        readonly FragmentManager _manager;
        readonly List<Op> _ops = new List<Op>();
        bool _committed;

        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        FragmentTransaction Do(Kind kind, int containerId, Fragment fragment, string tag)
        {
            if (fragment == null) throw new ArgumentNullException(nameof(fragment));
            _ops.Add(new Op { Kind = kind, ContainerId = containerId, Fragment = fragment, Tag = tag });
            return this;
        }

        internal FragmentTransaction Add(Fragment fragment, string tag) => Do(Kind.Add, 0, fragment, tag);
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Do(Kind.Add, containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Do(Kind.Add, containerViewId, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Do(Kind.Replace, containerViewId, fragment, null);
        internal FragmentTransaction Remove(Fragment fragment) => Do(Kind.Remove, 0, fragment, null);
        public FragmentTransaction Attach(Fragment fragment) => Do(Kind.Attach, 0, fragment, null);
        public FragmentTransaction Detach(Fragment fragment) => Do(Kind.Detach, 0, fragment, null);

        // Runs as soon as the host can take it (at once once the host is created, else when it is).
        public int Commit()
        {
            if (_committed) throw new InvalidOperationException("commit already called");
            _committed = true;
            _manager.Enqueue(this, false);
            return -1;
        }

        internal void CommitNow()
        {
            _committed = true;
            _manager.Enqueue(this, true);
        }

        internal void Apply()
        {
            foreach (var lOp in _ops)
            {
                switch (lOp.Kind)
                {
                    case Kind.Add:
                        _manager.AddFragment(lOp.Fragment, lOp.ContainerId, lOp.Tag);
                        break;
                    case Kind.Replace:
                        foreach (var lOld in _manager.InContainer(lOp.ContainerId))
                            if (lOld != lOp.Fragment) _manager.RemoveFragment(lOld);
                        if (!lOp.Fragment.Added || lOp.Fragment.Manager != _manager)
                            _manager.AddFragment(lOp.Fragment, lOp.ContainerId, lOp.Tag);
                        break;
                    case Kind.Remove: _manager.RemoveFragment(lOp.Fragment); break;
                    case Kind.Attach: _manager.AttachFragment(lOp.Fragment); break;
                    case Kind.Detach: _manager.DetachFragment(lOp.Fragment); break;
                }
            }
        }
    }
}
