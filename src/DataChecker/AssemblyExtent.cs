/*
 * Reflection helpers that return partial or null results instead of throwing when type loading or
 * generic construction fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BlazorParameter.Back.DataChecker;
public static class AssemblyExtent
{
    public static IEnumerable<Type> GetLoadablesTypes(this Assembly assembly)
    {
        if (assembly == null)
        {
            throw new ArgumentNullException(nameof(assembly));
        }
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException exception)
        {
            // Types that failed to load leave null slots in exception.Types, so filtering yields
            // only the types that did load.
            return exception.Types.Where(t => t != null);
        }
    }
    public static Type TryMakeGenericType(this Type type, params Type[] arguments)
    {
        try 
        {
            return type.MakeGenericType(arguments);
        }
        catch
        {
            // Any failure, such as unmet generic constraints or a non-generic type, becomes null,
            // so callers must check the result.
            return null;
        }
    }

}
