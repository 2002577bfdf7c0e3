/*
 * How a column is edited: as text, a select or a multi-select.
 */
namespace BlazorParameter.Commons.Enums;
public enum EParameterType
{
    Text,
    Select,
    MultiSelect
}
