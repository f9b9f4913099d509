/*
 * Android IDeviceService, registered with the Xamarin.Forms dependency service. It reports the
 * screen size in density-independent units and reads the app's version name and version code from
 * the package manager.
 */
using Android.Content;
using MelvoTix.Xamarin.Base.Interfaces;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(MelvoTix.Xamarin.Base.DeviceService))]

namespace MelvoTix.Xamarin.Base
{
    public class DeviceService : IDeviceService
    {
        public int GetWidth()
        {
            // Pixels are divided by density and truncated, so a 1080-pixel width at density 2.625
            // gives 411.
            return (int)(Application.Context.Resources.DisplayMetrics.WidthPixels / Application.Context.Resources.DisplayMetrics.Density);
        }

        public int GetHeight()
        {
            return (int)(Application.Context.Resources.DisplayMetrics.HeightPixels / Application.Context.Resources.DisplayMetrics.Density);
        }

        public bool IsIphoneX()
        {
            // Always false on this platform.
            return false;
        }

        public string GetVersion()
        {
            var context = Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public int GetBuild()
        {
            var context = Application.Context;
            // VersionCode is the integer build number, while GetVersion returns the VersionName
            // display string.
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
        }
    }
}
