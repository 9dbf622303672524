/*
 * Declares the AutoMapper maps between task-service entities and their transfer objects, in both
 * directions. The maps are found by the module's assembly scan and checked at startup.
 */
using AutoMapper;
using Volo.Abp.AutoMapper;

namespace Pelmenia.Dash.TaskService;

public class TaskServiceApplicationAutoMapperProfile : Profile
{
    public TaskServiceApplicationAutoMapperProfile()
    {
        CreateMap<TaskList, TaskListDto>()
            .Ignore(p => p.Complete)
            .Ignore(p => p.CompleteCount)
            .Ignore(p => p.IsTemplate)
            .Ignore(p => p.Tags)
            .Ignore(p => p.ProjectName);
        
        // MemberList.Source makes validation require that every member of the source DTO is
        // mapped.
        CreateMap<Dtos.CreateUpdateTaskListDto, TaskList>(MemberList.Source);

        CreateMap<TaskEntry, TaskDto>()
            .Ignore(p => p.SubTaskIds);
        
        CreateMap<CreateUpdateTaskDto, TaskEntry>(MemberList.Source);
        
        CreateMap<Timelog, Dtos.TimelogDto>();
        CreateMap<Dtos.CreateUpdateTimelogDto, Timelog>(MemberList.Source);
            
        CreateMap<TaskFile, Dtos.TaskFileDto>();
        // TaskId is written to TaskEntryId. FileStreamContent is left out of validation because no
        // entity member receives it.
        CreateMap<Dtos.CreateUpdateTaskFileDto, TaskFile>(MemberList.Source)
            .ForMember(taskFile => taskFile.TaskEntryId, opt => opt.MapFrom(dto => dto.TaskId))
            .ForSourceMember(p => p.FileStreamContent, p => p.DoNotValidate());
    }
}
