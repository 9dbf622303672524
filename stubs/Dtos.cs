// Stand-in for ABP's application DTOs (Volo.Abp.Ddd.Application.Contracts, not served).
namespace Volo.Abp.Application.Dtos;

public class EntityDto<TKey>
{
    public TKey Id { get; set; }
}

public class PagedResultRequestDto
{
    public int SkipCount { get; set; }
    /// <summary>
    /// ABP's request DTO also rejects counts below 1 or above its maximum; this stub checks
    /// neither.
    /// </summary>
    public int MaxResultCount { get; set; } = 10;
}

public class ListResultDto<T>(IReadOnlyList<T> items)
{
    public IReadOnlyList<T> Items { get; } = items;
}

public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items) : ListResultDto<T>(items)
{
    public long TotalCount { get; } = totalCount;
}
