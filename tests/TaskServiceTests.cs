/*
 * Runs the example's services on a fresh database for each test and checks their results.
 * SignInFor sets the principal's permission claims and then resolves a service, and each test
 * calls it before any service method. The tests cover paging of task lists with a total count,
 * listing of top-level tasks with their direct subtasks, refusal of calls without the needed
 * permission, and DateDto's conversion to DateOnly.
 */
using System.Security.Claims;
using Microsoft.Extensions.DependencyInjection;
using Pelmenia.Dash.TaskService.Dtos;
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Xunit;

namespace Pelmenia.Dash.TaskService.Tests;

// Boots the example's module on a new SQLite file for each test.
public class TaskServiceTests : IAsyncLifetime
{
    private const string Read = "TaskService.Task", Change = "TaskService.Task.Create";
    private IAbpApplicationWithInternalServiceProvider _application;

    public async Task InitializeAsync()
    {
        // The double underscore stands for the configuration key separator, so this becomes the
        // TaskService connection string; GetTempFileName leaves an empty file, to which
        // EnsureCreated adds the tables at start-up.
        Environment.SetEnvironmentVariable("ConnectionStrings__TaskService", $"Data Source={Path.GetTempFileName()}");
        _application = await AbpApplicationFactory.CreateAsync<TaskServiceExampleModule>();
        await _application.InitializeAsync();
    }

    public Task DisposeAsync() => _application.ShutdownAsync();

    private T SignInFor<T>(params string[] permissions)
    {
        // Claims are read when a service method is called, not when the service is resolved.
        Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(permissions.Select(p => new Claim("Permission", p))));
        return _application.ServiceProvider.GetRequiredService<T>();
    }

    [Fact]
    public async Task TaskListsOfAProjectArePagedWithTheTotal()
    {
        var taskLists = SignInFor<ITaskListAppService>(Read, Change);
        var first = await taskLists.CreateAsync(new CreateUpdateTaskListDto { ProjectId = 7 });
        var second = await taskLists.CreateAsync(new CreateUpdateTaskListDto { ProjectId = 7 });
        await taskLists.CreateAsync(new CreateUpdateTaskListDto { ProjectId = 8 });
        await taskLists.UpdateAsync(first.Id, new CreateUpdateTaskListDto { ProjectId = 8 });
        await taskLists.DeleteAsync(second.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => taskLists.GetAsync(second.Id));

        // Project 8 now holds the first list, moved from 7, and the third, so TotalCount is 2,
        // while SkipCount 1 leaves a single item in Items.
        var page = await taskLists.GetListAsync(new GetTaskListInputDto { ProjectId = 8, SkipCount = 1 });
        Assert.Equal(2, page.TotalCount);
        Assert.Equal(8, Assert.Single(page.Items).ProjectId);
    }

    [Fact]
    public async Task TasksListTheirDirectSubtasks()
    {
        var tasks = SignInFor<ITaskAppService>(Read, Change);
        async Task<long> Create(long? parentTaskId, long taskListId = 1) =>
            (await tasks.CreateAsync(new CreateUpdateTaskDto { TaskListId = taskListId, ParentTaskId = parentTaskId })).Id;
        var task = await Create(null);
        var subTask = await Create(task);
        var grandchild = await Create(subTask);
        await Create(null);
        await Create(null, 2);

        // Only the two top-level tasks of list 1 count; MaxResultCount 1 returns just the first,
        // whose SubTaskIds holds subTask but not grandchild.
        var page = await tasks.GetListAsync(new GetTaskInputDto { TaskListId = 1, MaxResultCount = 1 });
        Assert.Equal(2, page.TotalCount);
        var topLevel = Assert.Single(page.Items);
        Assert.Equal([subTask], topLevel.SubTaskIds);
        Assert.Equal([grandchild], Assert.Single((await tasks.GetSubTasks(task)).Items).SubTaskIds);
    }

    [Fact]
    public async Task PermissionsAreChecked()
    {
        var taskLists = SignInFor<ITaskListAppService>(Read);
        Assert.Empty((await taskLists.GetListAsync(new GetTaskListInputDto())).Items);
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => taskLists.CreateAsync(new CreateUpdateTaskListDto()));

        var tasks = SignInFor<ITaskAppService>();
        // Clearing the principal after resolving makes the call fail, because the check then finds
        // no claims principal.
        Thread.CurrentPrincipal = null;
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => tasks.GetSubTasks(1));
    }

    [Fact]
    public void DateDtoConvertsRealDatesOnly()
    {
        Assert.Equal(new DateOnly(2024, 2, 29), new DateDto { Year = 2024, Month = 2, Day = 29 }.ToDateOnly());
        Assert.Throws<ArgumentOutOfRangeException>(() => new DateDto { Year = 2024, Month = 2, Day = 30 }.ToDateOnly());
        Assert.Throws<ArgumentNullException>(() => ((DateDto)null).ToDateOnly());
    }
}
