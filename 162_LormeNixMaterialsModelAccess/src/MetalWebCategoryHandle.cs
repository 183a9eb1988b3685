/*
 * Supplies the metal web material category, whose single displayed and filterable property is
 * depth. Filters are built from the distinct depths of the given materials, and property lookups
 * find a handle by key in MaterialCollection. Each nested row type holds a PropertiesHolder that
 * converts depth once at construction. Aggregate copies of cost and part-code rows reuse the
 * parent's holder, so no conversion is repeated. Dimensions are length-based, built from the
 * handle's Length and Weight.
 */
namespace LormeNix.Materials.ModelAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using LormeNix.Materials;
    using LormeNix.Materials.Model;

    /// <summary>
    /// Binds the generic category base to the MetalWeb model and its MetalWebHandle wrapper; every
    /// override casts incoming handles to MetalWebHandle.
    /// </summary>
    public sealed class MetalWebCategoryHandle : TypedMaterialCategoryHandle<MetalWeb, MetalWebHandle>
    {
        public MetalWebCategoryHandle(ITypedMaterialCategoryProvider<MetalWeb> materialCategoryProvider) : base(materialCategoryProvider)
        {
        }

        public override IEnumerable<MaterialType> MaterialTypes
        {
            get { yield return MaterialType.MetalWeb; }
        }

        /// <summary>
        /// The alias column is never shown for this category.
        /// </summary>
        public override bool ShowAliasColumn => false;

        public override MetalWebHandle CreateHandle(ITypedMaterialProvider<MetalWeb> materialProvider)
        {
            return new MetalWebHandle(materialProvider);
        }

        /// <summary>
        /// Depth is the only column, and the propertyTypes argument is not read.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            yield return PredefinedPropertyType.ActualDepthSmall;
        }

        /// <summary>
        /// Collects distinct depths, so depths 20, 10 and 20 give the set {10, 20}, listed as
        /// ascending filter values 10 then 20. A non-MetalWeb element in materials throws in the
        /// foreach cast.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            HashSet<float> depths = new HashSet<float>();
            foreach (MetalWebHandle material in materials)
            {
                depths.Add(material.Depth);
            }

            return new[] { new PropertyFilter(PredefinedPropertyType.ActualDepthSmall,
                                              (from v in depths
                                               orderby v
                                               select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualDepthSmall), v)),
                                              delegate(MaterialHandle m, object v)
                                              {
                                                  // Exact float match is sound because each filter
                                                  // value was taken from a Depth of these same
                                                  // handles.
                                                  return (((MetalWebHandle)m).Depth == (float)v);
                                              })
            };
        }

        /// <summary>
        /// Web material is counted in pieces.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        /// <summary>
        /// Only the ActualDepthTiny id is answered, with the raw depth; an unknown key or any other
        /// id gives null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var confMat = this.MaterialCollection.OfType<MetalWebHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (confMat != null)
            {
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                    return confMat.Depth;
            }

            return null;
        }
        
        /// <summary>
        /// The manufacturer name is still answered by key here even though manufacturer is not a
        /// displayed column of this category.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var confMat = this.MaterialCollection.OfType<MetalWebHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            if (confMat != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                    return dataHandle.GetManufacturerName(confMat.ManufacturerId);
            }

            return null;
        }

        /// <summary>
        /// Produces a length-type dimension from the handle's own Length and Weight; the DataHandle
        /// is not used.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            var metalWebHandle = (MetalWebHandle)materialHandle;
            return MaterialDimension.CreateLength(materialHandle, metalWebHandle.Length, metalWebHandle.Weight);
        }

        /// <summary>
        /// No manufacturer is looked up for web rows, so the factories pass only the handle and the
        /// context arguments.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((MetalWebHandle)materialHandle, useOriginalName);
        }

        /// <summary>
        /// The data and color arguments are ignored; only the in-inventory flag reaches the row.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem((MetalWebHandle)materialHandle, inInventory);
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((MetalWebHandle)materialHandle, costInfo, tooltip);
        }
        
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((MetalWebHandle)materialHandle, partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((MetalWebHandle)materialHandle, appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((MetalWebHandle)materialHandle, aggregate, inInventory);
        }

        /// <summary>
        /// Holds the depth converted through ActualDepthSmall; it is read-only after construction,
        /// so one instance can be shared between a row and its aggregate copies.
        /// </summary>
        private sealed class PropertiesHolder
        {
            private readonly RealCell _depth;
            internal RealCell Depth => _depth;

            internal PropertiesHolder(MetalWebHandle materialHandle)
            {
                _depth = PredefinedPropertyType.ActualDepthSmall.Convert(materialHandle.Depth);
            }
        }

        private sealed class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly PropertiesHolder _props;
            public override RealCell Depth => _props.Depth;

            internal MaterialDisplayItem(MetalWebHandle materialHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _props = new PropertiesHolder(materialHandle);
            }
        }

        private sealed class InventoryItem : InventoryHandle
        {
            private readonly PropertiesHolder _props;
            public override RealCell Depth => _props.Depth;

            internal InventoryItem(MetalWebHandle materialHandle, bool inInventory)
                : base(materialHandle, inInventory)
            {
                _props = new PropertiesHolder(materialHandle);
            }
        }

        private sealed class CostItem : MaterialCostItem
        {
            private readonly PropertiesHolder _props;
            public override RealCell Depth => _props.Depth;

            internal CostItem(MetalWebHandle materialHandle, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _props = new PropertiesHolder(materialHandle);
            }

            /// <summary>
            /// Shares the parent's PropertiesHolder instance and passes the parent's Material with
            /// the aggregate to the base.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _props = parentItem._props;
            }

            /// <summary>
            /// The aggregate must carry this row's material id, otherwise
            /// ArgumentOutOfRangeException is thrown and no copy is made.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        private sealed class PartCodeItem : MaterialPartCodeItem
        {
            private readonly PropertiesHolder _props;
            public override RealCell Depth => _props.Depth;

            internal PartCodeItem(MetalWebHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _props = new PropertiesHolder(materialHandle);
            }

            /// <summary>
            /// Shares the parent's holder; the base receives only the aggregate handle, part code
            /// and tooltip.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle,
                                 PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _props = parentItem._props;
            }

            /// <summary>
            /// Same material id check as the cost row before the copy is built.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        private sealed class ApplicationItem : ApplicationHandle
        {
            private readonly PropertiesHolder _props;
            public override RealCell Depth => _props.Depth;

            internal ApplicationItem(MetalWebHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _props = new PropertiesHolder(materialHandle);
            }
        }

        /// <summary>
        /// Aggregate row; its base receives the aggregate product and the in-inventory flag, and
        /// the depth comes from a fresh holder.
        /// </summary>
        private sealed class AggregateItem : AggregateItemHandle
        {
            private readonly PropertiesHolder _props;
            public override RealCell Depth => _props.Depth;

            internal AggregateItem(MetalWebHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _props = new PropertiesHolder(materialHandle);
            }
        }
    }
}
