namespace BlazorParameter.Commons.Attributes;
/// <summary>
/// No two records may share the values of all the properties of one Group.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ParameterUniqueAttribute : Attribute
{
    public int Group { get; set; }
}
