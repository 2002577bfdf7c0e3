namespace BlazorParameter.Commons.Helper;
public static class ReflexionHelper
{
    /// <summary>
    /// Loads the type from its full name and its assembly's name; throws when it is not found.
    /// </summary>
    public static Type GetTypeFromString(string fullName, string assemblyName)
    {
        return Type.GetType($"{fullName}, {assemblyName}", true);
    }
}
