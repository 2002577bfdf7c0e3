/*
 * How a column's value is shown: as text or as a document.
 */
namespace BlazorParameter.Commons.Enums;
public enum EParameterDisplayType
{
    Text,
    Document
}
