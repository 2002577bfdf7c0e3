namespace BlazorParameter.Commons.Attributes;
/// <summary>
/// The screen may create records of this kind.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ParameterAddAttribute : Attribute
{
}
