/*
 * Base class for application services that sets their localization resource and the module whose
 * AutoMapper maps they use.
 */
using Pelmenia.Dash.TaskService.Localization;
using Volo.Abp.Application.Services;

namespace Pelmenia.Dash.TaskService;

/* Inherit your application services from this class.
 */
public abstract class TaskServiceAppService : ApplicationService
{
    protected TaskServiceAppService()
    {
        LocalizationResource = typeof(TaskServiceResource);
        ObjectMapperContext = typeof(TaskServiceApplicationModule);
    }
}
