/*
 * The task service's entities, their repositories and the domain module.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;

namespace Pelmenia.Dash.TaskService;

/// <summary>
/// Tasks form a tree through ParentTaskId, which holds another task's Id, or null at the top, while
/// TaskListId places the task in a list.
/// </summary>
public class TaskEntry : Entity<long>
{
    public long TaskListId { get; set; }
    public long? ParentTaskId { get; set; }
}

public class TaskList : Entity<long>
{
    public long ProjectId { get; set; }
}

public class Timelog : Entity<long>;

public class TaskFile : Entity<long>
{
    public long TaskEntryId { get; set; }
}

public interface ITaskRepository : IRepository<TaskEntry, long>;

public interface ITaskListRepository : IRepository<TaskList, long>;

public class TaskServiceDomainModule : AbpModule;
