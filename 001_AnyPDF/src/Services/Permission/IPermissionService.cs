/*
 * Asks for one runtime permission and reports whether it was granted.
 */
using System.Threading.Tasks;

namespace AnyPDF.Services.Permission
{
    public interface IPermissionService
    {
        Task<bool> RequestPermission(Plugin.Permissions.Abstractions.Permission permission);
    }
}
