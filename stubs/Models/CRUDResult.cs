// Stand-in for the maker's data-access library Nabu (not served by any registry).
namespace Nabu.Data.Models;
/// <summary>
/// Outcome of a create, update or delete: success, or the exception that stopped it.
/// </summary>
public class CRUDResult
{
    public bool Succeed { get; private set; }

    public Exception? ExceptionHandler { get; private set; }

    public static CRUDResult Success() => new() { Succeed = true };

    public static CRUDResult Error(Exception exception) => new() { ExceptionHandler = exception };

    /// <summary>
    /// A failure while changing stored entities.
    /// </summary>
    public static CRUDResult EntityError(Exception exception) => new() { ExceptionHandler = exception };
}
