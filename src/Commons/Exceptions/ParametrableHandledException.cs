namespace BlazorParameter.Commons.Exceptions;
/// <summary>
/// A failure that a service reported in its result instead of throwing.
/// </summary>
public class ParametrableHandledException : Exception
{
    public ParametrableHandledException(Exception exception) : base(exception.Message, exception)
    {
    }
}
