using BlazorParameter.Commons.Attributes;
using BlazorParameter.Commons.Enums;
using Nabu.Data.Querying;

namespace BlazorParameter.Example;
/// <summary>
/// A city of a country, chosen by its name; a city may be added but not deleted.
/// </summary>
[ParameterAdd]
public class City : Record<City>, ISelectMapperWithContext<City, City, Dictionary<string, Country>>
{
    [ParameterEdit(DisplayName = "Name", EParameterType = EParameterType.Text)]
    [ParameterRequired]
    public string Name { get; set; }

    [ParameterEdit(DisplayName = "Country", EParameterType = EParameterType.Select, EntityAttributeName = nameof(Country), EntityPropertyName = nameof(Example.Country.Name))]
    [ParameterRequired]
    public string CountryId { get; set; }

    /// <summary>
    /// The linked country, filled when the city is read.
    /// </summary>
    public Country Country { get; set; }

    [ParameterEdit(DisplayName = "Map", EParameterType = EParameterType.Text, EParameterDisplayType = EParameterDisplayType.Document)]
    [ParameterDocType(Types = new[] { "pdf", "png" })]
    public string MapDocumentId { get; set; }

    /// <summary>
    /// Links the city to its country, out of the countries keyed by id.
    /// </summary>
    public City Map(City entity, Dictionary<string, Country> countries)
    {
        entity.Country = countries.GetValueOrDefault(entity.CountryId);
        return entity;
    }
}
