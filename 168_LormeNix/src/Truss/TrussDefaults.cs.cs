/*
 * Holds the North American truss defaults: design loads derived from the application type and
 * building code, plus the option objects for heels, cantilevers, materials, plating, fasteners,
 * splices and related settings. Each load getter picks its source by `TrussApplicationType`: floor
 * and wall applications read floor chord loads from the building-code settings, Webfix reads them
 * from the design info, and the rest read roof loads. For non-Canadian codes the roof live loads
 * are raised to the ground snow load when snow loading is on. `Initialize` builds fresh
 * sub-objects, `Clone` deep-copies them and `Copy` copies values into the existing ones.
 * Deserialization keeps the `SerializationInfo` until `OnDeserialization` reads the fixity model,
 * and `OptionalDefaults` hands out a wrapper that reads and writes through to this instance.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.TrussBase;

namespace LormeNix.Truss
{
    [Serializable]
    public class TrussDefaults : AlmedexTrussDefaults<GeneralSettings, Basics, DesignInfo, IBCBuildingCodeSettings,
        TrussEndInfo, ExternalConnectionOptionsCollection, WebOptimisationOptions>, ISerializable, IDeserializationCallback
    {
        #region variables

        /// <summary>
        /// The heel, cantilever, material, plating, structural-assembly and fastener fields are
        /// assigned only through setters that drop null. Once `Initialize` has filled them they
        /// stay non-null, which `Clone` and `Copy` depend on when they dereference them unchecked.
        /// </summary>
        private HeelOptions _heelOptions;
        private CantiLeverOptions _cantLeverOptions;
        private LevelMaterialSetting _materialOptions;
        private PlatingOptions _platingOptions;
        private StructuralAssemblyInfo _structuralAssemblyInfo;
        private FastenerSettings _fastenerOptions;
        private SpliceDefaults _spliceDefaults;
        private SpecialQuantities _specialQuantities;
        private TurboWeb turbOWebDefaults;
        private bool _isMaintainSplices;

        /// <summary>
        /// These four settings start as null or false and are also reached through the
        /// `NAOptionalDefaults` wrapper, whose setters write straight into them.
        /// </summary>
        private string _lumberSchemeName = null;
        private TrussLumberDefaults _lumberSchemeDefaults = null;
        private bool _swapFlatLumberDimensions = false;
        private string _defaultPlateDescription = null;

        private Guid facilityId;
        private EndVerticalsInfo endVerticalInformation;

        /// <summary>
        /// Set by the deserialization constructor and read in `OnDeserialization`. Being
        /// non-serialized, it is never written to a stream itself.
        /// </summary>
        [NonSerialized]
        private SerializationInfo _serializationInfo;
        #endregion

        #region properties

        /// <summary>
        /// Floor and wall applications use the floor bottom-chord live load, and Webfix takes
        /// `BotLive` from the design info, cast to `TrussDesignInfo`. Every other type uses the
        /// roof value. Outside Canadian codes that value is raised to the ground snow load, for
        /// example roof 10 and snow 25 gives 25.
        /// </summary>
        public override float BottomChordLiveLoad
        {
            get
            {
                switch (GeneralSettings.TrussApplicationType)
                {
                    case TrussApplicationType.TMiFA:
                    case TrussApplicationType.TMiWall:
                        return (float)BuildingCodeSettings.FloorBottomChordLiveLoad;

                    case TrussApplicationType.TMiWebfix:
                        return (float)((TrussDesignInfo)DesignInfo).BotLive;

                    default:
                        if (BuildingCodeSettingsUtilsNA.IsCanadianBuildingCode(BuildingCodeSettings.BuildingCode))
                        {
                            return (float)BuildingCodeSettings.RoofBottomChordLiveLoad;
                        }
                        else
                        {
                            // The loading standard is cast to the ASCE settings type. When it is
                            // null or snow loading is off, the snow value is 0, so `Math.Max`
                            // returns the roof live load unchanged.
                            var loadingStandard = ((ASCELoadingStandardSettings)BuildingCodeSettings.LoadingStandard);
                            double groundSnowLoad = (loadingStandard != null && loadingStandard.IsSnowLoadingEnabled) ? (float)loadingStandard.GroundSnowLoad : 0.0;
                            return (float)Math.Max( BuildingCodeSettings.RoofBottomChordLiveLoad, groundSnowLoad);
                        }
                }
            }
        }

        /// <summary>
        /// Dead loads have no snow adjustment. Only the application type decides between floor
        /// values, the design info's `BotDead`, and roof values.
        /// </summary>
        public override float BottomChordDeadLoad
        {
            get
            {
                switch (GeneralSettings.TrussApplicationType)
                {
                    case TrussApplicationType.TMiFA:
                    case TrussApplicationType.TMiWall:
                        return (float)BuildingCodeSettings.FloorBottomChordDeadLoad;

                    case TrussApplicationType.TMiWebfix:
                        return (float)((TrussDesignInfo)DesignInfo).BotDead;

                    default:
                        return (float)BuildingCodeSettings.RoofBottomChordDeadLoad;
                }
            }
        }

        /// <summary>
        /// Same selection as `BottomChordLiveLoad` but with the top-chord fields and the design
        /// info's `TopLive`. Example: with a US code, a roof top-chord live load of 20 and snow
        /// enabled at 30, it returns 30.
        /// </summary>
        public override float TopChordLiveLoad
        {
            get
            {
                switch (GeneralSettings.TrussApplicationType)
                {
                    case TrussApplicationType.TMiFA:
                    case TrussApplicationType.TMiWall:
                        return (float)BuildingCodeSettings.FloorTopChordLiveLoad;
                    
                    case TrussApplicationType.TMiWebfix:
                        return (float)((TrussDesignInfo)DesignInfo).TopLive;
                    
                    default:
                        if (BuildingCodeSettingsUtilsNA.IsCanadianBuildingCode(BuildingCodeSettings.BuildingCode))     // Canadian code doesn't include the ground snow load, for originload.
                        {
                            return (float)BuildingCodeSettings.RoofTopChordLiveLoad;
                        }
                        else
                        {
                            var loadingStandard = ((ASCELoadingStandardSettings)BuildingCodeSettings.LoadingStandard);
                            double groundSnowLoad = (loadingStandard != null && loadingStandard.IsSnowLoadingEnabled) ? (float)loadingStandard.GroundSnowLoad : 0.0;
                            return (float)Math.Max( BuildingCodeSettings.RoofTopChordLiveLoad, groundSnowLoad);
                        }
                }
            }
        }

        /// <summary>
        /// Mirrors `BottomChordDeadLoad` for the top chord, using `TopDead` in the Webfix case.
        /// </summary>
        public override float TopChordDeadLoad
        {
            get
            {
                switch (GeneralSettings.TrussApplicationType)
                {
                    case TrussApplicationType.TMiFA:
                    case TrussApplicationType.TMiWall:
                        return (float)BuildingCodeSettings.FloorTopChordDeadLoad;

                    case TrussApplicationType.TMiWebfix:
                        return (float)((TrussDesignInfo)DesignInfo).TopDead;

                    default:
                        return (float)BuildingCodeSettings.RoofTopChordDeadLoad;
                }
            }
        }

        public ExternalConnectionOptions TrussToTrussConnectionOptions
        {
            get
            {
                // Entry 0 of the collection is used, so the collection must hold at least one
                // item.
                return (ExternalConnectionOptions)ExternalConnectionOptionsCollection[0];
            }
        }

        /// <summary>
        /// The entry's position depends on the collection size. With exactly 4 entries it is index
        /// 2, and with any other count it is index 1, so at least two entries are needed.
        /// </summary>
        public ExternalConnectionOptions TrussToWallConnectionOptions
        {
            get
            {
                if (ExternalConnectionOptionsCollection.Count == 4)
                {
                    return (ExternalConnectionOptions)ExternalConnectionOptionsCollection[2];
                }

                return (ExternalConnectionOptions)ExternalConnectionOptionsCollection[1];
            }
        }
        /// <summary>
        /// Gets or sets the heel options.
        /// </summary>
        public HeelOptions HeelOptions
        {
            get { return _heelOptions; }
            set
            {
                // A null value is ignored, leaving the current options in place rather than
                // clearing the field.
                if (value != null)
                    _heelOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets the cantiLever options.
        /// </summary>
        /// <value>The cantiLever options.</value>
        public CantiLeverOptions CantiLeverOptions
        {
            get { return _cantLeverOptions; }
            set
            {
                if (value != null)
                    _cantLeverOptions = value;
            }
        }

        public LevelMaterialSetting MaterialOptions
        {
            get { return _materialOptions; }
            set
            {
                if (value != null)
                    _materialOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets the plating options.
        /// </summary>
        /// <value>The plating options.</value>
        public PlatingOptions PlatingOptions
        {
            get { return _platingOptions; }
            set
            {
                if (value != null)
                    _platingOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets the structural assembly info.
        /// </summary>
        /// <value>The structural assembly info.</value>
        public StructuralAssemblyInfo StructuralAssemblyInfo
        {
            get { return _structuralAssemblyInfo; }
            set
            {
                if (value != null)
                    _structuralAssemblyInfo = value;
            }
        }

        /// <summary>
        /// Gets or sets the fastener options.
        /// </summary>
        /// <value>The fastener options.</value>
        public FastenerSettings FastenerOptions
        {
            get { return _fastenerOptions; }
            set
            {
                if (value != null)
                    _fastenerOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets the splice defaults.
        /// </summary>
        /// <value>The splice defaults.</value>
        public SpliceDefaults SpliceDefaults
        {
            get { return _spliceDefaults; }
            // Unlike the option setters above, this one and the following plain setters accept
            // null.
            set { _spliceDefaults = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is maintain splices.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is maintain splices; otherwise, <c>false</c>.
        /// </value>
        public bool IsMaintainSplices
        {
            get { return _isMaintainSplices; }
            set { _isMaintainSplices = value; }
        }

        /// <summary>
        /// Gets or sets special truss information.
        /// </summary>
        /// <value>The special quantities.</value>
        public SpecialQuantities SpecialQuantities
        {
            get { return _specialQuantities; }
            set { _specialQuantities = value; }
        }

        /// <summary>
        /// Returns the same `SpecialQuantities` object held in the field, typed as the base
        /// interface.
        /// </summary>
        public override ISpecialQuantities GetSpecialQuantities => _specialQuantities;

        public bool IsPosiOnRoof
        {
            get
            {
                // True only for a TMiFA application whose input method is `BestGuess`.
                return GeneralSettings.TrussApplicationType == TrussApplicationType.TMiFA &&
                       GeneralSettings.InputMethod == InputMethod.BestGuess;
            }
        }

        public bool IsRoofFloorPosi
        {
            get
            {
                // Adds to `IsPosiOnRoof` the requirement that both top and bottom slopes are zero
                // within `Tolerance`.
                return IsPosiOnRoof &&
               Tolerance.IsNearZero(Basics.TopSlope) &&
               Tolerance.IsNearZero(Basics.BottomSlope);
            }
        }

        public TurboWeb TurbOWebDefaults
        {
            get { return turbOWebDefaults; }
            set { turbOWebDefaults = value; }
        }

        /// <summary>
        /// Gets or sets the truss facility ID.
        /// </summary>
        /// <value>The application facility ID.</value>
        public Guid FacilityID
        {
            get
            {
                return facilityId;
            }

            set
            {
                facilityId = value;
            }
        }

        /// <summary>
        /// Gets or sets the end vertical truss type.
        /// </summary>
        /// <value>The end vertical truss type.</value>
        public EndVerticalsInfo EndVerticalInformation
        {
            get { return endVerticalInformation; }
            set { endVerticalInformation = value; }
        }

        public string LumberSchemeName
        {
            get
            {
                return this._lumberSchemeName;
            }

            set
            {
                this._lumberSchemeName = value;
            }
        }

        public TrussLumberDefaults LumberSchemeDefaults
        {
            get
            {
                return this._lumberSchemeDefaults;
            }

            set
            {
                this._lumberSchemeDefaults = value;
            }
        }

        public bool SwapFlatLumberDimensions
        {
            get
            {
                return this._swapFlatLumberDimensions;
            }

            set
            {
                this._swapFlatLumberDimensions = value;
            }
        }

        public string DefaultPlateDescription
        {
            get
            {
                return this._defaultPlateDescription;
            }

            set
            {
                this._defaultPlateDescription = value;
            }
        }

        /// <summary>
        /// Gets or sets the analog fixity information.
        /// </summary>
        [Obsolete("Use the class in Defaults.DesignInfo.AnalogFixityInfo")]
        public FixityModel AnalogFixityInfo
        {
            get { return _analogFixityInfo; }
            set { _analogFixityInfo = value; }
        }

        /// <summary>
        /// Excluded from default serialization, this field gets a value only in `OnDeserialization`
        /// when the stream holds a matching entry. Otherwise it is null.
        /// </summary>
        [NonSerialized]
        private FixityModel _analogFixityInfo;

        public override OptionalDefaults OptionalDefaults
        {
            get
            {
                // A new wrapper is built on every read. It holds this instance, so its setters
                // change this object.
                return new NAOptionalDefaults(this);
            }
        }
        #endregion

        #region constructor

        public TrussDefaults()
            : base()
        {
        }

        /// <summary>
        /// Support for deserialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public TrussDefaults( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
            // The base constructor reads the serialized fields. The info is kept so
            // `OnDeserialization` can look up the fixity model once the object graph is complete.
            _serializationInfo = info;
        }

        #endregion

        #region Initalize

        /// <summary>
        /// Calls the base first, then replaces every sub-object with a new default instance and
        /// turns splice maintenance off. Must run before `Clone` or `Copy`, which assume these
        /// objects exist.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            GeneralSettings = new GeneralSettings();
            Basics = new Basics();
            DesignInfo = new DesignInfo();
            BuildingCodeSettings = new IBCBuildingCodeSettings();
            HeelOptions = new HeelOptions();
            CantiLeverOptions = new CantiLeverOptions();
            MaterialOptions = new LevelMaterialSetting();
            PlatingOptions = new PlatingOptions();
            StructuralAssemblyInfo = new StructuralAssemblyInfo();
            FastenerOptions = new FastenerSettings();
            SpliceDefaults = new SpliceDefaults();
            TurbOWebDefaults = new TurboWeb();
            ExternalConnectionOptionsCollection = new ExternalConnectionOptionsCollection();
            WebOptimisationOptions = new WebOptimisationOptions();
            IsMaintainSplices = false;
            SpecialQuantities = new SpecialQuantities();
            EndVerticalInformation = new EndVerticalsInfo();
            LumberSchemeDefaults = new TrussLumberDefaults();
        }

        #endregion

        #region GetSetFieldData

        /// <summary>
        /// Gets the data that is needed to serialize.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Field data is written by `SerializationHelper`. It is the counterpart of the
            // deserialization constructor, which passes the same info to the base.
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion

        #region Clone
        /// <summary>
        /// Creates a new object that is a copy of the current instance
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            // The base produces the new instance, and each sub-object is then replaced by its own
            // clone so the copy does not share these option objects. Lumber scheme defaults,
            // special quantities and TurboWeb are checked for null and stay null when absent. The
            // other sub-objects are cloned without a check.
            var newInfo = base.Clone() as TrussDefaults;

            newInfo.HeelOptions = (HeelOptions)_heelOptions.Clone();
            newInfo.CantiLeverOptions = _cantLeverOptions.Clone();
            newInfo.MaterialOptions = (LevelMaterialSetting)_materialOptions.Clone();
            newInfo.PlatingOptions = (PlatingOptions)_platingOptions.Clone();
            newInfo.LumberSchemeDefaults = LumberSchemeDefaults == null ? null : (TrussLumberDefaults)LumberSchemeDefaults.Clone();
            newInfo.StructuralAssemblyInfo = (StructuralAssemblyInfo)_structuralAssemblyInfo.Clone();
            newInfo.FastenerOptions = (FastenerSettings)_fastenerOptions.Clone();
            newInfo.SpliceDefaults = (SpliceDefaults)SpliceDefaults.Clone();
            newInfo.SpecialQuantities = this.SpecialQuantities == null ? null : (SpecialQuantities)SpecialQuantities.Clone();
            newInfo.TurbOWebDefaults = this.TurbOWebDefaults == null ? null : (TurboWeb)this.TurbOWebDefaults.Clone();
            newInfo.EndVerticalInformation = (EndVerticalsInfo)this.EndVerticalInformation.Clone();

            return newInfo;
        }
        #endregion

        #region Copy

        /// <summary>
        /// Copies the specified from.
        /// </summary>
        /// <param name="from">From.</param>
        public override void Copy(AlmedexTrussDefaults<GeneralSettings, Basics, DesignInfo, IBCBuildingCodeSettings,
            TrussEndInfo, ExternalConnectionOptionsCollection, WebOptimisationOptions> from)
        {
            // A null source or copying onto itself does nothing.
            if (from == null || ReferenceEquals(this, from))
                return;

            // Base settings are copied first. The rest runs only when the source is a
            // `TrussDefaults`, so any other derived type contributes base values only.
            base.Copy(from);

            var trussDefaults = from as TrussDefaults;
            if (trussDefaults != null)
            {
                this.IsMaintainSplices = trussDefaults.IsMaintainSplices;
                this.FacilityID = trussDefaults.FacilityID;

                // These calls copy values into this instance's existing objects rather than
                // replacing them, so anything already holding a reference to them sees the new
                // values.
                Basics.Copy((Basics)from.Basics);
                BuildingCodeSettings.Copy(((TrussDefaults)from).BuildingCodeSettings);
                DesignInfo.Copy(((TrussDefaults)from).DesignInfo);
                WebOptimisationOptions.Copy(from.WebOptimisationOptions);

                HeelOptions.Copy((AlmedexHeelOptions)trussDefaults._heelOptions);
                CantiLeverOptions.Copy(trussDefaults.CantiLeverOptions);
                MaterialOptions.Copy(trussDefaults.MaterialOptions);
                PlatingOptions.Copy((PlatingOptions)trussDefaults.PlatingOptions);
                StructuralAssemblyInfo.Copy(trussDefaults.StructuralAssemblyInfo);
                FastenerOptions.Copy(trussDefaults.FastenerOptions);
                SpliceDefaults.Copy(trussDefaults.SpliceDefaults);
                SpecialQuantities.Copy(trussDefaults.SpecialQuantities);
                EndVerticalInformation.Copy(trussDefaults.EndVerticalInformation);
                // When the source has no TurboWeb object, this one is cleared. Otherwise the
                // object held here is kept and the source's values are copied into it. The lumber
                // scheme defaults below follow the same pattern.
                TurbOWebDefaults = trussDefaults.TurbOWebDefaults == null ? null : TurbOWebDefaults;
                if (TurbOWebDefaults != null)
                    TurbOWebDefaults.Copy(trussDefaults.TurbOWebDefaults);

                LumberSchemeDefaults = trussDefaults.LumberSchemeDefaults == null ? null : LumberSchemeDefaults;
                if (LumberSchemeDefaults != null)
                    LumberSchemeDefaults.Copy(trussDefaults.LumberSchemeDefaults);
            }
        }

        #endregion

        /// <summary>
        /// The fixity model is reset to null, then read back from the stored info only when an
        /// entry named `_analogFixityInfo` is present.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            _analogFixityInfo = null;
            if (_serializationInfo != null && SerializationHelper.ContainsName(_serializationInfo, "_analogFixityInfo"))
            {
                _analogFixityInfo = (FixityModel)_serializationInfo.GetValue("_analogFixityInfo", typeof(FixityModel));
                _serializationInfo = null;
            }
        }

        /// <summary>
        /// Exposes the optional settings used across regions by mapping each one onto this
        /// instance's general settings, plating options, material options or lumber fields.
        /// </summary>
        private class NAOptionalDefaults : OptionalDefaults
        {
            private TrussDefaults _trussDefaults;
            public NAOptionalDefaults(TrussDefaults trussDefaults)
            {
                _trussDefaults = trussDefaults;
            }

            public override bool? IsUninhabitableAttic
            {
                get
                {
                    return _trussDefaults.GeneralSettings.IsUninhabitable;
                }
            }

            public override bool? OnlyUseStockedPlateMaterials
            {
                get
                {
                    // Inverts the plating flag: stock-only is true exactly when non-stock plates
                    // are not included.
                    return !_trussDefaults.PlatingOptions.IncludeNonStockPlates;
                }
            }

            public override bool? UsePlateInventoryOnly
            {
                get
                {
                    // Always null, so this setting gives no value here.
                    return null;
                }
            }

            public override System.Collections.Generic.List<TrussLumberDefaults> TrussLumberDefaultsCollection
            {
                get
                {
                    // Returns the material options' own list, so changes to it affect those
                    // options directly.
                    return _trussDefaults.MaterialOptions.TrussLumberDefaultsCollection;
                }
            }

            public override string LumberSchemeName
            {
                get
                {
                    return _trussDefaults.LumberSchemeName;
                }

                set
                {
                    _trussDefaults.LumberSchemeName = value;
                }
            }

            public override TrussLumberDefaults LumberSchemeDefaults
            {
                get
                {
                    return _trussDefaults.LumberSchemeDefaults;
                }

                set
                {
                    _trussDefaults.LumberSchemeDefaults = value;
                }
            }

            public override bool SwapFlatLumberDimensions
            {
                get
                {
                    return _trussDefaults.SwapFlatLumberDimensions;
                }

                set
                {
                    _trussDefaults.SwapFlatLumberDimensions = value;
                }
            }

            public override string DefaultPlateDescription
            {
                get
                {
                    return _trussDefaults.DefaultPlateDescription;
                }

                set
                {
                    _trussDefaults.DefaultPlateDescription = value;
                }
            }
        }
    }
}
