namespace BlazorParameter.Commons.Attributes;
/// <summary>
/// The column must not be left empty.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ParameterRequiredAttribute : Attribute
{
}
