namespace BlazorParameter.Commons.Attributes;
/// <summary>
/// Names a child kind (TypeName) whose ForeignKey property holds the id of this kind's record.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ParameterHierarchyAttribute : Attribute
{
    public string TypeName { get; set; }

    public string ForeignKey { get; set; }
}
