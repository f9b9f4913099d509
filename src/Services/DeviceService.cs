/*
 * Singleton facade that resolves the platform IDeviceService from the Xamarin.Forms dependency
 * service on each call. It returns that service's screen size, device check and app version values
 * unchanged, so shared code does not depend on the platform.
 */
using MelvoTix.Xamarin.Base.Base;
using MelvoTix.Xamarin.Base.Interfaces;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Services
{
    public class DeviceService : BaseSingleton<DeviceService>
    {
        private DeviceService() { }

        public int GetHeight() { return global::Xamarin.Forms.DependencyService.Get<IDeviceService>().GetHeight(); }
        public int GetWidth() { return global::Xamarin.Forms.DependencyService.Get<IDeviceService>().GetWidth(); }
        public bool IsIphoneX() { return global::Xamarin.Forms.DependencyService.Get<IDeviceService>().IsIphoneX(); }
        public string GetVersion() { return global::Xamarin.Forms.DependencyService.Get<IDeviceService>().GetVersion(); }
        public int GetBuild() { return global::Xamarin.Forms.DependencyService.Get<IDeviceService>().GetBuild(); }
    }
}
