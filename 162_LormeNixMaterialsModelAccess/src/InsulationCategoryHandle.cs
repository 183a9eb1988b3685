/*
 * Presents insulation materials to the surrounding material framework as one category with five
 * real-valued properties: thickness, width, length, weight (shown as mass per area) and coverage.
 * The category reports its material type and shape item, and wraps each material provider in a new
 * InsulationHandle. It lists the properties for display, reads them through accessors, and builds
 * filters from the distinct values found across a set of materials. Lookups by MaterialKey scan
 * MaterialCollection in order and take the first match. The nested item classes each convert four
 * of the values into RealCells once, at construction; the cost and part-code items can also derive
 * aggregate copies that share the parent's cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Materials.Applications;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;

namespace LormeNix.Materials.ModelAccess
{
    #region InsulationModel

    /// <summary>
    /// Category handle tied by its generic arguments to Insulation models and InsulationHandle
    /// wrappers; most overrides below cast incoming MaterialHandle arguments to InsulationHandle,
    /// so passing any other handle type throws InvalidCastException.
    /// </summary>
    public sealed class InsulationCategoryHandle : TypedMaterialCategoryHandle<Insulation, InsulationHandle>
    {
        /// <summary>
        /// Iterator that lazily yields exactly one value, so callers enumerating the category's
        /// types always get a single-element sequence.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.Insulation;
            }
        }

        /// <summary>
        /// Fixed shape item for every insulation material; it does not depend on any material's
        /// values.
        /// </summary>
        public override ShapeItem ShapeItem
        {
            get
            {
                return ShapeItem.Insulation;
            }
        }

        /// <summary>
        /// Keeps no state of its own; the provider is handed straight to the base class.
        /// </summary>
        public InsulationCategoryHandle(ITypedMaterialCategoryProvider<Insulation> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Builds a fresh InsulationHandle on each call, with no caching in this class.
        /// </summary>
        public override InsulationHandle CreateHandle(ITypedMaterialProvider<Insulation> materialProvider)
        {
            return new InsulationHandle(materialProvider);
        }

        /// <summary>
        /// Yields the same five property types in this fixed order whatever collection is passed
        /// in; the "Small" variants used here are also the ones the nested items use to convert
        /// their cells.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            yield return PredefinedPropertyType.ThicknessSmall;
            yield return PredefinedPropertyType.ActualWidthSmall;
            yield return PredefinedPropertyType.LengthSmall;
            yield return PredefinedPropertyType.MassPerArea;
            yield return PredefinedPropertyType.Coverage;
        }

        /// <summary>
        /// Each accessor casts the handle lazily, inside the lambda, so a wrong handle type fails
        /// only when the value is read, not when the accessor is created; Weight is exposed under
        /// MassPerArea.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            yield return new RealAccessor(PredefinedPropertyType.ThicknessSmall, m => ((InsulationHandle)m).Thickness);
            yield return new RealAccessor(PredefinedPropertyType.ActualWidthSmall, m => ((InsulationHandle)m).Width);
            yield return new RealAccessor(PredefinedPropertyType.LengthSmall, m => ((InsulationHandle)m).Length);
            yield return new RealAccessor(PredefinedPropertyType.MassPerArea, m => ((InsulationHandle)m).Weight);
            yield return new RealAccessor(PredefinedPropertyType.Coverage, m => ((InsulationHandle)m).Coverage);
        }

        /// <summary>
        /// Builds one filter per property from the distinct values present in materials, for
        /// example thicknesses 1.0, 0.5, 1.0 give the choices 0.5 then 1.0. An empty sequence still
        /// yields all five filters, each with no choices. The filter order is thickness, length,
        /// width, mass, coverage, which differs from the display order, where width comes before
        /// length.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // One HashSet per property removes duplicate values, but only exactly equal floats
            // count as duplicates; 0.5f and a value a rounding step away from it both appear.
            var thicknessValues = new HashSet<float>();
            var lengthValues = new HashSet<float>();
            var widthValues = new HashSet<float>();
            var weightValues = new HashSet<float>();
            var coverageValues = new HashSet<float>();
            // Cast throws InvalidCastException on the first element that is not an
            // InsulationHandle, before any filter is returned.
            foreach (var materialHandle in materials.Cast<InsulationHandle>())
            {
                thicknessValues.Add(materialHandle.Thickness);
                lengthValues.Add(materialHandle.Length);
                widthValues.Add(materialHandle.Width);
                weightValues.Add(materialHandle.Weight);
                coverageValues.Add(materialHandle.Coverage);
            }

            // Each filter's choices come from OrderBy and Select, which stay deferred over the
            // sets; they are sorted ascending and labelled by RealConverter for that property
            // type. Each predicate tests a material by exact float equality against the stored
            // value. That works because every choice value was taken unchanged from a material's
            // own float.
            return new[]
                       {
                           new PropertyFilter(
                               PredefinedPropertyType.ThicknessSmall,
                               thicknessValues.OrderBy(v => v).Select(
                                   v => new FilterValue(
                                            DataHandle.RealConverter(v,
                                                                     PredefinedPropertyType.
                                                                         ThicknessSmall), v)),
                               (m, v) => ((InsulationHandle)m).Thickness == (float)v),
                           new PropertyFilter(
                               PredefinedPropertyType.LengthSmall,
                               lengthValues.OrderBy(v => v).Select(
                                   v => new FilterValue(
                                            DataHandle.RealConverter(v,
                                                                     PredefinedPropertyType.
                                                                         LengthSmall), v)),
                               (m, v) => ((InsulationHandle)m).Length == (float)v),
                           new PropertyFilter(
                               PredefinedPropertyType.ActualWidthSmall,
                               widthValues.OrderBy(v => v).Select(
                                   v => new FilterValue(
                                            DataHandle.RealConverter(v,
                                                                     PredefinedPropertyType.
                                                                         ActualWidthSmall), v)),
                               (m, v) => ((InsulationHandle)m).Width == (float)v),
                           new PropertyFilter(
                               PredefinedPropertyType.MassPerArea,
                               weightValues.OrderBy(v => v).Select(
                                   v => new FilterValue(
                                            DataHandle.RealConverter(v,
                                                                     PredefinedPropertyType.
                                                                         MassPerArea), v)),
                               (m, v) => ((InsulationHandle)m).Weight == (float)v),
                           new PropertyFilter(
                               PredefinedPropertyType.Coverage,
                               coverageValues.OrderBy(v => v).Select(
                                   v => new FilterValue(
                                            DataHandle.RealConverter(v,
                                                                     PredefinedPropertyType.
                                                                         Coverage), v)),
                               (m, v) => ((InsulationHandle)m).Coverage == (float)v)
                       };
        }

        /// <summary>
        /// Insulation is counted by piece for every material in this category.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// The category defines no enum-valued properties, so every property id gives null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        /// <summary>
        /// Answers value queries by property id for the material with the given key. It returns
        /// null when no handle in MaterialCollection matches the key, or when the id is not one of
        /// the six handled.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear scan; if several handles share a key, only the first one in collection order
            // is used.
            var materialHandle = this.MaterialCollection.OfType<InsulationHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (materialHandle != null)
            {
                // These lookups use the "Tiny" property ids, unlike the "Small" ids used for
                // display; ThicknessTiny and ActualDepthTiny both resolve to the same Thickness
                // value.
                if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID) return materialHandle.Thickness;
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID) return materialHandle.Thickness;
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID) return materialHandle.Width;
                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID) return materialHandle.Length;
                // Weight again answers to MassPerArea, matching the accessor and filter mapping
                // above.
                if (propertyId == PredefinedPropertyType.MassPerArea.PropertyTypeID) return materialHandle.Weight;
                if (propertyId == PredefinedPropertyType.Coverage.PropertyTypeID) return materialHandle.Coverage;
            }

            return null;
        }

        /// <summary>
        /// Only the Manufacturer property has a text value; every other id, or an unknown key,
        /// gives null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var materialHandle = this.MaterialCollection.OfType<InsulationHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (materialHandle != null && propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
            {
                // The handle stores only an id, so the name is resolved through the supplied
                // dataHandle at call time.
                return dataHandle.GetManufacturerName(materialHandle.ManufacturerId);
            }

            return null;
        }

        /// <summary>
        /// Insulation is described as a sheet; the arguments go in the order thickness, width,
        /// length, weight.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            var item = (InsulationHandle)materialHandle;
            return MaterialDimension.CreateSheet(materialHandle, item.Thickness, item.Width, item.Length, item.Weight);
        }

        /// <summary>
        /// Each of the factory methods from here on casts to InsulationHandle and passes its other
        /// arguments to the matching nested item class.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((InsulationHandle)materialHandle, useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            // Only the handle and the inventory flag reach InventoryItem; the other arguments are
            // not used here.
            return new InventoryItem((InsulationHandle)materialHandle, inInventory);
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((InsulationHandle)materialHandle, costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((InsulationHandle)materialHandle, partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((InsulationHandle)materialHandle, appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((InsulationHandle)materialHandle, aggregate, inInventory);
        }

        #region MaterialDisplayItem
        /// <summary>
        /// Display row that converts thickness, width, length and coverage into RealCells once, in
        /// the constructor. The cells are built from float values, so later changes to the handle
        /// are not reflected until a new item is created.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            /// <summary>
            /// Kept after construction, but in this class it is only read while building the cells.
            /// </summary>
            private readonly InsulationHandle _materialHandle;
            private readonly RealCell _thickness;
            private readonly RealCell _width;
            private readonly RealCell _length;
            private readonly RealCell _coverage;

            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            public override RealCell Coverage
            {
                get
                {
                    return _coverage;

                }
            }

            public MaterialDisplayItem(InsulationHandle materialHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)

            {
                _materialHandle = materialHandle;

                // Each value goes through the Convert of the same "Small" property type used for
                // display, so the cells agree with the display property list.
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _coverage = PredefinedPropertyType.Coverage.Convert(_materialHandle.Coverage);
            }
        }
        #endregion

        #region InventoryItem

        /// <summary>
        /// Inventory row with the same four cached cells as the display item; it is private, so it
        /// is only created through CreateItem.
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly InsulationHandle _materialHandle;
            private readonly RealCell _thickness;
            private readonly RealCell _width;
            private readonly RealCell _length;
            private readonly RealCell _coverage;

            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            public override RealCell Coverage
            {
                get
                {
                    return _coverage;
                }
            }

            public InventoryItem(InsulationHandle materialHandle, bool inInventory)
                : base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;

                // Conversion happens here, after the base constructor has run.
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _coverage = PredefinedPropertyType.Coverage.Convert(_materialHandle.Coverage);
            }
        }
        #endregion

        #region CostItem

        /// <summary>
        /// Cost row with two construction paths: the public constructor converts values from a
        /// handle, and the private one copies them from an existing item when making an aggregate.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly InsulationHandle _materialHandle;
            private readonly RealCell _thickness;
            private readonly RealCell _width;
            private readonly RealCell _length;
            private readonly RealCell _coverage;

            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            public override RealCell Coverage
            {
                get
                {
                    return _coverage;
                }
            }

            public CostItem(InsulationHandle materialHandle, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;

                // Same conversion as the other items, so a cost row shows the same converted
                // values as the display row for that material.
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _coverage = PredefinedPropertyType.Coverage.Convert(_materialHandle.Coverage);
            }

            /// <summary>
            /// Aggregate copy that reuses the parent's handle and the same RealCell instances
            /// rather than converting again; the base receives the aggregate and the parent's
            /// Material.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;

                _thickness = parentItem._thickness;
                _width = parentItem._width;
                _length = parentItem._length;
                _coverage = parentItem._coverage;
            }

            /// <summary>
            /// Derives an aggregate cost row for the same material; an aggregate whose MaterialId
            /// differs, for example 8 on an item for material 7, throws instead of mixing
            /// materials.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }
        #endregion

        #region PartCodeItem
        /// <summary>
        /// Part-code row following the same pattern as CostItem, including derivation of aggregate
        /// copies.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly InsulationHandle _materialHandle;
            private readonly RealCell _thickness;
            private readonly RealCell _width;
            private readonly RealCell _length;
            private readonly RealCell _coverage;

            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            public override RealCell Coverage
            {
                get
                {
                    return _coverage;
                }
            }

            public PartCodeItem(InsulationHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;

                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _coverage = PredefinedPropertyType.Coverage.Convert(_materialHandle.Coverage);
            }

            /// <summary>
            /// Shares the parent's handle and cells; unlike the cost item's aggregate constructor,
            /// the base here receives only the aggregate handle, part code and tooltip.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;

                _thickness = parentItem._thickness;
                _width = parentItem._width;
                _length = parentItem._length;
                _coverage = parentItem._coverage;
            }

            /// <summary>
            /// Same MaterialId guard as the cost item: a mismatch throws before any copy is built.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }
        #endregion

        #region ApplicationItem
        /// <summary>
        /// Application row linking the material to an application category node, with the same four
        /// cached cells.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly InsulationHandle _materialHandle;
            private readonly RealCell _thickness;
            private readonly RealCell _width;
            private readonly RealCell _length;
            private readonly RealCell _coverage;

            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            public override RealCell Coverage
            {
                get
                {
                    return _coverage;
                }
            }

            public ApplicationItem(InsulationHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;

                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _coverage = PredefinedPropertyType.Coverage.Convert(_materialHandle.Coverage);
            }
        }
        #endregion

        #region AggregateItem

        /// <summary>
        /// Aggregate row built directly from a handle, an aggregate product and an inventory flag;
        /// unlike the aggregate copies above, it converts its values itself.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly InsulationHandle _materialHandle;
            private readonly RealCell _thickness;
            private readonly RealCell _width;
            private readonly RealCell _length;
            private readonly RealCell _coverage;

            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            public override RealCell Coverage
            {
                get
                {
                    return _coverage;
                }
            }

            public AggregateItem(InsulationHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;

                // The cells are converted afresh here rather than copied from another item.
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _coverage = PredefinedPropertyType.Coverage.Convert(_materialHandle.Coverage);
            }
        }
        #endregion
    }

    #endregion
}
