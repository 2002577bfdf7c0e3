/*
 * Records of one kind as the screen lists them, one entry each.
 */
namespace BlazorParameter.Commons.DataObjects;
public class ParameterEntitiesData<T>
{
    public List<ParameterEntityData<T>> Datas { get; set; } = new();
}
