namespace BlazorParameter.Commons.DataChecker;
/// <summary>
/// Tells which records of the kind T must not be deleted.
/// </summary>
public interface IDataChecker<T>
{
    /// <summary>
    /// Returns the subset of the given ids that must not be deleted.
    /// </summary>
    Task<List<string>> GetNonDeletable(List<string> ids);
}
