/*
 * Thrown when a save would repeat another record's values across a whole ParameterUnique group.
 */
namespace BlazorParameter.Commons.Exceptions;
public class ParametrableUniqueFieldException : Exception
{
    public ParametrableUniqueFieldException(string message) : base(message)
    {
    }
}
