/*
 * Serves a project's task lists page by page, on top of ABP's generic CRUD service, which supplies
 * get, create, update and delete. Reading needs the TaskService.Task permission; changing needs
 * TaskService.Task.Create. GetListAsync filters the repository query by project, counts the
 * matches, fetches one page and maps each entity through the AutoMapper profile.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Pelmenia.Dash.ProjectService.Projects;
using Pelmenia.Dash.TaskService.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using static Volo.Abp.Security.Claims.AbpClaimTypes;

namespace Pelmenia.Dash.TaskService
{
    /// <summary>
    /// This class-level policy applies to every method, on top of the policy set for each
    /// operation.
    /// </summary>
    [Authorize("TaskService.Task")]
    public class TaskListAppService
        : CrudAppService<TaskList, TaskListDto, long, GetTaskListInputDto, CreateUpdateTaskListDto, CreateUpdateTaskListDto>, ITaskListAppService
    {
        private readonly ITaskListRepository _repository;
        private readonly IProjectAppService _projectAppService;
        protected override string GetPolicyName { get; set; } = "TaskService.Task";
        protected override string GetListPolicyName { get; set; } = "TaskService.Task";
        protected override string CreatePolicyName { get; set; } = "TaskService.Task.Create";
        /// <summary>
        /// Update and delete reuse the create permission, so one grant allows every change.
        /// </summary>
        protected override string UpdatePolicyName { get; set; } = "TaskService.Task.Create";
        protected override string DeletePolicyName { get; set; } = "TaskService.Task.Create";

        public TaskListAppService(ITaskListRepository repository, IProjectAppService projectAppService) : base(repository)
        {
            _repository = repository;
            _projectAppService = projectAppService;
        }
        
        public override async Task<PagedResultDto<TaskListDto>> GetListAsync(GetTaskListInputDto input)
        {
            var queryable = await _repository.GetQueryableAsync().ConfigureAwait(false);

            var projectId = input.ProjectId;

            // The filter is built once, so the count and the page are taken from the same set of
            // rows.
            var innerQuery = queryable
                .Where(taskList => taskList.ProjectId == projectId)
                .Select(taskList => new { taskList });
            
            // The count runs before paging, so it gives the project's whole total. With 45 lists,
            // SkipCount 20 and MaxResultCount 10, this returns items 21 to 30 with a total of 45.
            var totalCount = await AsyncExecuter.CountAsync(innerQuery).ConfigureAwait(false);
            
            var results = await AsyncExecuter.ToListAsync(innerQuery.Skip(input.SkipCount).Take(input.MaxResultCount)).ConfigureAwait(false);
            
            // The profile ignores Complete, CompleteCount, IsTemplate, Tags and ProjectName, so
            // they keep their default values here.
            var taskListDtos = results.Select(x => 
                    this.ObjectMapper.Map<TaskList, TaskListDto>(x.taskList))
                .ToList();

            return new PagedResultDto<TaskListDto>(totalCount, taskListDtos);
        }
    }
}
