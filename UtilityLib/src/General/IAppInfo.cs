/*
 * Read-only app and device facts: version strings, identifiers, model, tablet flag and GPS status.
 */
namespace UtilityLib.General
{
    public interface IAppInfo
    {
        string AppVersion { get; }
        string DeviceId { get; }
        string OSVersion { get; }
        string DeviceType { get; }
        string Model { get; }
        bool IsTablet { get; }
        bool IsGpsEnabled { get; }
    }
}
