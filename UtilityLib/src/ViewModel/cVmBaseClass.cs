/*
 * Base for screen view models built on a shared cBaseViewModel. It provides lifecycle hooks for
 * subclasses, a per-instance refresh timer, and a background fetch with retries. The timer is
 * stored in settings under a GUID generated for each instance, so a new instance starts with no
 * stored time. forceRefresh is true when no time is stored or more than the given number of hours
 * has passed. GetDataFromServer runs the fetch off the UI thread, then sends the callback and the
 * wait-panel hide back through the model's dispatcher.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace UtilityLib.ViewModel
{
    public class TableModelMethod<T>
    {
        public SetTableDataset<T> CallbackSetDataset;
        public TableRowSelected<T> CallbackSelected;
    }
    public class cVmBaseClass : IBaseModelClass
    {
        private readonly cBaseViewModel _model;

        private string _guid = Guid.NewGuid().ToString();

        /// <summary>
        /// Hours before forceRefresh turns true again; 2 unless the constructor is given another
        /// value.
        /// </summary>
        private int _oreAttesa = 0;

        private Action _datiAggiornatiCallback = null;
        private bool _forceRefresh = false;
        public cVmBaseClass(cBaseViewModel iModel, int iOreAttesa = 2)
        {
            _model = iModel;
            _oreAttesa = iOreAttesa;
        }

        public virtual void onCreate()
        {
        }

        public virtual void onShowView()
        {
            // Showing the view always triggers RefreshData, which does nothing unless overridden.
            RefreshData();
        }

        public virtual void onHideView()
        {
        }

        public virtual void onDestroy()
        {
        }

        public virtual void RefreshData()
        {
        }

        public bool forceRefresh
        {
            get
            {
                _forceRefresh = false;

                if (!_model.vmSettings.Contains(_guid))
                {
                    _forceRefresh = true;
                }
                else
                {
                    string lLastCheck = _model.vmSettings.GetSettingStr(_guid);
                    // The limit is exclusive: with 2 hours, a check exactly 2 hours old still
                    // counts as fresh.
                    if ((DateTime.Now - DateTime.ParseExact(lLastCheck, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture)).TotalHours > _oreAttesa)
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
                    _model.vmSettings.SetSettingStr(_guid, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                }
            }
        }

        public void writeError(Exception ex)
        {
            Console.WriteLine("Errore [" + ex.TargetSite.DeclaringType.FullName + "]: " + ex.Message);
        }

        /// <summary>
        /// Subclasses override this to judge the fetched data; the default accepts the first
        /// attempt that does not throw.
        /// </summary>
        protected virtual bool checkIfSuccess()
        {
            return true;
        }

        protected void GetDataFromServer(Action aGetFunction, Action aCallBack)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {

                    // Up to three attempts. The first one judged successful records the refresh
                    // time by setting forceRefresh to false.
                    for (int retry = 1; retry <= 3; retry++)
                    {
                        try
                        {
                            aGetFunction();
                        }
                        catch
                        {
                            // A fetch that throws counts as a failed attempt
                            continue;
                        }
                        if (checkIfSuccess())
                        {
                            forceRefresh = false;
                            return;
                        }
                    }
                }
                finally
                {
                    // Runs whether an attempt succeeded or all three failed, so the callback must
                    // check the outcome itself. WaitPanel must be set or this throws.
                    _model.Dispatcher.Invoke(aCallBack);
                    _model.Dispatcher.Invoke(_model.WaitPanel.Hide);
                }

            });
        }
    }
}
