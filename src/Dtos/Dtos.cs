/*
 * Transfer objects for creating and updating task lists, time logs and task files.
 */
using Volo.Abp.Content;

namespace Pelmenia.Dash.TaskService.Dtos;

public class CreateUpdateTaskListDto
{
    public long ProjectId { get; set; }
}

public class TimelogDto;

public class CreateUpdateTimelogDto;

public class TaskFileDto;

public class CreateUpdateTaskFileDto
{
    public long TaskId { get; set; }
    public IRemoteStreamContent FileStreamContent { get; set; }
}
