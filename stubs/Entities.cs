// Stand-in for ABP's entity base and not-found exception (Volo.Abp.Ddd.Domain, not served).
namespace Volo.Abp.Domain.Entities;

public abstract class Entity<TKey>
{
    public TKey Id { get; protected set; }
}

public class EntityNotFoundException(Type entityType, object id)
    : AbpException($"There is no {entityType.Name} with the id {id}.");
