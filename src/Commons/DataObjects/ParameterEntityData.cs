namespace BlazorParameter.Commons.DataObjects;
/// <summary>
/// One record of the screen; ForeignData holds the display value of each select column, keyed
/// by the column's display name.
/// </summary>
public class ParameterEntityData<T>
{
    public bool CanBeDeleted { get; set; }

    public T Data { get; set; }

    public Dictionary<string, string?> ForeignData { get; set; }
}
