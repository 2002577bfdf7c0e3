/*
 * An exception with only a message, given to the base Exception.
 */
namespace BlazorParameter.Commons.Exceptions;
public class ParametrableInternalException : Exception
{
    public ParametrableInternalException(string message) : base(message)
    {
    }
}
