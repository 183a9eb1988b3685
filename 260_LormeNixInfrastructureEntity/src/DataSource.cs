/*
 * Pairs a required data context with an optional entity cache factory.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
  public sealed class DataSource
  {
    public DataSource(IDataContext dataContext, bool useCache = true)
    {
      if (dataContext == null)
      {
        throw new ArgumentNullException("dataContext");
      }

      _dataContext = dataContext;
      // With useCache false CacheFactory is null, so callers must check it before asking for a
      // cache.
      _cacheFactory = useCache ? new EntityCacheFactory() : null;
    }

    public IDataContext DataContext
    {
      get { return _dataContext; }
    }

    public EntityCacheFactory CacheFactory
    {
      get { return _cacheFactory; }
    }

    private readonly IDataContext _dataContext;
    private readonly EntityCacheFactory _cacheFactory;
  }
}
