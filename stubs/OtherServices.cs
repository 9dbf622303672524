// Stand-ins for the project and file services, which are other servers: their modules and a project client.
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Pelmenia.Dash.ProjectService
{
    public class ProjectServiceApplicationContractsModule : AbpModule;

    public class ProjectServiceHttpApiClientModule : AbpModule;
}

namespace Pelmenia.Dash.ProjectService.Projects
{
    public interface IProjectAppService : IApplicationService;

    public class HttpClientProjectAppService : IProjectAppService, ITransientDependency;
}

namespace Pelmenia.Dash.FileService
{
    public class FileServiceHttpApiClientModule : AbpModule;
}
