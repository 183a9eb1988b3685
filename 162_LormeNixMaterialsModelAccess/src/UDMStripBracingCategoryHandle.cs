/*
 * Serves as the category handle for user-defined strip bracing materials. It reports one material
 * type and the strip shape, creates material handles, and answers property queries by finding a
 * material in MaterialCollection by its key. BuildRealPropertyTypes fills four cached property
 * types and ClearRealPropertyCache empties them. The display, edit and accessor lists and every
 * nested item constructor read those fields, so a build must have run first. Each Create* factory
 * casts the given handle to UDMStripBracingHandle and wraps it in a private nested item whose
 * width, thickness and mass-per-length cells are converted through the cached types, and whose
 * grade is wrapped in a GradeCell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class UDMStripBracingCategoryHandle : UserDefinedMaterialCategoryHandle
    {
        /// <summary>
        /// Cached property types are null until BuildRealPropertyTypes runs and again after
        /// ClearRealPropertyCache. Nested item constructors dereference them, so building an item
        /// while they are null throws a NullReferenceException.
        /// </summary>
        private ActualWidthPropertyType _typeActualWidth;
        private ActualDepthPropertyType _typeActualDepth;
        private ThicknessPropertyType _typeThickness;
        private MassPerLengthPropertyType _typeMassPerLength;

        public override bool IsPredefined
        {
            // True only when this instance's Id equals the fixed strip bracing category key, so a
            // handle built through the Guid constructor with any other id reports false.
            get { return Id == MaterialCategoryKey.UDMStripBracingTypeId; }
        }

        public override IEnumerable<MaterialType> MaterialTypes
        {
            // Yields exactly one material type, StripUDM, whatever the category id.
            get { yield return MaterialType.StripUDM; }
        }

        public override ShapeItem ShapeItem
        {
            get { return ShapeItem.Strip; }
        }

        public IEnumerable<UDMStripBracingHandle> Materials
        {
            // Cast throws InvalidCastException while enumerating if the collection holds any other
            // handle type. The Get*PropertyValue methods use OfType instead, which skips such
            // entries.
            get { return MaterialCollection.Cast<UDMStripBracingHandle>(); }
        }

        #region Constructor

        /// <summary>
        /// Creates a MaterialCategoryHandle for UDM Strip Bracing
        /// </summary>
        /// <param name="materialCategoryProvider">The MaterialCategoryProvider for the UDM Strip Bracing Materials</param>
        public UDMStripBracingCategoryHandle(IUDMStripBracingCategoryProvider materialCategoryProvider)
            : base(materialCategoryProvider) { }

        /// <summary>
        /// Creates a MaterialCategoryHandle for UDM Strip Bracing
        /// </summary>
        /// <param name="id">Id for the material category</param>
        /// <param name="idApplicationMaterialCategoryList">List of application ids to include when searching for properties</param>
        public UDMStripBracingCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList)
            : base(id, idApplicationMaterialCategoryList) { }

        /// <summary>
        /// Creates a MaterialCategoryHandle for UDM Strip Bracing
        /// </summary>
        /// <param name="matCat">The MaterialCategory for the UDM Strip Bracing Materials</param>
        public UDMStripBracingCategoryHandle(MaterialCategory matCat) : base(matCat) { }

        #endregion

        public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
        {
            // The provider must implement IUDMStripBracingProvider, otherwise the cast throws
            // InvalidCastException.
            return new UDMStripBracingHandle((IUDMStripBracingProvider)materialProvider);
        }

        public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
        {
            // The materialType argument is not consulted. The key pairs this category's Id with a
            // fresh Guid, so every call yields a material with a distinct key.
            return new UDMStripBracingHandle(new MaterialKey(Id, Guid.NewGuid()));
        }

        protected override void ClearRealPropertyCache()
        {
            // Resetting all four fields forces the next BuildRealPropertyTypes call to recreate
            // them from the current lookup.
            _typeActualWidth = null;
            _typeActualDepth = null;
            _typeThickness = null;
            _typeMassPerLength = null;
        }

        protected override void BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup)
        {
            // Each property type is created from the lookup, its own Id and a predefined property
            // type: width is paired with ActualWidthSmall, thickness with ThicknessTiny and mass
            // per length with MassPerLength.
            _typeActualWidth = CreateRealProperty<ActualWidthPropertyType>(lookup, ActualWidthPropertyType.Id, PredefinedPropertyType.ActualWidthSmall);
            _typeActualDepth = CreateRealProperty<ActualDepthPropertyType>(lookup, ActualDepthPropertyType.Id, PredefinedPropertyType.ActualDepthSmall);
            _typeThickness = CreateRealProperty<ThicknessPropertyType>(lookup, ThicknessPropertyType.Id, PredefinedPropertyType.ThicknessTiny);
            _typeMassPerLength = CreateRealProperty<MassPerLengthPropertyType>(lookup, MassPerLengthPropertyType.Id, PredefinedPropertyType.MassPerLength);
        }

        protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
        {
            // Display order is width, thickness, grade, mass per length. Grade is the shared
            // predefined type rather than a cached field, so it needs no build step.
            yield return _typeActualWidth; // Width
            yield return _typeThickness; // Thickness
            yield return PredefinedPropertyType.Grade; // Grade
            yield return _typeMassPerLength; // Mass per Length
        }

        protected override IEnumerable<PropertyAccessor> GetPropertyAccessors()
        {
            // Only the three numeric properties get RealAccessors, and each lambda casts the
            // material to UDMStripBracingHandle. Grade is text and has no accessor here.
            yield return new RealAccessor(_typeActualWidth, iUDMBracing => ((UDMStripBracingHandle)iUDMBracing).Width);      // "Width"
            yield return new RealAccessor(_typeThickness, iUDMBracing => ((UDMStripBracingHandle)iUDMBracing).Thickness);   // "Thickness"
            yield return new RealAccessor(_typeMassPerLength, iUDMBracing => ((UDMStripBracingHandle)iUDMBracing).MassPerLength);     // "Mass per Length"
        }

        protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
        {
            // Yields the same four types in the same order as GetPropertyTypesForDisplay, so the
            // edit and display layouts match.
            yield return _typeActualWidth; // Width
            yield return _typeThickness; // Thickness
            yield return PredefinedPropertyType.Grade; // Grade
            yield return _typeMassPerLength; // Mass per Length
        }

        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Every material in this category uses the VolumeLengthPiece unit group, regardless of
            // its values.
            return UnitBaseGroup.VolumeLengthPiece;
        }

        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // This is a linear scan by key over the collection. If no strip bracing handle has the
            // key, the result is null and the base is never asked; otherwise the base answers
            // unchanged.
            UDMStripBracingHandle item = MaterialCollection.OfType<UDMStripBracingHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            return item == null ? null : base.GetEnumPropertyValue(propertyId, matKey, dataHandle);
        }


        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            UDMStripBracingHandle item = MaterialCollection.OfType<UDMStripBracingHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            // An unknown key returns null before any property id is examined, so the base
            // implementation only sees keys that exist in this category.
            if (item == null)
                return null;
            // Ids are matched against the PropertyTypeIDs of the predefined ActualWidthTiny,
            // MassPerLength and ThicknessTiny types. A match returns the handle's own value, and
            // any other id falls through to the base with the same key.
            if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID) // Width
                return item.Width;
            if (propertyId == PredefinedPropertyType.MassPerLength.PropertyTypeID) // Mass per Length
                return item.MassPerLength;
            if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID) // Thickness
                return item.Thickness;
            return base.GetRealPropertyValue(propertyId, matKey, dataHandle);
        }


        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            UDMStripBracingHandle item = MaterialCollection.OfType<UDMStripBracingHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (item == null)
                return null;
            // Grade is the only text property answered here, read straight from the handle. Other
            // ids go to the base once the key is known to exist.
            if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID) // Grade
                return item.Grade;
            return base.GetTextPropertyValue(propertyId, matKey, dataHandle);
        }


        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            // The cast throws if a handle from another category is passed in.
            UDMStripBracingHandle item = (UDMStripBracingHandle)materialHandle;
            // Thickness is passed before width, so the simple dimension is built as thickness by
            // width. For example, a 3 by 50 strip gives CreateSimple(handle, 3, 50).
            return MaterialDimension.CreateSimple(materialHandle, item.Thickness, item.Width);
        }

        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            // Passing this lets the nested item read the category's cached property types when it
            // converts values.
            return new MaterialDisplayItem(this, (UDMStripBracingHandle)materialHandle, useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem(this, (UDMStripBracingHandle)materialHandle, inInventory);
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem(this, (UDMStripBracingHandle)materialHandle, costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem(this, (UDMStripBracingHandle)materialHandle, partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem(this, (UDMStripBracingHandle)materialHandle, appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem(this, (UDMStripBracingHandle)materialHandle, aggregate, inInventory);
        }

        public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
        {
            return new MaterialUserItem(this, (UDMStripBracingHandle)userMaterialHandle);
        }

        #region Class MaterialDisplayItem
        /// <summary>
        /// Holds a display row whose cells are computed once in the constructor. Later changes to
        /// the material handle are not reflected in an existing row.
        /// </summary>
        private class MaterialDisplayItem : UserDefinedDisplayItem
        {
            private readonly RealCell _width; // Width
            private readonly RealCell _thickness; // Thickness
            private readonly GradeCell _grade; // Grade
            private readonly RealCell _massPerLength; // Mass per Length

            public override RealCell Width { get { return _width; } }
            public override RealCell Thickness { get { return _thickness; } }
            public override GradeCell Grade { get { return _grade; } }
            public override RealCell MassPerLength { get { return _massPerLength; } }

            public MaterialDisplayItem(UDMStripBracingCategoryHandle matCat, UDMStripBracingHandle materialHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                // Convert on the cached property type turns each raw handle value into a RealCell,
                // so this depends on BuildRealPropertyTypes having run.
                _width = matCat._typeActualWidth.Convert(materialHandle.Width);
                _thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                // Grade is wrapped as it stands, with no unit conversion.
                _grade = new GradeCell(materialHandle.Grade);
            }
        }
        #endregion

        #region Class InventoryItem
        /// <summary>
        /// Inventory row for one strip bracing material. The inInventory flag goes only to the
        /// base, and the cells are built exactly as in MaterialDisplayItem.
        /// </summary>
        private class InventoryItem : UserDefinedInventoryItem
        {
            private readonly RealCell _width; // Width
            private readonly RealCell _thickness; // Thickness
            private readonly GradeCell _grade; // Grade
            private readonly RealCell _massPerLength; // Mass per Length

            public override RealCell Width { get { return _width; } }
            public override RealCell Thickness { get { return _thickness; } }
            public override GradeCell Grade { get { return _grade; } }
            public override RealCell MassPerLength { get { return _massPerLength; } }

            public InventoryItem(UDMStripBracingCategoryHandle matCat, UDMStripBracingHandle materialHandle, bool inInventory)
                : base(materialHandle, inInventory)
            {
                _width = matCat._typeActualWidth.Convert(materialHandle.Width);
                _thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                _grade = new GradeCell(materialHandle.Grade);
            }
        }
        #endregion

        #region Class CostItem
        /// <summary>
        /// Cost row. It can be built from a material, or as an aggregate copy of another CostItem
        /// through MakeAggregate.
        /// </summary>
        private class CostItem : UserDefinedCostItem
        {
            private readonly RealCell _width; // Width
            private readonly RealCell _thickness; // Thickness
            private readonly GradeCell _grade; // Grade
            private readonly RealCell _massPerLength; // Mass per Length

            public override RealCell Width { get { return _width; } }
            public override RealCell Thickness { get { return _thickness; } }
            public override GradeCell Grade { get { return _grade; } }
            public override RealCell MassPerLength { get { return _massPerLength; } }

            public CostItem(UDMStripBracingCategoryHandle matCat, UDMStripBracingHandle materialHandle, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _width = matCat._typeActualWidth.Convert(materialHandle.Width);
                _thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                _grade = new GradeCell(materialHandle.Grade);
            }

            /// <summary>
            /// The aggregate copy reuses the parent's cell objects instead of converting again, so
            /// the aggregate shows the parent's values. The base receives the aggregate handle
            /// together with the parent's UserDefinedMaterial.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
            {
                _width = parentItem._width;
                _thickness = parentItem._thickness;
                _massPerLength = parentItem._massPerLength;
                _grade = parentItem._grade;
            }

            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // The aggregate must refer to the same material as this row; a different
                // MaterialId throws ArgumentOutOfRangeException before any copy is made.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }
        #endregion

        #region Class PartCodeItem
        /// <summary>
        /// Part-code row, with the same structure as CostItem: one constructor converts from a
        /// material, and a private one copies cells for aggregates.
        /// </summary>
        private class PartCodeItem : UserDefinedPartCodeItem
        {
            private readonly RealCell _width; // Width
            private readonly RealCell _thickness; // Thickness
            private readonly GradeCell _grade; // Grade
            private readonly RealCell _massPerLength; // Mass per Length

            public override RealCell Width { get { return _width; } }
            public override RealCell Thickness { get { return _thickness; } }
            public override GradeCell Grade { get { return _grade; } }
            public override RealCell MassPerLength { get { return _massPerLength; } }

            public PartCodeItem(UDMStripBracingCategoryHandle matCat, UDMStripBracingHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _width = matCat._typeActualWidth.Convert(materialHandle.Width);
                _thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                _grade = new GradeCell(materialHandle.Grade);
            }

            /// <summary>
            /// The copy takes the parent's cells and passes the parent's Material, together with
            /// the aggregate handle and new part-code value, to the base.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
            {
                _width = parentItem._width;
                _thickness = parentItem._thickness;
                _massPerLength = parentItem._massPerLength;
                _grade = parentItem._grade;
            }

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // A mismatched MaterialId throws ArgumentOutOfRangeException, so an aggregate row
                // is only made for the material this row already represents.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }
        #endregion

        #region Class ApplicationItem
        /// <summary>
        /// Application row tied to an ApplicationCategoryNode, which is handed to the base. Its
        /// cells are converted from the handle in the same way as the other items.
        /// </summary>
        private class ApplicationItem : UserDefinedApplicationItem
        {
            private readonly RealCell _width; // Width
            private readonly RealCell _thickness; // Thickness
            private readonly GradeCell _grade; // Grade
            private readonly RealCell _massPerLength; // Mass per Length

            public override RealCell Width { get { return _width; } }
            public override RealCell Thickness { get { return _thickness; } }
            public override GradeCell Grade { get { return _grade; } }
            public override RealCell MassPerLength { get { return _massPerLength; } }

            public ApplicationItem(UDMStripBracingCategoryHandle matCat, UDMStripBracingHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _width = matCat._typeActualWidth.Convert(materialHandle.Width);
                _thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                _grade = new GradeCell(materialHandle.Grade);
            }
        }
        #endregion

        #region Class AggregateItem
        /// <summary>
        /// Aggregate row built directly from a material and an AggregateProductHandle. Unlike the
        /// cost and part-code copies, it converts fresh cells from the handle.
        /// </summary>
        private class AggregateItem : UserDefinedAggregateItem
        {
            private readonly RealCell _width; // Width
            private readonly RealCell _thickness; // Thickness
            private readonly GradeCell _grade; // Grade
            private readonly RealCell _massPerLength; // Mass per Length

            public override RealCell Width { get { return _width; } }
            public override RealCell Thickness { get { return _thickness; } }
            public override GradeCell Grade { get { return _grade; } }
            public override RealCell MassPerLength { get { return _massPerLength; } }

            public AggregateItem(UDMStripBracingCategoryHandle matCat, UDMStripBracingHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _width = matCat._typeActualWidth.Convert(materialHandle.Width);
                _thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                _grade = new GradeCell(materialHandle.Grade);
            }
        }
        #endregion

        #region Class MaterialUserItem

        /// <summary>
        /// User-material row. The base receives only the handle, and the four cells are converted
        /// through the category's cached property types.
        /// </summary>
        private class MaterialUserItem : UserDefinedMaterialItem
        {
            private readonly RealCell _width; // Width
            private readonly RealCell _thickness; // Thickness
            private readonly GradeCell _grade; // Grade
            private readonly RealCell _massPerLength; // Mass per Length

            public override RealCell Width { get { return _width; } }
            public override RealCell Thickness { get { return _thickness; } }
            public override GradeCell Grade { get { return _grade; } }
            public override RealCell MassPerLength { get { return _massPerLength; } }

            public MaterialUserItem(UDMStripBracingCategoryHandle matCat, UDMStripBracingHandle materialHandle)
                : base(materialHandle)
            {
                // Converted in the same way as the other items; a change to conversion here must
                // be matched in each nested class to keep all rows consistent.
                _width = matCat._typeActualWidth.Convert(materialHandle.Width);
                _thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                _grade = new GradeCell(materialHandle.Grade);
            }
        }
        #endregion
    }
}
