/*
 * Checks the Android device services against the test activity held by the shared AppFixture:
 * screen size and version data, keyboard open and close notices raised by layout passes, and
 * runtime permission requests answered through Config. The tests change the activity's display
 * density and granted permissions, and restore the density and clear the permissions before
 * returning.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Android.Content;
using Android.Views.InputMethods;
using MelvoTix.Xamarin.Base.Droid;
using MelvoTix.Xamarin.Base.Services;
using Xunit;
using AndroidPermission = Android.Content.PM.Permission;

namespace Tests
{
    [Collection("App")]
    public class DeviceServicesTests
    {
        /// <summary>
        /// xUnit injects the fixture shared by the "App" collection.
        /// </summary>
        readonly AppFixture app;

        public DeviceServicesTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void DeviceInfoGivesTheScreenInDpAndThePackageVersion()
        {
            var device = DeviceService.Instance;
            // At the fixture's density of 3, a width of 360 dp and a height of 640 dp mean a
            // screen of 1080 by 1920 pixels.
            Assert.Equal(360, device.GetWidth());
            Assert.Equal(640, device.GetHeight());
            Assert.False(device.IsIphoneX());
            Assert.Equal("2.1", device.GetVersion());
            Assert.Equal(21, device.GetBuild());

            var metrics = app.Activity.Resources.DisplayMetrics;
            metrics.Density = 2.625f;
            try
            {
                // 1080 pixels at density 2.625 is about 411.4 dp, which the service reports as
                // 411.
                Assert.Equal(411, device.GetWidth());
            }
            finally
            {
                metrics.Density = 3;
            }
        }

        [Fact]
        public void KeyboardTogglesReachTheHandlerUntilCleared()
        {
            var keyboard = (InputMethodManager)app.Activity.GetSystemService(Context.InputMethodService);
            var layoutPass = app.Activity.Window.DecorView.ViewTreeObserver;
            var toggles = new BlockingCollection<object>();
            // The service passes the keyboard's open state as the sender, so the queue receives
            // true or false.
            KeyboardService.Instance.SetEvent((sender, e) => toggles.Add(sender));

            keyboard.IsAcceptingText = true;
            layoutPass.DispatchOnGlobalLayout();
            // The five-second wait lets the handler run later or on another thread.
            Assert.True(toggles.TryTake(out var opened, 5000));
            Assert.Equal(true, opened);
            // A layout pass with no change in keyboard state raises nothing.
            layoutPass.DispatchOnGlobalLayout();
            Assert.False(toggles.TryTake(out _, 1000));

            keyboard.IsAcceptingText = false;
            layoutPass.DispatchOnGlobalLayout();
            Assert.True(toggles.TryTake(out var closed, 5000));
            Assert.Equal(false, closed);

            // Once the actions are cleared, layout passes reach no handler.
            KeyboardService.Instance.ClearKeyboardToggleActions();
            layoutPass.DispatchOnGlobalLayout();
            Assert.False(toggles.TryTake(out _, 1000));
        }

        [Fact]
        public async Task PermissionsAreGrantedAtOnceOrAskedAndAnswered()
        {
            var activity = app.Activity;
            activity.GrantedPermissions.Add("android.permission.CAMERA");
            // An unchanged request code shows that a permission already granted is reported
            // without asking.
            var lastRequest = activity.RequestCode;
            Assert.True(await PermissionService.Instance.CheckCameraPermission());
            Assert.Equal(lastRequest, activity.RequestCode);
            activity.GrantedPermissions.Clear();

            var storage = PermissionService.Instance.CheckStoragePermission();
            // The task stays pending until the activity's result reaches
            // Config.OnRequestPermissionsResult with the last request code.
            Assert.False(storage.IsCompleted);
            Config.OnRequestPermissionsResult(activity.RequestCode, activity.RequestedPermissions, new[] { AndroidPermission.Granted, AndroidPermission.Granted });
            Assert.True(await storage);

            var location = PermissionService.Instance.CheckLocationPermission();
            Assert.Contains("android.permission.ACCESS_FINE_LOCATION", activity.RequestedPermissions);
            // Denied results complete the task with false instead of throwing.
            Config.OnRequestPermissionsResult(activity.RequestCode, activity.RequestedPermissions, new[] { AndroidPermission.Denied, AndroidPermission.Denied });
            Assert.False(await location);
        }
    }
}
