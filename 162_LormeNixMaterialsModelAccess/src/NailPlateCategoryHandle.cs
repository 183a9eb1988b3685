using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;
using LormeNix.Materials.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     This class provides access to categories and its associates
    ///     which is used by the Material Database.
    /// </summary>
    public sealed class NailPlateCategoryHandle : TypedMaterialCategoryHandle<NailPlate, NailPlateHandle>, ILormeNixCompositeMemberCategory
    {
        public NailPlateCategoryHandle(ITypedMaterialCategoryProvider<NailPlate> materialCategoryProvider) : base( materialCategoryProvider )
        {
        }

        #region Inherited Members

        /// <summary>
        ///     Gets a value indicating if the Alias column should be visible
        /// </summary>
        public override bool ShowAliasColumn
        {
            // Plates are identified by manufacturer and dimensions, so no alias column is shown.
            get { return false; }
        }

        /// <summary>
        ///     Gets the material types supported by this category.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                // This category covers a single material type.
                yield return MaterialType.NailPlate;
            }
        }

        /// <summary>
        ///     Creates a handle to an aggregate item.
        /// </summary>
        /// <param name="materialHandle">The material handle associated with this item</param>
        /// <param name="data">The data handle containing supporting data.</param>
        /// <param name="aggregate">The aggregate to display.</param>
        /// <param name="inInventory">Indicates if the material is currently in stock.</param>
        /// <returns>A new aggregate item.</returns>
        public override AggregateItemHandle CreateAggregate( MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory )
        {
            // The handle must be a NailPlateHandle or the cast throws. The manufacturer id is
            // turned into a display name once here, so the row keeps that text and does not look
            // it up again.
            return new AggregateItem( (NailPlateHandle) materialHandle, data.GetManufacturerName( ( (NailPlateHandle) materialHandle ).ManufacturerId ), aggregate, inInventory );
        }

        /// <summary>
        ///     Creates a handle to an application item.
        /// </summary>
        /// <param name="materialHandle">The material handle associated with this item</param>
        /// <param name="data">The data source for all other properties.</param>
        /// <param name="appCat">Intended application for this product.</param>
        /// <returns>A new application item.</returns>
        public override ApplicationHandle CreateApplication( MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat )
        {
            return new ApplicationItem( (NailPlateHandle) materialHandle, data.GetManufacturerName( ( (NailPlateHandle) materialHandle ).ManufacturerId ), appCat );
        }

        /// <summary>
        ///     Creates a handle to a cost item.
        /// </summary>
        /// <param name="materialHandle">The material handle associated with this item</param>
        /// <param name="data">The data origin.</param>
        /// <param name="costInfo">The cost to associate with the product.</param>
        /// <param name="tooltip">The tooltip associated with costInfo.</param>
        /// <returns>A new item.</returns>
        public override MaterialCostItem CreateCost( MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip )
        {
            return new CostItem( (NailPlateHandle) materialHandle, data.GetManufacturerName( ( (NailPlateHandle) materialHandle ).ManufacturerId ), costInfo, tooltip );
        }

        /// <summary>
        ///     Creates a handle to a new material.
        /// </summary>
        /// <param name="materialProvider">The material provider to use as the source.</param>
        /// <returns>A new material.</returns>
        public override NailPlateHandle CreateHandle( ITypedMaterialProvider<NailPlate> materialProvider )
        {
            // Each call wraps the provider in a new handle; handles are not shared.
            return new NailPlateHandle( materialProvider );
        }

        /// <summary>
        ///     Creates a handle to an inventory item.
        /// </summary>
        /// <param name="materialHandle">The material handle associated with this item</param>
        /// <param name="data">The data source for all other properties.</param>
        /// <param name="inInventory">Indicates the material is in inventory.</param>
        /// <param name="color">The color of the item</param>
        /// <returns>A new inventory item.</returns>
        public override InventoryHandle CreateItem( MaterialHandle materialHandle, DataHandle data, bool inInventory, string color )
        {
            // The color argument is not passed on; inventory rows for plates carry only the stock
            // flag.
            return new InventoryItem( (NailPlateHandle) materialHandle, data.GetManufacturerName( ( (NailPlateHandle) materialHandle ).ManufacturerId ), inInventory );
        }

        /// <summary>
        ///     Creates a handle to a material display item.
        /// </summary>
        /// <param name="materialHandle">The material handle associated with this item</param>
        /// <param name="data">The data handle containing supporting data.</param>
        /// <param name="useOriginalName">Flag to convey the use of original names.</param>
        /// <returns>A new inventory item.</returns>
        public override MaterialDisplayHandle CreateMaterialDisplay( MaterialHandle materialHandle, DataHandle data, bool useOriginalName )
        {
            return new MaterialDisplayItem( (NailPlateHandle) materialHandle, data.GetManufacturerName( ( (NailPlateHandle) materialHandle ).ManufacturerId ), useOriginalName );
        }

        /// <summary>
        ///     Creates a handle to a part code item.
        /// </summary>
        /// <param name="materialHandle">The material handle associated with this item</param>
        /// <param name="data">The data origin.</param>
        /// <param name="partCodeValue">The part code value containing key material information.</param>
        /// <param name="tooltip">The tooltip associated with part code value.</param>
        /// <returns>A new part code item.</returns>
        public override MaterialPartCodeItem CreatePartCode( MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip )
        {
            return new PartCodeItem( (NailPlateHandle) materialHandle, data.GetManufacturerName( ( (NailPlateHandle) materialHandle ).ManufacturerId ), partCodeValue, tooltip );
        }

        /// <summary>
        ///     Defines the property types which can be displayed
        ///     for a material of this category
        /// </summary>
        /// <param name="propertyTypes">All valid property types.</param>
        /// <returns>Available property types.</returns>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes( PropertyTypeCollection propertyTypes )
        {
            // These five properties match the columns each row item exposes and the ones the value
            // getters below can answer. The given collection is not consulted.
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.Manufacturer,
                PredefinedPropertyType.Gauge,
                PredefinedPropertyType.ActualWidthSmall,
                PredefinedPropertyType.LengthSmall,
                PredefinedPropertyType.NumberOfHoles
            };
        }

        /// <summary>
        ///     Gets the enumerated property value for the given property id and
        ///     material key.
        /// </summary>
        /// <param name="propertyId">The property id</param>
        /// <param name="matKey">The material key</param>
        /// <param name="dataHandle">The datahandle</param>
        /// <returns>
        ///     The enumerated property value.
        ///     Returns null if the property id is not an enumerated property
        ///     or if the material key
        ///     cannot be found.
        /// </returns>
        public override Enum GetEnumPropertyValue( Guid propertyId, MaterialKey matKey, DataHandle dataHandle )
        {
            // No property of a nail plate is an enumeration, so every id returns null.
            return null;
        }

        /// <summary>
        ///     Returns a list of PropertyFilter objects based on the materials provided.
        /// </summary>
        /// <param name="data">The data handle.</param>
        /// <param name="materials">The materials to filter.</param>
        /// <returns>A list of PropertyFilter objects.</returns>
        public override IEnumerable<PropertyFilter> GetPropertyFilters( DataHandle data, IEnumerable<MaterialHandle> materials )
        {
            // Hash sets keep one entry per distinct value, so ten plates sharing two gauges yield
            // only two gauge choices. An empty input gives three filters with no values.
            var mans = new HashSet<Guid>();
            var holes = new HashSet<Int32>();
            var gauges = new HashSet<Single>();
            // The loop casts every element to NailPlateHandle, so the sequence must hold only nail
            // plates; any other handle throws InvalidCastException here.
            foreach ( NailPlateHandle m in materials )
            {
                mans.Add( m.ManufacturerId );
                gauges.Add( m.Gauge );
                holes.Add( m.NumberOfHoles );
            }
            // Each predicate unboxes the filter value to the exact type stored in its set (Guid,
            // float, int), so the values handed back must be those same boxed objects. Gauge and
            // hole choices are sorted ascending, and their text comes from the same conversion the
            // grids use, so the labels match the cells.
            return new[]
            {
                new PropertyFilter( PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues( mans ), ( m, v ) => ( (NailPlateHandle)m ).ManufacturerId == (Guid)v ),
                new PropertyFilter( PredefinedPropertyType.Gauge, gauges.OrderBy( v => v ).Select( v => new FilterValue( PredefinedPropertyType.Gauge.Convert( v ).Text, v ) ), ( m, v ) => ( (NailPlateHandle)m ).Gauge == (float)v ),
                new PropertyFilter( PredefinedPropertyType.NumberOfHoles, holes.OrderBy( v => v ).Select( v => new FilterValue( PredefinedPropertyType.NumberOfHoles.Convert( v ).Text, v ) ), ( m, v ) => ( (NailPlateHandle)m ).NumberOfHoles == (Int32)v )
            };
        }

        /// <summary>
        ///     Gets the real property value for the given property id and material key.
        /// </summary>
        /// <param name="propertyId">The property id</param>
        /// <param name="matKey">The material key</param>
        /// <param name="dataHandle">The datahandle</param>
        /// <returns>
        ///     The real property value.
        ///     Returns null if the property id is not an real property
        ///     or if the material key
        ///     cannot be found.
        /// </returns>
        public override Single? GetRealPropertyValue( Guid propertyId, MaterialKey matKey, DataHandle dataHandle )
        {
            // Finds the plate by key among the loaded materials. An unknown key, or a property id
            // this category does not map, yields null. Thickness is reported as Gauge, and
            // ActualWidthSmall and LengthSmall map to Width and Length.
            var nail = MaterialCollection.OfType<NailPlateHandle>().FirstOrDefault( m => m.Key.Equals( matKey ) );
            if ( nail != null )
            {
                if ( propertyId == PredefinedPropertyType.Gauge.PropertyTypeID )
                {
                    return nail.Gauge;
                }
                if ( propertyId == PredefinedPropertyType.ActualWidthSmall.PropertyTypeID )
                {
                    return nail.Width;
                }
                if ( propertyId == PredefinedPropertyType.LengthSmall.PropertyTypeID )
                {
                    return nail.Length;
                }
            }
            return null;
        }

        /// <summary>
        ///     Gets the integer property value for the given property id and material key.
        /// </summary>
        /// <param name="propertyId">The property id</param>
        /// <param name="matKey">The material key</param>
        /// <param name="dataHandle">The datahandle</param>
        /// <returns>
        ///     The integer property value.
        ///     Returns null if the property id is not an integer property
        ///     or if the material key
        ///     cannot be found.
        /// </returns>
        public override Int32? GetIntegerPropertyValue( Guid propertyId, MaterialKey matKey, DataHandle dataHandle )
        {
            // Number of holes is the only integer property; every other id, and an unknown key,
            // returns null.
            var nail = MaterialCollection.OfType<NailPlateHandle>().FirstOrDefault( m => m.Key.Equals( matKey ) );
            if ( nail != null && propertyId == PredefinedPropertyType.NumberOfHoles.PropertyTypeID )
            {
                return nail.NumberOfHoles;
            }
            return null;
        }

        /// <summary>
        ///     Gets the text property value for the given property id and material key.
        /// </summary>
        /// <param name="propertyId">The property id</param>
        /// <param name="matKey">The material key</param>
        /// <param name="dataHandle">The datahandle</param>
        /// <returns>
        ///     The text property value.
        ///     Returns null if the property id is not an text property
        ///     or if the material key
        ///     cannot be found.
        /// </returns>
        public override String GetTextPropertyValue( Guid propertyId, MaterialKey matKey, DataHandle dataHandle )
        {
            // Manufacturer is the only text property, resolved to a name through the given data
            // handle; every other id returns null.
            var nail = MaterialCollection.OfType<NailPlateHandle>().FirstOrDefault( m => m.Key.Equals( matKey ) );
            if ( nail != null && propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID )
            {
                return dataHandle.GetManufacturerName( nail.ManufacturerId );
            }
            return null;
        }

        /// <summary>
        ///     Gets the enumerated base type the category supports if the control
        ///     is to display units.
        /// </summary>
        /// <returns>
        ///     A unit base group if the unit text box is to be displayed;
        ///     <see cref="UnitBaseGroup.None" /> if
        ///     no unit text box is displayed.
        /// </returns>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Plates are counted by the piece, so quantities use the piece unit group.
            return UnitBaseGroup.Piece;
        }

        #endregion

        /// <summary>Provides support for handling Nail Plate material display.</summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly NailPlateHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly IntegerCell _numberOfHoles;
            private readonly RealCell _gauge;
            private readonly RealCell _width;
            private readonly RealCell _length;

            /// <summary>
            ///     Gets the manufacturer of the material.
            /// </summary>
            public override String Manufacturer { get { return _manufacturer; } }

            /// <summary>
            ///     Gets the gauge of the material.
            /// </summary>
            public override RealCell Gauge { get { return _gauge; } }

            /// <summary>
            ///     Gets the width of the material.
            /// </summary>
            public override RealCell Width { get { return _width; } }

            /// <summary>
            ///     Gets the length of the material.
            /// </summary>
            public override RealCell Length { get { return _length; } }

            /// <summary>
            ///     Gets the number of holes the material has.
            /// </summary>
            public override IntegerCell NumberOfHoles { get { return _numberOfHoles; } }

            /// <summary>Provides support for handling Nail Plate material display.</summary>
            public MaterialDisplayItem( NailPlateHandle materialHandle, String manufacturer, Boolean useOriginalName )
                : base( materialHandle, useOriginalName )
            {
                // The cells are converted once at construction, so later changes to the plate are
                // not reflected in this row.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _gauge = PredefinedPropertyType.Gauge.Convert( _materialHandle.Gauge );
                _width = PredefinedPropertyType.ActualWidthSmall.Convert( _materialHandle.Width );
                _length = PredefinedPropertyType.LengthSmall.Convert( _materialHandle.Length );
                _numberOfHoles = PredefinedPropertyType.NumberOfHoles.Convert( _materialHandle.NumberOfHoles );
            }
        }

        /// <summary>Provides support for handling Nail Plate inventory.</summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly NailPlateHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly IntegerCell _numberOfHoles;
            private readonly RealCell _gauge;
            private readonly RealCell _width;
            private readonly RealCell _length;

            /// <summary>
            ///     Gets the manufacturer of the material.
            /// </summary>
            public override String Manufacturer { get { return _manufacturer; } }

            /// <summary>
            ///     Gets the gauge of the material.
            /// </summary>
            public override RealCell Gauge { get { return _gauge; } }

            /// <summary>
            ///     Gets the width of the material.
            /// </summary>
            public override RealCell Width { get { return _width; } }

            /// <summary>
            ///     Gets the length of the material.
            /// </summary>
            public override RealCell Length { get { return _length; } }

            /// <summary>
            ///     Gets the number of holes the material has.
            /// </summary>
            public override IntegerCell NumberOfHoles { get { return _numberOfHoles; } }

            /// <summary>Provides support for handling Nail Plate inventory.</summary>
            public InventoryItem( NailPlateHandle materialHandle, String manufacturer, Boolean inInventory )
                : base( materialHandle, inInventory )
            {
                // The cells are converted once at construction, so later changes to the plate are
                // not reflected in this row.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _gauge = PredefinedPropertyType.Gauge.Convert( _materialHandle.Gauge );
                _width = PredefinedPropertyType.ActualWidthSmall.Convert( _materialHandle.Width );
                _length = PredefinedPropertyType.LengthSmall.Convert( _materialHandle.Length );
                _numberOfHoles = PredefinedPropertyType.NumberOfHoles.Convert( _materialHandle.NumberOfHoles );
            }
        }

        /// <summary>Provides support for handling Nail Plate costs.</summary>
        private class CostItem : MaterialCostItem
        {
            private readonly NailPlateHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly IntegerCell _numberOfHoles;
            private readonly RealCell _gauge;
            private readonly RealCell _width;
            private readonly RealCell _length;

            /// <summary>
            ///     Gets the manufacturer of the material.
            /// </summary>
            public override String Manufacturer { get { return _manufacturer; } }

            /// <summary>
            ///     Gets the gauge of the material.
            /// </summary>
            public override RealCell Gauge { get { return _gauge; } }

            /// <summary>
            ///     Gets the width of the material.
            /// </summary>
            public override RealCell Width { get { return _width; } }

            /// <summary>
            ///     Gets the length of the material.
            /// </summary>
            public override RealCell Length { get { return _length; } }

            /// <summary>
            ///     Gets the number of holes the material has.
            /// </summary>
            public override IntegerCell NumberOfHoles { get { return _numberOfHoles; } }

            /// <summary>Provides support for handling Nail Plate costs.</summary>
            public CostItem( NailPlateHandle materialHandle, string manufacturer, ICostInfo costInfo, String tooltip )
                : base( materialHandle, costInfo, tooltip )
            {
                // The cells are converted once at construction, so later changes to the plate are
                // not reflected in this row.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _gauge = PredefinedPropertyType.Gauge.Convert( _materialHandle.Gauge );
                _width = PredefinedPropertyType.ActualWidthSmall.Convert( _materialHandle.Width );
                _length = PredefinedPropertyType.LengthSmall.Convert( _materialHandle.Length );
                _numberOfHoles = PredefinedPropertyType.NumberOfHoles.Convert( _materialHandle.NumberOfHoles );
            }

            /// <summary>
            /// Builds the aggregate form of an existing cost item. The plate and the manufacturer
            /// name come from the parent, so no data handle is needed here; only the cells are
            /// rebuilt from the parent's plate.
            /// </summary>
            private CostItem( CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip )
                : base( aggregateHandle, parentItem.Material, costInfo, tooltip )
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _gauge = PredefinedPropertyType.Gauge.Convert( _materialHandle.Gauge );
                _width = PredefinedPropertyType.ActualWidthSmall.Convert( _materialHandle.Width );
                _length = PredefinedPropertyType.LengthSmall.Convert( _materialHandle.Length );
                _numberOfHoles = PredefinedPropertyType.NumberOfHoles.Convert( _materialHandle.NumberOfHoles );
            }

            /// <summary>
            ///     Makes a cost item for the provided aggregate. This should not replace this cost item.
            /// </summary>
            /// <param name="aggregateHandle">The aggregate handle this cost item is based on.</param>
            /// <param name="costInfo">The cost details to supplement the aggregate with.</param>
            /// <param name="tooltip">The links tooltip.</param>
            public override MaterialCostItem MakeAggregate( AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip )
            {
                // The aggregate must belong to the same material as this item; the copy below
                // reuses this item's plate and manufacturer name, so a mismatched aggregate would
                // show one material's cost under another plate's gauge, width, length and hole
                // count.
                if ( aggregateHandle.MaterialId != this.MaterialId )
                {
                    throw new ArgumentOutOfRangeException( "Material id mismatch" );
                }
                return new CostItem( this, aggregateHandle, costInfo, tooltip );
            }
        }

        /// <summary>Provides support for handling Nail Plate applications.</summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly NailPlateHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly IntegerCell _numberOfHoles;
            private readonly RealCell _gauge;
            private readonly RealCell _width;
            private readonly RealCell _length;

            /// <summary>
            ///     Gets the manufacturer of the material.
            /// </summary>
            public override String Manufacturer { get { return _manufacturer; } }

            /// <summary>
            ///     Gets the gauge of the material.
            /// </summary>
            public override RealCell Gauge { get { return _gauge; } }

            /// <summary>
            ///     Gets the width of the material.
            /// </summary>
            public override RealCell Width { get { return _width; } }

            /// <summary>
            ///     Gets the length of the material.
            /// </summary>
            public override RealCell Length { get { return _length; } }

            /// <summary>
            ///     Gets the number of holes the material has.
            /// </summary>
            public override IntegerCell NumberOfHoles { get { return _numberOfHoles; } }

            /// <summary>Provides support for handling Nail Plate applications.</summary>
            public ApplicationItem( NailPlateHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat )
                : base( materialHandle, appCat )
            {
                // The cells are converted once at construction, so later changes to the plate are
                // not reflected in this row.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _gauge = PredefinedPropertyType.Gauge.Convert( _materialHandle.Gauge );
                _width = PredefinedPropertyType.ActualWidthSmall.Convert( _materialHandle.Width );
                _length = PredefinedPropertyType.LengthSmall.Convert( _materialHandle.Length );
                _numberOfHoles = PredefinedPropertyType.NumberOfHoles.Convert( _materialHandle.NumberOfHoles );
            }
        }

        /// <summary>Provides support for handling Nail Plate aggregates.</summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly NailPlateHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly IntegerCell _numberOfHoles;
            private readonly RealCell _gauge;
            private readonly RealCell _width;
            private readonly RealCell _length;

            /// <summary>
            ///     Gets the manufacturer of the material.
            /// </summary>
            public override String Manufacturer { get { return _manufacturer; } }

            /// <summary>
            ///     Gets the gauge of the material.
            /// </summary>
            public override RealCell Gauge { get { return _gauge; } }

            /// <summary>
            ///     Gets the width of the material.
            /// </summary>
            public override RealCell Width { get { return _width; } }

            /// <summary>
            ///     Gets the length of the material.
            /// </summary>
            public override RealCell Length { get { return _length; } }

            /// <summary>
            ///     Gets the number of holes the material has.
            /// </summary>
            public override IntegerCell NumberOfHoles { get { return _numberOfHoles; } }

            /// <summary>Provides support for handling Nail Plate aggregates.</summary>
            public AggregateItem( NailPlateHandle materialHandle, String manufacturer, AggregateProductHandle aggregate, Boolean inInventory )
                : base( materialHandle, aggregate, inInventory )
            {
                // The cells are converted once at construction, so later changes to the plate are
                // not reflected in this row.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _gauge = PredefinedPropertyType.Gauge.Convert( _materialHandle.Gauge );
                _width = PredefinedPropertyType.ActualWidthSmall.Convert( _materialHandle.Width );
                _length = PredefinedPropertyType.LengthSmall.Convert( _materialHandle.Length );
                _numberOfHoles = PredefinedPropertyType.NumberOfHoles.Convert( _materialHandle.NumberOfHoles );
            }
        }

        /// <summary>Provides support for handling Nail Plate part code items.</summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly NailPlateHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly IntegerCell _numberOfHoles;
            private readonly RealCell _gauge;
            private readonly RealCell _width;
            private readonly RealCell _length;

            /// <summary>
            ///     Gets the manufacturer of the material.
            /// </summary>
            public override String Manufacturer { get { return _manufacturer; } }

            /// <summary>
            ///     Gets the gauge of the material.
            /// </summary>
            public override RealCell Gauge { get { return _gauge; } }

            /// <summary>
            ///     Gets the width of the material.
            /// </summary>
            public override RealCell Width { get { return _width; } }

            /// <summary>
            ///     Gets the length of the material.
            /// </summary>
            public override RealCell Length { get { return _length; } }

            /// <summary>
            ///     Gets the number of holes the material has.
            /// </summary>
            public override IntegerCell NumberOfHoles { get { return _numberOfHoles; } }

            /// <summary>Provides support for handling Nail Plate part code items.</summary>
            public PartCodeItem( NailPlateHandle materialHandle, String manufacturer, PartCodeValueHandle partCodeValue, String tooltip )
                : base( materialHandle, partCodeValue, tooltip )
            {
                // The cells are converted once at construction, so later changes to the plate are
                // not reflected in this row.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _gauge = PredefinedPropertyType.Gauge.Convert( _materialHandle.Gauge );
                _width = PredefinedPropertyType.ActualWidthSmall.Convert( _materialHandle.Width );
                _length = PredefinedPropertyType.LengthSmall.Convert( _materialHandle.Length );
                _numberOfHoles = PredefinedPropertyType.NumberOfHoles.Convert( _materialHandle.NumberOfHoles );
            }

            /// <summary>
            /// Builds the aggregate form of an existing part code item. The plate and the
            /// manufacturer name come from the parent, so no data handle is needed; the base
            /// receives only the aggregate and not the parent's material.
            /// </summary>
            private PartCodeItem( PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip )
                : base( aggregateHandle, partCodeValue, tooltip )
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _gauge = PredefinedPropertyType.Gauge.Convert( _materialHandle.Gauge );
                _width = PredefinedPropertyType.ActualWidthSmall.Convert( _materialHandle.Width );
                _length = PredefinedPropertyType.LengthSmall.Convert( _materialHandle.Length );
                _numberOfHoles = PredefinedPropertyType.NumberOfHoles.Convert( _materialHandle.NumberOfHoles );
            }

            /// <summary>
            ///     Makes a part code item for the provided aggregate. This should not replace this part code item.
            /// </summary>
            /// <param name="aggregateHandle">The aggregate handle this part code item is based on.</param>
            /// <param name="partCodeValue">The part code value to supplement the aggregate with.</param>
            /// <param name="tooltip">The links tooltip.</param>
            public override MaterialPartCodeItem MakeAggregate( AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip )
            {
                // The aggregate must belong to the same material as this item; the copy below
                // reuses this item's plate and manufacturer name, so a mismatched aggregate would
                // show one material's part code under another plate's properties.
                if ( aggregateHandle.MaterialId != this.MaterialId )
                {
                    throw new ArgumentOutOfRangeException( "Material id mismatch" );
                }
                return new PartCodeItem( this, aggregateHandle, partCodeValue, tooltip );
            }
        }
    }
}
