/*
 * Describes the fixed set of material shapes, each as one shared instance that knows its display
 * name, its shape enum value, a predefined material category ID and which property type IDs belong
 * to it. Create maps a ShapeType to its instance, and ShapeItems lists all eleven instances. Each
 * shape also serves as an IComparer of property type handles: Sort and SortAndFilter pass the
 * shape itself to OrderBy, so the ranks in its SortOrder table decide the order. Shapes with no
 * ranks, NotDefined and Composite, order by display name instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MaterialCommon = LormeNix.Materials;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The constructor is private, so only the nested shape classes below can derive from this
    /// type, and the set of shapes stays closed.
    /// </summary>
    public abstract class ShapeItem : IComparer<PropertyTypeHandle>
    {
        /// <summary>
        /// Fixed property type IDs shared by all shapes. They are compared against
        /// PropertyTypeHandle.Id in both the PropertyTypeIDs lists and the SortOrder tables. They
        /// are declared before the shape singletons below, so static initialization sets them
        /// before any shape instance is constructed.
        /// </summary>
        public static readonly Guid ConditionID = new Guid("90D33BEE-A1B0-4253-A4BF-E79A0B27C321");
        public static readonly Guid DepthID = new Guid("72730C42-A8B6-40B3-BFEE-BD3CD3898223");
        public static readonly Guid DiameterID = new Guid("731B36D3-5050-4B59-BCA5-8450DE5B235C");
        public static readonly Guid FlangeWidthID = new Guid("1F70AE17-370D-4BF7-9F2E-D5921853CF2D");
        public static readonly Guid FlangeDepthID = new Guid("7CF37484-57F0-4B8B-9C7D-7DD4D1A369B1");
        public static readonly Guid GradeID = new Guid("E72E4C5A-36C2-48AB-B9A3-61799907C6DF");
        public static readonly Guid LengthID = new Guid("15725F49-D642-4962-9A78-2B6D9F295612");
        public static readonly Guid MassPerAreaID = new Guid("2CB28135-07A0-4BB0-A958-324CEDADA18E");
        public static readonly Guid MassPerLengthID = new Guid("7DCBE3F3-7F90-4843-AFCD-CE28E08DCA9C");
        public static readonly Guid NominalDepthID = new Guid("01313A47-2A16-46C7-B2E9-3940E9816D58");
        public static readonly Guid NominalWidthID = new Guid("60D09180-EB5D-444C-9AB1-8C4B377A2FF1");
        public static readonly Guid SheetProductTypeID = new Guid("93812630-75A2-4339-BB8A-17C77B9E8A4C");
        public static readonly Guid SizeID = new Guid("7730A1DF-7C72-4AE2-B5DC-5B74963DCC88");
        public static readonly Guid ThicknessID = new Guid("F620F5D5-67F6-41ff-B710-82BE60064989");
        public static readonly Guid TreatmentID = new Guid("BD5117EB-1871-4176-A449-4884F61FDF77");
        public static readonly Guid WebThicknessID = new Guid("AFE97B8D-EBE8-456C-9927-15310C4D546A");
        public static readonly Guid WebWidthID = new Guid("E37BD400-9710-4480-8B03-2B6A0CE22F82");
        public static readonly Guid WeightID = new Guid("AB1B4350-A908-46EE-A911-3D61A0320308");
        public static readonly Guid WidthID = new Guid("A7A277FE-39E6-44BA-BB9D-6BF388CFF9E0");
        public static readonly Guid SeriesID = new Guid("7834832D-640A-4693-ADA1-80D82D58A378");
        public static readonly Guid SpeciesID = new Guid("4DA30273-E9F1-43DC-A38D-78808ECC374C");
        public static readonly Guid DesignWidthID = new Guid("A0ECD2B1-0765-446C-B84D-9C06C839948E");
        public static readonly Guid DesignDepthID = new Guid("F6626B91-99C8-40D3-AFDC-88F43D0C7544");
        public static readonly Guid DesignUsageID = new Guid("2A7DD4DD-2A82-4212-B242-E7C249FB24AA");
        public static readonly Guid CoverageID = new Guid("D4AEC196-D461-4CFC-A1BC-82EEA8B7477F");
        public static readonly Guid ReceptacleShapeID = new Guid("7B504D93-2D31-45FD-9798-FF7635C3421A");
        
        /// <summary>
        /// One instance per shape, created once during static initialization. Create, ShapeItems
        /// and the public properties all hand out these same objects, so two shapes of the same
        /// type are the same reference.
        /// </summary>
        private static readonly NotDefinedShape _notDefined = new NotDefinedShape();
        private static readonly FastenerShape _fastener = new FastenerShape();
        private static readonly FlatShape _flat = new FlatShape();
        private static readonly InsulationShape _insulation = new InsulationShape();
        private static readonly IShapeItem _ishape = new IShapeItem();
        private static readonly CShapeItem _cshape = new CShapeItem();
        private static readonly TShapeItem _tshape = new TShapeItem();
        private static readonly ReceptacleShape _receptacle = new ReceptacleShape();
        private static readonly RectangularShape _rectangular = new RectangularShape();
        private static readonly StripShape _strip = new StripShape();
        private static readonly CompositeShape _composite = new CompositeShape();

        // ReSharper disable MemberHidesStaticFromOuterClass
        public static ShapeItem NotDefined { get { return _notDefined;  } }
        /// <summary>
        /// Like NotDefined above, each property returns the shared singleton typed as the abstract
        /// base.
        /// </summary>
        public static ShapeItem Fastener { get { return _fastener;  } }
        public static ShapeItem Flat { get { return _flat;  } }
        public static ShapeItem Insulation { get { return _insulation; } }
        public static ShapeItem IShape { get { return _ishape; } }
        public static ShapeItem CShape { get { return _cshape; } }
        public static ShapeItem TShape { get { return _tshape; } }
        public static ShapeItem Receptacle { get { return _receptacle; } }
        public static ShapeItem Rectangular { get { return _rectangular; } }
        public static ShapeItem Strip { get { return _strip; } }
        public static ShapeItem Composite { get { return _composite; } }
        // ReSharper restore MemberHidesStaticFromOuterClass

        public abstract string Name { get; }
        /// <summary>
        /// Maps a property type ID to its rank for Compare, with lower ranks first. Ranks only need
        /// to be in relative order and may leave gaps. An ID missing from this table is unranked,
        /// and SortAndFilter drops it.
        /// </summary>
        protected abstract Dictionary<Guid, int> SortOrder { get; }
        /// <summary>
        /// Decides membership for IsPropertyOfShape. This list and SortOrder are separate tables
        /// and do not always hold the same IDs.
        /// </summary>
        public abstract IEnumerable<Guid> PropertyTypeIDs { get; }
        public abstract MaterialCommon.Common.ShapeType Shape { get; }
        public abstract Guid PredefinedMaterialCategoryId { get; }

        /// <summary>
        /// Built on first read of ShapeItems and reused afterwards.
        /// </summary>
        private static ShapeItem[] _shapeItems;
        public static IEnumerable<ShapeItem> ShapeItems
        {
            get
            {
                // The listed order is the order callers enumerate, and it differs from the case
                // order in Create. Adding a new shape means adding it here, in Create and as a
                // singleton field.
                return _shapeItems ?? (_shapeItems = new ShapeItem[]{
                    _notDefined,
                    _flat,
                    _ishape, 
                    _cshape, 
                    _tshape, 
                    _rectangular, 
                    _strip,
                    _fastener, 
                    _insulation, 
                    _composite,
                    _receptacle,
                });
            }
        }

        /// <summary>
        /// Private, so no code outside this class can add a shape.
        /// </summary>
        private ShapeItem()
        {
        }

        /// <summary>
        /// Returns the shared singleton for the enum value and never allocates. For example,
        /// ShapeType.Strip returns the same object as the Strip property.
        /// </summary>
        public static ShapeItem Create(MaterialCommon.Common.ShapeType shapeType)
        {
            switch (shapeType)
            {
                case MaterialCommon.Common.ShapeType.NotDefined:
                    return _notDefined;
                case MaterialCommon.Common.ShapeType.Fastener:
                    return _fastener;
                case MaterialCommon.Common.ShapeType.Insulation:
                    return _insulation;
                case MaterialCommon.Common.ShapeType.Flat:
                    return _flat;
                case MaterialCommon.Common.ShapeType.IShape:
                    return _ishape;
                case MaterialCommon.Common.ShapeType.CShape:
                    return _cshape;
                case MaterialCommon.Common.ShapeType.TShape:
                    return _tshape;
                case MaterialCommon.Common.ShapeType.Receptacle:
                    return _receptacle;
                case MaterialCommon.Common.ShapeType.Rectangular:
                    return _rectangular;
                case MaterialCommon.Common.ShapeType.Strip:
                    return _strip;
                case MaterialCommon.Common.ShapeType.Composite:
                    return _composite;
                // Any enum value without a case here, such as a value added to ShapeType later,
                // ends in this exception.
                default:
                    throw new ArgumentOutOfRangeException(
                        string.Format("Unknown shape type {0}.", shapeType));
            }
        }

        /// <summary>
        /// Membership goes by PropertyTypeIDs, not by SortOrder. An ID can therefore belong to a
        /// shape and still be dropped by SortAndFilter if it has no rank.
        /// </summary>
        public bool IsPropertyOfShape(PropertyTypeHandle propertyType)
        {
            return PropertyTypeIDs.Contains(propertyType.Id);
        }

        /// <summary>
        /// Passes this shape as the comparer, so Compare gives ranked properties in rank order
        /// first and then unranked ones by name. OrderBy is stable, so items that compare equal
        /// keep their input order. The sequence is lazy and sorts on first enumeration.
        /// </summary>
        public virtual IEnumerable<UserDeclaredPropertyType> Sort(IEnumerable<UserDeclaredPropertyType> materialPropertyTypes)
        {
            return materialPropertyTypes.OrderBy(t => t.PropertyType, this);
        }

        /// <summary>
        /// Keeps only properties whose ID has a rank in SortOrder, then orders them the same way as
        /// Sort. Because every kept item is ranked, the name fallback in Compare only matters for
        /// items that share a rank.
        /// </summary>
        public virtual IEnumerable<UserDeclaredPropertyType> SortAndFilter(IEnumerable<UserDeclaredPropertyType> materialPropertyTypes)
        {
            return materialPropertyTypes
                .Where(t => SortOrder.ContainsKey(t.PropertyType.Id))
                .OrderBy(t => t.PropertyType, this);
        }

        /// <summary>
        /// Ranked handles come before unranked ones. Two ranked handles compare by rank difference,
        /// and two unranked ones compare by Name. For example, with the Flat table, Width (0)
        /// against Thickness (2) gives 0 - 2 = -2, so Width sorts first. Grade (3) against an
        /// unranked ID gives -1.
        /// </summary>
        public int Compare(PropertyTypeHandle a, PropertyTypeHandle b)
        {
            int aOrder;
            var aFound = SortOrder.TryGetValue(a.Id, out aOrder);
            int bOrder;
            var bFound = SortOrder.TryGetValue(b.Id, out bOrder);

            // Only a is ranked, so a goes first.
            if (aFound && !bFound)
                return -1;
            // Only b is ranked, so b goes first.
            if (!aFound && bFound)
                return 1;
            // Ranks are small non-negative integers, so the subtraction cannot overflow, and its
            // sign gives the order.
            if (aFound && bFound)
                return aOrder - bOrder;

            // Neither handle is ranked, so they fall back to string.Compare on names, which is
            // culture-sensitive and puts a null name before any non-null one.
            return string.Compare(a.Name, b.Name);
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The Blank shape has no property IDs and no ranks, so it orders by display name.
        /// </summary>
        private class NotDefinedShape : ShapeItem
        {
            private static readonly Guid[] _propertyTypeIDs = new Guid[]
            {
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                // A new empty table on every read. No ID is ever ranked, and IsPropertyOfShape is
                // always false.
                get { return new Dictionary<Guid, int>(); }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.NotDefined; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return Guid.Empty; }
            }

            public override string Name
            {
                get { return "Blank"; }
            }

            /// <summary>
            /// Ignores Compare and orders all input by DisplayName with the default string
            /// comparer.
            /// </summary>
            public override IEnumerable<UserDeclaredPropertyType> Sort(IEnumerable<UserDeclaredPropertyType> materialPropertyTypes)
            {
                return materialPropertyTypes.OrderBy(t => t.DisplayName);
            }

            /// <summary>
            /// SortOrder is always empty, so the filter removes every item and the result is always
            /// an empty sequence.
            /// </summary>
            public override IEnumerable<UserDeclaredPropertyType> SortAndFilter(IEnumerable<UserDeclaredPropertyType> materialPropertyTypes)
            {
                return materialPropertyTypes
                    .Where(t => SortOrder.ContainsKey(t.PropertyType.Id))
                    .OrderBy(t => t.DisplayName);
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }

        /// <summary>
        /// A fastener is ranked diameter, then length, then weight, and owns exactly those three
        /// IDs.
        /// </summary>
        private class FastenerShape : ShapeItem
        {
            /// <summary>
            /// Rank order used by Compare, for example Diameter 0 before Weight 2.
            /// </summary>
            private static readonly Dictionary<Guid, int> FastenerTypeOrder = new Dictionary<Guid, int>
            {
                { DiameterID, 0 }, 
                { LengthID, 1 }, 
                { WeightID, 2 }
            };

            /// <summary>
            /// Membership list for IsPropertyOfShape, holding the same three IDs as the rank table.
            /// </summary>
            private static readonly Guid[] _propertyTypeIDs = new []
            {
               DiameterID, 
               LengthID, 
               WeightID
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                get { return FastenerTypeOrder; }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.Fastener; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return MaterialCommon.Common.MaterialCategoryKey.UDMFastenerTypeId; }
            }

            public override string Name
            {
                get { return "Fastener"; }
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }

        /// <summary>
        /// A sheet-type shape ranked width, length, thickness, grade, mass per area and then sheet
        /// product type.
        /// </summary>
        private class FlatShape : ShapeItem
        {
            /// <summary>
            /// Consecutive ranks 0 to 5, and each ranked ID also appears in the membership list.
            /// </summary>
            private static readonly Dictionary<Guid, int> FlatTypeOrder = new Dictionary<Guid, int>
            {
                { WidthID, 0 }, 
                { LengthID, 1 }, 
                { ThicknessID, 2 }, 
                { GradeID, 3 }, 
                { MassPerAreaID, 4 },
                { SheetProductTypeID, 5 }
            };

            /// <summary>
            /// Listed alphabetically rather than in rank order. Sorting always uses FlatTypeOrder,
            /// never this array's order.
            /// </summary>
            private static readonly Guid[] _propertyTypeIDs = new []
            {
                GradeID,
                LengthID,
                SheetProductTypeID,
                ThicknessID,
                MassPerAreaID,
                WidthID
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                get { return FlatTypeOrder; }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.Flat; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return MaterialCommon.Common.MaterialCategoryKey.UDMSheetTypeId; }
            }

            public override string Name
            {
                get { return "Flat"; }
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }

        /// <summary>
        /// Like Flat but without grade or sheet product type, with coverage ranked last.
        /// </summary>
        private class InsulationShape : ShapeItem
        {
            /// <summary>
            /// Coverage has rank 4, so it follows mass per area (3) in sorted output.
            /// </summary>
            private static readonly Dictionary<Guid, int> InsulationTypeOrder = new Dictionary<Guid, int>
            {
                { WidthID, 0 }, 
                { LengthID, 1 }, 
                { ThicknessID, 2 }, 
                { MassPerAreaID, 3 },
                { CoverageID, 4 }
            };

            private static readonly Guid[] _propertyTypeIDs = new []
            {
                CoverageID,
                LengthID,
                ThicknessID,
                MassPerAreaID,
                WidthID
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                get { return InsulationTypeOrder; }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.Insulation; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return MaterialCommon.Common.MaterialCategoryKey.UDMInsulationTypeId; }
            }

            public override string Name
            {
                get { return "Insulation"; }
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }

        /// <summary>
        /// The rank table and membership list here are identical to those of CShapeItem and
        /// TShapeItem. Only the name, enum value and category differ.
        /// </summary>
        private class IShapeItem : ShapeItem
        {
            /// <summary>
            /// Ranks 4 and 5 are unused, which is harmless because only relative order matters.
            /// Flange width and design sizes have no rank here.
            /// </summary>
            private static readonly Dictionary<Guid, int> IShapeTypeOrder = new Dictionary<Guid, int>
            {
                { WidthID, 0 }, 
                { DepthID, 1 }, 
                { FlangeDepthID, 2 }, 
                { WebThicknessID, 3 }, 
                { SeriesID, 6 }, 
                { GradeID, 7 }, 
                { TreatmentID, 8 }, 
                { MassPerLengthID, 9 }
            };

            /// <summary>
            /// DesignUsageID is listed here but has no rank, so IsPropertyOfShape accepts it while
            /// SortAndFilter drops it and Sort places it after the ranked items.
            /// </summary>
            private static readonly Guid[] _propertyTypeIDs = new []
            {
                DepthID,
                DesignUsageID,
                FlangeDepthID,
                GradeID,
                SeriesID,
                TreatmentID,
                WebThicknessID,
                MassPerLengthID,
                WidthID
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                get { return IShapeTypeOrder; }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.IShape; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return MaterialCommon.Common.MaterialCategoryKey.UDMIShapeTypeId; }
            }

            public override string Name
            {
                get { return "I-Shape"; }
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }

        /// <summary>
        /// Same tables as IShapeItem, so the same sort results and the same DesignUsageID behaviour
        /// apply.
        /// </summary>
        private class CShapeItem : ShapeItem
        {
            private static readonly Dictionary<Guid, int> CShapeTypeOrder = new Dictionary<Guid, int>
            {
                { WidthID, 0 }, 
                { DepthID, 1 }, 
                { FlangeDepthID, 2 }, 
                { WebThicknessID, 3 }, 
                { SeriesID, 6 }, 
                { GradeID, 7 }, 
                { TreatmentID, 8 }, 
                { MassPerLengthID, 9 }
            };

            private static readonly Guid[] _propertyTypeIDs = new []
            {
                DepthID,
                DesignUsageID,
                FlangeDepthID,
                GradeID,
                SeriesID,
                TreatmentID,
                WebThicknessID,
                MassPerLengthID,
                WidthID
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                get { return CShapeTypeOrder; }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.CShape; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return MaterialCommon.Common.MaterialCategoryKey.UDMCShapeTypeId; }
            }

            public override string Name
            {
                get { return "C-Shape"; }
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }

        /// <summary>
        /// A third copy of the I-Shape tables, differing only in name, enum value and category.
        /// </summary>
        private class TShapeItem : ShapeItem
        {
            private static readonly Dictionary<Guid, int> TShapeTypeOrder = new Dictionary<Guid, int>
            {
                { WidthID, 0 }, 
                { DepthID, 1 }, 
                { FlangeDepthID, 2 }, 
                { WebThicknessID, 3 }, 
                { SeriesID, 6 }, 
                { GradeID, 7 }, 
                { TreatmentID, 8 }, 
                { MassPerLengthID, 9 }
            };

            private static readonly Guid[] _propertyTypeIDs = new []
            {
                DepthID,
                DesignUsageID,
                FlangeDepthID,
                GradeID,
                SeriesID,
                TreatmentID,
                WebThicknessID,
                MassPerLengthID,
                WidthID
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                get { return TShapeTypeOrder; }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.TShape; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return MaterialCommon.Common.MaterialCategoryKey.UDMTShapeTypeId; }
            }

            public override string Name
            {
                get { return "T-Shape"; }
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }

        /// <summary>
        /// Unlike the other shapes, its rank table is not written by hand. The constructor derives
        /// it from array position, so reordering _propertyTypeIds reorders the sort.
        /// </summary>
        private class ReceptacleShape : ShapeItem
        {
            /// <summary>
            /// Instance fields that read the static IDs when the singleton is built during
            /// ShapeItem static initialization. They rely on the ID fields being declared above the
            /// singleton fields.
            /// </summary>
            private readonly Guid[] _propertyTypeIds = new []
            {
                ReceptacleShapeID,
                LengthID,
                WidthID,
                DepthID,
                DiameterID,
                WeightID
            };

            /// <summary>
            /// Filled only by the constructor and never changed afterwards.
            /// </summary>
            private readonly Dictionary<Guid, int> _typeOrder = new Dictionary<Guid, int>();

            /// <summary>
            /// Assigns ranks 0, 1, 2 and so on in array order, giving ReceptacleShapeID 0, LengthID
            /// 1, WidthID 2, DepthID 3, DiameterID 4 and WeightID 5.
            /// </summary>
            internal ReceptacleShape()
            {
                var sortOrder = 0;
                foreach (var guid in _propertyTypeIds)
                {
                    // Dictionary.Add throws on a repeated key, so a duplicate ID in the array
                    // would make constructing this singleton fail during static initialization.
                    _typeOrder.Add(guid, sortOrder);
                    sortOrder++;
                }
            }

            protected override Dictionary<Guid, int> SortOrder
            {
                get { return _typeOrder; }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.Receptacle; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return MaterialCommon.Common.MaterialCategoryKey.UDMReceptacleTypeId; }
            }

            public override string Name
            {
                get { return "Receptacle"; }
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIds; }
            }
        }

        /// <summary>
        /// Ranks size and species first, then nominal dimensions, actual dimensions, grade,
        /// condition, treatment and mass per length.
        /// </summary>
        private class RectangularShape : ShapeItem
        {
            /// <summary>
            /// Nominal width (2) and depth (3) sort before the actual width (4) and depth (5).
            /// </summary>
            private static readonly Dictionary<Guid, int> RectTypeOrder = new Dictionary<Guid, int>
            {
                { SizeID, 0 }, 
                { SpeciesID, 1 }, 
                { NominalWidthID, 2 }, 
                { NominalDepthID, 3 }, 
                { WidthID, 4 }, 
                { DepthID, 5 }, 
                { GradeID, 6 },
                { ConditionID, 7 }, 
                { TreatmentID, 8 }, 
                { MassPerLengthID, 9 }
            };

            /// <summary>
            /// Includes DesignUsageID, which has no rank above, so it is a member of the shape but
            /// is removed by SortAndFilter.
            /// </summary>
            private static readonly Guid[] _propertyTypeIDs = new []
            {
                ConditionID,
                DepthID,
                DesignUsageID,
                GradeID,
                NominalDepthID,
                NominalWidthID,
                SizeID,
                SpeciesID,
                TreatmentID,
                MassPerLengthID,
                WidthID
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                get { return RectTypeOrder; }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.Rectangular; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return MaterialCommon.Common.MaterialCategoryKey.UDMRectangularTypeId; }
            }

            public override string Name
            {
                get { return "Rectangular"; }
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }

        /// <summary>
        /// A strip has width, thickness, grade and mass per length, but no length or depth.
        /// </summary>
        private class StripShape : ShapeItem
        {
            /// <summary>
            /// Rank 1 is unused, and Thickness starts at 2. This still sorts Width before
            /// Thickness.
            /// </summary>
            private static readonly Dictionary<Guid, int> StripTypeOrder = new Dictionary<Guid, int>
            {
                { WidthID, 0 }, 
                { ThicknessID, 2 }, 
                { GradeID, 3 }, 
                { MassPerLengthID, 4 }
            };

            private static readonly Guid[] _propertyTypeIDs = new []
            {
                GradeID,
                ThicknessID,
                MassPerLengthID,
                WidthID
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                get { return StripTypeOrder; }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.Strip; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return MaterialCommon.Common.MaterialCategoryKey.UDMStripBracingTypeId; }
            }

            public override string Name
            {
                get { return "Strip"; }
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }

        /// <summary>
        /// Like NotDefinedShape, it has no IDs and no ranks and orders by display name.
        /// </summary>
        private class CompositeShape : ShapeItem
        {
            private static readonly Guid[] _propertyTypeIDs = new Guid[]
            {
            };

            protected override Dictionary<Guid, int> SortOrder
            {
                // A new empty table on every read, so nothing is ever ranked or a member.
                get { return new Dictionary<Guid, int>(); }
            }

            public override MaterialCommon.Common.ShapeType Shape
            {
                get { return MaterialCommon.Common.ShapeType.Composite; }
            }

            public override Guid PredefinedMaterialCategoryId
            {
                get { return Guid.Empty; }
            }

            public override string Name
            {
                get { return "Composite"; }
            }

            /// <summary>
            /// Orders all input by DisplayName and never consults Compare.
            /// </summary>
            public override IEnumerable<UserDeclaredPropertyType> Sort(IEnumerable<UserDeclaredPropertyType> materialPropertyTypes)
            {
                return materialPropertyTypes.OrderBy(t => t.DisplayName);
            }

            /// <summary>
            /// Since SortOrder is empty, the Where clause keeps nothing, and the result is always
            /// empty whatever the input.
            /// </summary>
            public override IEnumerable<UserDeclaredPropertyType> SortAndFilter(IEnumerable<UserDeclaredPropertyType> materialPropertyTypes)
            {
                return materialPropertyTypes
                    .Where(t => SortOrder.ContainsKey(t.PropertyType.Id))
                    .OrderBy(t => t.DisplayName);
            }

            public override IEnumerable<Guid> PropertyTypeIDs
            {
                get { return _propertyTypeIDs; }
            }
        }
    }
}
