/*
 * Stores tasks and task lists in SQLite, on the connection string TaskService; the tables are made at the start.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;

namespace Pelmenia.Dash.TaskService;

/// <summary>
/// EF Core names the tables after the two set properties, Tasks and TaskLists.
/// </summary>
public class TaskServiceDbContext(DbContextOptions<TaskServiceDbContext> options) : DbContext(options)
{
    public DbSet<TaskEntry> Tasks { get; set; }
    public DbSet<TaskList> TaskLists { get; set; }
}

public class EfCoreTaskRepository(TaskServiceDbContext dbContext)
    : EfCoreRepository<TaskServiceDbContext, TaskEntry, long>(dbContext), ITaskRepository;

public class EfCoreTaskListRepository(TaskServiceDbContext dbContext)
    : EfCoreRepository<TaskServiceDbContext, TaskList, long>(dbContext), ITaskListRepository;

[DependsOn(typeof(TaskServiceDomainModule))]
public class TaskServiceEntityFrameworkCoreModule : AbpModule
{
    /// <summary>
    /// The connection string is looked up under the name TaskService in the configuration, which
    /// the tests set through an environment variable for each run.
    /// </summary>
    public override void ConfigureServices(ServiceConfigurationContext context) =>
        context.Services.AddDbContext<TaskServiceDbContext>(options =>
            options.UseSqlite(context.Services.GetConfiguration().GetConnectionString("TaskService")));

    /// <summary>
    /// EnsureCreated makes the tables only when the database has none; it never alters tables that
    /// already exist, so a changed model is not applied to an existing database file.
    /// </summary>
    public override void OnApplicationInitialization(ApplicationInitializationContext context) =>
        context.ServiceProvider.GetRequiredService<TaskServiceDbContext>().Database.EnsureCreated();
}
