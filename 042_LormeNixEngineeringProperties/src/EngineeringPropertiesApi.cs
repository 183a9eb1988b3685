/*
 * Implements IEngineeringProperties by routing each request to a provider chosen by material class
 * type. These providers are held in a dictionary supplied at construction, alongside two dedicated
 * providers for maximum reactions and wall-bracing loads. The constructor pushes the shared design
 * code, snapshot mode and lumber-treatment flag into the providers. The two setters later push new
 * values to every dictionary provider so they stay in step with this object. Typed getters call a
 * private generic helper, which resolves the provider from the material's own class type and falls
 * back to a default class chosen per method.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.EngineeringInterfaces;

namespace LormeNix.EngineeringProperties
{
    internal class EngineeringPropertiesApi : IEngineeringProperties
    {
        private bool _usingSnapShotMode;
        private bool _applyLumberTreatmentFactors = true;
        private readonly DesignStandard _designCode;
        private readonly IMaxReactionsAndLoadValuesProvider _maxReactionAndLoadValues;
        private readonly IWallBracingAssemblyMaxLoadProvider _wallBracingAssemblyMaxLoadProvider;
        private readonly Dictionary<MaterialClassType, IBasicProvider> _providers;
        /// <summary>
        /// All three dependencies must be non-null. The dictionary may be empty, in which case
        /// every lookup through GetProvider throws.
        /// </summary>
        internal EngineeringPropertiesApi(Dictionary<MaterialClassType, IBasicProvider> providers,
                                          IMaxReactionsAndLoadValuesProvider maxReactionAndLoadValues,
                                          IWallBracingAssemblyMaxLoadProvider wallBracingAssemblyMaxLoadProvider, DesignStandard designCode, bool usingSnapShotMode, bool applyLumberTreatmentFactors)
        {
            if (providers == null)
            {
                throw new ArgumentNullException("providers");
            }
            if (maxReactionAndLoadValues == null)
            {
                throw new ArgumentNullException("maxReactionAndLoadValues");
            }
            if (wallBracingAssemblyMaxLoadProvider == null)
            {
                throw new ArgumentNullException("wallBracingAssemblyMaxLoadProvider");
            }
            _designCode = designCode;
            _usingSnapShotMode = usingSnapShotMode;
            _applyLumberTreatmentFactors = applyLumberTreatmentFactors;
            _providers = providers;
            _maxReactionAndLoadValues = maxReactionAndLoadValues;
            // The two dedicated providers get the design code and snapshot mode here, but not the
            // lumber-treatment flag, which only the dictionary providers carry.
            _maxReactionAndLoadValues.DesignCode = _designCode;
            _maxReactionAndLoadValues.UsingSnapShotMode = _usingSnapShotMode;
            _wallBracingAssemblyMaxLoadProvider = wallBracingAssemblyMaxLoadProvider;
            _wallBracingAssemblyMaxLoadProvider.DesignCode = _designCode;
            _wallBracingAssemblyMaxLoadProvider.UsingSnapShotMode = _usingSnapShotMode;

            // Configures every registered provider once, so they all answer for the same standard
            // and mode from the start.
            foreach (IBasicProvider provider in providers.Values)
            {
                provider.DesignCode = _designCode;
                provider.UsingSnapShotMode = _usingSnapShotMode;
                provider.ApplyLumberTreatmentFactors = _applyLumberTreatmentFactors;
            }
        }


        public bool UsingSnapShotMode
        {
            get
            {
                return _usingSnapShotMode;
            }
            set
            {
                // Each provider is told before the field changes; in GenericPropertiesProvider,
                // switching snapshot mode off also clears its cache.
                foreach (IBasicProvider provider in _providers.Values)
                {
                    provider.UsingSnapShotMode = value;
                }
                _usingSnapShotMode = value;
            }
        }

        public void RefreshSnapShot()
        {
            // Clears the cached values in each dictionary provider so the next request reloads
            // them; the two dedicated providers are not touched here.
            foreach (IBasicProvider provider in _providers.Values)
            {
                provider.RefreshSnapShot();
            }
        }
        /// <summary>
        /// Exposed as the int value of the DesignStandard fixed at construction; there is no
        /// setter, so the standard cannot change for this instance.
        /// </summary>
        public int DesignCode
        {
            get { return (int) _designCode; }
        }
        public IBasicProvider GetProvider(MaterialClassType materialClassType)
        {
            IBasicProvider result;
            // An unregistered class type throws instead of returning null, so callers never
            // receive a null provider from here.
            if (!_providers.TryGetValue(materialClassType, out result))
            {
                throw new InvalidOperationException(string.Format("There are no design values associated with materials of class type '{0}'", materialClassType));
            }

            return result;
        }
        public IDesignValues GetDesignValues(IMaterial mat)
        {
            if (mat == null)
            {
                throw new ArgumentNullException("mat");
            }

            // Dispatches on the material's own class type, so any registered class works, but the
            // result is only the untyped IDesignValues.
            return GetProvider(mat.MaterialClassType).GetProperties(mat);
        }

        public ILumberProperties GetLumberProperties(IMemberMaterial mat)
        {
            // Always uses the Lumber provider, whatever the material's class. The cast throws if
            // that provider is not an ILumberPropertiesProvider.
            return ((ILumberPropertiesProvider)GetProvider(MaterialClassType.Lumber)).GetProperties(mat);
        }

        public IPlateProperties GetPlateProperties(IPlate mat)
        {
            return GetProperties<IPlateProperties, IPlate>(mat, MaterialClassType.Plate);
        }

        public ISheetModelingProperties GetSheetModelingProperties(ISheet mat)
        {
            return GetProperties<ISheetModelingProperties, ISheet>(mat, MaterialClassType.SheetModeling);
        }

        public IMaxReactionsAndLoadValues GetMaxReactionAndLoadValues(IMaterial mat)
        {
            // Bypasses the dictionary entirely; the dedicated provider answers for any material.
            return _maxReactionAndLoadValues.GetProperties(mat);
        }

        public IWallBracingAssemblyMaxLoad GetWallBracingMaxLoadAndLoadValues(IWallBracingAssembly mat)
        {
            return _wallBracingAssemblyMaxLoadProvider.GetProperties(mat);
        }

        public IHingePlateProperties GetHingePlateProperties(IHingePlate mat)
        {
            return GetProperties<IHingePlateProperties, IHingePlate>(mat, MaterialClassType.HingePlate);
        }

        public IIShapeEWPProperties GetIShapeEWPProperties(IIShapeEWP mat)
        {
            return GetProperties<IIShapeEWPProperties, IIShapeEWP>(mat, MaterialClassType.IShapeEWP);
        }

        public IRectangularShapeEWPProperties GetRectangularShapeEWPProperties(IRectangularEWP mat)
        {
            return GetProperties<IRectangularShapeEWPProperties, IRectangularEWP>(mat, MaterialClassType.RectangularShapeEWP);
        }

        public ISteelProperties GetSteelProperties(ISteel mat)
        {
            return GetProperties<ISteelProperties, ISteel>(mat, MaterialClassType.Steel);
        }

        public IWallStripBracingAssemblyProperties GetWallStripBracingAssemblyProperties(IWallBracingAssembly mat)
        {
            return GetProperties<IWallStripBracingAssemblyProperties, IWallBracingAssembly>(mat, MaterialClassType.WallStripBracingAssembly);
        }

        public IFastenerProperties GetFastenerProperties(IFastener mat)
        {
            return GetProperties<IFastenerProperties, IFastener>(mat, MaterialClassType.Connector);
        }

        public IPosiProperties GetPosiProperties(IMetalWeb mat)
        {
            return GetProperties<IPosiProperties, IMetalWeb>(mat, MaterialClassType.Posi);
        }

        public IEliminatorProperties GetEliminatorProperties(IEliminator mat)
        {
            return GetProperties<IEliminatorProperties, IEliminator>(mat, MaterialClassType.Eliminator);
        }

        public ISteelHeaderProperties GetSteelHeaderProperties(LormeNix.MaterialManagement.BusinessInterfaces.ISteelHeader mat)
        {
            return GetProperties<ISteelHeaderProperties, LormeNix.MaterialManagement.BusinessInterfaces.ISteelHeader>(mat, MaterialClassType.SteelHeader);
        }

        public bool ApplyLumberTreatmentFactors
        {
            get
            {
                return _applyLumberTreatmentFactors;
            }
            set
            {
                // Each dictionary provider receives the new value before the field is stored; in
                // GenericPropertiesProvider the flag is documented as used by the lumber provider.
                foreach (IBasicProvider provider in _providers.Values)
                {
                    provider.ApplyLumberTreatmentFactors = value;
                }
                _applyLumberTreatmentFactors = value;
            }
        }

        #region Private Methods
        /// <summary>
        /// Resolves the provider for mat's class type, or for defaultClassType when mat is null. If
        /// the provider found does not implement the typed interface for this pair, the default
        /// class's provider is tried next. If that also fails, default(TDesignValues) is returned,
        /// which is null for interface types.
        /// </summary>
        private TDesignValues GetProperties<TDesignValues, TMaterial>(TMaterial mat, MaterialClassType defaultClassType) where TDesignValues : IDesignValues
                                                                                                                            where TMaterial : IMaterial
        {
            MaterialClassType classType = mat != null ? mat.MaterialClassType : defaultClassType;
            // GetProvider throws for an unregistered class, so the fallback below covers only a
            // registered provider of the wrong type, not a missing one. Example: in
            // GetSteelHeaderProperties, mat reports Steel. If the Steel provider is not an
            // IEngineeringPropertiesProvider<ISteelHeaderProperties, ISteelHeader>, the
            // SteelHeader provider is tried instead.
            var provider = GetProvider(classType) as IEngineeringPropertiesProvider<TDesignValues, TMaterial>;
            if (provider == null && classType != defaultClassType)
            {
                provider = GetProvider(defaultClassType) as IEngineeringPropertiesProvider<TDesignValues, TMaterial>;
            }

            // A null mat is still passed on; GenericPropertiesProvider answers that with its
            // default instance rather than querying storage.
            return provider != null ? provider.GetProperties(mat) : default(TDesignValues);
        }
        #endregion Private Methods
    }
}
