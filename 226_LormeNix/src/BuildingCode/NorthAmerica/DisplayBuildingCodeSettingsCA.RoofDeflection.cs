/*
 * Builds the Roof Deflection and Header Deflection display categories for NBCC building code
 * settings, and turns deflection constants into display values whose load set numbers are remapped
 * for the UI. Each registered pseudo property reads its range from BuildingCodeSettingRangesNBCC
 * on every get, so the limits follow the current loading standard. MakeDeflectionConstantValue
 * combines an allowable L/R with the minimum L/R that GetMinAllowableLR looks up; either one falls
 * back to 0 when it cannot be found. DefaultWindDesignMethod picks the wind design method that
 * matches the code type. TopographicFactorWindProperties keeps an active and a previous copy of
 * each topographic wind value, and wraps a LoadingStandardPropertiesNBCC object that its setters
 * write through to.
 */
namespace LormeNix.BuildingCode.NorthAmerica
{
    using LormeNix.BuildingCode.NorthAmerica.Loading;
    using LormeNix.DisplayProperties;
    using LormeNix.Engineering.BuildingCode;
    using LormeNix.Engineering.BuildingCode.NBCC;
    using LormeNix.Engineering.DisplayProperties;
    using LormeNix.Engineering.UtilitiesBLL;
    using LormeNix.Geometry.Objects;
    using LormeNix.Infrastructure.UI.DisplaySettings;
    using System;

