// Starts the task service on the database of appsettings.json, signs in a user with both permissions,
// creates a task list, a task and a subtask, and prints the three lists.
using System.Security.Claims;
using Microsoft.Extensions.DependencyInjection;
using Pelmenia.Dash.TaskService;
using Pelmenia.Dash.TaskService.Dtos;
using Volo.Abp;
using Volo.Abp.Modularity;

// Creating the application registers this module's services and those of every module it depends
// on; InitializeAsync then runs their start-up steps, including the EF Core module's table
// creation, so it must finish before any service is called.
using var application = await AbpApplicationFactory.CreateAsync<TaskServiceExampleModule>();
await application.InitializeAsync();
// Each permission check reads this principal when a method is called, so it has to be set before
// the first service call.
Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(
    [new Claim("Permission", "TaskService.Task"), new Claim("Permission", "TaskService.Task.Create")]));
var taskLists = application.ServiceProvider.GetRequiredService<ITaskListAppService>();
var tasks = application.ServiceProvider.GetRequiredService<ITaskAppService>();

var taskList = await taskLists.CreateAsync(new CreateUpdateTaskListDto { ProjectId = 1 });
var task = await tasks.CreateAsync(new CreateUpdateTaskDto { TaskListId = taskList.Id });
// ParentTaskId makes this a child of the first task, so it shows in that task's SubTaskIds and in
// GetSubTasks.
await tasks.CreateAsync(new CreateUpdateTaskDto { TaskListId = taskList.Id, ParentTaskId = task.Id });

var lists = await taskLists.GetListAsync(new GetTaskListInputDto { ProjectId = 1 });
Console.WriteLine($"Task lists of project 1 ({lists.TotalCount} in all): {string.Join(", ", lists.Items.Select(l => l.Id))}");
Print($"Tasks of task list {taskList.Id}", (await tasks.GetListAsync(new GetTaskInputDto { TaskListId = taskList.Id })).Items);
Print($"Subtasks of task {task.Id}", (await tasks.GetSubTasks(task.Id)).Items);

// Prints each task as its id followed by its subtask ids in brackets, for example 2 [3]; a null
// SubTaskIds prints as empty brackets.
static void Print(string title, IEnumerable<TaskDto> tasks) =>
    Console.WriteLine($"{title}: {string.Join(", ", tasks.Select(t => $"{t.Id} [{string.Join(" ", t.SubTaskIds ?? [])}]"))}");

[DependsOn(typeof(TaskServiceApplicationModule), typeof(TaskServiceEntityFrameworkCoreModule))]
public class TaskServiceExampleModule : AbpModule;
