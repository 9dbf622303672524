/*
 * Registers the task application layer with ABP. It depends on the domain and contract modules and
 * on HTTP clients for the project and file services, and sets up AutoMapper for this assembly.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelmenia.Dash.FileService;
using Pelmenia.Dash.ProjectService;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;

namespace Pelmenia.Dash.TaskService;

[DependsOn(
    typeof(TaskServiceDomainModule),
    typeof(TaskServiceApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule),
    
    // Import HTTP API clients from other modules
    typeof(ProjectServiceApplicationContractsModule),
    typeof(ProjectServiceHttpApiClientModule),
    typeof(FileServiceHttpApiClientModule)
)]
public class TaskServiceApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<TaskServiceApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // Scans this assembly for Profile classes. With validate set to true, a member left
            // unmapped fails at startup rather than when a mapping runs.
            options.AddMaps<TaskServiceApplicationModule>(validate: true);
        });
    }
}
