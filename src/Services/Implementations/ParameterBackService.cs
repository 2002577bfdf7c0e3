/*
 * Serves generic parameter-administration operations for entity types named only by strings. Each
 * string-based entry point resolves the type from its name and assembly, then reflectively calls
 * the matching generic method of this class so the rest runs with T bound. Reads, creates, updates
 * and deletes go through services that each entity reports for itself, resolved from a fresh async
 * DI scope that is disposed afterwards, while select-option lists come straight from the injected
 * IDao. Attributes on the entity drive everything: edit attributes choose which properties are
 * copied, shown and overwritten, unique attributes group fields for duplicate checks, and required
 * attributes reject empty values. Saving checks required fields, then uniqueness, then creates or
 * updates depending on whether an existing record is found.
 */
using BlazorParameter.Commons.Attributes;
using BlazorParameter.Commons.DataObjects;
using BlazorParameter.Commons.Enums;
using BlazorParameter.Commons.Exceptions;
using BlazorParameter.Commons.Helper;
using BlazorParameter.Commons.Interfaces;
using Nabu;
using Nabu.Data;
using Nabu.Data.Models;
using Nabu.Data.Querying;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Claims;
using Microsoft.Extensions.DependencyInjection;
using BlazorParameter.Commons.DataChecker;
using BlazorParameter.Back.Services.Interfaces;

