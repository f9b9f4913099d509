// Stand-in for Mono.Android's Android.Content, Android.Content.PM, Android.Content.Res and
// Android.Util.DisplayMetrics: a context with its screen metrics, its package and its system
// services. What the device holds (screen, installed package) is set by whoever plays the device.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views.InputMethods;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";

        readonly InputMethodManager inputMethodManager = new InputMethodManager();

        public Resources Resources { get; } = new Resources();

        public string PackageName { get; set; }

        public PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>
        /// The service of that name, or null for a service this device does not have.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name)
        {
            return name == InputMethodService ? inputMethodManager : null;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        readonly Dictionary<string, PackageInfo> installed = new Dictionary<string, PackageInfo>();

        /// <summary>
        /// Played by the device: puts a package on it.
        /// </summary>
        public void Install(PackageInfo package)
        {
            installed[package.PackageName] = package;
        }

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName == null || !installed.TryGetValue(packageName, out var package))
                throw new NameNotFoundException(packageName);
            return package;
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; } = 1;
    }
}
