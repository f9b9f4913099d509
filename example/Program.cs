// The library's example: plays the device and an Android app's MainActivity, then calls the
// library on the URLs given on the command line.
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using MelvoTix.Xamarin.Base.Droid;
using MelvoTix.Xamarin.Base.Enums;
using MelvoTix.Xamarin.Base.Support;
using Xamarin.Forms.Platform.Android;
using DeviceService = MelvoTix.Xamarin.Base.Services.DeviceService;

// The device: a 1080 x 1920 screen at density 3, and the app's package, version 1.0, build 1.
var activity = new Activity { PackageName = "example.app" };
activity.Resources.DisplayMetrics.WidthPixels = 1080;
activity.Resources.DisplayMetrics.HeightPixels = 1920;
activity.Resources.DisplayMetrics.Density = 3;
activity.PackageManager.Install(new PackageInfo { PackageName = "example.app", VersionName = "1.0", VersionCode = 1 });

// The app's MainActivity.
var bundle = new Bundle();
Forms.Init(activity, bundle);
Config.Init(activity, bundle);
new Xamarin.Forms.Application { MainPage = new Xamarin.Forms.ContentPage() };

SQLiteHelper.Instance.Init("example", 1);
foreach (var url in args)
{
    try
    {
        Console.WriteLine(await Network.Instance.CallApi(url, null, HttpMethodsEnum.GET, isCacheable: true));
    }
    catch (Exception e)
    {
        Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
}

Console.WriteLine("Cached: " + string.Join(", ", Cache.Instance.GetAllCacheIds()));
var device = DeviceService.Instance;
Console.WriteLine($"Screen: {device.GetWidth()} x {device.GetHeight()} dp; version {device.GetVersion()}, build {device.GetBuild()}");
