using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Foundation.Units;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Constants used within WISE Material Management
    /// </summary>
	public static class ConstantTable
    {
        /// <summary>
        /// Filter value for all custom defined composition
        /// </summary>
        public const string FilterAll = "All";
        /// <summary>
        /// Hybrid composition value to be loaded from database
        /// </summary>
        public const int CompositionTypeHybrid = 1;
        /// <summary>
        /// User defined composition value to be loaded from database
        /// </summary>
        public const int CompositionTypeUserdefined = 0;

        /// <summary>
        /// This is keyed by MaterialClassType and used for lookups in both directions. A reverse
        /// lookup returns the first key whose value matches, so two keys mapping to the same type
        /// make that result depend on enumeration order.
        /// </summary>
        private static readonly Dictionary<MaterialClassType, Type> MaterialTypeMap = new Dictionary<MaterialClassType, Type>
        {
            { MaterialClassType.COLUMNS                 , typeof(ColumnMember)              },
            { MaterialClassType.EWP_BEAM                , typeof(GlulamBeam)                },
            { MaterialClassType.EWP_BOARDS              , typeof(VeneererPlywoodMaterial)   },
            { MaterialClassType.EWP_CHANNELS            , typeof(EwpChannel)                },
            { MaterialClassType.LOAD_BEARING_WALL_FLOOR , typeof(LoadbearingWallFloor)      },
            { MaterialClassType.JOISTS                  , typeof(TccJoist)                  },
            { MaterialClassType.PSL_BEAM                , typeof(PSLBeam)                   },
            { MaterialClassType.PLATES_PARTS            , typeof(MetalConnectorPlate)       },
            { MaterialClassType.SHEAR_WALL_MEMBER       , typeof(ShearWallMember)           },
            { MaterialClassType.SND_TRUSS               , typeof(SecondaryTrussMember)      },
            { MaterialClassType.STANDARD_MEMBER         , typeof(StandardMember)            },
            { MaterialClassType.STUD_MEMBER             , typeof(StudMember)                },
            { MaterialClassType.TRAIN_TRUSS             , typeof(TrainingTruss)             },
            { MaterialClassType.TRUSS_MEMBER            , typeof(TrussMember)               },
            { MaterialClassType.VOLUME_BASED_MATERIAL   , typeof(VolumeBasedMaterial)       },
            { MaterialClassType.WALL_SHEATHING          , typeof(WallSheathing)             },
            { MaterialClassType.USER_DEFINED            , typeof(UserDefinedMaterial)       },
            { MaterialClassType.FASTENER                , typeof(Fastener)                  },
            { MaterialClassType.II_JOISTS               , typeof(IIJoistMaterial)           },
            { MaterialClassType.METAL_PLAIN_STEEL_JOISTS, typeof(TCSPlainMaterial)          },
            { MaterialClassType.AFM                     , typeof(AFMMaterial)               }
        };


        /// <summary>
        /// USMaterialTypeEnumMapper declared to map Material Type enum & type of object
        /// </summary>
        public static Dictionary<MATERIAL_TYPE, Type> USMaterialTypeEnumMapper = new Dictionary<MATERIAL_TYPE, Type>()
        {
            {MATERIAL_TYPE.COLUMNS              ,   typeof(ColumnMember)            },
            {MATERIAL_TYPE.EWP_BEAM             ,   typeof(GlulamBeam)              },
            {MATERIAL_TYPE.EWP_BOARDS           ,   typeof(VeneererPlywoodMaterial) },
            {MATERIAL_TYPE.EWP_CHANNELS         ,   typeof(EwpChannel)              },
            {MATERIAL_TYPE.LOAD_BEARING_WALL_FLOOR, typeof(LoadbearingWallFloor)    },
            {MATERIAL_TYPE.JOISTS               ,   typeof(TccJoist)                },
            {MATERIAL_TYPE.PSL_BEAM             ,   typeof(PSLBeam)                 },
            {MATERIAL_TYPE.PLATES_PARTS         ,   typeof(MetalConnectorPlate)     },
            {MATERIAL_TYPE.SHEAR_WALL_MEMBER    ,   typeof(ShearWallMember)         },
            {MATERIAL_TYPE.SND_TRUSS            ,   typeof(SecondaryTrussMember)    },
            {MATERIAL_TYPE.STANDARD_MEMBER      ,   typeof(StandardMember)          },
            {MATERIAL_TYPE.STUD_MEMBER          ,   typeof(StudMember)              },
            {MATERIAL_TYPE.TRAIN_TRUSS          ,   typeof(TrainingTruss)           },
            {MATERIAL_TYPE.TRUSS_MEMBER         ,   typeof(TrussMember)             },
            {MATERIAL_TYPE.VOLUME_BASED_MATERIAL,   typeof(VolumeBasedMaterial)     },
            {MATERIAL_TYPE.WALL_SHEATHING       ,   typeof(WallSheathing)           },
            {MATERIAL_TYPE.USER_DEFINED         ,   typeof(UserDefinedMaterial)     },
            {MATERIAL_TYPE.FASTENER             ,   typeof(Fastener)                },
            {MATERIAL_TYPE.II_JOIST             ,   typeof(IIJoistMaterial)         },
            //METAL_PLAIN_STEEL_JOISTS contains both TCS Light & TCS Plain joist materials defined in TCS dll
            {MATERIAL_TYPE.METAL_PLAIN_STEEL_JOISTS,   typeof(TCSPlainMaterial)     },
            {MATERIAL_TYPE.AFM                  ,   typeof(AFMMaterial)             }
        };

        /// <summary>
        /// GUID values for the top - level material folders in Wise's Material Management interface
        /// </summary>
        public static Guid TrussToTrussConnections = new Guid();
        /// <summary>
        /// new Guid() is Guid.Empty. Every one of these fields starts with the same value until it
        /// is assigned elsewhere.
        /// </summary>
        public static Guid TrussToWallConnections = new Guid();
        public static Guid TrussConnectorPlates = new Guid();
        public static Guid TrussMembers = new Guid();
        public static Guid Fasteners = new Guid();
        public static Guid Sheathing = new Guid();


        //unit types which we support for VOlume,Length or Each (e.g. plates)
        private static CostingUnitBaseType[] VolLenEachCostingBasedUnits = { CostingUnitBaseType.LF, CostingUnitBaseType.SqFoot, CostingUnitBaseType.BdFt, CostingUnitBaseType.GSQ, CostingUnitBaseType.MSF, CostingUnitBaseType.MBF, CostingUnitBaseType.M3, CostingUnitBaseType.M };
        
        //for Plates we dont allow unit type to be LF
        private static CostingUnitBaseType[] PlateCostingBasedUnits = { CostingUnitBaseType.SqFoot, CostingUnitBaseType.BdFt, CostingUnitBaseType.GSQ, CostingUnitBaseType.MSF, CostingUnitBaseType.MBF, CostingUnitBaseType.M2 };

        //unit types which we support for Length or each
        private static CostingUnitBaseType[] LenEachCostingBasedUnits = { CostingUnitBaseType.Each, CostingUnitBaseType.LF, CostingUnitBaseType.M };

        //unit types which we support for swf
        private static CostingUnitBaseType[] SheetCostingBasedUnits = { CostingUnitBaseType.SWF, CostingUnitBaseType.M2 };

        /// <summary>
        /// Static fields initialise in textual order, so the unit arrays above must stay declared
        /// before these instances. Moving them below would pass null arrays to the constructor, and
        /// the type initializer would fail on first use of ConstantTable.
        /// </summary>
        private static SupportedCostingUnits SupportedVolLenEachCostingUnits = new SupportedCostingUnits(VolLenEachCostingBasedUnits, VolLenEachCostingBasedUnits.First());
        /// <summary>
        /// This uses the same unit list as the instance above, but the default is BdFt where that
        /// one takes the first entry, LF.
        /// </summary>
        private static SupportedCostingUnits SupportedRectangularEWPCostingUnits = new SupportedCostingUnits(VolLenEachCostingBasedUnits, CostingUnitBaseType.BdFt);
        private static SupportedCostingUnits SupportedLenEachCostingUnits = new SupportedCostingUnits(LenEachCostingBasedUnits, LenEachCostingBasedUnits.First());
        /// <summary>
        /// The default is SWF, the first entry of the sheet list.
        /// </summary>
        private static SupportedCostingUnits SupportedSheetCostingUnits = new SupportedCostingUnits(SheetCostingBasedUnits, SheetCostingBasedUnits.First());


        //dictionary contains  mapping of type of material being costed & supported costing units
        // Generic is at the bottom
        private static Dictionary<Type, SupportedCostingUnits> MaterialTypesCostingBasedUnits = new Dictionary<Type, SupportedCostingUnits>()
        {
            //each units allowed for  engg Material types i.e. + Metal Plain Steel Joists , Load Bearing Wall/ Floor , Secondary Truss Member
            {typeof(EngineeringMaterial),           new SupportedCostingUnits(new[]{ CostingUnitBaseType.Each},CostingUnitBaseType.Each) },

            //each, length and volume units alled for Plates
            {typeof(MetalConnectorPlate),           new SupportedCostingUnits(PlateCostingBasedUnits,  PlateCostingBasedUnits.First()) },

            //units allowed for column member i.e. EWP rectangle,Round,Sawn
            {typeof(ColumnMember),                  new SupportedCostingUnits(new [] {CostingUnitBaseType.BdFt,CostingUnitBaseType.M3,CostingUnitBaseType.EWP_LM}, CostingUnitBaseType.BdFt) },

            //units allowed to cost EWp boards
            {typeof(BEWPMaterial),                  new SupportedCostingUnits(new []{CostingUnitBaseType.MSF,CostingUnitBaseType.GSQ},CostingUnitBaseType.GSQ) },

            //units allowed to cost EWP Beam
            {typeof(BeamBeveledMaterial),           new SupportedCostingUnits(new []{CostingUnitBaseType.EWP_LM,CostingUnitBaseType.M3,CostingUnitBaseType.LF } ,CostingUnitBaseType.EWP_LM) },

            //units allowed to cost EWP SillHeader
            {typeof(SillHeaderMaterial),            new SupportedCostingUnits(new []{CostingUnitBaseType.BdFt,CostingUnitBaseType.EWP_LM} ,CostingUnitBaseType.BdFt) },

            //units allowed for Truss connectors which are not volume based  , Lumber shingle are Load Bearing wall floor , OSB Sheathing & II Jousit sheet material based not volume base
            {typeof(StandardMaterial),              SupportedSheetCostingUnits },

            //units allowed for  Wall Stud,Shear wall,TCS/CFS ( light gauge stud), CFS Track member
            { typeof(MemberIntersectMaterial),      SupportedRectangularEWPCostingUnits },

            //units allowed for  Stair Framing
            {typeof(LineAssemblyMaterial),          SupportedRectangularEWPCostingUnits },

            //units allowed for faciaMemberMaterial
            {typeof(FaciaMemberMaterial),           SupportedRectangularEWPCostingUnits },  
        };

        //Unit types allowed for others which doesnot exist in material types dictionary
        private static SupportedCostingUnits GenericCostingBasedUnits = new SupportedCostingUnits(VolLenEachCostingBasedUnits, CostingUnitBaseType.BdFt);

        //Spl case : Generic Unit types allowed if stock length is true for others which doesnot exist in material types dictionary
        private static SupportedCostingUnits GenericCostingBasedUnitsWithStockLength = new SupportedCostingUnits(new [] { CostingUnitBaseType.Each, CostingUnitBaseType.LF , CostingUnitBaseType.M }, CostingUnitBaseType.LF);

        /// <summary>
        /// This is the limit under which if the difference in Stock lengths are measured should be considered similar or same stock lengths
        /// </summary>
        public static float CostLengthTolerance
        {
            // The value is read on every call, so it follows the current InternalUnits setting. It
            // is 1/32 (0.03125) for any non-metric setting and 0.5 for metric.
            get { return UnitsAPI.Instance.InternalUnits != InternalUnits.Metric ? 1/32f : 0.5f; }
        }

        /// <summary>
        /// The step is 1/16 (0.0625) when not metric and 1 when metric. SizeTolerance below is kept
        /// smaller than this step.
        /// </summary>
        public static float SizeIncrement
        {
            get { return UnitsAPI.Instance.InternalUnits != InternalUnits.Metric ? 1/16f : 1f; }
        }

        // The tolerance should halt a bit short of the size increment
        public static float SizeTolerance
        {
            // This stays under the size increment in both systems: 0.01 against 0.0625, and 0.1
            // against 1. That keeps neighbouring sizes from falling inside each other's tolerance.
            get { return UnitsAPI.Instance.InternalUnits != InternalUnits.Metric ? 0.01f : 0.1f; }
        }
        /// <summary>
        /// Gets the material class type of a Material Type
        /// </summary>
        /// <param name="matType">the Material Type to get the Material Class from</param>
        /// <returns></returns>
        internal static Type GetMaterialClassType(MaterialClassType matType)
        {
            Type type;
            // Returns null instead of throwing for a MaterialClassType with no entry in the map.
            if (!MaterialTypeMap.TryGetValue(matType, out type))
                return null;
            return type;
        }

        /// <summary>
        /// Function which gives the general type of the material Type passed.
        /// </summary>
        /// <param name="matType">Type of material for which the general type is found.</param>
        /// <returns></returns>
        internal static Type GetGeneralMaterialClassType(MaterialClassType matType)
        {
            // When the map has no entry this is null, and IsAssignableFrom(null) returns false, so
            // null passes through both checks and is returned unchanged.
            Type type = GetMaterialClassType(matType);
            // The UserDefinedMaterial check runs before the Plate check, so a type assignable to
            // both is reported as UserDefinedMaterial.
            if (typeof(UserDefinedMaterial).IsAssignableFrom(type))
            {
                return typeof(UserDefinedMaterial);
            }
            if (typeof(Plate).IsAssignableFrom(type))
            {
                return typeof(Plate);
            }
            return type;
        }

        /// <summary>
        /// Gets the material type of the material class type passed.
        /// </summary>
        /// <param name="matType">class type of the material for which the material type is required.</param>
        /// <returns>material type</returns>
        internal static MaterialClassType GetMaterialClassType(Type matType)
        {
            // The first pass looks for an exact type match so that a class mapped directly wins
            // over a base class that also appears as a value. The second pass then accepts
            // subclasses and returns the first mapped base class found in enumeration order.
            foreach (KeyValuePair<MaterialClassType, Type> item in MaterialTypeMap)
            {
                if (item.Value == matType)
                    return item.Key;
            }
            foreach (KeyValuePair<MaterialClassType, Type> item in MaterialTypeMap)
            {
                if (item.Value.IsAssignableFrom(matType))
                    return item.Key;
            }
            // Returns -1 cast to the enum when nothing matches, which is not among the listed
            // keys. Callers have to test for it instead of expecting an exception.
            return (MaterialClassType)(-1);
        }

        /// <summary>
        /// Gets the Engineering Material Type of a specified Type
        /// </summary>
        /// <param name="MaterialEntityType">the DotNet Type whole Material Type is needed</param>
        /// <returns></returns>
        internal static MATERIAL_TYPE GetEngineeringMaterialType(Type MaterialEntityType)
        {
            // Matches on exact type only, with no subclass fallback, so a derived entity type
            // gives NONE.
            foreach (MATERIAL_TYPE matType in USMaterialTypeEnumMapper.Keys)
            {
                if (USMaterialTypeEnumMapper[matType] == MaterialEntityType)
                    return matType;
            }

            return MATERIAL_TYPE.NONE;
        }

        /// <summary>
        /// The class-specific table is only used when matType is non-null. isStockLength only
        /// affects the generic fallback, never a type that matches an entry.
        /// </summary>
        internal static SupportedCostingUnits GetSupportedCostingUnits(Type matType, bool isStockLength = false)
        {
            if (matType != null)
            {
                // Lookup is by assignability and the first match wins, in the dictionary's
                // enumeration order. A subclass entry placed after its base class entry would
                // never be reached, so more specific types must come before the types they derive
                // from.
                foreach (KeyValuePair<Type, SupportedCostingUnits> m in MaterialTypesCostingBasedUnits)
                {
                    if (m.Key.IsAssignableFrom(matType))
                    {
                        return m.Value;
                    }
                }
            }

            // Falls through to a generic set when matType is null or no entry is assignable from
            // it. With isStockLength the default is LF from Each/LF/M; without it the default is
            // BdFt from the volume, length and each list.
            if(isStockLength == false)
            {
                return GenericCostingBasedUnits;
            }

            return GenericCostingBasedUnitsWithStockLength;

        }

        /// <summary>
        /// Pairs a list of allowed costing units with a default unit. The constructor guarantees
        /// the default is in the list, and both are read-only after construction.
        /// </summary>
        internal class SupportedCostingUnits
        {
            private readonly IEnumerable<CostingUnitBaseType> _supportedUnits;
            private readonly CostingUnitBaseType _defaultUnit;            

            public SupportedCostingUnits(IEnumerable<CostingUnitBaseType> supportedUnits, CostingUnitBaseType defaultUnit)
            {
                // Every table in this class goes through this check during type initialisation, so
                // a default unit missing from its list throws a TypeInitializationException the
                // first time ConstantTable is touched, not at the faulty entry.
                if(!supportedUnits.Contains(defaultUnit)) throw new ArgumentException("defaultUnit must exist within supportedUnits");
                // The sequence is stored as given, not copied. Several instances share the static
                // arrays, so the arrays themselves must not be modified.
                _supportedUnits = supportedUnits;
                _defaultUnit = defaultUnit;
            }

            public IEnumerable<CostingUnitBaseType> SupportedUnits
            {
                get { return _supportedUnits; }
            }

            public CostingUnitBaseType DefaultUnit
            {
                get { return _defaultUnit; }
            }
        }
    }
}
