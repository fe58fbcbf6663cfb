// Stand-in for the Android platform (the device: app start, UI queue, activities, dialogs, touches): not the real SDK; see README.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;

namespace Android.Host
{
    // Plays Android's part for an app assembly: creates the [Application], starts the MainLauncher
    // activity, keeps the activity stack, runs the UI queue and takes a person's touches.
    public partial class Device
    {
        const int IdleMillis = 200;
        const int WaitIdleMillis = 1500;
        const int BusyLimitMillis = 30000;

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly List<Activity> _stack = new List<Activity>();
        readonly List<Dialog> _dialogs = new List<Dialog>();
        readonly List<string> _reports = new List<string>();
        readonly DeviceTaskScheduler _scheduler;
        readonly int _uiThreadId;
        Android.Views.InputMethods.InputMethodManager _inputMethods;
        OptionsMenu _openMenu;

        public static Device Current { get; private set; }
        public static bool IsUiThread => Current != null && Thread.CurrentThread.ManagedThreadId == Current._uiThreadId;

        public Assembly AppAssembly { get; }
        public string StorageDir { get; }
        public Application Application { get; private set; }
        public string PackageName { get; }
        internal PackageManager PackageManager { get; } = new PackageManager();
        internal ContentResolver ContentResolver { get; } = new ContentResolver();
        internal string ManifestPath => Path.Combine(Path.GetDirectoryName(AppAssembly.Location), "Properties", "AndroidManifest.xml");

        public Activity TopActivity => _stack.LastOrDefault(a => a.State >= 0);
        // The dialog in front (of the top activity), or null.
        public Dialog ShownDialog
        {
            get
            {
                var lTop = TopActivity;
                return _dialogs.LastOrDefault(d => d.IsShowing && (!(d.Context is Activity lOwner) || lOwner == lTop));
            }
        }

        public Device(Assembly appAssembly, string storageDir)
        {
            AppAssembly = appAssembly;
            StorageDir = Path.GetFullPath(storageDir);
            Directory.CreateDirectory(StorageDir);
            // Environment.SpecialFolder.Personal / MyDocuments point at the device's storage.
            Environment.SetEnvironmentVariable("HOME", StorageDir);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", StorageDir);
            // Every thread's culture is fixed to Italian here whatever the host's setting, so
            // numbers and dates format the Italian way, while on a phone the culture follows the
            // device's language.
            var lCulture = new CultureInfo("it-IT");
            CultureInfo.DefaultThreadCurrentCulture = lCulture;
            CultureInfo.DefaultThreadCurrentUICulture = lCulture;
            CultureInfo.CurrentCulture = lCulture;
            CultureInfo.CurrentUICulture = lCulture;
            _uiThreadId = Thread.CurrentThread.ManagedThreadId;
            _scheduler = new DeviceTaskScheduler(this);
            SynchronizationContext.SetSynchronizationContext(new DeviceSynchronizationContext(this));
            PackageName = ReadPackageName() ?? appAssembly.GetName().Name.ToLowerInvariant();
            Current = this;
        }

        string ReadPackageName()
        {
            if (string.IsNullOrEmpty(AppAssembly.Location) || !File.Exists(ManifestPath)) return null;
            return (string)XDocument.Load(ManifestPath).Root.Attribute("package");
        }

