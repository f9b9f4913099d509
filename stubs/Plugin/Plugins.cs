// Stand-in for the Plugin.CurrentActivity and Plugin.Permissions packages: the current activity, and
// runtime permissions checked and requested through it. A request completes when the app passes the
// person's answer to PermissionsImplementation.Current.OnRequestPermissionsResult.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Plugin.CurrentActivity;
using Plugin.Permissions.Abstractions;
using AndroidPermission = Android.Content.PM.Permission;

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; set; }

        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Location,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        readonly Dictionary<int, TaskCompletionSource<Dictionary<string, AndroidPermission>>> requests =
            new Dictionary<int, TaskCompletionSource<Dictionary<string, AndroidPermission>>>();
        int lastRequestCode;

        static string[] AndroidNames(Permission permission)
        {
            switch (permission)
            {
                case Permission.Camera:
                    return new[] { "android.permission.CAMERA" };
                case Permission.Location:
                    return new[] { "android.permission.ACCESS_COARSE_LOCATION", "android.permission.ACCESS_FINE_LOCATION" };
                default:
                    return new[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE" };
            }
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var granted = AndroidNames(permission).All(name => activity.CheckSelfPermission(name) == AndroidPermission.Granted);
            return Task.FromResult(granted ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var answer = new TaskCompletionSource<Dictionary<string, AndroidPermission>>(TaskCreationOptions.RunContinuationsAsynchronously);
            int requestCode;
            lock (requests)
            {
                requestCode = ++lastRequestCode;
                requests[requestCode] = answer;
            }
            // Asks for every Android name of every permission given, whether already granted or
            // not; Plugin.Permissions first checks each and requests only those not yet granted.
            CrossCurrentActivity.Current.Activity.RequestPermissions(permissions.SelectMany(AndroidNames).ToArray(), requestCode);

            var results = await answer.Task;
            return permissions.ToDictionary(permission => permission, permission =>
                AndroidNames(permission).All(name => results.TryGetValue(name, out var result) && result == AndroidPermission.Granted)
                    ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults)
        {
            TaskCompletionSource<Dictionary<string, AndroidPermission>> answer;
            lock (requests)
            {
                if (!requests.TryGetValue(requestCode, out answer))
                    return;
                requests.Remove(requestCode);
            }
            var results = new Dictionary<string, AndroidPermission>();
            for (var i = 0; i < permissions.Length; i++)
                results[permissions[i]] = grantResults[i];
            answer.TrySetResult(results);
        }
    }
}
