/*
 * Splits each line into a request word, a full type name and a rest, dispatches them under the
 * example assembly's name, and prints the result as indented JSON or the exception's type and
 * message, then reads on.
 */
using BlazorParameter.Back.Services.Interfaces;
using BlazorParameter.Example;
using Microsoft.Extensions.DependencyInjection;
using Nabu.Data;
using Newtonsoft.Json;

// Does the settings screen's part: one request a line on standard input, answered through the
// by-name methods of IParameterBackService, until the end of input.
using var provider = SettingsScreenServices.Build(new InMemoryDao());
var service = provider.GetRequiredService<IParameterBackService>();
var assemblyName = typeof(Country).Assembly.GetName().Name;
string line;
while ((line = Console.ReadLine()) != null)
{
    // At most three parts, so the rest keeps its spaces, e.g. a save's JSON or a select column
    // name.
    var words = line.Trim().Split(' ', 3);
    if (words[0].Length == 0)
        continue;
    var type = words.Length > 1 ? words[1] : "";
    var rest = words.Length > 2 ? words[2] : "";
    try
    {
        // An unknown request throws, and the catch below prints it like any other failure.
        object result = words[0] switch
        {
            "header" => service.GetParameterHeader(type, assemblyName),
            "list" => await service.GetParameterEntities(type, assemblyName),
            "choices" => await service.GetSelectValues(type, assemblyName, rest),
            "save" => await Done(service.AddOrUpdate(type, assemblyName, rest)),
            "delete" => await Done(service.Delete(type, assemblyName, rest)),
            _ => throw new ArgumentException("Requests: header, list, choices, save, delete.")
        };
        Console.WriteLine(JsonConvert.SerializeObject(result, Formatting.Indented));
    }
    catch (Exception ex)
    {
        Console.WriteLine($"{ex.GetType().Name}: {ex.Message}");
    }
}

static async Task<object> Done(Task task)
{
    await task;
    return "done";
}
