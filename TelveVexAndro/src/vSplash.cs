/*
 * Launcher screen: it shows the splash theme, waits one second, then starts MainActivity. Because
 * of NoHistory, it is not kept on the back stack once the user leaves it.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Util;
using System.Threading;
using Android.Views;
using Android.Runtime;
using Android.Content.PM;

namespace TelveVex.Andro
{
	[Activity(MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true
		, ScreenOrientation = ScreenOrientation.Portrait
		, Exported = true)]
	public class vSplash : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Unhandled exceptions are only logged. The handler is removed in OnDestroy.
			AndroidEnvironment.UnhandledExceptionRaiser += MyApp_UnhandledExceptionHandler;

			RequestWindowFeature(WindowFeatures.NoTitle);
			// This sleeps on the UI thread, so the activity draws nothing of its own during the
			// wait, and the window shows the splash theme's background.
			Thread.Sleep(1000);
			Intent intent = new Intent(this, typeof(MainActivity));
			intent.SetFlags(ActivityFlags.NewTask);
			StartActivity(intent);
		}

		void MyApp_UnhandledExceptionHandler(object sender, RaiseThrowableEventArgs e)
		{
			String UnhandledException = e.Exception.Message;
			String StackException = e.Exception.StackTrace;
			Log.Error("StartTelveVexMsg", UnhandledException);
			Log.Error("StartTelveVexTrace", StackException);
		}
		protected override void OnDestroy()
		{
			AndroidEnvironment.UnhandledExceptionRaiser -= MyApp_UnhandledExceptionHandler;
			base.OnDestroy();
		}
		protected override void Dispose(Boolean disposing)
		{
			// Unsubscribing here too removes the handler even if the object is disposed without
			// OnDestroy.
			AndroidEnvironment.UnhandledExceptionRaiser -= MyApp_UnhandledExceptionHandler;
			base.Dispose(disposing);
		}
	}
}
