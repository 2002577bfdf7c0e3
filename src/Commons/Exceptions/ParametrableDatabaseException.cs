namespace BlazorParameter.Commons.Exceptions;
/// <summary>
/// A failure of the data access while saving or deleting.
/// </summary>
public class ParametrableDatabaseException : Exception
{
    public ParametrableDatabaseException(Exception exception) : base(exception.Message, exception)
    {
    }
}
