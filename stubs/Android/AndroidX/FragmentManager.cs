// Stand-in for the Android platform (AndroidX.Fragment.App): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;

        readonly FragmentActivity _activity;
        readonly List<Fragment> _fragments = new List<Fragment>();
        readonly Queue<FragmentTransaction> _pending = new Queue<FragmentTransaction>();
        readonly List<FragmentTransaction> _backStack = new List<FragmentTransaction>();
        bool _executing;

        internal FragmentManager(FragmentActivity activity) { _activity = activity; }
        internal FragmentManager(Fragment hostFragment) { HostFragment = hostFragment; }

        internal Fragment HostFragment { get; }
        internal FragmentActivity HostActivity => _activity ?? HostFragment?.Activity;

        public IList<Fragment> Fragments => _fragments.Where(f => f.Added && !f.IsDetached).ToList();
        public int BackStackEntryCount => _backStack.Count;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) =>
            _fragments.LastOrDefault(f => f.Added && f.ContainerId == id) ?? _fragments.LastOrDefault(f => f.ContainerId == id);

        public Fragment FindFragmentByTag(string tag) =>
            tag == null ? null : _fragments.LastOrDefault(f => f.Tag == tag);

        public bool ExecutePendingTransactions()
        {
            bool lDone = _pending.Count > 0;
            ExecPending();
            return lDone;
        }

        public void PopBackStack() => Android.Host.Device.Current.Post(() => PopBackStackImmediate());
        public bool PopBackStackImmediate() => PopBackStackImmediate(null, 0);
        public bool PopBackStackImmediate(string name, int flags)
        {
            ExecPending();
            if (_backStack.Count == 0) return false;
            int lIndex = _backStack.Count - 1;
            if (name != null)
            {
                lIndex = _backStack.FindLastIndex(t => t.Name == name);
                if (lIndex < 0) return false;
                if ((flags & PopBackStackInclusive) == 0) lIndex++;
            }
            else if ((flags & PopBackStackInclusive) != 0) lIndex = 0;
            if (lIndex >= _backStack.Count) return false;
            for (int i = _backStack.Count - 1; i >= lIndex; i--)
            {
                var lTransaction = _backStack[i];
                _backStack.RemoveAt(i);
                lTransaction.Revert();
            }
            return true;
        }

        internal void Enqueue(FragmentTransaction transaction, bool now)
        {
            _pending.Enqueue(transaction);
            if (now || HostState() > 0) ExecPending();
        }

        void ExecPending()
        {
            if (_executing) return;
            _executing = true;
            try
            {
                while (_pending.Count > 0)
                {
                    var lTransaction = _pending.Dequeue();
                    lTransaction.Apply();
                    if (lTransaction.Name != null || lTransaction.AddedToBackStack) _backStack.Add(lTransaction);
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
            fragment.IsRemoving = false;
            _fragments.Remove(fragment);
            _fragments.Add(fragment);
            MoveToState(fragment, Target(fragment));
        }

        internal void RemoveFragment(Fragment fragment)
        {
            if (!_fragments.Contains(fragment)) return;
            fragment.IsRemoving = true;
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

        internal void ShowHide(Fragment fragment, bool hidden)
        {
            if (fragment.IsHidden == hidden) return;
            fragment.IsHidden = hidden;
            if (fragment.View != null) fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            fragment.OnHiddenChanged(hidden);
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
                        f.OnCreate(null);
                        f.State = Fragment.Created;
                        break;
                    case Fragment.Created:
                        if (f is DialogFragment lDialogFragment && lDialogFragment.ShowsDialog) lDialogFragment.MakeDialog();
                        var lContainer = FindContainer(f.ContainerId);
                        var lInflater = LayoutInflater.From(lActivity);
                        f.View = f.OnCreateView(lInflater, lContainer, null);
                        if (f.View != null)
                        {
                            if (lContainer != null)
                            {
                                if (f.View.Parent is ViewGroup lOld) lOld.RemoveView(f.View);
                                lContainer.AddView(f.View);
                            }
                            if (f.IsHidden) f.View.Visibility = ViewStates.Gone;
                            f.OnViewCreated(f.View, null);
                        }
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
                        f.OnDestroyView();
                        if (f is DialogFragment lClosed) lClosed.CloseDialog();
                        if (f.View?.Parent is ViewGroup lParent) lParent.RemoveView(f.View);
                        f.View = null;
                        break;
                    case Fragment.Created:
                        f.State = Fragment.Initializing;
                        f.DispatchChildren();
                        f.OnDestroy();
                        f.OnDetach();
                        break;
                }
            }
        }

        // The options menu items of this manager's fragments and their children.
        internal void GatherMenu(IMenu menu, MenuInflater inflater)
        {
            foreach (var lFragment in _fragments.ToList())
            {
                if (!lFragment.Added || lFragment.IsDetached || lFragment.IsHidden || lFragment.State < Fragment.Created) continue;
                if (lFragment.HasOptionsMenu && lFragment.MenuVisibility) lFragment.OnCreateOptionsMenu(menu, inflater);
                if (lFragment.MenuVisibility) lFragment.ChildManagerOrNull?.GatherMenu(menu, inflater);
            }
        }

        internal bool DispatchMenuItem(IMenuItem item)
        {
            foreach (var lFragment in _fragments.ToList())
            {
                if (!lFragment.Added || lFragment.IsDetached || lFragment.IsHidden || !lFragment.MenuVisibility) continue;
                if (lFragment.HasOptionsMenu && lFragment.OnOptionsItemSelected(item)) return true;
                if (lFragment.ChildManagerOrNull != null && lFragment.ChildManagerOrNull.DispatchMenuItem(item)) return true;
            }
            return false;
        }

        internal IEnumerable<Fragment> AllFragments => _fragments;
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        enum Kind { Add, Replace, Remove, Attach, Detach, Show, Hide }

        sealed partial class Op
        {
            public Kind Kind; public int ContainerId; public Fragment Fragment; public string Tag;
            public List<Fragment> Removed = new List<Fragment>();
        }

        readonly FragmentManager _manager;
        readonly List<Op> _ops = new List<Op>();
        bool _committed;

        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        internal string Name { get; private set; }
        internal bool AddedToBackStack { get; private set; }

        FragmentTransaction Do(Kind kind, int containerId, Fragment fragment, string tag)
        {
            if (fragment == null) throw new ArgumentNullException(nameof(fragment));
            _ops.Add(new Op { Kind = kind, ContainerId = containerId, Fragment = fragment, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Do(Kind.Add, 0, fragment, tag);
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Do(Kind.Add, containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Do(Kind.Add, containerViewId, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Do(Kind.Replace, containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Do(Kind.Replace, containerViewId, fragment, tag);
        public FragmentTransaction Remove(Fragment fragment) => Do(Kind.Remove, 0, fragment, null);
        public FragmentTransaction Attach(Fragment fragment) => Do(Kind.Attach, 0, fragment, null);
        public FragmentTransaction Detach(Fragment fragment) => Do(Kind.Detach, 0, fragment, null);
        public FragmentTransaction Show(Fragment fragment) => Do(Kind.Show, 0, fragment, null);
        public FragmentTransaction Hide(Fragment fragment) => Do(Kind.Hide, 0, fragment, null);

        public FragmentTransaction AddToBackStack(string name) { AddedToBackStack = true; Name = name; return this; }
        public FragmentTransaction SetTransition(int transit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;
        public bool IsEmpty => _ops.Count == 0;

        public int Commit() => CommitInternal(false);
        public int CommitAllowingStateLoss() => CommitInternal(false);
        public void CommitNow() => CommitInternal(true);
        public void CommitNowAllowingStateLoss() => CommitInternal(true);

        int CommitInternal(bool now)
        {
            if (_committed) throw new InvalidOperationException("commit already called");
            _committed = true;
            _manager.Enqueue(this, now);
            return AddedToBackStack ? _manager.BackStackEntryCount : -1;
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
                        {
                            if (lOld == lOp.Fragment) continue;
                            lOp.Removed.Add(lOld);
                            _manager.RemoveFragment(lOld);
                        }
                        if (!lOp.Fragment.Added || lOp.Fragment.Manager != _manager)
                            _manager.AddFragment(lOp.Fragment, lOp.ContainerId, lOp.Tag);
                        break;
                    case Kind.Remove: _manager.RemoveFragment(lOp.Fragment); break;
                    case Kind.Attach: _manager.AttachFragment(lOp.Fragment); break;
                    case Kind.Detach: _manager.DetachFragment(lOp.Fragment); break;
                    case Kind.Show: _manager.ShowHide(lOp.Fragment, false); break;
                    case Kind.Hide: _manager.ShowHide(lOp.Fragment, true); break;
                }
            }
        }

        // Undoes the operations (popping the back stack).
        internal void Revert()
        {
            for (int i = _ops.Count - 1; i >= 0; i--)
            {
                var lOp = _ops[i];
                switch (lOp.Kind)
                {
                    case Kind.Add: _manager.RemoveFragment(lOp.Fragment); break;
                    case Kind.Replace:
                        _manager.RemoveFragment(lOp.Fragment);
                        foreach (var lOld in lOp.Removed) _manager.AddFragment(lOld, lOld.ContainerId, lOld.Tag);
                        break;
                    case Kind.Remove: _manager.AddFragment(lOp.Fragment, lOp.Fragment.ContainerId, lOp.Fragment.Tag); break;
                    case Kind.Attach: _manager.DetachFragment(lOp.Fragment); break;
                    case Kind.Detach: _manager.AttachFragment(lOp.Fragment); break;
                    case Kind.Show: _manager.ShowHide(lOp.Fragment, true); break;
                    case Kind.Hide: _manager.ShowHide(lOp.Fragment, false); break;
                }
            }
        }
    }
}
