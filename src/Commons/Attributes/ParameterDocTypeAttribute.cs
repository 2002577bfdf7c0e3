namespace BlazorParameter.Commons.Attributes;
/// <summary>
/// The document types that the column accepts.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ParameterDocTypeAttribute : Attribute
{
    public string[] Types { get; set; }
}
