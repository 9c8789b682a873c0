// Stand-in for Xamarin.Essentials Permissions: the phone's permission prompts, answered with the host's setting.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted,
    }

    public static class Permissions
    {
        /// <summary>
        /// What the user answers to a permission prompt on this phone.
        /// </summary>
        public static PermissionStatus Answer { get; set; } = PermissionStatus.Granted;

        public class BasePermission { }

        public class Camera : BasePermission { }

        public class Photos : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission
        {
            return Task.FromResult(Answer);
        }

        public static Task<PermissionStatus> RequestAsync<T>() where T : BasePermission
        {
            return Task.FromResult(Answer);
        }
    }
}
