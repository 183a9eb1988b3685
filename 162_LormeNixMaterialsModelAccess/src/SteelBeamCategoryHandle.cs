/*
 * Steel-beam category for the materials model. It tells the generic typed category base which
 * material type it covers, creates SteelBeamHandle wrappers, and defines nine display columns and
 * their matching filters. The three Get*PropertyValue methods find a beam in MaterialCollection by
 * key and return one field chosen by property ID, or null. Each Create method that takes a
 * MaterialHandle casts it to SteelBeamHandle, so any other handle type throws
 * InvalidCastException, and wraps it in one of six nested row types that convert the beam's fields
 * into display cells once, at construction. Cost and part-code rows can derive aggregate rows that
 * reuse the parent's converted cells after checking that the material IDs match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Model.Data;
using LormeNix.Materials.Security;
namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Binds the typed base to SteelBeam data and SteelBeamHandle wrappers. The constructor hands
    /// the category provider straight to the base, and the class declares no fields of its own.
    /// </summary>
    public sealed class SteelBeamCategoryHandle : TypedMaterialCategoryHandle<SteelBeam, SteelBeamHandle>
    {
        #region constructors
        public SteelBeamCategoryHandle(ITypedMaterialCategoryProvider<SteelBeam> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }
        #endregion
        #region properties

        /// <summary>
        /// Iterator that yields a single value, so steel beams are listed under Steel alone. Each
        /// enumeration reruns the getter and produces a fresh one-element sequence.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.Steel;
            }
        }

        /// <summary>
        /// The region check comes first and wins: in the Quebec region the alias column is hidden
        /// even when aliases are licensed. In every other region the license check alone decides.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get
            {
                if (MaterialCategoryHandle.RegionType == RegionType.Quebec)
                {
                    return false;
                }
                return MaterialCategoryHandle.IsAliasLicensed();
            }
        }

        #endregion
        #region methods

        /// <summary>
        /// Factory the base uses to wrap a provider for one beam. Nothing is cached, so each call
        /// returns a new handle.
        /// </summary>
        public override SteelBeamHandle CreateHandle(ITypedMaterialProvider<SteelBeam> materialProvider)
        {
            return new SteelBeamHandle(materialProvider);
        }

        /// <summary>
        /// Fixed column list in display order. propertyTypes is not consulted, so every call
        /// returns the same nine types. GetPropertyFilters builds one filter for each of these nine
        /// types in the same order, so adding a column here needs a matching set and filter there.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new MaterialPropertyType[]
                {
                    PredefinedPropertyType.ActualWidthSmall,
                    PredefinedPropertyType.ActualDepthSmall,
                    PredefinedPropertyType.SteelShapeProperty,
                    PredefinedPropertyType.Grade,
                    PredefinedPropertyType.FlangeDepthSmall,
                    PredefinedPropertyType.WebThickness,
                    PredefinedPropertyType.OutsideDiameter,
                    PredefinedPropertyType.InsideDiameter,
                    PredefinedPropertyType.SteelThickness,
                };
        }
        /// <summary>
        /// Builds one filter per display column from the distinct values found in materials. Cast
        /// throws InvalidCastException at the first element that is not a SteelBeamHandle, so
        /// callers must pass beams only. An empty sequence still yields nine filters, each with no
        /// values.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // One set per column collects distinct values, and HashSet drops repeats. For example,
            // three beams with widths 4, 6 and 4 give the width set {4, 6}, which becomes two
            // filter choices.
            var widthValues = new HashSet<float>();
            var depthValues = new HashSet<float>();
            var shapeValues = new HashSet<SteelShapeType>();
            var gradeValues = new HashSet<string>();
            var flangeDepthValues = new HashSet<float>();
            var webThicknessValues = new HashSet<float>();
            var diameterValues = new HashSet<float>();
            var insideDiamterValues = new HashSet<float>();
            var steelThicknessValues = new HashSet<float>();
            // A single pass fills all nine sets together, so materials is enumerated only once
            // here.
            foreach (var material in materials.Cast<SteelBeamHandle>())
            {
                widthValues.Add(material.Width);
                depthValues.Add(material.Depth);
                shapeValues.Add(material.SteelShape);
                gradeValues.Add(material.Grade);
                flangeDepthValues.Add(material.FlangeDepth);
                webThicknessValues.Add(material.WebThickness);
                diameterValues.Add(material.OutsideDiameter);
                insideDiamterValues.Add(material.InsideDiameter);
                steelThicknessValues.Add(material.SteelThickness);
            }

            // Value lists use deferred LINQ, so sorting and conversion run only when a
            // PropertyFilter enumerates them; this is stable because the sets do not change after
            // the loop. Numeric columns sort by raw float before conversion, so 2 comes before 10
            // whatever the display text. Shape sorts by its converted display text, and grade by
            // the string itself. Each predicate unboxes the FilterValue's second argument, always
            // the set's own value, and compares by exact equality, so a choice matches only beams
            // whose stored value is exactly that value.
            return new[]
            {
               new PropertyFilter(PredefinedPropertyType.ActualWidthSmall,
                   widthValues.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthSmall), v)),
                   (m,v) => ((SteelBeamHandle)m).Width == (float)v),

               new PropertyFilter(PredefinedPropertyType.ActualDepthSmall,
                   depthValues.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualDepthSmall), v)),
                   (m,v) => ((SteelBeamHandle)m).Depth == (float)v),

               new PropertyFilter(PredefinedPropertyType.SteelShapeProperty,
                   shapeValues.Select(v => new FilterValue(PredefinedPropertyType.SteelShapeProperty.Convert(v), v)).OrderBy(v => v.DisplayValue),
                   (m,v) => ((SteelBeamHandle)m).SteelShape == (SteelShapeType)v),

               new PropertyFilter(PredefinedPropertyType.Grade,
                   gradeValues.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                   (m,v) => ((SteelBeamHandle)m).Grade == (string)v),

               new PropertyFilter(PredefinedPropertyType.FlangeDepthSmall,
                   flangeDepthValues.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.FlangeDepthSmall), v)),
                   (m,v) => ((SteelBeamHandle)m).FlangeDepth == (float)v),

               new PropertyFilter(PredefinedPropertyType.WebThickness,
                   webThicknessValues.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.WebThickness), v)),
                   (m,v) => ((SteelBeamHandle)m).WebThickness == (float)v),

               new PropertyFilter(PredefinedPropertyType.OutsideDiameter,
                   diameterValues.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.OutsideDiameter), v)),
                   (m,v) => ((SteelBeamHandle)m).OutsideDiameter == (float)v),

               new PropertyFilter(PredefinedPropertyType.InsideDiameter,
                   insideDiamterValues.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.InsideDiameter), v)),
                   (m,v) => ((SteelBeamHandle)m).InsideDiameter == (float)v),

               new PropertyFilter(PredefinedPropertyType.SteelThickness,
                   steelThicknessValues.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.SteelThickness), v)),
                   (m,v) => ((SteelBeamHandle)m).SteelThickness == (float)v),
            };
        }


        /// <summary>
        /// Returns the LengthPiece unit group for every steel beam, whatever the data.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.LengthPiece;
        }

        /// <summary>
        /// Linear scan of MaterialCollection that skips entries which are not SteelBeamHandle and
        /// takes the first one whose key equals matKey. Only the steel shape property is answered.
        /// Any other ID, or a key with no match, returns null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var handle = MaterialCollection.OfType<SteelBeamHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (handle != null)
            {
                if (propertyId == PredefinedPropertyType.SteelShapeProperty.PropertyTypeID)
                {
                    return handle.SteelShape;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same key lookup, then compares the property ID against each supported type in
        /// turn and returns the first match. Depth, width and flange depth answer the Tiny property
        /// IDs, while display and filters use the Small ones, so a Small ID falls through to null.
        /// For example, MassPerLength's ID returns handle.MassPerLength, a field with no display
        /// column, and Grade's ID returns null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var handle = MaterialCollection.OfType<SteelBeamHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (handle != null)
            {
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                {
                    return handle.Depth;
                }
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    return handle.Width;
                }
                if (propertyId == PredefinedPropertyType.FlangeDepthTiny.PropertyTypeID)
                {
                    return handle.FlangeDepth;
                }
                if (propertyId == PredefinedPropertyType.InsideDiameter.PropertyTypeID)
                {
                    return handle.InsideDiameter;
                }
                if (propertyId == PredefinedPropertyType.MassPerLength.PropertyTypeID)
                {
                    return handle.MassPerLength;
                }
                if (propertyId == PredefinedPropertyType.OutsideDiameter.PropertyTypeID)
                {
                    return handle.OutsideDiameter;
                }
                if (propertyId == PredefinedPropertyType.SteelThickness.PropertyTypeID)
                {
                    return handle.SteelThickness;
                }
                if (propertyId == PredefinedPropertyType.WebThickness.PropertyTypeID)
                {
                    return handle.WebThickness;
                }
            }
            return null;
        }

        /// <summary>
        /// Grade comes straight from the handle. Manufacturer is resolved on each call from
        /// handle.ManufacturerId through dataHandle, so it reflects whatever names dataHandle holds
        /// at call time. An unknown key or any other ID returns null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var handle = MaterialCollection.OfType<SteelBeamHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (handle != null)
            {
                if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
                {
                    return handle.Grade;
                }
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    return dataHandle.GetManufacturerName(handle.ManufacturerId);
                }
            }
            return null;
        }

        #region inner classes

        /// <summary>
        /// Passes depth first and width second to CreateSimple. Swapping the two arguments would
        /// change which value the dimension treats as which.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            var steelBeamHandle = (SteelBeamHandle)materialHandle;
            return MaterialDimension.CreateSimple(materialHandle, steelBeamHandle.Depth, steelBeamHandle.Width);
        }

        /// <summary>
        /// useOriginalName goes to the base. The nested row converts the beam's fields itself.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((SteelBeamHandle)materialHandle, useOriginalName);
        }

        /// <summary>
        /// Wraps the beam in an inventory row and passes the inInventory flag to the row's base.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem((SteelBeamHandle)materialHandle, inInventory);
        }

        /// <summary>
        /// Looks up the manufacturer name once, here, from the beam's ManufacturerId, and stores it
        /// in the cost row, so the row does not track later name changes. The handle is cast twice:
        /// once for the row and once to read the ID.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((SteelBeamHandle)materialHandle, data.GetManufacturerName(((SteelBeamHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        /// <summary>
        /// Builds a part-code row. The part code value and tooltip go to the base, and the beam's
        /// fields are converted in the row's constructor.
        /// </summary>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((SteelBeamHandle)materialHandle, partCodeValue, tooltip);
        }

        /// <summary>
        /// Builds an application row tied to the given application category node.
        /// </summary>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((SteelBeamHandle)materialHandle, appCat);
        }

        /// <summary>
        /// Builds an aggregate row. The aggregate product and the inInventory flag go to the row's
        /// base.
        /// </summary>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((SteelBeamHandle)materialHandle, aggregate, inInventory);
        }

        /// <summary>
        /// Display row. Every beam field is converted once, in the constructor, and kept in
        /// readonly fields, so the overridden getters only return stored values. Each conversion
        /// receives the float value as it was at construction, so later changes to the beam do not
        /// reach these cells.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {

            readonly SteelBeamHandle _materialHandle;

            /// <summary>
            /// SteelShape and Shape are both filled by converting the beam's SteelShape through the
            /// same property type, so they carry the same text.
            /// </summary>
            public override string SteelShape { get { return _steelShape; } }
            readonly string _steelShape;
            public override RealCell Width { get { return _width; } }
            readonly RealCell _width;
            public override RealCell Depth { get { return _depth; } }
            readonly RealCell _depth;
            public override string Shape { get { return _shape; } }
            readonly string  _shape;

            /// <summary>
            /// Grade is wrapped directly from the raw string. Unlike the other columns, it does not
            /// go through a property-type conversion.
            /// </summary>
            public override GradeCell Grade { get { return _grade; } }
            readonly GradeCell _grade;

            public override RealCell FlangeDepth { get { return _flangeDepth; } }
            readonly RealCell _flangeDepth;
            public override RealCell WebThickness { get { return _webThickness; } }
            readonly RealCell _webThickness;
            public override RealCell OutsideDiameter { get { return _outsideDiameter; } }
            readonly RealCell _outsideDiameter;
            public override RealCell SteelThickness { get { return _steelThickness; } }
            readonly RealCell _steelThickness;
            public override RealCell InsideDiameter { get { return _insideDiamter; } }
            readonly RealCell _insideDiamter;

            /// <summary>
            /// The handle goes to the base first, then each field is read from the beam and
            /// converted through its predefined property type. Width, depth and flange depth use
            /// the Small types, matching GetDisplayPropertyTypes.
            /// </summary>
            public MaterialDisplayItem(SteelBeamHandle materialHandle, bool useOriginalName)
                : base((SteelBeamHandle)materialHandle, useOriginalName)
            {
                _materialHandle = (SteelBeamHandle)materialHandle;
                _steelShape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _depth = PredefinedPropertyType.ActualDepthSmall.Convert(_materialHandle.Depth);
                _shape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _flangeDepth = PredefinedPropertyType.FlangeDepthSmall.Convert(_materialHandle.FlangeDepth);
                _webThickness = PredefinedPropertyType.WebThickness.Convert(_materialHandle.WebThickness);
                _outsideDiameter = PredefinedPropertyType.OutsideDiameter.Convert(_materialHandle.OutsideDiameter);
                _steelThickness = PredefinedPropertyType.SteelThickness.Convert(_materialHandle.SteelThickness);
                _insideDiamter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _grade = new GradeCell(_materialHandle.Grade);
            }
        }

        /// <summary>
        /// Inventory row with the same column layout and one-time conversion as the display row.
        /// The inInventory flag goes to InventoryHandle.
        /// </summary>
        class InventoryItem : InventoryHandle
        {

            readonly SteelBeamHandle _materialHandle;

            public override string SteelShape { get { return _steelShape; } }
            readonly string _steelShape;
            public override RealCell Width { get { return _width; } }
            readonly RealCell _width;
            public override RealCell Depth { get { return _depth; } }
            readonly RealCell _depth;
            public override string Shape { get { return _shape; } }
            readonly string _shape;

            public override GradeCell Grade { get { return _grade; } }
            readonly GradeCell _grade;

            public override RealCell FlangeDepth { get { return _flangeDepth; } }
            readonly RealCell _flangeDepth;
            public override RealCell WebThickness { get { return _webThickness; } }
            readonly RealCell _webThickness;
            public override RealCell OutsideDiameter { get { return _outsideDiameter; } }
            readonly RealCell _outsideDiameter;
            public override RealCell SteelThickness { get { return _steelThickness; } }
            readonly RealCell _steelThickness;
            public override RealCell InsideDiameter { get { return _insideDiamter; } }
            readonly RealCell _insideDiamter;

            /// <summary>
            /// Converts the fields in the same order and with the same property types as the
            /// display row, so both rows show identical text for one beam.
            /// </summary>
            public InventoryItem(SteelBeamHandle materialHandle, bool inInventory)
                : base((SteelBeamHandle)materialHandle, inInventory)
            {
                _materialHandle = (SteelBeamHandle)materialHandle;
                _steelShape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _depth = PredefinedPropertyType.ActualDepthSmall.Convert(_materialHandle.Depth);
                _shape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _flangeDepth = PredefinedPropertyType.FlangeDepthSmall.Convert(_materialHandle.FlangeDepth);
                _webThickness = PredefinedPropertyType.WebThickness.Convert(_materialHandle.WebThickness);
                _outsideDiameter = PredefinedPropertyType.OutsideDiameter.Convert(_materialHandle.OutsideDiameter);
                _steelThickness = PredefinedPropertyType.SteelThickness.Convert(_materialHandle.SteelThickness);
                _insideDiamter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _grade = new GradeCell(_materialHandle.Grade);
            }
        }

        /// <summary>
        /// Cost row: the converted beam columns plus a manufacturer name that the caller supplies.
        /// MakeAggregate can derive further rows from it for aggregate products of the same
        /// material.
        /// </summary>
        class CostItem : MaterialCostItem
        {

            readonly SteelBeamHandle _materialHandle;

            public override string SteelShape { get { return _steelShape; } }
            readonly string _steelShape;
            public override RealCell Width { get { return _width; } }
            readonly RealCell _width;
            public override RealCell Depth { get { return _depth; } }
            readonly RealCell _depth;
            public override string Shape { get { return _shape; } }
            readonly string _shape;

            public override GradeCell Grade { get { return _grade; } }
            readonly GradeCell _grade;

            public override RealCell FlangeDepth { get { return _flangeDepth; } }
            readonly RealCell _flangeDepth;
            public override RealCell WebThickness { get { return _webThickness; } }
            readonly RealCell _webThickness;
            public override RealCell OutsideDiameter { get { return _outsideDiameter; } }
            readonly RealCell _outsideDiameter;
            public override RealCell SteelThickness { get { return _steelThickness; } }
            readonly RealCell _steelThickness;
            public override RealCell InsideDiameter { get { return _insideDiamter; } }
            readonly RealCell _insideDiamter;

            /// <summary>
            /// Filled by CreateCost before construction. This class only stores the name and never
            /// looks it up.
            /// </summary>
            public override string Manufacturer { get { return _manufacturer; } }
            readonly string _manufacturer;

            /// <summary>
            /// Cost info and tooltip go to the base with the handle. The manufacturer is stored
            /// before the conversions, and the column cells are then built exactly as in the other
            /// rows.
            /// </summary>
            public CostItem(SteelBeamHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base((SteelBeamHandle)materialHandle, costInfo, tooltip)
            {
                _materialHandle = (SteelBeamHandle)materialHandle;
                _manufacturer = manufacturer;
                _steelShape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _depth = PredefinedPropertyType.ActualDepthSmall.Convert(_materialHandle.Depth);
                _shape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _flangeDepth = PredefinedPropertyType.FlangeDepthSmall.Convert(_materialHandle.FlangeDepth);
                _webThickness = PredefinedPropertyType.WebThickness.Convert(_materialHandle.WebThickness);
                _outsideDiameter = PredefinedPropertyType.OutsideDiameter.Convert(_materialHandle.OutsideDiameter);
                _steelThickness = PredefinedPropertyType.SteelThickness.Convert(_materialHandle.SteelThickness);
                _insideDiamter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _grade = new GradeCell(_materialHandle.Grade);
            }

            /// <summary>
            /// Copy constructor for aggregate rows. It reuses the parent's already-converted cells
            /// and manufacturer instead of converting again, so an aggregate row always shows the
            /// same column values as its parent. The base receives the aggregate handle, the
            /// parent's Material, and the new cost info and tooltip. Being private, it is reached
            /// only through MakeAggregate, after the material ID check.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _steelShape = parentItem._steelShape;
                _width = parentItem._width;
                _depth = parentItem._depth;
                _shape = parentItem._shape;
                _grade = parentItem._grade;
                _flangeDepth = parentItem._flangeDepth;
                _webThickness = parentItem._webThickness;
                _outsideDiameter = parentItem._outsideDiameter;
                _steelThickness = parentItem._steelThickness;
                _insideDiamter = parentItem._insideDiamter;
            }

            /// <summary>
            /// If aggregateHandle.MaterialId differs from this row's MaterialId, it throws
            /// ArgumentOutOfRangeException and creates no row. On a match it returns a new row from
            /// the private copy constructor and leaves this row unchanged.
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

        /// <summary>
        /// Part-code row with the standard converted columns and no manufacturer. Like CostItem, it
        /// can derive aggregate rows.
        /// </summary>
        class PartCodeItem : MaterialPartCodeItem
        {

            readonly SteelBeamHandle _materialHandle;

            public override string SteelShape { get { return _steelShape; } }
            readonly string _steelShape;
            public override RealCell Width { get { return _width; } }
            readonly RealCell _width;
            public override RealCell Depth { get { return _depth; } }
            readonly RealCell _depth;
            public override string Shape { get { return _shape; } }
            readonly string _shape;

            public override GradeCell Grade { get { return _grade; } }
            readonly GradeCell _grade;

            public override RealCell FlangeDepth { get { return _flangeDepth; } }
            readonly RealCell _flangeDepth;
            public override RealCell WebThickness { get { return _webThickness; } }
            readonly RealCell _webThickness;
            public override RealCell OutsideDiameter { get { return _outsideDiameter; } }
            readonly RealCell _outsideDiameter;
            public override RealCell SteelThickness { get { return _steelThickness; } }
            readonly RealCell _steelThickness;
            public override RealCell InsideDiameter { get { return _insideDiamter; } }
            readonly RealCell _insideDiamter;

            /// <summary>
            /// The part code value and tooltip go to the base with the handle, and the columns are
            /// converted as in the other rows.
            /// </summary>
            public PartCodeItem(SteelBeamHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base((SteelBeamHandle)materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = (SteelBeamHandle)materialHandle;
                _steelShape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _depth = PredefinedPropertyType.ActualDepthSmall.Convert(_materialHandle.Depth);
                _shape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _flangeDepth = PredefinedPropertyType.FlangeDepthSmall.Convert(_materialHandle.FlangeDepth);
                _webThickness = PredefinedPropertyType.WebThickness.Convert(_materialHandle.WebThickness);
                _outsideDiameter = PredefinedPropertyType.OutsideDiameter.Convert(_materialHandle.OutsideDiameter);
                _steelThickness = PredefinedPropertyType.SteelThickness.Convert(_materialHandle.SteelThickness);
                _insideDiamter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _grade = new GradeCell(_materialHandle.Grade);
            }

            /// <summary>
            /// Copy constructor for aggregate part-code rows. Unlike the CostItem copy, the base
            /// receives only the aggregate handle, part code value and tooltip, not the parent's
            /// material. The converted cells are still taken from the parent, so no conversion
            /// runs.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _steelShape = parentItem._steelShape;
                _width = parentItem._width;
                _depth = parentItem._depth;
                _shape = parentItem._shape;
                _grade = parentItem._grade;
                _flangeDepth = parentItem._flangeDepth;
                _webThickness = parentItem._webThickness;
                _outsideDiameter = parentItem._outsideDiameter;
                _steelThickness = parentItem._steelThickness;
                _insideDiamter = parentItem._insideDiamter;
            }

            /// <summary>
            /// Applies the same material ID guard as the cost row: a mismatch throws
            /// ArgumentOutOfRangeException, and a match builds a new row from this one through the
            /// private constructor.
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

        /// <summary>
        /// Application row binding the beam's converted columns to an application category node. It
        /// is public and has no aggregate form.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {

            readonly SteelBeamHandle _materialHandle;

            public override string SteelShape { get { return _steelShape; } }
            readonly string _steelShape;
            public override RealCell Width { get { return _width; } }
            readonly RealCell _width;
            public override RealCell Depth { get { return _depth; } }
            readonly RealCell _depth;
            public override string Shape { get { return _shape; } }
            readonly string _shape;

            public override GradeCell Grade { get { return _grade; } }
            readonly GradeCell _grade;

            public override RealCell FlangeDepth { get { return _flangeDepth; } }
            readonly RealCell _flangeDepth;
            public override RealCell WebThickness { get { return _webThickness; } }
            readonly RealCell _webThickness;
            public override RealCell OutsideDiameter { get { return _outsideDiameter; } }
            readonly RealCell _outsideDiameter;
            public override RealCell SteelThickness { get { return _steelThickness; } }
            readonly RealCell _steelThickness;
            public override RealCell InsideDiameter { get { return _insideDiamter; } }
            readonly RealCell _insideDiamter;

            /// <summary>
            /// The category node goes to the base with the handle. The columns are converted once,
            /// as in the other rows.
            /// </summary>
            public ApplicationItem(SteelBeamHandle materialHandle, ApplicationCategoryNode appCat)
                : base((SteelBeamHandle)materialHandle, appCat)
            {
                _materialHandle = (SteelBeamHandle)materialHandle;
                _steelShape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _depth = PredefinedPropertyType.ActualDepthSmall.Convert(_materialHandle.Depth);
                _shape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _flangeDepth = PredefinedPropertyType.FlangeDepthSmall.Convert(_materialHandle.FlangeDepth);
                _webThickness = PredefinedPropertyType.WebThickness.Convert(_materialHandle.WebThickness);
                _outsideDiameter = PredefinedPropertyType.OutsideDiameter.Convert(_materialHandle.OutsideDiameter);
                _steelThickness = PredefinedPropertyType.SteelThickness.Convert(_materialHandle.SteelThickness);
                _insideDiamter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _grade = new GradeCell(_materialHandle.Grade);
            }
        }

        /// <summary>
        /// Aggregate row for a beam inside an aggregate product. It converts from the beam directly
        /// rather than copying from a parent row.
        /// </summary>
        class AggregateItem : AggregateItemHandle
        {

            readonly SteelBeamHandle _materialHandle;

            public override string SteelShape { get { return _steelShape; } }
            readonly string _steelShape;
            public override RealCell Width { get { return _width; } }
            readonly RealCell _width;
            public override RealCell Depth { get { return _depth; } }
            readonly RealCell _depth;
            public override string Shape { get { return _shape; } }
            readonly string _shape;

            public override GradeCell Grade { get { return _grade; } }
            readonly GradeCell _grade;

            public override RealCell FlangeDepth { get { return _flangeDepth; } }
            readonly RealCell _flangeDepth;
            public override RealCell WebThickness { get { return _webThickness; } }
            readonly RealCell _webThickness;
            public override RealCell OutsideDiameter { get { return _outsideDiameter; } }
            readonly RealCell _outsideDiameter;
            public override RealCell SteelThickness { get { return _steelThickness; } }
            readonly RealCell _steelThickness;
            public override RealCell InsideDiameter { get { return _insideDiamter; } }
            readonly RealCell _insideDiamter;

            /// <summary>
            /// The aggregate product and inventory flag go to the base. The fields are converted
            /// with the same property types as every other row, so column text stays consistent
            /// across row kinds.
            /// </summary>
            public AggregateItem(SteelBeamHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base((SteelBeamHandle)materialHandle, aggregate, inInventory)
            {
                _materialHandle = (SteelBeamHandle)materialHandle;
                _steelShape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _depth = PredefinedPropertyType.ActualDepthSmall.Convert(_materialHandle.Depth);
                _shape = PredefinedPropertyType.SteelShapeProperty.Convert(_materialHandle.SteelShape);
                _flangeDepth = PredefinedPropertyType.FlangeDepthSmall.Convert(_materialHandle.FlangeDepth);
                _webThickness = PredefinedPropertyType.WebThickness.Convert(_materialHandle.WebThickness);
                _outsideDiameter = PredefinedPropertyType.OutsideDiameter.Convert(_materialHandle.OutsideDiameter);
                _steelThickness = PredefinedPropertyType.SteelThickness.Convert(_materialHandle.SteelThickness);
                _insideDiamter = PredefinedPropertyType.InsideDiameter.Convert(_materialHandle.InsideDiameter);
                _grade = new GradeCell(_materialHandle.Grade);
            }
        }
        #endregion
        #endregion
    }
}