namespace BlazorParameter.Back.Services.Implementations
{
    /// <summary>
    /// Holds only the two injected dependencies; every operation that needs entity services opens
    /// and disposes its own async scope.
    /// </summary>
    public class ParameterBackService : IParameterBackService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly IDao _dao;
        public ParameterBackService(IDao dao, IServiceProvider serviceProvider)
        {
            _dao = dao;
            _serviceProvider = serviceProvider;
        }
        /// <summary>
        /// Finds a public instance method with this exact parameter list and closes it over the
        /// given type. The parameter types are what tell the generic overload apart from the
        /// string-based one of the same name, e.g. GetParameterEntities(ClaimsPrincipal) rather
        /// than GetParameterEntities(string, string, ClaimsPrincipal); an empty list matches a
        /// parameterless method.
        /// </summary>
        private MethodInfo GetGenericMethodInfo(Type type, string methodName, Type[] types = null)
        {

            if (types == null)
                types = Type.EmptyTypes;
            var method = GetType()
                .GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, types, null)
                    ?.MakeGenericMethod(type);
            if (method == null)
                throw new Exception("Erreur interne lors de la récupération d'une methodInfo.");
            return method;
        }

        /// <summary>
        /// The identity argument is not used; the header depends only on the attributes of the
        /// resolved type.
        /// </summary>
        public ParameterHeaderData GetParameterHeader(string entityTypeFullName, string AssemblyName, ClaimsPrincipal identifiant = null)
        {
            var type = ReflexionHelper.GetTypeFromString(entityTypeFullName, AssemblyName);
            return GetParameterHeader(type);
        }

        /// <summary>
        /// T is only known at runtime, so the generic overload is invoked by reflection and its
        /// Task&lt;ParameterEntitiesData&lt;T&gt;&gt; result is read through the Result property
        /// and returned as object.
        /// </summary>
        public async Task<object> GetParameterEntities(string entityTypeFullName, string AssemblyName, ClaimsPrincipal identifiant = null)
        {
            var type = ReflexionHelper.GetTypeFromString(entityTypeFullName, AssemblyName);
            var methodInfo = GetGenericMethodInfo(type, "GetParameterEntities", new Type[] { typeof(ClaimsPrincipal) });
            var task = methodInfo.Invoke(this, new object[] { identifiant }) as Task;
            await task;
            // The task has already completed at this point, so reading Result does not block;
            // exceptions from the generic method surface at the await above.
            return task.GetType().GetProperty("Result").GetValue(task);
        }

        /// <summary>
        /// Collects the properties carrying ParameterEditAttribute, reads all entities through the
        /// entity's own read service, asks an optional data checker which ids cannot be deleted,
        /// then shapes the rows with Build.
        /// </summary>
        public async Task<ParameterEntitiesData<T>> GetParameterEntities<T>(ClaimsPrincipal identifiant = null) where T : class, IParametrable, new()
        {
            var editAttributes = new List<PropertyEditAttribute>();
            var properties = typeof(T).GetProperties();
            foreach (var property in properties)
            {
                var editAttribute = property.GetCustomAttribute<ParameterEditAttribute>();
                if (editAttribute != null)
                {
                    editAttributes.Add(new PropertyEditAttribute
                    {
                        PropertyInfo = property,
                        EditAttribute = editAttribute
                    });
                }
            }

            var scope = _serviceProvider.CreateAsyncScope();
            try
            {
                // The service type comes from a fresh T; a missing registration, or one that is
                // not an IReadService, throws.
                var readService = scope.ServiceProvider.GetService(new T().GetReadServiceType()) as IReadService ?? throw new Exception("Service " + new T().GetReadServiceType().FullName + " non trouvé ");
                // The template with a null Id is handed to Read, and what it returns depends
                // entirely on that read service.
                var data = await readService.Read<T>(new T
                {
                    Id = null
                }, identifiant);

                List<string>? cantRemove = null;
                // The checker is optional here, unlike in Delete<T>; when none is registered the
                // empty list makes every row deletable.
                var dataChecker = scope.ServiceProvider.GetService<IDataChecker<T>>();
                if (dataChecker != null)
                {
                    cantRemove = await dataChecker.GetNonDeletable(data.Select(e => e.Id).ToList());
                }

                return await Build(data, cantRemove ?? new(), editAttributes);
            }
            finally
            {
                await scope.DisposeAsync();
            }
        }

        /// <summary>
        /// For each entity, a new T receives only its Id and the edit-attributed properties, so
        /// every other property keeps its default. For Select and MultiSelect columns, the
        /// navigation property named by EntityAttributeName is read and its EntityPropertyName
        /// value is stored under the column's DisplayName, e.g. a Category navigation with Label
        /// "Food" gives ForeignData["Category"] = "Food". Two select columns sharing a DisplayName
        /// make the dictionary Add throw.
        /// </summary>
        private async Task<ParameterEntitiesData<T>> Build<T>(IEnumerable<T> entities, List<string> cantRemove, IEnumerable<PropertyEditAttribute> parameterEditAttributes) where T : class, IParametrable, new()
        {
            var data = new ParameterEntitiesData<T>();
            foreach (var entity in entities)
            {
                var newData = new T();
                newData.Id = entity.Id;
                var dictionnary = new Dictionary<string, string?>();
                foreach (var editAttribute in parameterEditAttributes)
                {
                    var val = editAttribute.PropertyInfo.GetValue(entity);
                    editAttribute.PropertyInfo.SetValue(newData, val);
                    if (editAttribute.EditAttribute.EParameterType == EParameterType.Select || editAttribute.EditAttribute.EParameterType == EParameterType.MultiSelect)
                    {
                        var attr = typeof(T).GetProperties().FirstOrDefault(p => p.Name == editAttribute.EditAttribute.EntityAttributeName) ?? throw new ParametrableConfigurationException($"Le champ {editAttribute.PropertyInfo.Name} n'a pas été trouvé dans la liste des attributs de {typeof(T)}");
                        var attach = attr.GetValue(entity);
                        // A null navigation value, or one lacking the named property, yields an
                        // empty string; only a navigation property missing from T itself throws.
                        var propertyInfo = attach?.GetType().GetProperties().FirstOrDefault(p => p.Name == editAttribute.EditAttribute.EntityPropertyName);
                        var foreignValue = propertyInfo != null ? propertyInfo.GetValue(attach) : "";
                        dictionnary.Add(editAttribute.EditAttribute.DisplayName, foreignValue?.ToString() ?? "");
                    }
                }
                // Deletability is a membership test of the entity Id against the ids the checker
                // reported.
                data.Datas.Add(new ParameterEntityData<T>
                {
                    CanBeDeleted = !cantRemove.Contains(entity.Id),
                    Data = newData,
                    ForeignData = dictionnary
                });
            }
            return data;
        }

        /// <summary>
        /// Same reflective dispatch as GetParameterEntities; a null or differently typed result is
        /// turned into an empty dictionary.
        /// </summary>
        public async Task<Dictionary<string, string>> GetSelectValues(string entityTypeFullName, string AssemblyName, string displayName, ClaimsPrincipal identifiant = null)
        {
            var type = ReflexionHelper.GetTypeFromString(entityTypeFullName, AssemblyName);
            var methodInfo = GetGenericMethodInfo(type, "GetSelectValues", new Type[] { typeof(string), typeof(ClaimsPrincipal) });
            var task = methodInfo.Invoke(this, new object[] { displayName, identifiant }) as Task;
            await task;
            return task.GetType().GetProperty("Result").GetValue(task) as Dictionary<string, string> ?? new Dictionary<string, string>();
        }
        /// <summary>
        /// Picks the first edit attribute whose DisplayName matches, takes the type of the property
        /// named by its EntityAttributeName, and forwards to GetSelectValues2 closed over that
        /// type, so the options come from the related entity. That property type must satisfy
        /// GetSelectValues2's constraints (class, IEntity, parameterless constructor) or closing
        /// the method fails.
        /// </summary>
        public async Task<Dictionary<string, string>> GetSelectValues<T>(string displayName, ClaimsPrincipal identifiant = null) where T : class, IParametrable, new()
        {
            var type = typeof(T);
            var editAttribute = type.GetProperties().SelectMany(att => att.GetCustomAttributes<ParameterEditAttribute>()).FirstOrDefault(p => p.DisplayName == displayName);
            if (editAttribute == null)
                throw new ParametrableConfigurationException($"La propriété avec le displayName {displayName} n'est pas présente pour l'entitée {typeof(T)}");
            var propertyType = type.GetProperty(editAttribute.EntityAttributeName).PropertyType;
            var methodInfo = GetGenericMethodInfo(propertyType, "GetSelectValues2", new Type[] { typeof(string), typeof(ClaimsPrincipal) });
            var task = methodInfo.Invoke(this, new object[] { editAttribute.EntityPropertyName, identifiant }) as Task;
            await task;
            // Unlike the string-based overload, a null result is returned as is.
            return task.GetType().GetProperty("Result").GetValue(task) as Dictionary<string, string>;
        }

        /// <summary>
        /// Lists every T through the DAO with an empty specification and maps each Id to the named
        /// property as a string, null becoming "". The identity is not applied here, and duplicate
        /// ids would make Add throw.
        /// </summary>
        public async Task<Dictionary<string, string>> GetSelectValues2<T>(string propertyName, ClaimsPrincipal? identifiant = null) where T : class, IEntity, new()
        {
            var datas = await _dao.ListAsync(new Specification<T>());
            var dictionnary = new Dictionary<string, string>();
            var prop = typeof(T).GetProperty(propertyName);
            if (prop == null)
                throw new ParametrableConfigurationException($"La propriété {propertyName} n'est pas présente pour l'entitée {typeof(T)}");
            foreach (var data in datas)
            {
                dictionnary.Add(data.Id, prop.GetValue(data)?.ToString() ?? "");
            }
            return dictionnary;
        }
        /// <summary>
        /// Unique properties are grouped by their Group number, with 0 when none is set. A group is
        /// violated when another entity matches data on every property of that group, compared as
        /// strings. Example: Code alone in group 1, Name and Year in group 2; another row with the
        /// same Code fails, while one with the same Name but a different Year passes.
        /// </summary>
        private async Task<bool> CheckUniqueRestrictions<T>(T data, string? exceptId = null, ClaimsPrincipal? identifiant = null)
        where T : class, IParametrable, new()
        {
            var propertiesUnique = typeof(T)
                .GetProperties()
                .Where(p => p.GetCustomAttributes(typeof(ParameterUniqueAttribute)).Any());

            var groups = new Dictionary<int, List<PropertyInfo>>();
            foreach (var prop in propertiesUnique)
            {
                var group = prop.GetCustomAttribute<ParameterUniqueAttribute>()?.Group ?? 0;
                if (!groups.ContainsKey(group))
                {
                    groups.Add(group, new List<PropertyInfo>());
                }
                groups[group].Add(prop);
            }

            var scope = _serviceProvider.CreateAsyncScope();
            try
            {
                var readService = scope.ServiceProvider.GetService(new T().GetReadServiceType()) as IReadService ?? throw new Exception("Service " + new T().GetReadServiceType().FullName + " non trouvé ");

                // Rows whose Id equals data.Id are dropped, so an update never collides with its
                // own stored record.
                var entities = (await readService.Read<T>(new T
                {
                    Id = null
                }, identifiant)).Where(e => e.Id != data.Id);
                if (!entities.Any())
                    return true;
                else
                {
                    foreach (var g in groups)
                    {
                        // Each group starts again from the full candidate list and narrows it one
                        // property at a time. Comparing ToString results with null mapped to ""
                        // makes null and empty string count as equal.
                        var returned = entities.ToList();
                        foreach (var prop in g.Value)
                        {
                            var val = prop.GetValue(data)?.ToString() ?? "";
                            returned = returned.Where(e => (prop.GetValue(e)?.ToString() ?? "") == val).ToList();
                        }

                        if (returned.Any())
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            finally
            {
                await scope.DisposeAsync();
            }

        }
        /// <summary>
        /// The required columns come from GetParameterHeader, so a property is only checked when it
        /// carries both ParameterRequiredAttribute and ParameterEditAttribute. A value fails when
        /// null or when its text is empty; whitespace passes, and a numeric 0 passes because its
        /// text is "0".
        /// </summary>
        private bool CheckRequiredRestrictions<T>(T data)
        where T : class, IParametrable, new()
        {
            var headers = GetParameterHeader(typeof(T)).EntityHeaders;
            var requiredHeaders = headers.Where(h => h.IsRequired);
            foreach (var requiredHeader in requiredHeaders)
            {
                var propertyInfo = typeof(T).GetProperty(requiredHeader.PropertyName);
                if (propertyInfo == null)
                {
                    throw new ParametrableInternalException("Erreur lors de la récupération de la propertyInfo dans la vérification du RequiredRestrictions.");
                }
                var val = propertyInfo.GetValue(data);
                if (val == null || string.IsNullOrEmpty(val.ToString()))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Builds column metadata from attributes alone: Addable and Deletable from class-level
        /// attributes, one column per edit-attributed property in reflection order, and the child
        /// entries from hierarchy attributes. The identity argument is not used.
        /// </summary>
        public ParameterHeaderData GetParameterHeader(Type type, ClaimsPrincipal identifiant = null)
        {
            var parameterHeaderData = new ParameterHeaderData();
            parameterHeaderData.Addable = type.GetCustomAttribute<ParameterAddAttribute>() != null;
            parameterHeaderData.Deletable = type.GetCustomAttribute<ParameterDeleteAttribute>() != null;
            var propertiesParameterEdit = type.GetProperties().Where(p => p.GetCustomAttributes<ParameterEditAttribute>().Any());
            foreach (var pro in propertiesParameterEdit)
            {
                var editAttribute = pro.GetCustomAttribute<ParameterEditAttribute>();
                if (editAttribute != null)
                {
                    var docTypeAttribute = pro.GetCustomAttribute<ParameterDocTypeAttribute>();
                    // Accepted document types are joined with commas, and "*" stands for no
                    // restriction when the attribute is absent.
                    var docTypes = docTypeAttribute != null ? string.Join(",", docTypeAttribute.Types) : "*";
                    var required = pro.GetCustomAttribute<ParameterRequiredAttribute>() != null;
                    parameterHeaderData.EntityHeaders.Add(new ParameterHeaderData.ParameterHeaderColumn
                    {
                        EParameterDisplayType = editAttribute.EParameterDisplayType,
                        EParameterType = editAttribute.EParameterType,
                        Name = editAttribute.DisplayName,
                        PropertyName = pro.Name,
                        EntityAttributeName = editAttribute.EntityAttributeName,
                        IsRequired = required,
                        DocTypes = docTypes
                    });
                }

            }
            var childTypeAttributes = type.GetCustomAttributes<ParameterHierarchyAttribute>().ToList();
            foreach (var childTypeAttribute in childTypeAttributes)
            {
                parameterHeaderData.ChildsData.Add(childTypeAttribute.TypeName, childTypeAttribute.ForeignKey);
            }
            return parameterHeaderData;
        }

        /// <summary>
        /// Same reflective dispatch; the invoked generic method's task is awaited so its exceptions
        /// reach the caller.
        /// </summary>
        public async Task AddOrUpdate(string entityTypeFullName, string AssemblyName, string serializedData, ClaimsPrincipal? identifiant = null)
        {
            var type = ReflexionHelper.GetTypeFromString(entityTypeFullName, AssemblyName);
            var methodInfo = GetGenericMethodInfo(type, "AddOrUpdate", new Type[] { typeof(string), typeof(ClaimsPrincipal) });
            await (methodInfo.Invoke(this, new object[] { serializedData, identifiant }) as Task);
        }
        /// <summary>
        /// Deserializes with Newtonsoft, validates required fields and then uniqueness, and only
        /// then opens a scope. When an Id is present the record is looked up; not finding it leads
        /// to a create, finding it to an update of the loaded record.
        /// </summary>
        public async Task AddOrUpdate<T>(string serializedData, ClaimsPrincipal? identifiant = null) where T : class, IParametrable, new()
        {
            var data = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(serializedData);
            if (!CheckRequiredRestrictions(data))
            {
                throw new ParametrableRequiredException("Un champ obligatoire n'a pas été saisi.");
            }

            if (!await CheckUniqueRestrictions(data, data.Id, identifiant))
            {
                throw new ParametrableUniqueFieldException("L'élément renseigné existe déjà.");
            }

            var scope = _serviceProvider.CreateAsyncScope();
            try
            {
                T oldData = default;

                if (data.Id != null)
                {
                    var readService = (scope.ServiceProvider.GetService(new T().GetReadServiceType()) as IReadService) ?? throw new Exception("Service " + new T().GetReadServiceType().FullName + " non trouvé ");
                    // The deserialized object itself is the read template, and the first result is
                    // taken as the existing record; if nothing comes back, the supplied Id is kept
                    // and the record is created under it.
                    var list = await readService.Read<T>(data, identifiant);
                    oldData = list.FirstOrDefault();
                }
                if (oldData == null)
                {
                    // Creating requires ParameterAddAttribute on the entity, while updating an
                    // existing record does not.
                    if (typeof(T).GetCustomAttribute<ParameterAddAttribute>() == null)
                        throw new ParametrableConfigurationException($"L'entité {typeof(T).FullName} n'est pas configuré pour autoriser l'ajout");
                    // A new GUID is assigned only when the Id is null or empty.
                    if (string.IsNullOrEmpty(data.Id))
                        data.Id = Guid.NewGuid().ToString();
                    var createService = (scope.ServiceProvider.GetService(new T().GetCreateServiceType()) as ICreateService) ?? throw new Exception("Service " + new T().GetCreateServiceType().FullName + " non trouvé ");
                    try
                    {
                        CRUDResult result = await createService.Create(data, identifiant);
                        if (!result.Succeed)
                            throw new ParametrableHandledException(result.ExceptionHandler);
                    }
                    catch (Exception ex)
                    {
                        throw new ParametrableDatabaseException(ex);
                    }
                }
                else
                {
                    // Only properties exposed as edit columns are copied from the posted object
                    // onto the loaded one; everything else keeps its stored value, even if the
                    // client sent something different.
                    var headersModifiable = GetParameterHeader(typeof(T)).EntityHeaders;
                    foreach (var header in headersModifiable)
                    {
                        var propertyInfo = typeof(T).GetProperty(header.PropertyName);
                        var newVal = propertyInfo?.GetValue(data);
                        if (propertyInfo == null)
                            continue;
                        propertyInfo.SetValue(oldData, newVal);
                    }

                    var updateService = scope.ServiceProvider.GetService(new T().GetUpdateServiceType()) as IUpdateService ?? throw new Exception("Service " + new T().GetUpdateServiceType().FullName + " non trouvé ");
                    try
                    {
                        // The merged object is passed for both parameters, so the service never
                        // receives the values as they were before the edit.
                        CRUDResult result = await updateService.Update(oldData, oldData, identifiant);
                        if (!result.Succeed)
                            throw new ParametrableHandledException(result.ExceptionHandler);
                    }
                    catch (Exception ex)
                    {
                        throw new ParametrableDatabaseException(ex);
                    }
                }
            }
            finally
            {
                await scope.DisposeAsync();
            }

        }

        /// <summary>
        /// The ParameterDeleteAttribute check happens here, before dispatch; Delete&lt;T&gt; does
        /// not repeat it.
        /// </summary>
        public async Task Delete(string entityName, string assemblyName, string entityId, ClaimsPrincipal? identifiant = null)
        {
            var type = ReflexionHelper.GetTypeFromString(entityName, assemblyName);
            if (type.GetCustomAttribute<ParameterDeleteAttribute>() == null)
                throw new ParametrableConfigurationException("L'entité " + type.FullName + " n'est pas configuré pour autoriser la suppression");

            var methodInfo = GetGenericMethodInfo(type, "Delete", new Type[] { typeof(string), typeof(ClaimsPrincipal) });
            // A null or non-Task invocation result becomes a ParametrableInternalException instead
            // of an await on null.
            await (methodInfo.Invoke(this, new object[] { entityId, identifiant }) as Task ?? throw new ParametrableInternalException("Erreur interne lors de la suppression d'une entité."));

        }

        /// <summary>
        /// Unlike GetParameterEntities, a registered data checker is mandatory here, and it is
        /// resolved from the root provider rather than from a scope.
        /// </summary>
        public async Task Delete<T>(string entityId, ClaimsPrincipal? identifiant = null) where T : class, IParametrable, new()
        {
            var checker = _serviceProvider.GetService<IDataChecker<T>>();
            if (checker == null)
            {
                throw new ParametrableConfigurationException("Impossible de supprimer une entité sans avoir chargé l'assembly de l'implémentaition de son DataChecker");
            }
            // The checker is asked about entityId alone. The delete is refused when entityId
            // appears in what it returns.
            if ((await checker.GetNonDeletable(new List<string> { entityId })).Any(e => e == entityId))
            {
                throw new ParametrableDeleteException("Impossible de supprimer l'élément");
            }
            try
            {
                // Only the Id is set, so the delete service has to locate the record by Id alone.
                T data = new T()
                {
                    Id = entityId
                };
                var scope = _serviceProvider.CreateAsyncScope();
                try
                {
                    var deleteService = (scope.ServiceProvider.GetService(new T().GetDeleteServiceType()) as IDeleteService) ?? throw new Exception("Service " + new T().GetDeleteServiceType().FullName + " non trouvé ");
                    CRUDResult result = await deleteService.Delete(data, identifiant);
                    if (!result.Succeed)
                        throw new ParametrableHandledException(result.ExceptionHandler);
                }
                finally
                {
                    await scope.DisposeAsync();
                }

            }
            catch (Exception ex)
            {
                throw new ParametrableDatabaseException(ex);
            }
        }

        /// <summary>
        /// Pairs a property with its edit attribute, so Build does not read the attributes again
        /// for each entity.
        /// </summary>
        private class PropertyEditAttribute
        {
            public PropertyInfo PropertyInfo { get; set; }
            public ParameterEditAttribute EditAttribute { get; set; }
        }
    }
}
