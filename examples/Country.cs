using BlazorParameter.Commons.Attributes;
using BlazorParameter.Commons.Enums;

namespace BlazorParameter.Example;
/// <summary>
/// A country: its code is unique alone, its name only together with its continent.
/// </summary>
[ParameterAdd]
[ParameterDelete]
[ParameterHierarchy(TypeName = "BlazorParameter.Example.City", ForeignKey = nameof(City.CountryId))]
public class Country : Record<Country>
{
    [ParameterEdit(DisplayName = "Code", EParameterType = EParameterType.Text)]
    [ParameterRequired]
    [ParameterUnique]
    public string Code { get; set; }

    [ParameterEdit(DisplayName = "Name", EParameterType = EParameterType.Text)]
    [ParameterUnique(Group = 1)]
    public string Name { get; set; }

    [ParameterEdit(DisplayName = "Continent", EParameterType = EParameterType.Text)]
    [ParameterUnique(Group = 1)]
    public string Continent { get; set; }
}
