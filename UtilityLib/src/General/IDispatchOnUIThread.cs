/*
 * Declares one Invoke that takes an Action for the UI thread to run.
 */
using System;

namespace UtilityLib.General
{
	public interface IDispatchOnUIThread
	{
		void Invoke(Action action);
	}
}
