/*
 * Serves task records through ABP's CRUD application service, gating reads on one permission and
 * create, update and delete on a second. The list override filters one task list's top-level
 * tasks, counts them before paging, maps the page to DTOs, then queries once per task for the ids
 * of its direct children. The subtask method repeats that enrichment for every child of one
 * parent, without paging.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using System.Linq;
using Microsoft.AspNetCore.Authorization;

namespace Pelmenia.Dash.TaskService;


[Authorize("TaskService.Task")]
public class TaskAppService : CrudAppService<
        TaskEntry,
        TaskDto,
        long,
    GetTaskInputDto,
    CreateUpdateTaskDto,
    CreateUpdateTaskDto>,

ITaskAppService
{

    /// <summary>
    /// Same instance the constructor passes to the base class as Repository, kept here under its
    /// narrower interface type.
    /// </summary>
    private readonly ITaskRepository _repository;

    protected override string GetPolicyName { get ; set; } = "TaskService.Task";

    protected override string GetListPolicyName { get ; set; } = "TaskService.Task";

    protected override string CreatePolicyName { get ; set; } = "TaskService.Task.Create";

    protected override string UpdatePolicyName { get ; set; } = "TaskService.Task.Create";

    protected override string DeletePolicyName { get ; set; } = "TaskService.Task.Create";
 
    public TaskAppService(ITaskRepository repository)
        : base(repository)
    {
        _repository = repository;
    }


    /// <summary>
    ///  return main tasks only, it won't return sub task.
    /// </summary>
    public override async Task<PagedResultDto<TaskDto>> GetListAsync(GetTaskInputDto input)
    {
        var queryable = await _repository.GetQueryableAsync();
        // A null ParentTaskId marks a top-level task, so any task that has a parent is left out.
        queryable = queryable.Where(task => task.TaskListId == input.TaskListId && task.ParentTaskId == null);

        var taskQuery = queryable.Select(task => new { task = task});
        // Counted before Skip and Take so that TotalCount covers every matching top-level task,
        // not only this page.
        var totalCount = await AsyncExecuter.CountAsync(taskQuery);
   
        taskQuery = taskQuery.Skip(input.SkipCount).Take(input.MaxResultCount);

        var results = await AsyncExecuter.ToListAsync(taskQuery);

        var taskDtos = results.Select(x => ObjectMapper.Map<TaskEntry, TaskDto>(x.task)).ToList();

        // Runs one repository query per task on the page, so a MaxResultCount of 10 means up to 10
        // extra queries; only direct children are collected, not deeper descendants.
        for (var i = 0; i < taskDtos.Count; ++i)
        {
            var subs = await _repository.GetListAsync(p => p.ParentTaskId == taskDtos[i].Id);
            // Childless tasks keep whatever SubTaskIds the mapper produced.
            if (subs.Count > 0)
            {
                taskDtos[i].SubTaskIds = subs.Select(p => p.Id).ToArray();
            }
        }

        return new PagedResultDto<TaskDto>(
            totalCount,
            taskDtos
        );
    }

    public async Task<ListResultDto<TaskDto>> GetSubTasks(long parentTaskId)
    {
        var queryable = await Repository.GetQueryableAsync();
        // There is no TaskListId filter and no paging, so every direct child of the parent is
        // returned.
        queryable = queryable.Where(task => task.ParentTaskId == parentTaskId);

        var taskQuery = queryable.Select(task => new { task = task });

        var results = await AsyncExecuter.ToListAsync(taskQuery);

        var taskDtos = results.Select(x => ObjectMapper.Map<TaskEntry, TaskDto>(x.task)).ToList();

        for (var i = 0; i < taskDtos.Count; ++i)
        {
            var subs = await _repository.GetListAsync(p => p.ParentTaskId == taskDtos[i].Id);
            if (subs.Count > 0)
            {
                taskDtos[i].SubTaskIds = subs.Select(p => p.Id).ToArray();
            }
        }

        return new ListResultDto<TaskDto>(taskDtos);
    }
}
