using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.PluginsAPI;

namespace LormeNix.DisplayProperties
{
  /// <summary>
  /// Represents the global registrar of features that can possibly be hidden from the UI managers
  /// </summary>
  public static class MaskedFeaturesRegistrar
  {
    private static Dictionary<Guid, MaskedFeaturesLender> _features;

    /// <summary>
    /// Initializes the static <see cref="MaskedFeaturesRegistrar" /> class.
    /// </summary>
    static MaskedFeaturesRegistrar()
    {
      // The static constructor runs once, on first use of the class, so features are discovered
      // only once per process. If it throws, every later use of the class fails with
      // TypeInitializationException.
      _features = new Dictionary<Guid, MaskedFeaturesLender>();

      var types = DiscoverFeatureLenderTypes();
      foreach (var type in types)
      {
        var lender = Activator.CreateInstance(type) as MaskedFeaturesLender;
        foreach (var featureId in lender.GetLicensedFeaturesToRegister())
        {
          // Assigning by index means that if two lenders register the same id, the one created
          // later wins and no error is raised.
          _features[featureId] = lender;
        }
      }
    }

    private static Type[] DiscoverFeatureLenderTypes()
    {
      var baseType = typeof(MaskedFeaturesLender);
      // Only assemblies whose file names match these patterns are searched, so a lender placed in
      // any other assembly is never registered.
      var searcher = new TypeSearcher(new[] { "LormeNix.BuildingCode.*.dll", "Shared.dll", "LormeNix.Engineering.Reporting.EngDataConversion.dll" })
                         {
                           // Only concrete types are wanted, because Activator.CreateInstance
                           // needs a type it can instantiate with a parameterless constructor.
                           SearchOptions = TypeSearchOptions.IncludeDerivedTypes,
                         };

      return searcher.GetTypes(new[] { baseType }).ToArray();
    }

    /// <summary>
    /// Gets the features map that holds a collection of feature ids and the lenders.
    /// </summary>
    public static Dictionary<Guid, MaskedFeaturesLender> FeaturesMap
    {
      // This returns the live dictionary, so changes made through it affect every later lookup.
      get { return _features; }
    }
  }
}
