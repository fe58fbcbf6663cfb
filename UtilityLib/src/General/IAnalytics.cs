/*
 * Contract for reporting screen views and categorized events that carry a value.
 */
namespace UtilityLib.General
{
	public interface IAnalytics
	{
		void sendScreen(string aScreenName);
		void sendEvent(string aCategory, string aAction, string aLabel, int value);
	}
}
