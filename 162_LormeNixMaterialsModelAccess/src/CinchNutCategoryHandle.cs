/*
 * Describes cinch nuts as one material category for the generic typed category handle and builds
 * the view rows for them. The base class supplies the provider and the MaterialCollection. The
 * overrides add the category's one material type, its display columns, its value accessors and
 * filters, and key-based property lookups. Each factory method casts the incoming handle to
 * CinchNutHandle and resolves the manufacturer name once through DataHandle. It then passes both
 * to a private row class, which converts inside diameter and capacity to RealCells in its
 * constructor and returns those stored cells from then on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Every MaterialHandle passed to the overrides below is cast straight to CinchNutHandle with
    /// no type check, so a handle of another category throws InvalidCastException rather than being
    /// skipped.
    /// </summary>
    public sealed class CinchNutCategoryHandle : TypedMaterialCategoryHandle<CinchNut, CinchNutHandle>
    {
        public CinchNutCategoryHandle(ITypedMaterialCategoryProvider<CinchNut> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// A lazy iterator that yields exactly one type, so this category covers cinch nuts and
        /// nothing else.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get { yield return MaterialType.CinchNut; }
        }

        /// <summary>
        /// The alias column is hidden for this category whatever the materials contain.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get { return false; }
        }

        /// <summary>
        /// Handles built here are the CinchNutHandle instances that the casts in the rest of this
        /// class expect.
        /// </summary>
        public override CinchNutHandle CreateHandle(ITypedMaterialProvider<CinchNut> materialProvider)
        {
            return new CinchNutHandle(materialProvider);
        }

        /// <summary>
        /// The propertyTypes argument is not read; the same three columns come back in this fixed
        /// order every time.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            yield return PredefinedPropertyType.Manufacturer;
            yield return PredefinedPropertyType.InsideDiameter;
            yield return PredefinedPropertyType.Capacity;
        }

        /// <summary>
        /// Only the two real-valued properties get accessors; the manufacturer, which is text, is
        /// served by GetTextPropertyValue instead. Each lambda casts its material argument, so it
        /// throws if handed a handle from another category.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            yield return new RealAccessor(PredefinedPropertyType.InsideDiameter, m => ((CinchNutHandle)m).InsideDiameter);
            yield return new RealAccessor(PredefinedPropertyType.Capacity, m => ((CinchNutHandle)m).Capacity);
        }

        /// <summary>
        /// Builds one filter per display property from the distinct values found in the given
        /// materials. HashSets collapse duplicates: nuts with inside diameters 6, 8 and 6 give two
        /// diameter filter values, 6 and 8. If the materials are empty, the two real filters have
        /// no values, and the manufacturer filter gets whatever GetManufacturerFilterValues returns
        /// for an empty set.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            var manuIds = new HashSet<Guid>();
            var insideDiams = new HashSet<float>();
            var capacities = new HashSet<float>();
            // Cast walks the sequence once and throws on the first element that is not a
            // CinchNutHandle.
            foreach (var cinchNut in materials.Cast<CinchNutHandle>())
            {
                // Only manufacturer ids are gathered here; DataHandle turns them into display
                // values below.
                manuIds.Add(cinchNut.ManufacturerId);
                insideDiams.Add(cinchNut.InsideDiameter);
                capacities.Add(cinchNut.Capacity);
            }
            // The real-valued filters sort their values ascending. Each value is labelled through
            // RealConverter but keeps the raw float as its value. The predicates then compare with
            // exact float equality, which matches because every filter value was read from a
            // handle's own field. The manufacturer predicate compares Guids, so it relies on
            // GetManufacturerFilterValues carrying Guid values; any other type makes the unboxing
            // cast throw.
            return new PropertyFilter[]
            {
                new PropertyFilter(PredefinedPropertyType.Manufacturer,
                    data.GetManufacturerFilterValues(manuIds),
                    (m, v) => ((CinchNutHandle)m).ManufacturerId == (Guid)v),
                new PropertyFilter(PredefinedPropertyType.InsideDiameter,
                    insideDiams.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.InsideDiameter), v)),
                    (m, v) => ((CinchNutHandle)m).InsideDiameter == (float)v),
                new PropertyFilter(PredefinedPropertyType.Capacity,
                    capacities.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Capacity), v)),
                    (m, v) => ((CinchNutHandle)m).Capacity == (float)v)
            };
        }

        /// <summary>
        /// Cinch nuts are counted in pieces, not by length or weight.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// No property of this category is an enum, so this always returns null whatever id or key
        /// is passed.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        /// <summary>
        /// A linear search of MaterialCollection that takes the first handle whose Key equals
        /// matKey. It returns null when no handle matches or when the id names neither real
        /// property. For example, the Capacity id yields that nut's raw Capacity float, not a
        /// converted cell.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // OfType silently skips entries of other types, unlike the Cast used in
            // GetPropertyFilters.
            var cinchNut = this.MaterialCollection.OfType<CinchNutHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (cinchNut != null)
            {
                if (propertyId == PredefinedPropertyType.InsideDiameter.PropertyTypeID)
                    return cinchNut.InsideDiameter;
                if (propertyId == PredefinedPropertyType.Capacity.PropertyTypeID)
                    return cinchNut.Capacity;
            }
            return null;
        }

        /// <summary>
        /// Same key search as GetRealPropertyValue. Only the Manufacturer id gives a result, which
        /// is the name DataHandle resolves for the nut's ManufacturerId; every other id returns
        /// null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var cinchNut = this.MaterialCollection.OfType<CinchNutHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (cinchNut != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                    return dataHandle.GetManufacturerName(cinchNut.ManufacturerId);
            }
            return null;
        }

        /// <summary>
        /// The factory methods below all follow one pattern: cast the handle, resolve the
        /// manufacturer name once, then build a row that keeps both.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((CinchNutHandle)materialHandle, data.GetManufacturerName(((CinchNutHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem((CinchNutHandle)materialHandle, data.GetManufacturerName(((CinchNutHandle)materialHandle).ManufacturerId), inInventory);
        }

        /// <summary>
        /// The row built here can later spawn aggregate copies through CostItem.MakeAggregate.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((CinchNutHandle)materialHandle, data.GetManufacturerName(((CinchNutHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((CinchNutHandle)materialHandle, data.GetManufacturerName(((CinchNutHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((CinchNutHandle)materialHandle, data.GetManufacturerName(((CinchNutHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((CinchNutHandle)materialHandle, data.GetManufacturerName(((CinchNutHandle)materialHandle).ManufacturerId), appCat);
        }

        #region Inner Classes
        /// <summary>
        /// Builds a display row. Both real values are converted once in the constructor, so the
        /// properties return cells computed at construction rather than reading the handle again.
        /// </summary>
        private class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly CinchNutHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _insideDiameter;
            private readonly RealCell _capacity;

            public MaterialDisplayItem(CinchNutHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Convert belongs to the property type, so each cell is built by the same property
                // definition that the accessors and filters use.
                _insideDiameter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell InsideDiameter
            {
                get { return _insideDiameter; }
            }

            public override RealCell Capacity
            {
                get { return _capacity; }
            }
        }

        /// <summary>
        /// An inventory row that uses the same snapshot pattern as MaterialDisplayItem; the
        /// inInventory flag goes only to the base class.
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly CinchNutHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _insideDiameter;
            private readonly RealCell _capacity;

            public InventoryItem(CinchNutHandle materialHandle, string manufacturer, bool inInventory)
                : base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _insideDiameter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell InsideDiameter
            {
                get { return _insideDiameter; }
            }

            public override RealCell Capacity
            {
                get { return _capacity; }
            }
        }

        /// <summary>
        /// A cost row. Besides the public constructor, it can make aggregate copies that share the
        /// parent's material and manufacturer name.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly CinchNutHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _insideDiameter;
            private readonly RealCell _capacity;

            public CostItem(CinchNutHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _insideDiameter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Used only by MakeAggregate. It passes the aggregate handle and the parent's Material
            /// to the base, and copies the nut handle and manufacturer name from the parent. The
            /// two cells are converted again from the same handle rather than copied from the
            /// parent.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _insideDiameter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell InsideDiameter
            {
                get { return _insideDiameter; }
            }

            public override RealCell Capacity
            {
                get { return _capacity; }
            }

            /// <summary>
            /// Checks that the aggregate belongs to this row's material before building the copy. A
            /// differing MaterialId throws ArgumentOutOfRangeException, so a mismatched aggregate
            /// can never produce a cost row.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// A part-code row built the same way as CostItem, with its own aggregate path.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly CinchNutHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _insideDiameter;
            private readonly RealCell _capacity;

            public PartCodeItem(CinchNutHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _insideDiameter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Unlike the CostItem copy constructor, this one passes only the aggregate handle,
            /// part code value and tooltip to the base, not the parent's Material. The nut handle
            /// and manufacturer name still come from the parent.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _insideDiameter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell InsideDiameter
            {
                get { return _insideDiameter; }
            }

            public override RealCell Capacity
            {
                get { return _capacity; }
            }

            /// <summary>
            /// Uses the same MaterialId guard as CostItem.MakeAggregate, throwing
            /// ArgumentOutOfRangeException on a mismatch before any row is built.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// A row for a nut inside an aggregate product. The aggregate and inInventory flag go to
        /// the base, and the nut's own values are kept as cells here.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly CinchNutHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _insideDiameter;
            private readonly RealCell _capacity;

            public AggregateItem(CinchNutHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _insideDiameter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell InsideDiameter
            {
                get { return _insideDiameter; }
            }

            public override RealCell Capacity
            {
                get { return _capacity; }
            }
        }

        /// <summary>
        /// A row that ties a nut to an application category node. The node goes only to the base,
        /// and the manufacturer and cells follow the same snapshot pattern as the other rows.
        /// </summary>
        private class ApplicationItem : ApplicationHandle
        {
            private readonly CinchNutHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _insideDiameter;
            private readonly RealCell _capacity;

            public ApplicationItem(CinchNutHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _insideDiameter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                // The capacity cell is fixed here, so later changes to the handle's Capacity are
                // not shown by this row.
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell InsideDiameter
            {
                get { return _insideDiameter; }
            }

            public override RealCell Capacity
            {
                get { return _capacity; }
            }
        }
        #endregion
    }
}
