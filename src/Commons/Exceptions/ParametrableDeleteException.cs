/*
 * Thrown when a delete reaches a record the kind's data checker reports in use.
 */
namespace BlazorParameter.Commons.Exceptions;
public class ParametrableDeleteException : Exception
{
    public ParametrableDeleteException(string message) : base(message)
    {
    }
}
