/*
 * Thrown when a save leaves a ParameterRequired property empty, e.g. an empty string.
 */
namespace BlazorParameter.Commons.Exceptions;
public class ParametrableRequiredException : Exception
{
    public ParametrableRequiredException(string message) : base(message)
    {
    }
}
