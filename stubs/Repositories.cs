// Stand-in for ABP's repositories (Volo.Abp.Ddd.Domain, not served), on EF Core; each change is saved at once.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Domain.Repositories;

public interface IRepository<TEntity, TKey>
{
    Task<IQueryable<TEntity>> GetQueryableAsync();
    Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate);
    Task<TEntity> GetAsync(TKey id);
    Task InsertAsync(TEntity entity);
    Task UpdateAsync(TEntity entity);
    Task DeleteAsync(TKey id);
}

public abstract class EfCoreRepository<TDbContext, TEntity, TKey>(TDbContext dbContext)
    : IRepository<TEntity, TKey>, ITransientDependency
    where TDbContext : DbContext where TEntity : class
{
    public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult<IQueryable<TEntity>>(dbContext.Set<TEntity>());

    public Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate) =>
        dbContext.Set<TEntity>().Where(predicate).ToListAsync();

    public async Task<TEntity> GetAsync(TKey id) =>
        await dbContext.Set<TEntity>().FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);

    public Task InsertAsync(TEntity entity)
    {
        dbContext.Add(entity);
        return dbContext.SaveChangesAsync();
    }

    public Task UpdateAsync(TEntity entity)
    {
        dbContext.Update(entity);
        return dbContext.SaveChangesAsync();
    }

    public async Task DeleteAsync(TKey id)
    {
        // A missing id throws EntityNotFoundException here, while ABP's repository DeleteAsync
        // returns quietly when no entity has that id.
        dbContext.Remove(await GetAsync(id));
        await dbContext.SaveChangesAsync();
    }
}
