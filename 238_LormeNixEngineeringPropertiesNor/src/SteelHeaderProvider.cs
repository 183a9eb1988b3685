/*
 * Returns steel header properties per material by reading them through EngPropManagerBC for the
 * provider's DesignCode. In snapshot mode it caches each result by material id in a concurrent
 * dictionary until RefreshSnapShot clears the cache.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica
{
  using System;
  using System.Collections.Concurrent;
  using LormeNix.EngineeringInterfaces;
  using LormeNix.MaterialManagement.BusinessInterfaces;
  using LormeNix.Infrastructure.ManagerBC;

  /// <summary>
  ///  Concrete implementation of ISteelHeaderPropertiesProvider
  /// </summary>
  public sealed class SteelHeaderProvider : NABasicProvider<ISteelHeaderProperties, ISteelHeader>, ISteelHeaderPropertiesProvider
  {
    #region Fields
    private readonly ConcurrentDictionary<Guid, SteelHeaderProperties> _steelHeaderPropertiesMap = new ConcurrentDictionary<Guid, SteelHeaderProperties>();
    #endregion Fields

    #region IEngineeringPropertiesProvider
    /// <summary>
    /// Emptying the map makes the next lookup for each material read fresh data.
    /// </summary>
    public override void RefreshSnapShot()
    {
      _steelHeaderPropertiesMap.Clear();
    }

    public override ISteelHeaderProperties GetProperties(ISteelHeader mat)
    {
      // A null material gets the shared empty instance instead of an exception.
      if (mat == null)
        return _nullProp;

      if (UsingSnapShotMode)
        if (_steelHeaderPropertiesMap.TryGetValue(mat.Id, out var prop))
          return prop;

      var entry = Read(mat);

      // A material with no stored properties gets the empty instance, and in snapshot mode that
      // result is cached as well, so it is not read again until a refresh.
      if (entry is null)
        entry = _nullProp;

      if (UsingSnapShotMode)
        _steelHeaderPropertiesMap[mat.Id] = entry;

      return entry;
    }
    #endregion IEngineeringPropertiesProvider
    
    private SteelHeaderProperties Read(MaterialManagement.BusinessInterfaces.ISteelHeader mat)
    {
      return EngPropManagerBC.GetEngProperties<SteelHeaderProperties>(mat.Id, mat.MaterialClassType, DesignCode);
    }

    /// <summary>
    /// Each provider holds one empty instance and hands it to every caller, so all such lookups
    /// share the same object.
    /// </summary>
    private readonly SteelHeaderProperties _nullProp = new SteelHeaderProperties();
  }
}
