// Stand-in for the maker's data-access library Nabu (not served by any registry).
namespace Nabu.Data.Models;
/// <summary>
/// A stored record, identified by its Id.
/// </summary>
public interface IEntity
{
    string Id { get; set; }
}
