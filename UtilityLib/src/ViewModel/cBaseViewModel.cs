/*
 * Base view model for app screens. It holds platform services injected as public fields (settings,
 * dispatcher, message display, wait panel, GPS, local notifications, analytics) along with
 * database names, paths and font settings. The daily database check stores the time of the last
 * check in settings under a fixed key, in a fixed culture-neutral format. Reading forceRefresh
 * reports whether that time is missing or at least a day old, and assigning false records the
 * current time. Analytics calls are skipped when no analytics service is set.
 */
using System;
using System.Globalization;
using UtilityLib.General;
using UtilityLib.Database;
using System.Threading;

namespace UtilityLib.ViewModel
{
    public class cBaseViewModel
    {
        //impostazioni di ambiente
        public bool debugMode;
        public int? waitPanelTheme;
        public int? messagePanelTheme;
        public string messageDividerColor;
        //oggetti di ambiente
        public cBaseDatabase database;
        public IAppInfo Info;
        public ISettings vmSettings;
        public IDispatchOnUIThread Dispatcher;
        public IShowMessage vmMessage;
        public IWaitPanel WaitPanel;
        protected IWaitPanel vmActiveWaitPanel;
        public IGps vmGps;
        public ILocalNotification vmLocalNotification;
        public IAnalytics vmAnalytics;

        public string DBVersion
        {
            get
            {
                if (database == null) return string.Empty;

                return database.GetDBVersion();
            }
        }
        private const string _lastDbUpdateCheck = "lastDbUpdateCheck";
        private bool _forceRefresh = false;
        /// <summary>
        /// Setting true writes nothing, so only a false assignment restarts the one-day timer.
        /// Example: a check 23 hours ago reads false, and one 25 hours ago reads true.
        /// </summary>
        public bool forceRefresh
        {
            get
            {
                _forceRefresh = false;
                
                if (!vmSettings.Contains(_lastDbUpdateCheck))
                {
                    _forceRefresh = true;
                }
                else
                {
                    string lLastCheck = vmSettings.GetSettingStr(_lastDbUpdateCheck);
                    // The stored text is written and read as "dd-MM-yyyy HH:mm:ss", whatever the culture.
                    if ((DateTime.Now - DateTime.ParseExact(lLastCheck, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture)).TotalDays >= 1)
                    {
                        _forceRefresh = true;
                    }
                }
                return _forceRefresh;
            }
            set
            {
                _forceRefresh = value;
                if (!_forceRefresh)
                {
                    vmSettings.SetSettingStr(_lastDbUpdateCheck, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                }
            }
        }
        public DateTime lastDbRefresh
        {
            get
            {
                if (!vmSettings.Contains(_lastDbUpdateCheck))
                {
                    return DateTime.MinValue;
                }
                else
                {
                    // Reads the same stored text as forceRefresh; text in any other format makes
                    // ParseExact throw FormatException.
                    return DateTime.ParseExact(vmSettings.GetSettingStr(_lastDbUpdateCheck), "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                }
            }
        }

        public string DbName = "";
        public string DbNameBundle = "";
        public string bundlePath = "";
        public string LocalPath = "";

        public string appFontName = "";
        public float appFontSize = 14F;

        /// <summary>
        /// Only subclasses create instances. vmSettings and vmMessage must be assigned before
        /// forceRefresh, lastDbRefresh or ShowErrorMessage are used, because those dereference
        /// them.
        /// </summary>
        protected cBaseViewModel()
        {
        }

        public void ShowErrorMessage(string aErrorTitle, string aErrorDescr)
        {
            this.vmMessage.ShowMessage(aErrorTitle, aErrorDescr);
        }

        public delegate void updateDbCallBack(bool aForceReload);

        public virtual void SendAnalyticEvent(string category, string action, string label, int value)
        {
            if (vmAnalytics != null)
            {
                vmAnalytics.sendEvent(category, action, label, value);
            }
        }
        public virtual void SendAnalyticScreen(string screenName)
        {
            if (vmAnalytics != null)
            {
                vmAnalytics.sendScreen(screenName);
            }
        }

        public void showDebugModeScreen()
        {
            try
            {
                if (WaitPanel != null)
                {
                    // Blocks the calling thread for two seconds while the panel is shown, then
                    // hides it through the dispatcher; any exception, including a null Dispatcher,
                    // is swallowed.
                    WaitPanel.Show("Versione di TEST");
                    Thread.Sleep(2000);
                    Dispatcher.Invoke(WaitPanel.Hide);
                }
            }
            catch
            {
                //non fare nulla
            }
        }


    }

}
