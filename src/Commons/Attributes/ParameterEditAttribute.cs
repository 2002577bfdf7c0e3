using BlazorParameter.Commons.Enums;

namespace BlazorParameter.Commons.Attributes;
/// <summary>
/// Makes the property a column of the screen. For a Select or MultiSelect column,
/// EntityAttributeName names the property holding the linked record and EntityPropertyName the
/// property of that record to display.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ParameterEditAttribute : Attribute
{
    public string DisplayName { get; set; }

    public EParameterType EParameterType { get; set; }

    public EParameterDisplayType EParameterDisplayType { get; set; }

    public string EntityAttributeName { get; set; }

    public string EntityPropertyName { get; set; }
}
