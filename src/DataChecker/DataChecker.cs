/*
 * Abstract base tying IDataChecker<T> to parametrable reference types; subclasses implement
 * GetNonDeletable, mapping a list of ids to a list of strings.
 */
using BlazorParameter.Commons.DataChecker;
using BlazorParameter.Commons.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BlazorParameter.Back.DataChecker;
public abstract class DataChecker<T> : IDataChecker<T>
    where T: class, IParametrable
{
    protected DataChecker()
    {
    }

    public abstract Task<List<string>> GetNonDeletable(List<string> ids); 
   
}
