using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using MelvoTix.Xamarin.Base.Base;
using System.Threading.Tasks;

namespace MelvoTix.Xamarin.Base.Services
{
    /// <summary>
    /// Each check asks the user only when the permission is not already granted.
    /// </summary>
    public class PermissionService : BaseSingleton<PermissionService>
    {
        private PermissionService() { }

        /// <summary>
        /// Returns true at once when the permission is already granted. Otherwise it shows the
        /// system prompt and returns whether the user granted it.
        /// </summary>
        public async Task<bool> CheckCameraPermission()
        {
            var permissionCamera = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

            if (permissionCamera == PermissionStatus.Granted)
                return true;

            var permissionCamara = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
            // The result is read with the key of the permission that was requested.
            var permissionCameraStatus = permissionCamara[Permission.Camera];

            return permissionCameraStatus == PermissionStatus.Granted ? true : false;
        }

        public async Task<bool> CheckStoragePermission()
        {
            var permissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            if (permissionStorage == PermissionStatus.Granted)
                return true;

            var permissionStorag = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
            var permissionStorageStatus = permissionStorag[Permission.Storage];

            return permissionStorageStatus == PermissionStatus.Granted ? true : false;
        }


        /// <summary>
        /// Same pattern as the camera check, applied to location.
        /// </summary>
        public async Task<bool> CheckLocationPermission()
        {
            var permissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

            if (permissionStorage == PermissionStatus.Granted)
                return true;

            var permissionStorag = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Location });
            var permissionStorageStatus = permissionStorag[Permission.Location];

            return permissionStorageStatus == PermissionStatus.Granted ? true : false;
        }
    }
}
