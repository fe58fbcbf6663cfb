/*
 * Implements IDispatchOnUIThread by handing each action to the owning activity's RunOnUiThread.
 */
using System;
using UtilityLib.General;

namespace UtilityLib.Andro
{
    public class androDispacher : IDispatchOnUIThread
    {
        public readonly Android.App.Activity owner;
        public androDispacher(Android.App.Activity owner)
        {
            this.owner = owner;
        }
        public void Invoke(Action action)
        {
            owner.RunOnUiThread(action);
        }
    }
}
