using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Mapper class for obtaining business object from its taged type name.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <remarks>
  /// As a business object can be a part of an organization or user
  /// database, a given context can be passed in order to get a
  /// business object from the specified data context.
  /// </remarks>
  public class TypeNameMapper<T> where T : ISupportsDataContext
  {
    /// <summary>
    /// One cache of type name to object for each data context; a cached object is bound to its
    /// context.
    /// </summary>
    private readonly Dictionary<IDataContext, Dictionary<string, T>> _mapper
      = new Dictionary<IDataContext, Dictionary<string, T>>();

    private readonly CompositeFactory<T> _factory;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="factory"></param>
    /// <exception cref="ArgumentNullException">If factory is null.</exception>
    public TypeNameMapper(CompositeFactory<T> factory)
    {
      if (factory == null)
        throw new ArgumentNullException("factory");

      _factory = factory;
    }

    /// <summary>
    /// Gets a business object in the given context based on the tagged type name.
    /// </summary>
    /// <param name="context">The context containing the object.</param>
    /// <param name="typeName">Tag of the object.</param>
    /// <returns>The object.</returns>
    /// <exception cref="ArgumentNullException">If context is null.</exception>
    /// <exception cref="ArgumentNullOrEmptyException">If typeName is null or empty.</exception>
    public T GetObject(IDataContext context, string typeName)
    {
      T obj;

      if (context == null)
        throw new ArgumentNullException("context");

      if (String.IsNullOrEmpty(typeName))
        throw new ArgumentNullOrEmptyException("typeName");

      // A single lock guards both dictionary levels and the object creation, so concurrent callers
      // share one instance per context and name.
      lock (_mapper)
      {
        Dictionary<string, T> tempDictionary;
        if (!_mapper.TryGetValue(context, out tempDictionary))
        {
          tempDictionary = new Dictionary<string, T>();
          _mapper.Add(context, tempDictionary);
        }

        if (!tempDictionary.TryGetValue(typeName, out obj))
        {
          // An unsupported name caches default(T), so later calls return null without asking the
          // factory again.
          if (!_factory.Supports(typeName))
            obj = default(T);
          else
          {
            obj = _factory.Create(typeName);
          }

          // Each created object is bound to the context it was requested for.
          if (obj != null)
            obj.DataContext = context;

          tempDictionary.Add(typeName, obj);
        }
      }

      return obj;
    }

    /// <summary>
    /// Drops every cached object for that context; the next GetObject creates fresh objects. A null
    /// context throws.
    /// </summary>
    public void RemoveContext(IDataContext dataContext)
    {
      lock (_mapper)
      {
        _mapper.Remove(dataContext);
      }
    }
  }
}
