using BlazorParameter.Commons.Enums;

namespace BlazorParameter.Commons.DataObjects;
/// <summary>
/// The columns of a record kind, what the screen may do with it, and its child kinds (type name
/// to foreign key).
/// </summary>
public class ParameterHeaderData
{
    public bool Addable { get; set; }

    public bool Deletable { get; set; }

    public List<ParameterHeaderColumn> EntityHeaders { get; set; } = new();

    public Dictionary<string, string> ChildsData { get; set; } = new();

    public class ParameterHeaderColumn
    {
        public string Name { get; set; }

        public string PropertyName { get; set; }

        public EParameterType EParameterType { get; set; }

        public EParameterDisplayType EParameterDisplayType { get; set; }

        public string EntityAttributeName { get; set; }

        public bool IsRequired { get; set; }

        public string DocTypes { get; set; }
    }
}
