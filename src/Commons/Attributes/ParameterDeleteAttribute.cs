namespace BlazorParameter.Commons.Attributes;
/// <summary>
/// The screen may delete records of this kind.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ParameterDeleteAttribute : Attribute
{
}
