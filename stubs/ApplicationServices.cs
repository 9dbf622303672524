// Stand-in for ABP's application services (Volo.Abp.Ddd.Application, not served).
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Authorization;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;

namespace Volo.Abp.Application.Services;

public interface IApplicationService : IRemoteService;

public interface ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput> : IApplicationService
{
    Task<TEntityDto> GetAsync(TKey id);
    Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);
    Task<TEntityDto> CreateAsync(TCreateInput input);
    Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input);
    Task DeleteAsync(TKey id);
}

public abstract class ApplicationService : IApplicationService, ITransientDependency
{
    public IServiceProvider ServiceProvider { get; set; }
    protected Type LocalizationResource { get; set; }
    protected Type ObjectMapperContext { get; set; }
    protected IMapper ObjectMapper => ServiceProvider.GetRequiredService<IMapper>();
    protected AsyncQueryableExecuter AsyncExecuter { get; } = new();
}

public class AsyncQueryableExecuter
{
    public Task<int> CountAsync<T>(IQueryable<T> queryable) => queryable.CountAsync();
    public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable) => queryable.ToListAsync();
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(
    IRepository<TEntity, TKey> repository)
    : ApplicationService, ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
{
    protected IRepository<TEntity, TKey> Repository { get; } = repository;
    protected virtual string GetPolicyName { get; set; }
    protected virtual string GetListPolicyName { get; set; }
    protected virtual string CreatePolicyName { get; set; }
    protected virtual string UpdatePolicyName { get; set; }
    protected virtual string DeletePolicyName { get; set; }

    public virtual async Task<TEntityDto> GetAsync(TKey id)
    {
        // A policy name left null is still passed to the check here, whereas ABP's CrudAppService
        // skips the check when the policy name is null or empty.
        PermissionChecker.Check(GetPolicyName);
        return ObjectMapper.Map<TEntityDto>(await Repository.GetAsync(id));
    }

    /// <summary>
    /// Abstract in this stub; ABP's CrudAppService gives a virtual GetListAsync that filters,
    /// sorts, pages and counts.
    /// </summary>
    public abstract Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);

    public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        PermissionChecker.Check(CreatePolicyName);
        var entity = ObjectMapper.Map<TEntity>(input);
        await Repository.InsertAsync(entity);
        return ObjectMapper.Map<TEntityDto>(entity);
    }

    public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
    {
        PermissionChecker.Check(UpdatePolicyName);
        var entity = ObjectMapper.Map(input, await Repository.GetAsync(id));
        await Repository.UpdateAsync(entity);
        return ObjectMapper.Map<TEntityDto>(entity);
    }

    public virtual async Task DeleteAsync(TKey id)
    {
        PermissionChecker.Check(DeletePolicyName);
        await Repository.DeleteAsync(id);
    }
}