        // Creates the [Application] class, calls OnCreate, starts the MainLauncher activity and drains.
        // Returns the launcher activity's screen as it first shows, then the screen once the queue is idle.
        public string Start()
        {
            string lFirst = null;
            RunUi(() =>
            {
                var lAppType = AppAssembly.GetTypes().FirstOrDefault(t =>
                    typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
                Application = lAppType == null ? new Application() : CreateApplication(lAppType);
                Application.OnCreate();
                var lMain = AppAssembly.GetTypes().FirstOrDefault(t =>
                    typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                if (lMain == null) throw new InvalidOperationException("no [Activity(MainLauncher = true)] in " + AppAssembly.GetName().Name);
                var lIntent = new Intent(Application, lMain) { Action = Intent.ActionMain };
                StartActivity(Application, lIntent, -1);
            });
            if (_queue.TryTake(out var lLaunch)) RunUi(lLaunch);
            lFirst = Screen();
            Drain();
            return lFirst + Screen();
        }

        static Application CreateApplication(Type type)
        {
            var lJni = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (lJni != null) return (Application)lJni.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
            return (Application)Activator.CreateInstance(type, true);
        }

        // ---- UI queue ----

        public void Post(Action action)
        {
            _queue.Add(action);
        }

        internal void PostDelayed(Action action, long delayMillis)
        {
            // Counted as background work, so the drain after a touch waits for it.
            _scheduler.Begin();
            Task.Delay(TimeSpan.FromMilliseconds(Math.Max(0, delayMillis))).ContinueWith(_ =>
            {
                Post(action);
                _scheduler.End();
            }, TaskScheduler.Default);
        }

        // Runs the queue until it has been idle (no UI work and no background task) for a short while.
        public void Drain() => Drain(IdleMillis);

        void Drain(int idleMillis)
        {
            var lIdleSince = DateTime.UtcNow;
            var lStarted = DateTime.UtcNow;
            while (true)
            {
                if (_queue.TryTake(out var lAction, 20))
                {
                    RunUi(lAction);
                    lIdleSince = DateTime.UtcNow;
                    continue;
                }
                if (_scheduler.Busy > 0 && (DateTime.UtcNow - lStarted).TotalMilliseconds < BusyLimitMillis)
                {
                    lIdleSince = DateTime.UtcNow;
                    continue;
                }
                if ((DateTime.UtcNow - lIdleSince).TotalMilliseconds >= idleMillis) break;
            }
        }

        // Runs UI work so that tasks it starts are counted as the device's background work and its
        // exceptions are reported, as a crash would show on the phone.
        void RunUi(Action action)
        {
            var lTask = new Task(action);
            lTask.RunSynchronously(_scheduler);
            if (lTask.IsFaulted)
            {
                var lError = lTask.Exception.InnerException;
                if (!AndroidEnvironment.Raise(lError))
                {
                    // The app carries on after the report here, whereas on Android an exception
                    // left uncaught on the main thread ends the app's process.
                    Report("exception: " + lError.GetType().FullName + ": " + lError.Message);
                    Console.Error.WriteLine(lError);
                }
            }
        }

        // ---- reports ----

        public void Report(string line)
        {
            lock (_reports) _reports.Add(line);
        }

        // ---- activities ----

        internal void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                // An intent with no component class is only reported here, while Android would
                // resolve it to a matching activity and throw ActivityNotFoundException when none
                // handles it.
                Report("intent: " + intent.Describe());
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(intent.ComponentType))
                throw new ActivityNotFoundException("Unable to find explicit activity class " + intent.ComponentType.FullName);
            var lCaller = from as Activity ?? TopActivity;
            var lIntent = new Intent(intent);
            Post(() => Launch(lCaller, lIntent, requestCode));
        }

        void Launch(Activity caller, Intent intent, int requestCode)
        {
            var lPrevious = TopActivity;
            var lActivity = (Activity)Activator.CreateInstance(intent.ComponentType);
            lActivity.Intent = intent;
            if (requestCode >= 0)
            {
                lActivity.ResultTo = caller;
                lActivity.RequestCode = requestCode;
            }
            if (lPrevious != null && lPrevious.State == 3) Pause(lPrevious);
            _stack.Add(lActivity);
            lActivity.PerformCreate();
            Callbacks(c => c.OnActivityCreated(lActivity, null));
            if (lActivity.IsFinishing) return;
            lActivity.PerformStart();
            Callbacks(c => c.OnActivityStarted(lActivity));
            Resume(lActivity);
            if (lPrevious != null && lPrevious.State > 0)
            {
                if (lPrevious.IsFinishing || IsNoHistory(lPrevious)) Destroy(lPrevious);
                else Stop(lPrevious);
            }
        }

        static bool IsNoHistory(Activity activity) =>
            activity.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;

        internal void FinishActivity(Activity activity)
        {
            Post(() => DoFinish(activity));
        }

        void DoFinish(Activity activity)
        {
            if (activity.State < 0 || !_stack.Contains(activity)) return;
            bool lWasTop = activity == TopActivity;
            if (activity.State == 3) Pause(activity);
            _stack.Remove(activity);
            if (activity.ResultTo != null && activity.RequestCode >= 0)
                activity.ResultTo.PendingResults.Add(activity);
            if (lWasTop)
            {
                var lTop = TopActivity;
                if (lTop != null)
                {
                    if (lTop.State == 1)
                    {
                        lTop.PerformStart();
                        Callbacks(c => c.OnActivityStarted(lTop));
                    }
                    if (lTop.State == 2) Resume(lTop);
                }
            }
            Destroy(activity);
        }

        void Resume(Activity activity)
        {
            foreach (var lFinished in activity.PendingResults.ToList())
            {
                activity.PendingResults.Remove(lFinished);
                activity.PerformActivityResult(lFinished.RequestCode, lFinished.ResultCode, lFinished.ResultData);
            }
            activity.PerformResume();
            Callbacks(c => c.OnActivityResumed(activity));
        }

        void Pause(Activity activity)
        {
            _openMenu = null;
            activity.PerformPause();
            Callbacks(c => c.OnActivityPaused(activity));
        }

        void Stop(Activity activity)
        {
            activity.PerformStop();
            Callbacks(c => c.OnActivityStopped(activity));
        }

