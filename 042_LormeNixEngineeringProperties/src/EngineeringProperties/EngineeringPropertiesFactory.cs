/*
 * Singleton factory that finds engineering-property provider plug-ins by assembly file pattern and
 * builds one IEngineeringProperties per design standard. Setting PluginAssemblyPattern, which the
 * constructor does, triggers RefreshProviderMetadata. That method scans matching assemblies in the
 * runtime folder, groups concrete provider classes by the material-class interface they implement,
 * and drops cached APIs. GetPropertiesForDesignCode lazily creates and caches an
 * EngineeringPropertiesApi. For each material class it uses the plug-in that supports the
 * requested standard, or else a built-in default type. Snapshot mode is pushed to cached APIs when
 * changed and passed to new ones.
 */
using LormeNix;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties;
using static LormeNix.EngineeringProperties.StubProvider;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace EngineeringProperties
{
  /// <summary>
  /// Only one instance exists, reached through Instance; the private constructor runs when the
  /// static _instance field is initialized.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "This class needs a default constructor.")]
  public class EngineeringPropertiesFactory
  {
    internal const string DefaultPluginAssemblyPattern = "LormeNix.EngineeringProperties.*.dll";

    [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "As the type is immutable, this is not necessary.")]
    [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily", Justification = "Instance Should be created last in class.")]
    private static EngineeringPropertiesFactory _instance = new EngineeringPropertiesFactory();
    /// <summary>
    /// Filled by RefreshProviderMetadata with one collection per mapped material class; the aliased
    /// keys share another key's collection object.
    /// </summary>
    private readonly Dictionary<MaterialClassType, EngineeringPropertiesProviderMetadataCollection> _providerMetadata =
      new Dictionary<MaterialClassType, EngineeringPropertiesProviderMetadataCollection>();
    private readonly Dictionary<DesignStandard, IEngineeringProperties> _engineeringPropCollection =
      new Dictionary<DesignStandard, IEngineeringProperties>();
    /// <summary>
    /// Providers not tied to a material class, filled from the same scan; each type is added to at
    /// most one of these two collections.
    /// </summary>
    private readonly EngineeringPropertiesProviderMetadataCollection _maxReactionsAndLoadValuesProviderTypes = new EngineeringPropertiesProviderMetadataCollection();
    private readonly EngineeringPropertiesProviderMetadataCollection _wallBracingAssemblyMaxLoadProviderTypes = new EngineeringPropertiesProviderMetadataCollection();

    /// <summary>
    /// Each material class maps to a pair: Item1 is the interface a plug-in must implement, and
    /// Item2 is the built-in type used when no plug-in supports the requested standard.
    /// </summary>
    private readonly Dictionary<MaterialClassType, Tuple<Type, Type>> _providerTypeInterfaceMapping =
      new Dictionary<MaterialClassType, Tuple<Type, Type>>()
      {
        { MaterialClassType.Lumber, new Tuple<Type, Type>(typeof(ILumberPropertiesProvider), typeof(LumberProvider)) },
        { MaterialClassType.Plate, new Tuple<Type, Type>(typeof(IPlatePropertiesProvider), typeof(PlateProvider)) },
        { MaterialClassType.SheetModeling, new Tuple<Type, Type>(typeof(ISheetModelingPropertiesProvider), typeof(SheetModelingProvider)) },
        { MaterialClassType.HingePlate, new Tuple<Type, Type>(typeof(IHingePlatePropertiesProvider), typeof(HingePlateProvider)) },
        { MaterialClassType.IShapeEWP, new Tuple<Type, Type>(typeof(IIShapeEWPProvider), typeof(IShapeEWPProvider)) },
        { MaterialClassType.RectangularShapeEWP, new Tuple<Type, Type>(typeof(IRectangularShapeEWPProvider), typeof(RectangularShapeEWPProvider)) },
        { MaterialClassType.Steel, new Tuple<Type, Type>(typeof(ISteelPropertiesProvider), typeof(SteelPropertiesProvider)) },
        { MaterialClassType.WallStripBracingAssembly, new Tuple<Type, Type>(typeof(IWallStripBracingAssemblyPropertiesProvider), typeof(WallStripBracingAssemblyProvider)) },
        { MaterialClassType.Connector, new Tuple<Type, Type>(typeof(IFastenerPropertiesProvider), typeof(FastenerPropertiesProvider)) },
        { MaterialClassType.Posi, new Tuple<Type, Type>(typeof(IPosiPropertiesProvider), typeof(PosiProvider)) },
        { MaterialClassType.Eliminator, new Tuple<Type, Type>(typeof(IEliminatorPropertiesProvider), typeof(EliminatorPropertiesProvider)) },
        { MaterialClassType.SteelHeader, new Tuple<Type, Type>(typeof(ISteelHeaderPropertiesProvider), typeof(SteelHeaderPropertiesProvider)) }
      };

    /// <summary>
    /// Copied into every EngineeringPropertiesApi when it is created.
    /// </summary>
    private bool _usingSnapShotMode = true;

    private string _pluginAssemblyPattern;

    private bool _applyLumberTreatmentFactors = true;

    private EngineeringPropertiesFactory()
    {
      // Assigning through the property rather than the field triggers the first scan, because the
      // field starts as null.
      PluginAssemblyPattern = DefaultPluginAssemblyPattern;
    }

    public static EngineeringPropertiesFactory Instance
    {
      get { return _instance; }
    }

    public bool UsingSnapShotMode
    {
      get { return _usingSnapShotMode; }
      set
      {
        // Already-cached APIs are updated in place; APIs created later pick up the new value
        // through the field.
        foreach (var i in _engineeringPropCollection.Values)
        {
          i.UsingSnapShotMode = value;
        }

        _usingSnapShotMode = value;
      }
    }

    internal string PluginAssemblyPattern
    {
      get { return _pluginAssemblyPattern; }
      set
      {
        // Assigning the same pattern does nothing. A different pattern rescans and discards every
        // cached API, so the next GetPropertiesForDesignCode call rebuilds from the new metadata.
        if (_pluginAssemblyPattern != value)
        {
          _pluginAssemblyPattern = value;
          RefreshProviderMetadata();
        }
      }
    }

    /// <summary> Whether to apply Lumber treatmentFactors (see Lumber.ApplyLumberTreatmentFactors) </summary>
    public bool ApplyLumberTreatmentFactors
    {
      get
      {
        return _applyLumberTreatmentFactors;
      }
      set
      {
        _applyLumberTreatmentFactors = value;
      }
    }

    /// <summary>
    /// The first request for a standard builds the API and stores it; later requests return the
    /// same object until a refresh clears the cache.
    /// </summary>
    public IEngineeringProperties GetPropertiesForDesignCode(DesignStandard designCode)
    {
      IEngineeringProperties properties;
      if (!_engineeringPropCollection.TryGetValue(designCode, out properties))
      {
        properties = CreateEngineeringPropertiesApi(designCode);
        _engineeringPropCollection[designCode] = properties;
      }
      return properties;
    }

    /// <summary>
    /// An unknown material class gets an empty collection, which is stored so repeated calls return
    /// the same object.
    /// </summary>
    public EngineeringPropertiesProviderMetadataCollection GetMetadataForMaterialClassType(MaterialClassType materialClassType)
    {
      EngineeringPropertiesProviderMetadataCollection collection;
      if (!_providerMetadata.TryGetValue(materialClassType, out collection))
      {
        collection = new EngineeringPropertiesProviderMetadataCollection();
        _providerMetadata.Add(materialClassType, collection);
      }
      return collection;
    }

    /// <summary>
    /// Affects only APIs already created; standards not yet requested have nothing to refresh.
    /// </summary>
    public void RefreshSnapShot()
    {
      foreach (var prop in _engineeringPropCollection.Values)
      {
        prop.RefreshSnapShot();
      }
    }

    private void RefreshProviderMetadata()
    {
      // providerTypes is walked once per mapping entry and once more for the standalone providers,
      // so the Where filter is re-evaluated on each pass.
      IEnumerable<Type> providerTypes = QueryProviderTypes();
      _providerMetadata.Clear();
      _maxReactionsAndLoadValuesProviderTypes.Clear();
      _wallBracingAssemblyMaxLoadProviderTypes.Clear();
      foreach (KeyValuePair<MaterialClassType, Tuple<Type, Type>> mapping in _providerTypeInterfaceMapping)
      {
        EngineeringPropertiesProviderMetadataCollection collection;
        if (!_providerMetadata.TryGetValue(mapping.Key, out collection))
        {
          collection = new EngineeringPropertiesProviderMetadataCollection();
          _providerMetadata.Add(mapping.Key, collection);
        }
        foreach (Type providerType in providerTypes)
        {
          // A type implementing several material interfaces is registered under each matching
          // material class.
          if (mapping.Value.Item1.IsAssignableFrom(providerType))
          {
            EngineeringPropertiesProviderMetadata metadata = new EngineeringPropertiesProviderMetadata(providerType);
            // When Add returns false, which the message ties to another provider already covering
            // the same design codes, the whole refresh aborts with InvalidOperationException.
            if (!collection.Add(metadata))
            {
              throw new InvalidOperationException(
                String.Format(CultureInfo.CurrentCulture,
                              "Multiple providers exist for type {0} and supporting design codes {1}", mapping.Value, metadata.SupportedDesignStandards));
            }
          }
        }
      }
      foreach (Type providerType in providerTypes)
      {
        // A type implementing both interfaces is registered only as a max-reactions provider,
        // because the wall-bracing check runs only when the first add fails.
        if (!AddIfType<IMaxReactionsAndLoadValuesProvider>(_maxReactionsAndLoadValuesProviderTypes, providerType))
        {
          AddIfType<IWallBracingAssemblyMaxLoadProvider>(_wallBracingAssemblyMaxLoadProviderTypes, providerType);
        }
      }

      //Reuse of some Material Class properties
      _providerMetadata[MaterialClassType.SquareShape] = _providerMetadata[MaterialClassType.Lumber];
      // These keys share the source key's collection object, so metadata added for Lumber is also
      // seen through SquareShape.
      _providerMetadata[MaterialClassType.GenericSteelConnector] = _providerMetadata[MaterialClassType.IShapeEWP];
      _providerMetadata[MaterialClassType.Trus90] = _providerMetadata[MaterialClassType.RectangularShapeEWP];
      _providerMetadata[MaterialClassType.CFS] = _providerMetadata[MaterialClassType.SheetModeling];
      // APIs built from the old metadata are dropped, so they are rebuilt on demand.
      _engineeringPropCollection.Clear();
    }

    /// <summary>
    /// Returns true when providerType implements T and was added, and false when it does not
    /// implement T; a duplicate throws instead of returning.
    /// </summary>
    private bool AddIfType<T>(EngineeringPropertiesProviderMetadataCollection collection, Type providerType)
    {
      if (typeof(T).IsAssignableFrom(providerType))
      {
        EngineeringPropertiesProviderMetadata metadata = new EngineeringPropertiesProviderMetadata(providerType);
        if (!collection.Add(metadata))
        {
          throw new InvalidOperationException(
                String.Format(CultureInfo.CurrentCulture,
                              "Multiple providers exist for type {0} and supporting design codes {1}", typeof(T), metadata.SupportedDesignStandards));
        }
        return true;
      }
      return false;
    }

    private IEnumerable<Type> QueryProviderTypes()
    {
      IEnumerable<Type> providerTypes;
      // A null or whitespace pattern yields no plug-ins, so every API falls back to the built-in
      // default types.
      if (!string.IsNullOrWhiteSpace(_pluginAssemblyPattern))
      {
        TypeSearcher typeSearcher = new TypeSearcher(ConfigurationAPI.Instance.RuntimeFolder, new[] { _pluginAssemblyPattern });
        typeSearcher.SearchOptions = TypeSearchOptions.None;

        var types = typeSearcher.GetTypes(new[] { typeof(IBasicProvider) });
        // Only concrete, non-generic classes are kept, because Activator.CreateInstance later
        // needs a type it can instantiate directly.
        providerTypes = types.Where((type) => type.IsClass && !type.IsAbstract && !type.IsGenericType);
      }
      else
      {
        providerTypes = Enumerable.Empty<Type>();
      }
      return providerTypes;
    }

    private EngineeringPropertiesApi CreateEngineeringPropertiesApi(DesignStandard designStandard)
    {
      Dictionary<MaterialClassType, IBasicProvider> providers = new Dictionary<MaterialClassType, IBasicProvider>();

      foreach (KeyValuePair<MaterialClassType, Tuple<Type, Type>> mapping in _providerTypeInterfaceMapping)
      {
        // Starts from the built-in default, which is replaced only when a plug-in declares support
        // for designStandard.
        Type providerType = mapping.Value.Item2;
        EngineeringPropertiesProviderMetadataCollection collection;
        if (_providerMetadata.TryGetValue(mapping.Key, out collection))
        {
          // A null result here means no plug-in supports this standard, and the default type is
          // kept.
          EngineeringPropertiesProviderMetadata metadata = collection[designStandard];
          if (metadata != null)
          {
            providerType = metadata.ProviderType;
          }
        }
        // A fresh provider instance is created for every API, which requires each chosen type to
        // have a public parameterless constructor.
        providers.Add(mapping.Key, (IBasicProvider)Activator.CreateInstance(providerType));
      }


      //Reuse of some Material Class properties
      providers[MaterialClassType.SquareShape] = providers[MaterialClassType.Lumber];
      // These material classes reuse the same provider instance as their source key instead of
      // getting their own.
      providers[MaterialClassType.GenericSteelConnector] = providers[MaterialClassType.IShapeEWP];
      providers[MaterialClassType.Trus90] = providers[MaterialClassType.RectangularShapeEWP];
      providers[MaterialClassType.CFS] = providers[MaterialClassType.SheetModeling];

      // Uses the same choice rule as the material providers: a plug-in for the standard if
      // registered, otherwise MaxReactionsProvider, and WallBracingProvider for the wall-bracing
      // slot.
      EngineeringPropertiesProviderMetadata metadataMaxReactions = _maxReactionsAndLoadValuesProviderTypes[designStandard];
      IMaxReactionsAndLoadValuesProvider maxReactionsProvider =
        (IMaxReactionsAndLoadValuesProvider)
          Activator.CreateInstance(metadataMaxReactions != null ? metadataMaxReactions.ProviderType : typeof(MaxReactionsProvider));

      EngineeringPropertiesProviderMetadata metadataWallBracingMaxLoad = _wallBracingAssemblyMaxLoadProviderTypes[designStandard];
      IWallBracingAssemblyMaxLoadProvider wallBracingMaxLoadProvider =
        (IWallBracingAssemblyMaxLoadProvider)
          Activator.CreateInstance(metadataWallBracingMaxLoad != null ? metadataWallBracingMaxLoad.ProviderType : typeof(WallBracingProvider));

      // The snapshot and treatment-factor flags are read at creation. Changing
      // ApplyLumberTreatmentFactors later does not reach cached APIs, unlike UsingSnapShotMode.
      return new EngineeringPropertiesApi(providers, maxReactionsProvider, wallBracingMaxLoadProvider, designStandard, _usingSnapShotMode, _applyLumberTreatmentFactors);
    }
  }
}
