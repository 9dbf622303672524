// Stand-in for ABP's authorization and claim types, and for the sign-in and permission services: a
// permission is granted when the current principal holds a claim of type Permission with its name.
using System.Security.Claims;

namespace Volo.Abp.Authorization
{
    public class AbpAuthorizationException(string message) : AbpException(message);

    public static class PermissionChecker
    {
        public static void Check(string permission)
        {
            if (Thread.CurrentPrincipal is not ClaimsPrincipal principal || !principal.HasClaim("Permission", permission))
                throw new AbpAuthorizationException($"The permission {permission} is not granted.");
        }
    }
}

namespace Volo.Abp.Security.Claims
{
    // Only a using static names it.
    public static class AbpClaimTypes;
}
