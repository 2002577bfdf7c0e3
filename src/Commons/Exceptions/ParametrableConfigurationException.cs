/*
 * Thrown when a kind's setup refuses a request, e.g. an unknown select column.
 */
namespace BlazorParameter.Commons.Exceptions;
public class ParametrableConfigurationException : Exception
{
    public ParametrableConfigurationException(string message) : base(message)
    {
    }
}
