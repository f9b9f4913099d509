/*
 * Declares queries for screen dimensions, a version string and build number.
 */
namespace MelvoTix.Xamarin.Base.Interfaces
{
    public interface IDeviceService
    {
        bool IsIphoneX();
        int GetWidth();
        int GetHeight();
        string GetVersion();
        int GetBuild();
    }
}