        void Destroy(Activity activity)
        {
            if (activity.State == 3) Pause(activity);
            if (activity.State == 2) Stop(activity);
            activity.IsFinishing = true;
            activity.PerformDestroy();
            Callbacks(c => c.OnActivityDestroyed(activity));
            _stack.Remove(activity);
            _dialogs.RemoveAll(d => d.Context == activity);
        }

        void Callbacks(Action<Application.IActivityLifecycleCallbacks> call)
        {
            if (Application == null) return;
            foreach (var lCallback in Application.Callbacks.ToList()) call(lCallback);
        }

        internal void SendBroadcast(Context from, Intent intent)
        {
            var lType = intent.ComponentType;
            if (lType == null || !typeof(BroadcastReceiver).IsAssignableFrom(lType))
            {
                // A broadcast without a BroadcastReceiver class as its component is only reported
                // here, whereas Android delivers an action broadcast to the receivers registered
                // with a matching filter.
                Report("broadcast: " + intent.Describe());
                return;
            }
            Post(() =>
            {
                var lReceiver = (BroadcastReceiver)Activator.CreateInstance(lType);
                lReceiver.OnReceive(Application, intent);
            });
        }

        // The alarm, notification and location services live with the peripherals; the input method here.
        internal Java.Lang.Object GetSystemService(Context context, string name)
        {
            var lPeripheral = PeripheralService(name);
            if (lPeripheral != null) return lPeripheral;
            if (name == Context.InputMethodService) return _inputMethods ??= new Android.Views.InputMethods.InputMethodManager();
            return null;
        }

        // ---- dialogs ----

        internal void ShowDialog(Dialog dialog)
        {
            _dialogs.Remove(dialog);
            _dialogs.Add(dialog);
        }

        internal void RemoveDialog(Dialog dialog) => _dialogs.Remove(dialog);

        // ---- touches ----

