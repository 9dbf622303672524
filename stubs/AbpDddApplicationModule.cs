// Stand-in for ABP's application module (Volo.Abp.Ddd.Application, not served): it gives each application
// service its provider, and callers of its interface a proxy that checks the class's [Authorize] first.
using System.Reflection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.Authorization;
using Volo.Abp.Modularity;

namespace Volo.Abp.Application;

public class AbpDddApplicationModule : AbpModule
{
    public override void PostConfigureServices(ServiceConfigurationContext context)
    {
        var services = context.Services;
        for (var i = 0; i < services.Count; i++)
        {
            var (serviceType, type) = (services[i].ServiceType, services[i].IsKeyedService ? null : services[i].ImplementationType);
            if (type?.IsAssignableTo(typeof(ApplicationService)) == true)
                services[i] = ServiceDescriptor.Transient(serviceType, serviceType == type
                    ? provider =>
                    {
                        var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
                        service.ServiceProvider = provider;
                        return service;
                    }
                    : provider =>
                    {
                        var proxy = (AuthorizationProxy)DispatchProxy.Create(serviceType, typeof(AuthorizationProxy));
                        proxy.Target = provider.GetRequiredService(type);
                        return proxy;
                    });
        }
    }
}

public class AuthorizationProxy : DispatchProxy
{
    public object Target { get; set; }

    protected override object Invoke(MethodInfo method, object[] args)
    {
        // Only [Authorize] on the target's class is read, and [AllowAnonymous] is ignored; ABP's
        // authorization interceptor also checks the attributes of the called method and lets
        // anonymous ones through.
        foreach (var attribute in Target.GetType().GetCustomAttributes<AuthorizeAttribute>())
            PermissionChecker.Check(attribute.Policy);
        return method.Invoke(Target, args);
    }
}
