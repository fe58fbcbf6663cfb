using System;
using System.IO;
using System.Reflection;
using Android.Host;
using BaseLib.ViewModel;

namespace Tests
{
    /// <summary>
    /// The app on a device stand-in, as the launcher runs it: a fresh storage folder (or a given one,
    /// for a restart) and fresh app singletons, as a new process on the phone would have.
    /// </summary>
    public sealed class AppDevice : IDisposable
    {
        private static readonly string _oldHome = Environment.GetEnvironmentVariable("HOME");
        private static readonly string _oldDocuments = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");

        public Device Device { get; }
        public string Storage { get; }
        public string Screen { get; private set; }

        public AppDevice(string aStorage = null)
        {
            Storage = aStorage ?? Path.Combine(Path.GetTempPath(), "appdevice-" + Guid.NewGuid().ToString("N"));
            Type lAppManager = typeof(TelveVex.Andro.MainActivity).Assembly.GetType("TelveVex.Andro.oAppWelnofenAppManager");
            foreach (Type lType in new[] { lAppManager, typeof(cWelnofenViewModel), typeof(cVmNotifiche), typeof(UtilityLib.Andro.oAppManager) })
                foreach (FieldInfo lField in lType.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                    if (lField.FieldType == lType || lField.Name == "IsLoaded")
                        lField.SetValue(null, lField.FieldType == typeof(bool) ? (object)false : null);
            Device = new Device(typeof(TelveVex.Andro.MainActivity).Assembly, Storage);
            Screen = Device.Start();
        }

        /// <summary>Runs the touches one after the other; returns the last screen.</summary>
        public string Touch(params string[] aTouches)
        {
            foreach (string lTouch in aTouches)
                Screen = Device.Touch(lTouch);
            return Screen;
        }

        /// <summary>A new profile through the new-profile screen and the privacy consent.</summary>
        public string CreaProfilo(string aNome, int aComune, int aZona)
        {
            return Touch("type edtNomeProfilo " + aNome, "pick edtComune " + aComune, "pick edtZona " + aZona,
                "tap btnSave", "check chkPrivacy", "tap btnIndietro");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", _oldHome);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", _oldDocuments);
        }
    }
}