        // Runs one launcher touch, drains the UI queue and returns the screen.
        public string Touch(string line)
        {
            var lParts = (line ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (lParts.Length == 0) return Screen();
            string lVerb = lParts[0].ToLowerInvariant();
            var lArgs = lParts.Skip(1).ToArray();
            bool lMenuWasOpen = _openMenu != null;
            if (lVerb != "menu") _openMenu = null;
            int lIdle = IdleMillis;
            RunUi(() =>
            {
                try
                {
                    switch (lVerb)
                    {
                        case "show":
                        case "quit":
                            break;
                        case "wait":
                            lIdle = WaitIdleMillis;
                            break;
                        case "back":
                            // Back first closes an open options menu.
                            if (!lMenuWasOpen) Back();
                            break;
                        case "ok":
                            PressDialog(DialogButtonType.Positive);
                            break;
                        case "cancel":
                            PressDialog(DialogButtonType.Negative);
                            break;
                        case "neutral":
                            PressDialog(DialogButtonType.Neutral);
                            break;
                        case "menu":
                            Menu(lArgs);
                            break;
                        default:
                            if (!TouchView(lVerb, lArgs) && !TouchPeripheral(lVerb, lArgs))
                                Report("unknown touch '" + lVerb + "' (show, tap, type, key, item, pick, check, tab, ok, cancel, neutral, menu, marker, info, back, alarms, fire, location, wait, quit)");
                            break;
                    }
                }
                catch (ArgumentException e)
                {
                    Report("touch: " + e.Message);
                }
            });
            Drain(lIdle);
            return Screen();
        }

        void Back()
        {
            var lDialog = ShownDialog;
            if (lDialog != null)
            {
                if (lDialog.Cancelable) lDialog.Cancel();
                return;
            }
            var lTop = TopActivity;
            if (lTop == null) throw new ArgumentException("no activity is shown");
            lTop.OnBackPressed();
        }

        void PressDialog(DialogButtonType which)
        {
            var lDialog = ShownDialog ?? throw new ArgumentException("no dialog is shown");
            if (lDialog.ButtonText(which) != null) lDialog.PressButton(which);
            else if (which == DialogButtonType.Negative && lDialog.Cancelable) lDialog.Cancel();
            else throw new ArgumentException("the dialog has no " + which.ToString().ToLowerInvariant() + " button");
        }

        // The options menu: the items of the fragments that have one (HasOptionsMenu), as Android gathers them.
        void Menu(string[] args)
        {
            var lTop = TopActivity ?? throw new ArgumentException("no activity is shown");
            var lMenu = BuildMenu(lTop) ?? throw new ArgumentException("the screen has no options menu");
            if (args.Length == 0)
            {
                _openMenu = lMenu;
                return;
            }
            if (!int.TryParse(args[0], out int n)) throw new ArgumentException("menu <n>");
            var lItems = lMenu.Items;
            if (n < 0 || n >= lItems.Count) throw new ArgumentException("the menu has no item " + n);
            _openMenu = null;
            ((FragmentActivity)lTop).SupportFragmentManagerOrNull.DispatchMenuItem(lItems[n]);
        }

        internal void OpenOptionsMenu(Activity activity)
        {
            if (activity == TopActivity) _openMenu = BuildMenu(activity);
        }

        static OptionsMenu BuildMenu(Activity activity)
        {
            var lFragments = (activity as FragmentActivity)?.SupportFragmentManagerOrNull;
            // An activity that is not a FragmentActivity gets no options menu here, though on
            // Android any activity can build one in OnCreateOptionsMenu.
            if (lFragments == null) return null;
            var lMenu = new OptionsMenu();
            lFragments.GatherMenu(lMenu, activity.MenuInflater);
            return lMenu.Items.Count > 0 ? lMenu : null;
        }

        // ---- screen ----

        public string Screen()
        {
            var lSb = new StringBuilder();
            var lTop = TopActivity;
            if (lTop == null) lSb.AppendLine("== (home screen: the app has no activity)");
            else
            {
                lSb.Append("== ").AppendLine(lTop.GetType().Name);
                if (lTop.ContentRoot != null) lSb.Append(RenderView(lTop.ContentRoot));
                else if (lTop.GetType().GetCustomAttribute<ActivityAttribute>()?.Theme is string lTheme) lSb.AppendLine("(window " + lTheme + ")");
            }
            var lDialog = ShownDialog;
            if (lDialog != null)
            {
                lSb.Append("-- dialog");
                if (!string.IsNullOrEmpty(lDialog.Title)) lSb.Append(": ").Append(lDialog.Title);
                lSb.AppendLine();
                if (!string.IsNullOrEmpty(lDialog.Message)) lSb.Append("  ").AppendLine(lDialog.Message.Replace("\n", "\n  "));
                if (lDialog.ContentView != null) lSb.Append(RenderView(lDialog.ContentView));
                var lButtons = new List<string>();
                foreach (var (lWhich, lTouch) in new[] { (DialogButtonType.Positive, "ok"), (DialogButtonType.Negative, "cancel"), (DialogButtonType.Neutral, "neutral") })
                {
                    string lText = lDialog.ButtonText(lWhich);
                    if (lText != null) lButtons.Add("[" + lTouch + ": " + lText + "]");
                }
                if (lButtons.Count > 0) lSb.Append("  ").AppendLine(string.Join(" ", lButtons));
            }
            if (_openMenu != null)
            {
                lSb.AppendLine("-- menu");
                var lItems = _openMenu.Items;
                for (int i = 0; i < lItems.Count; i++)
                {
                    var lItem = lItems[i];
                    lSb.Append("  ").Append(i).Append(": ");
                    if (lItem.IsCheckable) lSb.Append(lItem.IsChecked ? "[x] " : "[ ] ");
                    lSb.Append(lItem.Title?.Trim());
                    if (lItem.IconId != 0) lSb.Append(" [").Append(DrawableName(lItem.IconId)).Append(']');
                    lSb.AppendLine();
                }
            }
            lock (_reports)
            {
                foreach (var lLine in _reports) lSb.Append("* ").AppendLine(lLine);
                _reports.Clear();
            }
            return lSb.ToString();
        }

        // Counts the tasks the app starts (Task.Factory.StartNew from UI work) as background work;
        // they run on the thread pool.
        sealed partial class DeviceTaskScheduler : TaskScheduler
        {
            int _busy;

            public DeviceTaskScheduler(Device device) { }

            public int Busy => Volatile.Read(ref _busy);
            public void Begin() => Interlocked.Increment(ref _busy);
            public void End() => Interlocked.Decrement(ref _busy);

            protected override void QueueTask(Task task)
            {
                Begin();
                ThreadPool.UnsafeQueueUserWorkItem(_ =>
                {
                    try { TryExecuteTask(task); }
                    finally { End(); }
                }, null);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) =>
                !taskWasPreviouslyQueued && IsUiThread && TryExecuteTask(task);

            protected override IEnumerable<Task> GetScheduledTasks() => Enumerable.Empty<Task>();
        }

        // `await` on the UI thread comes back through the UI queue.
        sealed partial class DeviceSynchronizationContext : SynchronizationContext
        {
            readonly Device _device;

            public DeviceSynchronizationContext(Device device) { _device = device; }

            public override void Post(SendOrPostCallback d, object state) => _device.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsUiThread) d(state);
                else
                {
                    using var lDone = new ManualResetEventSlim();
                    _device.Post(() => { try { d(state); } finally { lDone.Set(); } });
                    lDone.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

namespace Android.Content
{
    public partial class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