    public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
    {
        /// <summary>
        /// Sets up the roof deflection settings category.
        /// </summary>
        /// <param name="displaySettings">DisplaySettings to set up the category with.</param>
        /// <returns>Returns the set up category.</returns>
        protected override DisplayCategory SetupRoofDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // The shared _categoryCounter is incremented before it is used, so each category set
            // up on this instance gets the next order number, and Header Deflection comes after
            // this one when it is set up second.
            DisplayCategory category = new DisplayCategory("Roof Deflection", ++_categoryCounter);

            // One variable is reused for every registration, because each setting is added to the
            // category right after it is registered.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> setting;

            // The getter rebuilds the DecimalQuantity on every read from the current ratio and the
            // NBCC range for the object's LoadingStandardType, so changing the loading standard
            // changes the allowed range at once. The setter stores only value.Value, so the range
            // bounds are never written back.
            setting = displaySettings.RegisterPseudoProperty(
                "RoofLiveDeflectionRatioCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.RoofLiveDeflectionRatio, data.RoofLiveLoadMin, data.RoofLiveLoadMax, deflectionDecimalPlaces);
                },
                (c, value) => c.RoofLiveDeflectionRatio = value.Value);
            // A setting that is registered but never added here is not part of the returned
            // category.
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "RoofLiveDeflectionLimitCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    // Limits use the separate LimitMin/LimitMax bounds rather than the ratio
                    // bounds above, so ratios and limits are range-checked on their own.
                    return new DecimalQuantity(c.RoofLiveDeflectionLimit, data.RoofLiveLoadLimitMin, data.RoofLiveLoadLimitMax, deflectionDecimalPlaces);
                },
                (c, value) => c.RoofLiveDeflectionLimit = value.Value);
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "RoofTotalDeflectionRatioCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.RoofTotalDeflectionRatio, data.RoofTotalLoadMin, data.RoofTotalLoadMax, deflectionDecimalPlaces);
                },
                (c, value) => c.RoofTotalDeflectionRatio = value.Value);
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "RoofTotalDeflectionLimitCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.RoofTotalDeflectionLimit, data.RoofTotalLoadLimitMin, data.RoofTotalLoadLimitMax, deflectionDecimalPlaces);
                },
                (c, value) => c.RoofTotalDeflectionLimit = value.Value);
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "RoofCantileverLiveDeflectionRatioCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    // Cantilever ratios use half of the span ratio range. For example, if
                    // RoofLiveLoadMin were 180 and RoofLiveLoadMax 360, the cantilever range would
                    // be 90 to 180.
                    return new DecimalQuantity(c.RoofLiveCantileverDeflectionRatio, data.RoofLiveLoadMin / 2.0f, data.RoofLiveLoadMax / 2.0f, deflectionDecimalPlaces);
                },
                (c, value) => c.RoofLiveCantileverDeflectionRatio = value.Value);
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "RoofCantileverTotalDeflectionRatioCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    // Same halving as the live cantilever, applied to the total load bounds.
                    return new DecimalQuantity(c.RoofTotalCantileverDeflectionRatio, data.RoofTotalLoadMin / 2.0f, data.RoofTotalLoadMax / 2.0f, deflectionDecimalPlaces);
                },
                (c, value) => c.RoofTotalCantileverDeflectionRatio = value.Value);
            category.AddAndUpdateProperty(setting);

            return category;
        }

        /// <summary>
        /// Sets up the Header settings category.
        /// </summary>
        /// <param name="displaySettings">DisplaySettings to set up the category with.</param>
        /// <returns>Returns the set up category.</returns>
        protected override DisplayCategory SetupHeaderDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // Mirrors the roof category property for property, but reads the Header bounds and
            // fields, so edits to one category do not carry over to the other.
            DisplayCategory category = new DisplayCategory("Header Deflection", ++_categoryCounter);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> setting;

            setting = displaySettings.RegisterPseudoProperty(
                "HeaderLiveDeflectionRatioCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.HeaderLiveDeflectionRatio, data.HeaderLiveLoadMin, data.HeaderLiveLoadMax, deflectionDecimalPlaces);
                },
                (c, value) => c.HeaderLiveDeflectionRatio = value.Value);
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "HeaderLiveDeflectionLimitCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.HeaderLiveDeflectionLimit, data.HeaderLiveLoadLimitMin, data.HeaderLiveLoadLimitMax, deflectionDecimalPlaces);
                },
                (c, value) => c.HeaderLiveDeflectionLimit = value.Value);
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "HeaderTotalDeflectionRatioCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.HeaderTotalDeflectionRatio, data.HeaderTotalLoadMin, data.HeaderTotalLoadMax, deflectionDecimalPlaces);
                },
                (c, value) => c.HeaderTotalDeflectionRatio = value.Value);
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "HeaderTotalDeflectionLimitCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.HeaderTotalDeflectionLimit, data.HeaderTotalLoadLimitMin, data.HeaderTotalLoadLimitMax, deflectionDecimalPlaces);
                },
                (c, value) => c.HeaderTotalDeflectionLimit = value.Value);
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "HeaderCantileverLiveDeflectionRatioCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    // As with the roof cantilever, the header cantilever range is the header live
                    // range divided by 2.
                    return new DecimalQuantity(c.HeaderLiveCantileverDeflectionRatio, data.HeaderLiveLoadMin / 2.0f, data.HeaderLiveLoadMax / 2.0f, deflectionDecimalPlaces);
                },
                (c, value) => c.HeaderLiveCantileverDeflectionRatio = value.Value);
            category.AddAndUpdateProperty(setting);

            setting = displaySettings.RegisterPseudoProperty(
                "HeaderCantileverTotalDeflectionRatioCA",
                (c) =>
                {
                    var data = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.HeaderTotalCantileverDeflectionRatio, data.HeaderTotalLoadMin / 2.0f, data.HeaderTotalLoadMax / 2.0f, deflectionDecimalPlaces);
                },
                (c, value) => c.HeaderTotalCantileverDeflectionRatio = value.Value);
            category.AddAndUpdateProperty(setting);

            return category;
        }

        /// <summary>
        /// Returns an empty category but still advances _categoryCounter, so calling it changes the
        /// order numbers given to any category set up later.
        /// </summary>
        private DisplayCategory InitializeTopChordReacLimitCateg(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            return new DisplayCategory("Bearing Reaction Limits", ++_categoryCounter);
        }

        /// <summary>
        /// Converts an internal load set index into the index shown to the user. The deflection
        /// lookups below still receive the original loadSet, and only the DeflectionConstantValue
        /// gets displayLoadSet.
        /// </summary>
        protected override DeflectionConstantValue MakeDeflectionConstantValue(BuildingCodePropertiesNA bcs, Defaults.TrussApplicationType tat, int loadSet, int ithDeflectionParameter, bool useAlternate, string countryID)
        {
            int displayLoadSet = loadSet;
            // Floor sets are offset by 5. For example, floor loadSet 0 becomes display set 5, and
            // loadSet 2 becomes 7.
            if (tat == Defaults.TrussApplicationType.Floor)
            {
                displayLoadSet = loadSet + 5;
            }
            else if (loadSet >= 2)
            {
                //Skip over Load Set for wind combined with total loads
                // 0) Roof Live Load
                // 1) Total load
                // 2) Wind non-cyclic and earthquake combined with total loads  (Skip over)
                // 3) Wind cyclic and earthquake combined with total loads (Shift down one)
                displayLoadSet++;
            }

            int allowableLR;
            // When no matching deflection constant exists, the lookup throws
            // InvalidOperationException. It is mapped to 0 here, so a missing constant shows as 0
            // instead of failing the whole settings display.
            try
            {
                // Passes the internal loadSet, not displayLoadSet. Passing the display value would
                // look up the wrong set for floor trusses and for roof sets 2 and up.
                allowableLR = DisplayBuildingCodeSettingsNA.GetDeflectionConstant(bcs, tat, loadSet, ithDeflectionParameter, useAlternate).AllowableLR;
            }
            catch (InvalidOperationException)
            {
                allowableLR = 0;
            }

            // Computed separately from allowableLR, so a value is returned even when the constant
            // lookup failed.
            int minAllowableLR = GetMinAllowableLR(bcs, tat, loadSet, ithDeflectionParameter);
            return new DeflectionConstantValue(allowableLR, displayLoadSet, ithDeflectionParameter, minAllowableLR, countryID);
        }

        /// <summary>
        /// Get the minimum allowed L/R if available, or 0 if not.
        /// </summary>
        private int GetMinAllowableLR(BuildingCodePropertiesNA bcs, Defaults.TrussApplicationType tat, int loadSet, int ithDeflectionParameter)
        {
            // The as-cast yields null when the loading standard is not the NBCC type, and the
            // guard below then returns 0.
            LoadingStandardPropertiesNBCC prop = bcs.LoadingStandardProperties as LoadingStandardPropertiesNBCC;
            // Any failed precondition gives 0: non-NBCC properties, a null L/R set for either
            // ceiling type, loadSet outside 0 to MaxLoadSets - 1, or an ithDeflectionParameter
            // outside the bounds of the floor-ceiling set. The || operator stops at the first true
            // test.
            if (prop == null ||
                prop.GetMinAllowedLoverRSet(tat, loadSet, (CeilingType)bcs.CeilingTypeFloor) == null ||
                prop.GetMinAllowedLoverRSet(tat, loadSet, (CeilingType)bcs.CeilingTypeRoof) == null ||
                loadSet < 0 || loadSet >= prop.MaxLoadSets ||
                ithDeflectionParameter < 0 || ithDeflectionParameter >= prop.GetMinAllowedLoverRSet(tat, loadSet, (CeilingType)bcs.CeilingTypeFloor).Length)
            {
                return 0;
            }

            // The ceiling type used depends on the truss application. Roof trusses index the set
            // for CeilingTypeRoof, and floor trusses index the set for CeilingTypeFloor.
            switch (tat)
            {
                case Defaults.TrussApplicationType.Roof:
                    return prop.GetMinAllowedLoverRSet(tat, loadSet, (CeilingType)bcs.CeilingTypeRoof)[ithDeflectionParameter];
                case Defaults.TrussApplicationType.Floor:
                    return prop.GetMinAllowedLoverRSet(tat, loadSet, (CeilingType)bcs.CeilingTypeFloor)[ithDeflectionParameter];
                // Any other application type has no minimum L/R here and reports 0.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only the horizontal deflection parameter gets a minimum absolute limit of 1. Every other
        /// index gets float.MaxValue.
        /// </summary>
        protected override float GetMinimumAbsoluteDeflectionLimit(int ithDeflectionParameter)
        {
            if (ithDeflectionParameter == HorizontalDeflectionIndex)
            {
                return 1;
            }
            else
            {
                return float.MaxValue;
            }
        }

        /// <summary>
        /// Sets the wind design method that matches the NBCC code year. For a code type not listed
        /// in the switch, the method is left unchanged.
        /// </summary>
        public void DefaultWindDesignMethod(BuildingCodePropertiesNA buildingCode)
        {
            // Each case below casts LoadingStandardProperties directly, so the caller must supply
            // NBCC loading standard properties. A direct cast on any other type throws
            // InvalidCastException.
            BuildingCodeType bct = buildingCode.Code;

            switch (bct)
            {
                case BuildingCodeType.NBCC1995:
                    ((LoadingStandardPropertiesNBCC)buildingCode.LoadingStandardProperties).WindDesignMethod = WindDesignMethodCA.NBCC95MWFRS;
                    break;
                case BuildingCodeType.NBCC2005:
                    ((LoadingStandardPropertiesNBCC)buildingCode.LoadingStandardProperties).WindDesignMethod = WindDesignMethodCA.NBCC2005MWFRS;
                    break;
                case BuildingCodeType.NBCC2010:
                    ((LoadingStandardPropertiesNBCC)buildingCode.LoadingStandardProperties).WindDesignMethod = WindDesignMethodCA.NBCC2010MWFRS;
                    break;
                case BuildingCodeType.NBCC2015:
                    ((LoadingStandardPropertiesNBCC)buildingCode.LoadingStandardProperties).WindDesignMethod = WindDesignMethodCA.NBCC2015MWFRS;
                    break;
                case BuildingCodeType.NBCC2020:
                    ((LoadingStandardPropertiesNBCC)buildingCode.LoadingStandardProperties).WindDesignMethod = WindDesignMethodCA.NBCC2020MWFRS;
                    break;
            }

            // CsForFarmApplications is cleared unless the code is NBCC2020 and the occupancy is
            // RuralAgriculture. In that one combination it keeps its current value and is not
            // switched on. This cast runs for every code type, including those the switch skips.
            if (bct != BuildingCodeType.NBCC2020 || buildingCode.OccupancyCategory != Defaults.OccupancyCategory.RuralAgriculture)
            {
                ((LoadingStandardPropertiesNBCC)buildingCode.LoadingStandardProperties).CsForFarmApplications = false;
            }
        }


        /// <summary>
        /// Collection of properties that define additional NBCC 2010 topographic factor wind parameters.
        /// </summary>
        public partial class TopographicFactorWindProperties : ICloneable
        {
            /// <summary>
            /// Shared reference to the NBCC loading standard object whose values this class reads
            /// at construction and writes to through its setters.
            /// </summary>
            private LoadingStandardPropertiesNBCC _embeddedObject;
            /// <summary>
            /// Each editable value is held as a Prev/Active pair. Active is what the getters
            /// return, and Prev is a second copy of the same value that both constructors set.
            /// </summary>
            private double _topographicFactorWindPrev;
            private double _topographicFactorWindActive;

            private double _vectorFromHillPeakPrev;
            private double _vectorFromHillPeakActive;

            private double _hillWidthPrev;
            private double _hillWidthActive;

            private double _heightOfHillOrEscarpmentPrev;
            private double _heightOfHillOrEscarpmentActive;

            private bool _isTopographicFactorWindUserDefinedPrev;
            private bool _isTopographicFactorWindUserDefinedActive;

            private TopologyShapeType _topologyShapeTypePrev;
            private TopologyShapeType _topologyShapeTypeActive;

            private float _heightAboveGroundPrev;
            private float _heightAboveGroundActive;

            /// <summary>
            /// This object will be used as a property in a parent object and will cause it to eventually call the Clone
            /// method.  We need to manually create a copy constructor so that we are not simply copying a reference type
            /// within this class.
            /// </summary>
            /// <param name="from"></param>
            internal TopographicFactorWindProperties(TopographicFactorWindProperties from)
            {
                // Copies only the reference, so a copy made here and its source share one embedded
                // object. The fields below are value types and are copied as values.
                _embeddedObject = from._embeddedObject;

                _topographicFactorWindActive = from._topographicFactorWindActive;
                _topographicFactorWindPrev = from._topographicFactorWindPrev;

                _vectorFromHillPeakActive = from._vectorFromHillPeakActive;
                _vectorFromHillPeakPrev = from._vectorFromHillPeakPrev;

                _hillWidthActive = from._hillWidthActive;
                _hillWidthPrev = from._hillWidthPrev;

                _heightOfHillOrEscarpmentActive = from._heightOfHillOrEscarpmentActive;
                _heightOfHillOrEscarpmentPrev = from._heightOfHillOrEscarpmentPrev;

                _isTopographicFactorWindUserDefinedActive = from._isTopographicFactorWindUserDefinedActive;
                _isTopographicFactorWindUserDefinedPrev = from._isTopographicFactorWindUserDefinedPrev;

                _topologyShapeTypeActive = from._topologyShapeTypeActive;
                _topologyShapeTypePrev = from._topologyShapeTypePrev;

                _heightAboveGroundActive = from._heightAboveGroundActive;
                _heightAboveGroundPrev = from._heightAboveGroundPrev;
            }

            /// <summary>
            /// Starts with each Prev and Active field equal to the embedded object's current value,
            /// so the two copies match before any edit.
            /// </summary>
            internal TopographicFactorWindProperties(LoadingStandardPropertiesNBCC embeddedObject)
            {
                _embeddedObject = embeddedObject;
                _topographicFactorWindPrev = embeddedObject.TopographicFactorWind;
                _topographicFactorWindActive = embeddedObject.TopographicFactorWind;
                _vectorFromHillPeakPrev = embeddedObject.VectorFromHillPeak;
                _vectorFromHillPeakActive = embeddedObject.VectorFromHillPeak;
                _hillWidthPrev = embeddedObject.HillWidth;
                _hillWidthActive = embeddedObject.HillWidth;
                // HeightOfHillorEscarpment on the embedded object uses a lowercase "or", unlike
                // this class's field name.
                _heightOfHillOrEscarpmentActive = embeddedObject.HeightOfHillorEscarpment;
                _heightOfHillOrEscarpmentPrev = embeddedObject.HeightOfHillorEscarpment;
                _isTopographicFactorWindUserDefinedActive = embeddedObject.IsTopographicFactorWindUserDefined;
                _isTopographicFactorWindUserDefinedPrev = embeddedObject.IsTopographicFactorWindUserDefined;
                _topologyShapeTypeActive = embeddedObject.TopologyShapeType;
                _topologyShapeTypePrev = embeddedObject.TopologyShapeType;
                // WindHtAboveGrd is the embedded value behind HeightAboveGround.
                _heightAboveGroundPrev = embeddedObject.WindHtAboveGrd;
                _heightAboveGroundActive = embeddedObject.WindHtAboveGrd;
            }

            /// <summary>
            /// Read straight from the embedded object on every access and not cached, unlike the
            /// editable values.
            /// </summary>
            internal Enum[] AllowedHillShapeTypes
            {
                get { return _embeddedObject.AllowedHillShapeTypes; }
            }

            /// <summary>
            /// Also passed through from the embedded object; no Prev/Active copy is kept for it.
            /// </summary>
            internal float TopographicFactorWindMinVal
            {
                get { return _embeddedObject.TopographicFactorWindMinVal; }
            }

            #region Editable Properties

            /// <summary>
            /// Every editable setter follows the same steps: store the new value in its active
            /// field, then call CommitActiveStateToEmbeddedObject,
            /// SyncActiveStateFromEmbeddedObject and CommitEmbeddedObjectToPrevState in that order.
            /// A new editable property should repeat this sequence.
            /// </summary>
            internal float HeightAboveGround
            {
                get { return _heightAboveGroundActive; }
                set
                {
                    // Only the active field is set directly; the previous copy is left to the
                    // helper calls that follow.
                    _heightAboveGroundActive = value;

                    CommitActiveStateToEmbeddedObject();
                    SyncActiveStateFromEmbeddedObject();
                    CommitEmbeddedObjectToPrevState();
                }
            }

            internal TopologyShapeType TopologyShapeType
            {
                get { return _topologyShapeTypeActive; }
                set
                {
                    // Same commit, sync and prev-commit sequence as HeightAboveGround.
                    _topologyShapeTypeActive = value;

                    CommitActiveStateToEmbeddedObject();
                    SyncActiveStateFromEmbeddedObject();
                    CommitEmbeddedObjectToPrevState();
                }
            }

            internal bool IsTopographicFactorWindUserDefined
            {
                get { return _isTopographicFactorWindUserDefinedActive; }
                set
                {
                    // Changing this flag runs the full sequence, just as the numeric inputs do.
                    _isTopographicFactorWindUserDefinedActive = value;

                    CommitActiveStateToEmbeddedObject();
                    SyncActiveStateFromEmbeddedObject();
                    CommitEmbeddedObjectToPrevState();
                }
            }

            internal double HeightOfHillOrEscarpment
            {
                get { return _heightOfHillOrEscarpmentActive; }
                set
                {
                    // Stored as a double, while HeightAboveGround is a float, which matches the
                    // types of the embedded members read in the constructor.
                    _heightOfHillOrEscarpmentActive = value;

                    CommitActiveStateToEmbeddedObject();
                    SyncActiveStateFromEmbeddedObject();
                    CommitEmbeddedObjectToPrevState();
                }
            }

            internal double HillWidth
            {
                get { return _hillWidthActive; }
                set
                {
                    // Same three-step sequence after setting the active hill width.
                    _hillWidthActive = value;

                    CommitActiveStateToEmbeddedObject();
                    SyncActiveStateFromEmbeddedObject();
                    CommitEmbeddedObjectToPrevState();
                }
            }

            internal double VectorFromHillPeak
            {
                get { return _vectorFromHillPeakActive; }
                set
                {
                    // Same sequence as the other setters, without the blank line before the calls.
                    _vectorFromHillPeakActive = value;
                    CommitActiveStateToEmbeddedObject();
                    SyncActiveStateFromEmbeddedObject();
                    CommitEmbeddedObjectToPrevState();
                }
            }

            internal double TopographicFactorWind
            {
                // Returns the active copy. It is only updated by this setter and by the helpers
                // called in the setters, so it can differ from the embedded object between edits.
                get { return _topographicFactorWindActive; }
                set
                {
                    // Writing the factor itself goes through the same three helpers as the hill
                    // inputs.
                    _topographicFactorWindActive = value;

                    CommitActiveStateToEmbeddedObject();
                    SyncActiveStateFromEmbeddedObject();
                    CommitEmbeddedObjectToPrevState();
                }
            }
            #endregion Editable Properties


        }
    }
}
