/*
 * The task service's transfer objects, application service interfaces and contracts module.
 */
using Pelmenia.Dash.TaskService.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Modularity;

namespace Pelmenia.Dash.TaskService;

/// <summary>
/// SubTaskIds holds direct children only; the tests expect a grandchild to be listed under its own
/// parent, not here.
/// </summary>
public class TaskDto : EntityDto<long>
{
    public long TaskListId { get; set; }
    /// <summary>
    /// Null marks a top-level task; the tests expect a task list's listing and its total to count
    /// only such tasks.
    /// </summary>
    public long? ParentTaskId { get; set; }
    public long[] SubTaskIds { get; set; }
}

public class CreateUpdateTaskDto
{
    public long TaskListId { get; set; }
    public long? ParentTaskId { get; set; }
}

public class GetTaskInputDto : PagedResultRequestDto
{
    public long TaskListId { get; set; }
}

public class TaskListDto : EntityDto<long>
{
    public long ProjectId { get; set; }
    public bool Complete { get; set; }
    public int CompleteCount { get; set; }
    public bool IsTemplate { get; set; }
    public string[] Tags { get; set; }
    public string ProjectName { get; set; }
}

public class GetTaskListInputDto : PagedResultRequestDto
{
    public long ProjectId { get; set; }
}

/// <summary>
/// The tests expect ToDateOnly to accept only real dates, such as 29 February 2024, and to throw
/// for 30 February or for a null DateDto.
/// </summary>
public class DateDto
{
    public int Year { get; set; }
    public int Month { get; set; }
    public int Day { get; set; }
}

public interface ITaskAppService
    : ICrudAppService<TaskDto, long, GetTaskInputDto, CreateUpdateTaskDto, CreateUpdateTaskDto>
{
    /// <summary>
    /// Returns the direct children of the given task as a plain list, without the total count that
    /// GetListAsync gives.
    /// </summary>
    Task<ListResultDto<TaskDto>> GetSubTasks(long parentTaskId);
}

public interface ITaskListAppService
    : ICrudAppService<TaskListDto, long, GetTaskListInputDto, CreateUpdateTaskListDto, CreateUpdateTaskListDto>;

public class TaskServiceApplicationContractsModule : AbpModule;
