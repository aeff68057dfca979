using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace AnyPDF.Services.Permission
{
    public class PermissionService : IPermissionService
    {
        /// <summary>
        /// Asks for the permission unless it is already granted; true when it is granted.
        /// </summary>
        public async Task<bool> RequestPermission(Plugin.Permissions.Abstractions.Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
                status = (await CrossPermissions.Current.RequestPermissionsAsync(permission))[permission];

            return status == PermissionStatus.Granted;
        }
    }
}
