/*
 * Serves a user-defined material category whose rectangular materials come in three concrete
 * handle kinds: ND, EWP and Timber. CreateHandle and CreateMaterial choose a handle by comparing
 * MaterialType values, and the row factories choose a nested row class by testing the concrete
 * handle type in the order ND, Timber, EWP; an unmatched kind raises ArgumentOutOfRangeException.
 * Every row class wraps a PropertiesHolder, which turns the material's raw numbers into cells
 * through the eight cached property types, so BuildRealPropertyTypes must have run before any row
 * is built. The value getters find a material by key in MaterialCollection, answer rectangular
 * properties themselves and otherwise defer to the base class.
 */
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Foundation.Units;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Wraps a user defined material category within the context of
    /// the UDM Rectangular Type.
	/// </summary>
    public sealed class UDMRectangularCategoryHandle: UserDefinedMaterialCategoryHandle
	{
        #region private fields.
        /// <summary>
        /// Cache of the eight real property types. BuildRealPropertyTypes fills it,
        /// ClearRealPropertyCache empties it, the display and edit lists read it, and the
        /// PropertiesHolder constructor dereferences its entries to convert raw floats into cells.
        /// </summary>
        private ActualWidthPropertyType _typeActualWidth;
        private ActualDepthPropertyType _typeActualDepth;
        private DesignWidthPropertyType _typeDesignWidth;
        private DesignDepthPropertyType _typeDesignDepth;
        private NominalWidthPropertyType _typeNominalWidth;
        private NominalDepthPropertyType _typeNominalDepth;
        private MassPerLengthPropertyType _typeMassPerLength;
        private MaxLengthPropertyType _typeMaxLength;
        #endregion

        #region public properties

        /// <summary>
        /// True only for the one category whose Id equals the predefined rectangular type id; any
        /// other instance of this class reports false, even though its behaviour is otherwise the
        /// same.
        /// </summary>
        public override bool IsPredefined
        {
            get { return Id == MaterialCategoryKey.UDMRectangularTypeId; }
        }

        /// <summary>
        /// Every material in this category reports the rectangular shape, whatever its concrete
        /// handle kind.
        /// </summary>
        public override ShapeItem ShapeItem
        {
            get { return ShapeItem.Rectangular; }
        }

        /// <summary>
        /// The region column is shown only while the data handle's region type is UseConstant. Any
        /// other region type hides it, so the value can change when the data handle changes.
        /// </summary>
        public override bool ShowRegionColumn
        {
            get
            {
                return DataHandle.RegionType == RegionType.UseConstant;
            }
        }

        /// <summary>
        /// The color column is always shown for this category, with no condition attached.
        /// </summary>
        public override bool ShowColorColumn
        {
            get { return true; }
        }

        /// <summary>
        /// Yields the three kinds in the fixed order ND, EWP, Timber. These are the same three
        /// kinds that CreateHandle and CreateMaterial accept, so a kind added here needs a branch
        /// in both of those methods and in every row factory below.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return UDMRectangularNDHandle.Type;
                yield return UDMRectangularEWPHandle.Type;
                yield return UDMRectangularTimberHandle.Type;
            }
        }

        /// <summary>
        /// Cast is evaluated lazily and throws InvalidCastException on the first element that is
        /// not a UDMRectangularHandle. GetMaterial uses OfType instead, which skips such elements
        /// rather than failing on them.
        /// </summary>
        public System.Collections.Generic.IEnumerable<UDMRectangularHandle> Materials
        {
            get { return MaterialCollection.Cast<UDMRectangularHandle>(); }
        }
        #endregion

        #region construction

        /// <summary>
        /// All three constructors only forward to the base class. None of them sets this class's
        /// fields, so the property type cache stays null until BuildRealPropertyTypes assigns it.
        /// </summary>
        public UDMRectangularCategoryHandle(IUDMRectangularCategoryProvider materialCategoryProvider)
            :base(materialCategoryProvider)
		{
		}

        /// <summary>
        /// Builds the category from its own id and the ids of the application categories it belongs
        /// to; both go to the base class unchanged.
        /// </summary>
        public UDMRectangularCategoryHandle(System.Guid id, System.Collections.Generic.IEnumerable<System.Guid> idApplicationMaterialCategoryList)
            : base(id, idApplicationMaterialCategoryList)
        {
        }

        /// <summary>
        /// Builds the category from an existing MaterialCategory; the base class does all of the
        /// work.
        /// </summary>
        public UDMRectangularCategoryHandle(MaterialCategory matCat)
            : base(matCat)
        {
        }
        #endregion

        #region public methods

        #region material creation
        /// <summary>
        /// Wraps an existing provider in the handle that matches its material's MaterialType,
        /// checked in the order ND, EWP, Timber. The provider is cast to IUDMRectangularProvider,
        /// so a provider whose type matches but which does not implement that interface throws
        /// InvalidCastException. A type outside the three goes to the final else and throws.
        /// </summary>
        public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
        {
            // Definitely assigned by exactly one branch, or the method throws before the return is
            // reached.
            UserDefinedMaterialHandle result;
            if (materialProvider.Material.MaterialType == UDMRectangularNDHandle.Type)
            {
                result = new UDMRectangularNDHandle((IUDMRectangularProvider)materialProvider);
            }
            else if (materialProvider.Material.MaterialType == UDMRectangularEWPHandle.Type)
            {
                result = new UDMRectangularEWPHandle((IUDMRectangularProvider)materialProvider);
            }
            else if (materialProvider.Material.MaterialType == UDMRectangularTimberHandle.Type)
            {
                result = new UDMRectangularTimberHandle((IUDMRectangularProvider)materialProvider);
            }
            else
            {
                throw new System.ArgumentOutOfRangeException(string.Format("Unknown UDM Rectangular material of {0}", materialProvider.Material.MaterialType));
            }
            
            return result;
        }

        /// <summary>
        /// Makes a new, unsaved material of the requested kind. Each call draws a fresh Guid, so
        /// two calls never share a key, and the MaterialKey pairs this category's Id with that
        /// Guid. Example: calling it twice with the Timber type gives two Timber handles whose keys
        /// have the same category Id but different material ids.
        /// </summary>
        public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
        {
            UserDefinedMaterialHandle result;
            
            // The id is drawn before the type test, so a call with an unknown type also consumes a
            // Guid before it throws.
            System.Guid materialId = System.Guid.NewGuid();
            if (materialType == UDMRectangularNDHandle.Type)
            {
                // The ND handle is constructed from the key alone, while the EWP and Timber
                // handles below take a second argument, which is passed as null here.
                result = new UDMRectangularNDHandle(new MaterialKey(Id,materialId));
            }
            else if (materialType == UDMRectangularEWPHandle.Type)
            {
                result = new UDMRectangularEWPHandle(new MaterialKey(Id, materialId), null);
            }
            else if (materialType == UDMRectangularTimberHandle.Type)
            {
                result = new UDMRectangularTimberHandle(new MaterialKey(Id, materialId),null);
            }
            else
            {
                throw new System.ArgumentOutOfRangeException(string.Format("Unknown UDM Rectangular material of {0}", materialType));
            }
            
            return result;
        }

        #endregion

        #region property definitions

        /// <summary>
        /// Nulls all eight cached types. From then until BuildRealPropertyTypes runs again, the
        /// display and edit lists hold null entries, and constructing any PropertiesHolder throws
        /// NullReferenceException at its first Convert call.
        /// </summary>
        protected override void ClearRealPropertyCache()
        {
            _typeActualWidth = null;
            _typeActualDepth = null;
            _typeDesignWidth = null;
            _typeDesignDepth = null;
            _typeNominalWidth = null;
            _typeNominalDepth = null;
            _typeMassPerLength = null;
            _typeMaxLength = null;
        }

        /// <summary>
        /// Each cached type is produced by CreateRealProperty from the lookup, the type's own Id
        /// and its predefined property type. The four width and depth pairs use the Tiny predefined
        /// types, while mass per length and max length use the plain ones, which matches what
        /// GetRealPropertyValue tests against.
        /// </summary>
        protected override void BuildRealPropertyTypes(System.Collections.Generic.Dictionary<System.Guid, PropertyDefinitionHandle> lookup)
        {
            _typeActualWidth = CreateRealProperty<ActualWidthPropertyType>(lookup, ActualWidthPropertyType.Id, PredefinedPropertyType.ActualWidthTiny);
            _typeActualDepth = CreateRealProperty<ActualDepthPropertyType>(lookup, ActualDepthPropertyType.Id, PredefinedPropertyType.ActualDepthTiny);
            _typeDesignWidth = CreateRealProperty<DesignWidthPropertyType>(lookup, DesignWidthPropertyType.Id, PredefinedPropertyType.DesignWidthTiny);
            _typeDesignDepth = CreateRealProperty<DesignDepthPropertyType>(lookup, DesignDepthPropertyType.Id, PredefinedPropertyType.DesignDepthTiny);
            _typeNominalWidth = CreateRealProperty<NominalWidthPropertyType>(lookup, NominalWidthPropertyType.Id, PredefinedPropertyType.NominalWidthTiny);
            _typeNominalDepth = CreateRealProperty<NominalDepthPropertyType>(lookup, NominalDepthPropertyType.Id, PredefinedPropertyType.NominalDepthTiny);
            _typeMassPerLength = CreateRealProperty<MassPerLengthPropertyType>(lookup, MassPerLengthPropertyType.Id, PredefinedPropertyType.MassPerLength);
            _typeMaxLength = CreateRealProperty<MaxLengthPropertyType>(lookup, MaxLengthPropertyType.Id, PredefinedPropertyType.MaxLength);
        }

        /// <summary>
        /// Display column set. Sizes come from the cached types, while mass per length and max
        /// length are listed through their PredefinedPropertyType entries rather than the cached
        /// fields. Species and Series are left out here; the edit list below adds them.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
        {
            return new MaterialPropertyType[] { PredefinedPropertyType.Size,
                                                _typeNominalWidth, _typeNominalDepth,
                                                _typeActualWidth, _typeActualDepth,
                                                _typeDesignWidth, _typeDesignDepth,
                                                PredefinedPropertyType.Grade, 
                                                PredefinedPropertyType.Condition,
                                                PredefinedPropertyType.Treatment,
                                                PredefinedPropertyType.MassPerLength,
                                                PredefinedPropertyType.DesignUsage,
                                                PredefinedPropertyType.MaxLength,
                                                PredefinedPropertyType.CanBeRotated };
        }
        /// <summary>
        /// Seven accessors, each casting the material to UDMRectangularHandle, so a material of any
        /// other type throws InvalidCastException when an accessor runs. Size, Condition, and the
        /// nominal and design dimensions have no accessor in this list.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<PropertyAccessor> GetPropertyAccessors()
        {
            return new PropertyAccessor[] { 
                new RealAccessor(PredefinedPropertyType.ActualWidthTiny,  m=>((UDMRectangularHandle)m).ActualWidth),
                new RealAccessor(PredefinedPropertyType.ActualDepthTiny,  m=>((UDMRectangularHandle)m).ActualDepth),
				new StringAccessor(PredefinedPropertyType.Grade,  m=>((UDMRectangularHandle)m).Grade),
				new RealAccessor(PredefinedPropertyType.MassPerLength,  m=>((UDMRectangularHandle)m).MassPerLength),
				new StringAccessor(PredefinedPropertyType.Treatment,  m=>((UDMRectangularHandle)m).Treatment),
				new RealAccessor(PredefinedPropertyType.MaxLength,  m=>((UDMRectangularHandle)m).MaxLength),
				new BooleanAccessor(PredefinedPropertyType.CanBeRotated,  m=>((UDMRectangularHandle)m).CanBeRotated),

            };
        }

        /// <summary>
        /// Same as the display list, with Species inserted after Size and Series inserted after
        /// MassPerLength. The text getter fills Species only for Timber handles and Series only for
        /// EWP handles.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
        {
            return new MaterialPropertyType[] { PredefinedPropertyType.Size,
                                                PredefinedPropertyType.Species,
                                                _typeNominalWidth, _typeNominalDepth,
                                                _typeActualWidth, _typeActualDepth,
                                                _typeDesignWidth, _typeDesignDepth,
                                                PredefinedPropertyType.Grade, 
                                                PredefinedPropertyType.Condition,
                                                PredefinedPropertyType.Treatment,
                                                PredefinedPropertyType.MassPerLength,
                                                PredefinedPropertyType.Series,
                                                PredefinedPropertyType.DesignUsage,
                                                PredefinedPropertyType.MaxLength,
                                                PredefinedPropertyType.CanBeRotated };
        }
        /// <summary>
        /// Every material in this category uses the VolumeLengthPiece unit base group, whatever its
        /// kind.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.VolumeLengthPiece;
        }
        #endregion

        #region property values

        /// <summary>
        /// Returns null when no rectangular material has the key; the base class is not consulted
        /// in that case. DesignUsage is answered by Timber and EWP handles. Any other property, or
        /// DesignUsage on an ND handle, goes to the base lookup. Example: an ND key with the
        /// DesignUsage id reaches the final else and returns whatever the base class gives.
        /// </summary>
        public override System.Enum GetEnumPropertyValue(System.Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            UDMRectangularHandle mat = GetMaterial(matKey);

            System.Enum result = null;
            if (mat != null)
            {
                UDMRectangularTimberHandle timber = mat as UDMRectangularTimberHandle;
                if (timber != null  &&  propertyId == PredefinedPropertyType.DesignUsage.PropertyTypeID)
                {
                    result = timber.DesignUsage;
                }
                else
                {
                    UDMRectangularEWPHandle ewp = mat as UDMRectangularEWPHandle;
                    if (ewp != null && propertyId == PredefinedPropertyType.DesignUsage.PropertyTypeID)
                    {
                        result = ewp.DesignUsage;
                    }
                    else
                    {
                        result = base.GetEnumPropertyValue(propertyId, matKey, dataHandle);
                    }
                }
            }
            return result;

        }

        /// <summary>
        /// Tries properties from most shared to most specific. Actual width and depth, mass per
        /// length and max length come from any rectangular handle. Nominal sizes come from ND and
        /// Timber handles, and design sizes only from Timber. An EWP handle asked for a nominal
        /// width matches none of these branches.
        /// </summary>
        public override float? GetRealPropertyValue(System.Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            UDMRectangularHandle mat = GetMaterial(matKey);

            float? result = null;
            if (mat != null)
            {
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                {
                    result = mat.ActualDepth;
                }
                else if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    result = mat.ActualWidth;
                }
                else if (propertyId == PredefinedPropertyType.MassPerLength.PropertyTypeID)
                {
                    result = mat.MassPerLength;
                }
                else if (propertyId == PredefinedPropertyType.MaxLength.PropertyTypeID)
                {
                    result = mat.MaxLength;
                }
                else
                {
                    // ND and Timber are tested in turn because they expose nominal sizes under
                    // different types; an EWP handle passes both tests and leaves result empty.
                    UDMRectangularNDHandle nd = mat as UDMRectangularNDHandle;
                    if (nd != null)
                    {
                        if (propertyId == PredefinedPropertyType.NominalDepthTiny.PropertyTypeID)
                        {
                            result = nd.NominalDepth;
                        }
                        else if (propertyId == PredefinedPropertyType.NominalWidthTiny.PropertyTypeID) 
                        {
                            result = nd.NominalWidth;
                        }
                    }
                    else
                    {
                        UDMRectangularTimberHandle timber = mat as UDMRectangularTimberHandle;
                        if (timber != null)
                        {
                            if (propertyId == PredefinedPropertyType.DesignDepthTiny.PropertyTypeID)
                            {
                                result = timber.DesignDepth;
                            }
                            else if (propertyId == PredefinedPropertyType.DesignWidthTiny.PropertyTypeID)
                            {
                                result = timber.DesignWidth;
                            }
                            else if (propertyId == PredefinedPropertyType.NominalDepthTiny.PropertyTypeID)
                            {
                                result = timber.NominalDepth;
                            }
                            else if (propertyId == PredefinedPropertyType.NominalWidthTiny.PropertyTypeID)
                            {
                                result = timber.NominalWidth;
                            }
                        }
                    }
                }
                
                // Any path that leaves result without a value, including an unmatched property id,
                // falls back to the base lookup. Example: an EWP handle asked for NominalDepthTiny
                // arrives here empty and returns the base class's answer. A missing material skips
                // this step and returns null.
                if (!result.HasValue)
                {
                    result = base.GetRealPropertyValue(propertyId, matKey, dataHandle);
                }
            }

            return result;
        }

        /// <summary>
        /// Shared text properties are read from any rectangular handle. CanBeRotated is rendered
        /// through the same yes/no helper that PropertiesHolder uses, so the text matches the cell.
        /// Unlike the real-value getter, a matched property that returns null is returned as null
        /// and is not passed to the base class.
        /// </summary>
        public override string GetTextPropertyValue(System.Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            UDMRectangularHandle mat = GetMaterial(matKey);

            string result = null;
            if (mat != null)
            {
                if (propertyId == PredefinedPropertyType.Condition.PropertyTypeID)
                {
                    result = mat.Condition;
                }
                else if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
                {
                    result = mat.Grade;
                }
                else if (propertyId == PredefinedPropertyType.Size.PropertyTypeID)
                {
                    result = mat.Size;
                }
                else if (propertyId == PredefinedPropertyType.Treatment.PropertyTypeID)
                {
                    result = mat.Treatment;
                }
                else if (propertyId == PredefinedPropertyType.CanBeRotated.PropertyTypeID)
                {
                    result = PropertyPresentation.BooleanPresentation.GetYesNo(mat.CanBeRotated);
                }
                else
                {
                    // Species is served only by Timber, as its abbreviation, and Series only by
                    // EWP. Asking an ND handle for either property ends in the base lookup.
                    UDMRectangularTimberHandle timber = mat as UDMRectangularTimberHandle;
                    if (timber != null  &&  propertyId == PredefinedPropertyType.Species.PropertyTypeID)
                    {
                        result = timber.SpeciesAbbr;
                    }
                    else
                    {
                        UDMRectangularEWPHandle ewp = mat as UDMRectangularEWPHandle;
                        if (ewp != null && propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                        {
                            result = ewp.Series;
                        }
                        else
                        {
                            result = base.GetTextPropertyValue(propertyId, matKey, dataHandle);
                        }
                    }
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Answers only CanBeRotated. Any other property id returns null without asking the base
        /// class, which differs from the enum, real and text getters.
        /// </summary>
        public override bool? GetBooleanPropertyValue(System.Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            UDMRectangularHandle mat = GetMaterial(matKey);

            bool? result = null;
            if (mat != null)
            {
                if (propertyId == PredefinedPropertyType.CanBeRotated.PropertyTypeID )
                {
                    result = mat.CanBeRotated;
                }
            }

            return result;

        }
        #region material access
        /// <summary>
        /// Linear search over MaterialCollection. OfType skips entries that are not rectangular
        /// handles, and the first entry whose Key equals matKey wins, so a duplicate key resolves
        /// to the earlier entry. Returns null when nothing matches.
        /// </summary>
        private UDMRectangularHandle GetMaterial(MaterialKey matKey)
        {
            return MaterialCollection.OfType<UDMRectangularHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
        }

        #endregion

        #region item creation

        /// <summary>
        /// A Timber handle gets a nominal dimension that carries actual depth and width plus
        /// nominal depth and width. Every other handle is cast to UDMRectangularHandle and gets a
        /// simple dimension from actual depth and width, so a handle that is not rectangular throws
        /// InvalidCastException instead of ArgumentOutOfRangeException. In both calls depth is
        /// passed before width.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            MaterialDimension result;
            UDMRectangularTimberHandle timber = materialHandle as UDMRectangularTimberHandle;
            if (timber != null)
            {
                result = MaterialDimension.CreateNominal(materialHandle, timber.ActualDepth, timber.ActualWidth, timber.NominalDepth, timber.NominalWidth);
            }
            else
            {
                UDMRectangularHandle rectangular = (UDMRectangularHandle)materialHandle;
                result = MaterialDimension.CreateSimple(materialHandle, rectangular.ActualDepth, rectangular.ActualWidth);
            }
            return result;
        }

        /// <summary>
        /// Tests ND, Timber, then EWP so that the overload picked for MaterialDisplayItem matches
        /// the concrete type and PropertiesHolder receives that type's values. A handle of any
        /// other type throws, and the message names its runtime type.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            MaterialDisplayHandle result;
            UDMRectangularNDHandle nd = materialHandle as UDMRectangularNDHandle;
            if (nd != null)
            {
                result = new MaterialDisplayItem(this, nd, useOriginalName);
            }
            else
            {
                UDMRectangularTimberHandle timber = materialHandle as UDMRectangularTimberHandle;
                if (timber != null)
                {
                    result = new MaterialDisplayItem(this, timber, useOriginalName);
                }
                else
                {
                    UDMRectangularEWPHandle ewp = materialHandle as UDMRectangularEWPHandle;
                    if (ewp != null)
                    {
                        result = new MaterialDisplayItem(this, ewp, useOriginalName);
                    }
                    else
                    {
                        throw new System.ArgumentOutOfRangeException(string.Format("Unsupported UDMRectangular type of {0}.", materialHandle.GetType()));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same three-way dispatch as the display factory. InventoryItem additionally computes a
        /// region cell from this category, and the caller's inInventory flag and color go to the
        /// base row unchanged.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            InventoryHandle result;
            UDMRectangularNDHandle nd = materialHandle as UDMRectangularNDHandle;
            if (nd != null)
            {
                result = new InventoryItem(this, nd, inInventory, color);
            }
            else
            {
                UDMRectangularTimberHandle timber = materialHandle as UDMRectangularTimberHandle;
                if (timber != null)
                {
                    result = new InventoryItem(this, timber, inInventory, color);
                }
                else
                {
                    UDMRectangularEWPHandle ewp = materialHandle as UDMRectangularEWPHandle;
                    if (ewp != null)
                    {
                        result = new InventoryItem(this, ewp, inInventory, color);
                    }
                    else
                    {
                        throw new System.ArgumentOutOfRangeException(string.Format("Unsupported UDMRectangular type of {0}.", materialHandle.GetType()));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same three-way dispatch. Rows built here can later produce aggregate rows through
        /// CostItem.MakeAggregate, and those rows reuse this row's PropertiesHolder instead of
        /// building a new one.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            MaterialCostItem result;
            UDMRectangularNDHandle nd = materialHandle as UDMRectangularNDHandle;
            if (nd != null)
            {
                result = new CostItem(this, nd, costInfo, tooltip);
            }
            else
            {
                UDMRectangularTimberHandle timber = materialHandle as UDMRectangularTimberHandle;
                if (timber != null)
                {
                    result = new CostItem(this, timber, costInfo, tooltip);
                }
                else
                {
                    UDMRectangularEWPHandle ewp = materialHandle as UDMRectangularEWPHandle;
                    if (ewp != null)
                    {
                        result = new CostItem(this, ewp, costInfo, tooltip);
                    }
                    else
                    {
                        throw new System.ArgumentOutOfRangeException(string.Format("Unsupported UDMRectangular type of {0}.", materialHandle.GetType()));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same three-way dispatch for part code rows. Like cost rows, these can spawn aggregate
        /// rows through MakeAggregate that share this row's PropertiesHolder.
        /// </summary>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            MaterialPartCodeItem result;
            UDMRectangularNDHandle nd = materialHandle as UDMRectangularNDHandle;
            if (nd != null)
            {
                result = new PartCodeItem(this, nd, partCodeValue, tooltip);
            }
            else
            {
                UDMRectangularTimberHandle timber = materialHandle as UDMRectangularTimberHandle;
                if (timber != null)
                {
                    result = new PartCodeItem(this, timber, partCodeValue, tooltip);
                }
                else
                {
                    UDMRectangularEWPHandle ewp = materialHandle as UDMRectangularEWPHandle;
                    if (ewp != null)
                    {
                        result = new PartCodeItem(this, ewp, partCodeValue, tooltip);
                    }
                    else
                    {
                        throw new System.ArgumentOutOfRangeException(string.Format("Unsupported UDMRectangular type of {0}.", materialHandle.GetType()));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same three-way dispatch for rows placed under an application category node; appCat goes
        /// to the base row unchanged.
        /// </summary>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            ApplicationHandle result;
            UDMRectangularNDHandle nd = materialHandle as UDMRectangularNDHandle;
            if (nd != null)
            {
                result = new ApplicationItem(this, nd, appCat);
            }
            else
            {
                UDMRectangularTimberHandle timber = materialHandle as UDMRectangularTimberHandle;
                if (timber != null)
                {
                    result = new ApplicationItem(this, timber, appCat);
                }
                else
                {
                    UDMRectangularEWPHandle ewp = materialHandle as UDMRectangularEWPHandle;
                    if (ewp != null)
                    {
                        result = new ApplicationItem(this, ewp, appCat);
                    }
                    else
                    {
                        throw new System.ArgumentOutOfRangeException(string.Format("Unsupported UDMRectangular type of {0}.", materialHandle.GetType()));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same three-way dispatch. These aggregate rows are built from the material handle and
        /// each gets its own PropertiesHolder, unlike the aggregate rows made by MakeAggregate.
        /// </summary>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            AggregateItemHandle result;
            UDMRectangularNDHandle nd = materialHandle as UDMRectangularNDHandle;
            if (nd != null)
            {
                result = new AggregateItem(this, nd, aggregate, inInventory);
            }
            else
            {
                UDMRectangularTimberHandle timber = materialHandle as UDMRectangularTimberHandle;
                if (timber != null)
                {
                    result = new AggregateItem(this, timber, aggregate, inInventory);
                }
                else
                {
                    UDMRectangularEWPHandle ewp = materialHandle as UDMRectangularEWPHandle;
                    if (ewp != null)
                    {
                        result = new AggregateItem(this, ewp, aggregate, inInventory);
                    }
                    else
                    {
                        throw new System.ArgumentOutOfRangeException(string.Format("Unsupported UDMRectangular type of {0}.", materialHandle.GetType()));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Takes a UserMaterialHandle rather than a MaterialHandle. The rows it builds are the only
        /// ones whose PropertiesHolder receives Species (from Timber) or Series (from EWP).
        /// </summary>
        public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
        {
            UserMaterialItem result;
            UDMRectangularNDHandle nd = userMaterialHandle as UDMRectangularNDHandle;
            if (nd != null)
            {
                result = new MaterialUserItem(this, nd);
            }
            else
            {
                UDMRectangularTimberHandle timber = userMaterialHandle as UDMRectangularTimberHandle;
                if (timber != null)
                {
                    result = new MaterialUserItem(this, timber);
                }
                else
                {
                    UDMRectangularEWPHandle ewp = userMaterialHandle as UDMRectangularEWPHandle;
                    if (ewp != null)
                    {
                        result = new MaterialUserItem(this, ewp);
                    }
                    else
                    {
                        throw new System.ArgumentOutOfRangeException(string.Format("Unsupported UDMRectangular type of {0}.", userMaterialHandle.GetType()));
                    }
                }
            }
            return result;
        }

        #endregion

        #region cell classes

        /// <summary>
        /// Computes the cells for one material row once, in its constructor, and is shared by every
        /// nested row class. Each cell the caller does not supply stays null: ND callers pass
        /// nominal sizes, Timber callers pass nominal and design sizes plus design usage, and EWP
        /// callers pass design usage only. Only MaterialUserItem supplies series or species.
        /// </summary>
        private sealed class PropertiesHolder
        {
            /// <summary>
            /// Kept so that Condition and Treatment are read from the material each time they are
            /// asked for. All other members hold values computed from the material when the holder
            /// was constructed.
            /// </summary>
            private readonly UDMRectangularHandle _materialHandle;
            private readonly SizeCell _size;
            private readonly RealCell _nominalWidth;
            private readonly RealCell _nominalDepth;
            private readonly RealCell _width;
            private readonly RealCell _depth;
            private readonly RealCell _designWidth;
            private readonly RealCell _designDepth;
            private readonly GradeCell _grade;
            private readonly RealCell _massPerLength;
            /// <summary>
            /// Always a display name: when no design usage is passed, the constructor stores None's
            /// display name here.
            /// </summary>
            private readonly string _designUsageString;
            private readonly RealCell _maxLength;
            private readonly BooleanCell _canBeRotated;
            private readonly string _series;
            private readonly string _species;

            internal SizeCell Size
            {
                get { return _size; }
            }

            internal RealCell NominalWidth
            {
                get { return _nominalWidth; }
            }

            internal RealCell NominalDepth
            {
                get { return _nominalDepth; }
            }

            internal RealCell Width
            {
                get { return _width; }
            }

            internal RealCell Depth
            {
                get { return _depth; }
            }

            internal RealCell DesignWidth
            {
                get { return _designWidth; }
            }

            internal RealCell DesignDepth
            {
                get { return _designDepth; }
            }

            internal GradeCell Grade
            {
                get { return _grade; }
            }
            /// <summary>
            /// Read from the material when called, not computed at construction.
            /// </summary>
            internal string Condition
            {
                get { return _materialHandle.Condition; }
            }

            internal string Treatment
            {            
                get { return _materialHandle.Treatment; }
            }

            internal RealCell MassPerLength
            {
                get { return _massPerLength; }
            }

            internal string DesignUsage
            {
                get { return _designUsageString; }
            }

            internal RealCell MaxLength
            {
                get { return _maxLength; }
            }

            internal BooleanCell CanBeRotated
            {
                get { return _canBeRotated; }
            }

            internal string Series
            {
                get { return _series; }
            }

            internal string Species
            {
                get { return _species; }
            }


            /// <summary>
            /// The actual width and depth, mass per length and max length cells are always
            /// converted, which dereferences the category's cached types; these require
            /// BuildRealPropertyTypes to have run. The nominal and design cells are converted only
            /// when a value is supplied. Example: an EWP row passes null for all four, so
            /// NominalWidth, NominalDepth, DesignWidth and DesignDepth stay null.
            /// </summary>
            internal PropertiesHolder(UDMRectangularCategoryHandle matCat, UDMRectangularHandle materialHandle, float? nominalWidth, float? nominalDepth, float? designWidth, float? designDepth, DesignUsageTypes? designUsage, string series, string species)
            {
                _materialHandle = materialHandle;
                // The size cell receives the raw actual width and depth together with the
                // material's Size, not the converted cells.
                _size = new SizeCell(materialHandle.ActualWidth, materialHandle.ActualDepth,materialHandle.Size);
                _width = matCat._typeActualWidth.Convert(materialHandle.ActualWidth);
                _depth = matCat._typeActualDepth.Convert(materialHandle.ActualDepth);
                if (nominalWidth.HasValue)
                {
                    _nominalWidth = matCat._typeNominalWidth.Convert(nominalWidth.Value);
                }

                if (nominalDepth.HasValue)
                {
                    _nominalDepth = matCat._typeNominalDepth.Convert(nominalDepth.Value);
                }

                if (designWidth.HasValue)
                {
                    _designWidth = matCat._typeDesignWidth.Convert(designWidth.Value);
                }

                if (designDepth.HasValue)
                {
                    _designDepth = matCat._typeDesignDepth.Convert(designDepth.Value);
                }

                _grade = new GradeCell(materialHandle.Grade);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);


                // ND rows always pass null here, so they show None's display name rather than an
                // empty design usage value.
                if (!designUsage.HasValue)
                {
                    _designUsageString = DesignUsageBase.None.DisplayName;
                }
                else
                {
                    _designUsageString = DesignUsageBase.GetDisplayName(designUsage.Value);
                }

                _maxLength = matCat._typeMaxLength.Convert(materialHandle.MaxLength);

                // The cell holds both the raw flag and its yes/no text, which comes from the same
                // helper that GetTextPropertyValue uses.
                _canBeRotated = new BooleanCell(materialHandle.CanBeRotated, PropertyPresentation.BooleanPresentation.GetYesNo(materialHandle.CanBeRotated));

                // Non-null only when the caller is MaterialUserItem; every other row class passes
                // null for series and species.
                _series = series;
                _species = species;


            }
        }
        /// <summary>
        /// Display row for one material. Every overridden getter forwards to the PropertiesHolder
        /// built by the constructor that matches the material's concrete type.
        /// </summary>
        private sealed class MaterialDisplayItem : UserDefinedDisplayItem
        {
            private readonly PropertiesHolder _props;

            public override SizeCell Size
            {
                get { return _props.Size; }
            }

            public override RealCell NominalWidth
            {
                get { return _props.NominalWidth; }
            }

            public override RealCell NominalDepth
            {
                get { return _props.NominalDepth; }
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell DesignWidth
            {
                get { return _props.DesignWidth; }
            }

            public override RealCell DesignDepth
            {
                get { return _props.DesignDepth; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Condition
            {
                get { return _props.Condition; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public override BooleanCell CanBeRotated
            {
                get { return _props.CanBeRotated; }
            }


            /// <summary>
            /// ND: nominal sizes only. The design sizes, design usage, series and species are all
            /// passed as null.
            /// </summary>
            public MaterialDisplayItem(UDMRectangularCategoryHandle matCat, UDMRectangularNDHandle materialHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, null, null, null, null, null);
            }

            /// <summary>
            /// Timber: nominal sizes, design sizes and design usage. Species is passed as null
            /// here, so the display row does not carry it.
            /// </summary>
            public MaterialDisplayItem(UDMRectangularCategoryHandle matCat, UDMRectangularTimberHandle materialHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _props = new PropertiesHolder(matCat, materialHandle,materialHandle.NominalWidth, materialHandle.NominalDepth, materialHandle.DesignWidth, materialHandle.DesignDepth, materialHandle.DesignUsage, null, null);
            }

            /// <summary>
            /// EWP: design usage only; every size beyond the actual dimensions is null.
            /// </summary>
            public MaterialDisplayItem(UDMRectangularCategoryHandle matCat, UDMRectangularEWPHandle materialHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _props = new PropertiesHolder(matCat, materialHandle, null, null, null, null, materialHandle.DesignUsage, null, null);
            }
        }

        /// <summary>
        /// Inventory row that adds a region cell to the shared PropertiesHolder cells. Each public
        /// constructor chains to the private one, which runs the base constructor and computes the
        /// region before the public constructor's body builds the holder.
        /// </summary>
        private sealed class InventoryItem : UserDefinedColorInventoryItem
        {
            private readonly PropertiesHolder _props;
            private readonly RegionCell _regionUsage;

            public override RegionCell RegionUsage
            {
                get { return _regionUsage; }
            }
            public override SizeCell Size
            {
                get { return _props.Size; }
            }

            public override RealCell NominalWidth
            {
                get { return _props.NominalWidth; }
            }

            public override RealCell NominalDepth
            {
                get { return _props.NominalDepth; }
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell DesignWidth
            {
                get { return _props.DesignWidth; }
            }

            public override RealCell DesignDepth
            {
                get { return _props.DesignDepth; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Condition
            {
                get { return _props.Condition; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public override BooleanCell CanBeRotated
            {
                get { return _props.CanBeRotated; }
            }

            /// <summary>
            /// The chained call passes matCat last. This matches the private constructor's
            /// parameter order, so the call cannot resolve back to one of the public overloads.
            /// </summary>
            public InventoryItem(UDMRectangularCategoryHandle matCat, UDMRectangularNDHandle materialHandle, bool inInventory, string color)
                : this(materialHandle, inInventory, color, matCat)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, null, null, null, null, null);
            
            }

            public InventoryItem(UDMRectangularCategoryHandle matCat, UDMRectangularTimberHandle materialHandle, bool inInventory, string color)
                : this(materialHandle, inInventory, color, matCat)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, materialHandle.DesignWidth, materialHandle.DesignDepth, materialHandle.DesignUsage, null, null);
            }

            public InventoryItem(UDMRectangularCategoryHandle matCat, UDMRectangularEWPHandle materialHandle, bool inInventory, string color)
                : this(materialHandle, inInventory, color, matCat)
            {
                _props = new PropertiesHolder(matCat, materialHandle, null, null, null, null, materialHandle.DesignUsage, null, null);
            }

            /// <summary>
            /// Accepts any UserDefinedMaterialHandle because it only needs the material to compute
            /// the region cell from the category.
            /// </summary>
            private InventoryItem(UserDefinedMaterialHandle materialHandle, bool inInventory, string color, UDMRectangularCategoryHandle matCat)
                : base(materialHandle, inInventory, color)
            {

                _regionUsage = matCat.GetDesignValueRegion(materialHandle);

            }
        }
        /// <summary>
        /// Cost row. CanBeRotated is not overridden here, so that value comes from the base class
        /// rather than from the holder.
        /// </summary>
        private sealed class CostItem : UserDefinedCostItem
        {
            private readonly PropertiesHolder _props;

            public override SizeCell Size
            {
                get { return _props.Size; }
            }

            public override RealCell NominalWidth
            {
                get { return _props.NominalWidth; }
            }

            public override RealCell NominalDepth
            {
                get { return _props.NominalDepth; }
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell DesignWidth
            {
                get { return _props.DesignWidth; }
            }

            public override RealCell DesignDepth
            {
                get { return _props.DesignDepth; }
            }

            


            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Condition
            {
                get { return _props.Condition; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }


            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public CostItem(UDMRectangularCategoryHandle matCat, UDMRectangularNDHandle materialHandle, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, null, null, null, null, null);
            }

            public CostItem(UDMRectangularCategoryHandle matCat, UDMRectangularTimberHandle materialHandle, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, materialHandle.DesignWidth, materialHandle.DesignDepth, materialHandle.DesignUsage, null, null);
            }

            public CostItem(UDMRectangularCategoryHandle matCat, UDMRectangularEWPHandle materialHandle, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _props = new PropertiesHolder(matCat, materialHandle, null, null, null, null, materialHandle.DesignUsage, null, null);
            }
            /// <summary>
            /// Aggregate variant. It shares the parent's PropertiesHolder instance, so the parent
            /// and aggregate rows show identical cells, and it passes the aggregate handle plus the
            /// parent's UserDefinedMaterial to the base row.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
            {
                _props = parentItem._props;
            }

            /// <summary>
            /// Allowed only when the aggregate's MaterialId equals this row's MaterialId. On a
            /// mismatch it throws ArgumentOutOfRangeException naming aggregateHandle. On success
            /// the new row shares this row's cells.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new System.ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");
                }
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// Part code row. Its aggregate rows are made through MakeAggregate and share the parent's
        /// PropertiesHolder.
        /// </summary>
        private sealed class PartCodeItem : UserDefinedPartCodeItem
        {
            private readonly PropertiesHolder _props;

            public override SizeCell Size
            {
                get { return _props.Size; }
            }

            public override RealCell NominalWidth
            {
                get { return _props.NominalWidth; }
            }

            public override RealCell NominalDepth
            {
                get { return _props.NominalDepth; }
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell DesignWidth
            {
                get { return _props.DesignWidth; }
            }

            public override RealCell DesignDepth
            {
                get { return _props.DesignDepth; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Condition
            {
                get { return _props.Condition; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public override BooleanCell CanBeRotated
            {
                get { return _props.CanBeRotated; }
            }

            public PartCodeItem(UDMRectangularCategoryHandle matCat, UDMRectangularNDHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, null, null, null, null, null);
            }

            public PartCodeItem(UDMRectangularCategoryHandle matCat, UDMRectangularTimberHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, materialHandle.DesignWidth, materialHandle.DesignDepth, materialHandle.DesignUsage, null, null);
            }

            public PartCodeItem(UDMRectangularCategoryHandle matCat, UDMRectangularEWPHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _props = new PropertiesHolder(matCat, materialHandle, null, null, null, null, materialHandle.DesignUsage, null, null);
            }
            /// <summary>
            /// Unlike CostItem, this passes parentItem.Material to the base row, together with the
            /// aggregate handle.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
            {
                _props = parentItem._props;
            }

            /// <summary>
            /// Same MaterialId guard as CostItem.MakeAggregate. A mismatch throws before any row is
            /// created.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new System.ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");
                }
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Row shown under an application category node. All cells come from the shared holder,
        /// including CanBeRotated.
        /// </summary>
        private sealed class ApplicationItem : UserDefinedApplicationItem
        {
            private readonly PropertiesHolder _props;

            public override SizeCell Size
            {
                get { return _props.Size; }
            }

            public override RealCell NominalWidth
            {
                get { return _props.NominalWidth; }
            }

            public override RealCell NominalDepth
            {
                get { return _props.NominalDepth; }
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell DesignWidth
            {
                get { return _props.DesignWidth; }
            }

            public override RealCell DesignDepth
            {
                get { return _props.DesignDepth; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Condition
            {
                get { return _props.Condition; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public override BooleanCell CanBeRotated
            {
                get { return _props.CanBeRotated; }
            }

            public ApplicationItem(UDMRectangularCategoryHandle matCat, UDMRectangularNDHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, null, null, null, null, null);
            }

            public ApplicationItem(UDMRectangularCategoryHandle matCat, UDMRectangularTimberHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, materialHandle.DesignWidth, materialHandle.DesignDepth, materialHandle.DesignUsage, null, null);
            }

            public ApplicationItem(UDMRectangularCategoryHandle matCat, UDMRectangularEWPHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _props = new PropertiesHolder(matCat, materialHandle, null, null, null, null, materialHandle.DesignUsage, null, null);
            }
        }

        /// <summary>
        /// Aggregate row built directly from a material and an aggregate product, with a fresh
        /// PropertiesHolder. CanBeRotated is not overridden here and comes from the base class.
        /// </summary>
        private sealed class AggregateItem : UserDefinedAggregateItem
        {
            private readonly PropertiesHolder _props;

            public override SizeCell Size
            {
                get { return _props.Size; }
            }

            public override RealCell NominalWidth
            {
                get { return _props.NominalWidth; }
            }

            public override RealCell NominalDepth
            {
                get { return _props.NominalDepth; }
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell DesignWidth
            {
                get { return _props.DesignWidth; }
            }

            public override RealCell DesignDepth
            {
                get { return _props.DesignDepth; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Condition
            {
                get { return _props.Condition; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public AggregateItem(UDMRectangularCategoryHandle matCat, UDMRectangularNDHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, null, null, null, null, null);
            }

            public AggregateItem(UDMRectangularCategoryHandle matCat, UDMRectangularTimberHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, materialHandle.DesignWidth, materialHandle.DesignDepth, materialHandle.DesignUsage, null, null);
            }

            public AggregateItem(UDMRectangularCategoryHandle matCat, UDMRectangularEWPHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _props = new PropertiesHolder(matCat, materialHandle, null, null, null, null, materialHandle.DesignUsage, null, null);
            }
        }

        /// <summary>
        /// Row for a user material. It is the only row class that overrides Series and Species:
        /// Timber supplies its species abbreviation, EWP its series, and ND neither.
        /// </summary>
        private sealed class MaterialUserItem : UserDefinedMaterialItem
        {
            private readonly PropertiesHolder _props;

            public override SizeCell Size
            {
                get { return _props.Size; }
            }

            public override string Series
            {
                get { return _props.Series; }
            }

            public override string Species
            {
                get { return _props.Species; }
            }

            public override RealCell NominalWidth
            {
                get { return _props.NominalWidth; }
            }

            public override RealCell NominalDepth
            {
                get { return _props.NominalDepth; }
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell DesignWidth
            {
                get { return _props.DesignWidth; }
            }

            public override RealCell DesignDepth
            {
                get { return _props.DesignDepth; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Condition
            {
                get { return _props.Condition; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public override BooleanCell CanBeRotated
            {
                get { return _props.CanBeRotated; }
            }

            public MaterialUserItem(UDMRectangularCategoryHandle matCat, UDMRectangularNDHandle materialHandle)
                : base(materialHandle)
            {
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, null, null, null, null, null);
            }

            public MaterialUserItem(UDMRectangularCategoryHandle matCat, UDMRectangularTimberHandle materialHandle)
                : base(materialHandle)
            {
                // Timber passes SpeciesAbbr as species and null as series, matching what
                // GetTextPropertyValue returns for Timber.
                _props = new PropertiesHolder(matCat, materialHandle, materialHandle.NominalWidth, materialHandle.NominalDepth, materialHandle.DesignWidth, materialHandle.DesignDepth, materialHandle.DesignUsage, null, materialHandle.SpeciesAbbr);
            }

            public MaterialUserItem(UDMRectangularCategoryHandle matCat, UDMRectangularEWPHandle materialHandle)
                : base(materialHandle)
            {
                // EWP passes its Series and null species. Its nominal and design sizes stay null,
                // as in every other EWP row.
                _props = new PropertiesHolder(matCat, materialHandle, null, null, null, null, materialHandle.DesignUsage, materialHandle.Series, null);
            }
        }
        
        #endregion

        #endregion
    }
}
