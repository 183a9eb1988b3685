using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// The values are explicit and byte-backed. Changing one changes what a cast or stored number
    /// means.
    /// </summary>
    public enum SortPropertyEnum : byte { None = 0, PlateItem = 1, LengthItem = 2, PieceItem = 3, WallBracingItem = 4, SheetItem = 5 }

    [PersistentlySerializable]
    public enum DataType { Numeric = 1, Text = 2, Date = 3, Enum = 4 }

    /// <summary>
    /// Values are implied by position, so Unknown is 2.
    /// </summary>
    public enum WasherShape { Square, Round, Unknown }

    public enum ThickDepthOptionsEnum : byte { None = 0, Any = 1, Fix = 2, Max = 3 }
    /// <summary>
    /// None (12) and All (13) come after the real schemes, so the last real scheme is 11. Adding a
    /// scheme means choosing a number that leaves these two unchanged.
    /// </summary>
    public enum SubstitutionScheme
    {
        ManualPromptForSubstitutionsAsNeeded = 0,
        PermanentlyAddMaterialToSameConsiderList = 1,
        SameGradeSizeAndConsiderList = 2,
        SameGradeSizeAnyConsiderList = 3,
        SameMaterialAnyConsiderList = 4,
        SameSizeAndConsiderList = 5,
        SameSizeAnyConsiderList = 6,
        SameSpeciesSizeAndAnyConsiderList = 7,
        SameSpeciesSizeAndConsiderList = 8,
        TemporarilyAddMaterialToSameConsiderList = 9,
        TopOfStackAnyConsiderList = 10,
        TopOfStackSameConsiderList = 11,
        None = 12,
        All = 13
    };
    /// <summary>
    /// No explicit values are given, so members are numbered 0-7 by position. Inserting one shifts
    /// None and All.
    /// </summary>
    public enum SubstitutionSchemeCategory { BeamPost, TrussSystems, Sheathing, JoistSystems, WallSystems, UserdefinedApplicationCategory, None, All }

    /// <summary>
    /// NONE is -1, below MATTYPE_ALL at 0. MATTYPE_MAX is 99, leaving 54-98 unused.
    /// </summary>
    public enum MATERIAL_TYPE
    {
        NONE = -1,
        MATTYPE_ALL = 0,				/* Any material type */
        MATTYPE_TIMBER = 1,				/* Beams Header or Posts */
        MATTYPE_METALWEB = 2,			/* Open web steel part */
        MATTYPE_TRIFOLD = 3,
        MATTYPE_SHEET = 4,				/* Plywood or other sheathing */
        MATTYPE_STRIP = 5,				/* Linear strip-like materials */
        MATTYPE_TIMBERSTEEL = 6,		/* Hybrid Timber Steel */
        MATTYPE_TIMBER_ON_FLAT = 7,		/* System Parts - Timber on Flat */
        MATTYPE_TIMBER_UNDERSIZED = 8,	/* System Parts - Under Sized */
        MATTYPE_TIMBER_MULTI_PLY = 9,	/* System Parts - Multi-Ply */
        MATTYPE_TIMBER_STACKED = 10,	/* System Parts - Stacked */
        MATTYPE_TIMBER_ALTERNATE = 11,	/* System Parts - Alternative Width */
        MATTYPE_SPACED_MATERIAL = 12,	/* System Parts - Spaced */
        MATTYPE_SPECIAL = 13,			/* Special User Defined */
        MATTYPE_IJOIST = 14,
        MATTYPE_STABILIZER = 15,
        MATTYPE_SPECIAL_SHEET = 16,		/* Sheet Like memebers - when generic selected */
        MATTYPE_SPECIAL_STRIP = 17,		/* Strip Like memebers - when generic selected */
        MATTYPE_HARDY_FRAME = 18,			/* Hardy Frames */
        MATTYPE_HARDY_POST = 19,			/* Hardy Posts */
        MATTYPE_HANGER = 20,
        MATTYPE_PLATE = 21,
        MATTYPE_FASTENER = 22,
        MATTYPE_CONNECTOR = 23,
        MATTYPE_STEEL_ISHAPE = 24,		/* AISC Shapes */
        MATTYPE_USERDEFINED_ISHAPE = 25,	/* User defined Ishapes */
        MATTYPE_ISHAPE_EWP = 26,		/* Ishape - EWP - Laminated */
        MATTYPE_ANGLE_AND_STRAP = 27,
        MATTYPE_COLUMN_CAP_AND_BASE = 28,
        MATTYPE_CONCRETE_AND_MASONRY = 29,
        MATTYPE_HOLDOWN = 30,
        MATTYPE_TRUSS_AND_RAFTER_TIEDOWN = 31,
        MATTYPE_ELIMINATOR = 32,
        // The engineering material types of the costing and type tables (ConstantTable).
        COLUMNS = 33,
        EWP_BEAM = 34,
        EWP_BOARDS = 35,
        EWP_CHANNELS = 36,
        LOAD_BEARING_WALL_FLOOR = 37,
        JOISTS = 38,
        PSL_BEAM = 39,
        PLATES_PARTS = 40,
        SHEAR_WALL_MEMBER = 41,
        SND_TRUSS = 42,
        STANDARD_MEMBER = 43,
        STUD_MEMBER = 44,
        TRAIN_TRUSS = 45,
        TRUSS_MEMBER = 46,
        VOLUME_BASED_MATERIAL = 47,
        WALL_SHEATHING = 48,
        USER_DEFINED = 49,
        FASTENER = 50,
        II_JOIST = 51,
        METAL_PLAIN_STEEL_JOISTS = 52,
        AFM = 53,
        MATTYPE_MAX = 99,
        // The engineering (V2) material types of the legacy ids that the materials API (part 159) reads.
        MATERIAL_NONE = 100,
        MATERIAL_UNKNOWN = 101,
        MATERIAL_TIMBER = 102,
        MATERIAL_METAL_PLATE = 103,
        MATERIAL_METAL_PLATE_IJOIST = 104,
        MATERIAL_SHEET = 105,
        MATERIAL_ODD_SIZE_LUMBER = 106,
        MATERIAL_ALTERNATE_LUMBER = 107,
        MATERIAL_USER_DEFINED_RECTANGULAR = 108,
        MATERIAL_ENGINEERED_WOOD = 109,
        MATERIAL_USER_DEFINED_SHEET = 110,
        MATERIAL_STRIP_BRACE = 111,
        MATERIAL_GYPSUM_BOARD = 112,
        MATERIAL_STABILIZER = 113,
        MATERIAL_GENERIC = 114,
        MATERIAL_DIAGONAL_BRACE = 115,
        MATERIAL_PSEUDO_BRACE = 116,
        MATERIAL_STANDARD_BRACE = 117,
        MATERIAL_CONNECTOR = 118,
        MATERIAL_PREFABRICATED_WEB = 119,
        MATERIAL_BRIDGING = 120,
        MATERIAL_BRIDGING_BRACE = 121,
        MATERIAL_DIMENSION_METAL = 122,
        MATERIAL_ATTACHMENT = 123,
        MATERIAL_OPENING = 124,
        MATERIAL_PAINTED_FINISH = 125,
        MATERIAL_SHEATHING_FINISH = 126,
        MATERIAL_PRODUCT = 127,
        // The older materials API's (part 079) user-defined strip, and the macro types of the
        // legacy odd-size and alternate ids.
        USER_DEFINED_STRIP = 128,
        MacroWood = 129,
        MacroBeamWood = 130,
        OddSizeLumberWood = 131,
        // Read by part 108 (connection design of a truss's hangers).
        MWF = 132,
        LVLWF,
        PSLWF,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        SOLID_BLOCK,
        PLYWOOD,
    };

    /// <summary>
    /// Positional values: None is 0, Flat is 1 and Edge is 2.
    /// </summary>
    [PersistentlySerializable]
    public enum OrientationOptionsEnum : byte { None, Flat, Edge,
 // Read by the truss defaults (part 276) under these names.
 Present,
}

    /// <summary>
    /// All = 15 = 1|2|4|8. A new flag needs 16 and an updated All.
    /// </summary>
    [Flags]
    public enum HybridMixedOptions { None = 0, Mixed_Species = 1, Mixed_Grade = 2, Mixed_Condition = 4, Mixed_Treatment = 8, All = 15,
        // The older materials API (part 079) builds hybrids whose members share both dimensions
        // and may mix grades, the layers being controlled by the design.
        Same_Dimensions = 16, BothDimensionsAndHybridGradesAndMixLayersControllable = Same_Dimensions | Mixed_Grade }
}
