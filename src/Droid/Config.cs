/*
 * Keeps the current Android activity in a static field that the keyboard, popup and
 * view-conversion code read. It also forwards the activity and permission results to the
 * CurrentActivity and Permissions plugins.
 */
using Android.App;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using MelvoTix.Xamarin.Base.Support;
using Application = Android.App.Application;

namespace MelvoTix.Xamarin.Base.Droid
{
    public static class Config
    {
        public static Activity Context;

        public static void Init(Activity activity, Android.OS.Bundle bundle)
        {
            // Init must run before any code reads Config.Context; until then that field is null.
            Config.Context = activity;
            CrossCurrentActivity.Current.Init(activity, bundle);
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // The activity's permission callback must call this, so that the awaited requests in
            // PermissionService can complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
