/*
 * Singleton that checks camera, storage and location permissions through the Permissions plugin.
 * It asks the person only when the permission is not yet granted and returns whether it ends up
 * granted. On Android a request completes only after Config.OnRequestPermissionsResult forwards
 * the activity's callback.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using MelvoTix.Xamarin.Base.Base;
using System.Threading.Tasks;

namespace MelvoTix.Xamarin.Base.Services
{
    public class PermissionService : BaseSingleton<PermissionService>
    {
        private PermissionService() { }

        public async Task<bool> CheckCameraPermission()
        {
            // When the permission is already granted, this returns at once without showing a
            // prompt.
            var permissionCamera = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

            if (permissionCamera == PermissionStatus.Granted)
                return true;

            var permissionCameraResults = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
            // The result dictionary is read by the one permission that was requested.
            var permissionCameraStatus = permissionCameraResults[Permission.Camera];

            // Any status other than Granted, such as Denied, gives false.
            return permissionCameraStatus == PermissionStatus.Granted;
        }

        public async Task<bool> CheckStoragePermission()
        {
            var permissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            if (permissionStorage == PermissionStatus.Granted)
                return true;

            // Same check-then-request flow as for the camera.
            var permissionStorageResults = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
            var permissionStorageStatus = permissionStorageResults[Permission.Storage];

            return permissionStorageStatus == PermissionStatus.Granted;
        }


        public async Task<bool> CheckLocationPermission()
        {
            var permissionLocation = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

            if (permissionLocation == PermissionStatus.Granted)
                return true;

            // Same check-then-request flow as for the camera.
            var permissionLocationResults = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Location });
            var permissionLocationStatus = permissionLocationResults[Permission.Location];

            return permissionLocationStatus == PermissionStatus.Granted;
        }
    }
}
