// Stand-in for ABP's AutoMapper integration (Volo.Abp.AutoMapper, not served), on AutoMapper itself.
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;

namespace Volo.Abp.AutoMapper;

public class AbpAutoMapperModule : AbpModule
{
    // Building the mapper here runs the validation at the start.
    public override void OnApplicationInitialization(ApplicationInitializationContext context) =>
        context.ServiceProvider.GetRequiredService<IMapper>();
}

public class AbpAutoMapperOptions
{
    public List<Assembly> Assemblies { get; } = [];
    public bool Validate { get; set; }

    public void AddMaps<TModule>(bool validate = false)
    {
        Assemblies.Add(typeof(TModule).Assembly);
        Validate |= validate;
    }
}

public static class AbpAutoMapperExtensions
{
    /// <summary>
    /// TContext is ignored here and one shared IMapper is registered, while ABP registers an object
    /// mapper for that context.
    /// </summary>
    public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) =>
        services.AddSingleton<IMapper>(provider =>
        {
            var options = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value;
            var configuration = new MapperConfiguration(expression => expression.AddMaps(options.Assemblies));
            if (options.Validate)
                configuration.AssertConfigurationIsValid();
            return configuration.CreateMapper();
        });

    public static IMappingExpression<TSource, TDestination> Ignore<TSource, TDestination, TMember>(
        this IMappingExpression<TSource, TDestination> mappingExpression, Expression<Func<TDestination, TMember>> member) =>
        mappingExpression.ForMember(member, options => options.Ignore());
}
