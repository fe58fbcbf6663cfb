/*
 * Declares a single call that returns a Stream for a given URL.
 */
namespace UtilityLib.General
{
	public interface IDownloadManager
	{
		System.IO.Stream getFileFromUrl(string aUrl);
	}
}
