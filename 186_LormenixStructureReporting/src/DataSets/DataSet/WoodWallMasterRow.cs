/*
 * Exposes one wood-wall record for reporting as typed properties over the containedFields table
 * inherited from BaseReportingRow. The parameterless constructor registers one
 * DataSetInternalField per column, keyed by the column name and carrying title and description
 * string IDs, the column's type and a typed default. Each property reads or writes the Value of
 * the entry under its own literal key, and each getter except the object-typed ones casts that
 * Value back to the declared type, so stored values must keep that type. The copy constructor runs
 * the parameterless one first so every key exists, then copies each property from the source row
 * through the getters and setters.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingDataSetFields;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

// ReSharper disable once CheckNamespace
namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary> A data row generated from the WoodWallMaster - defined in WoodWallMaster.txt </summary>
    public class WoodWallMasterRow : BaseReportingRow
    {
        /// <summary>
        ///  BotPlateTrenchDepth - DataType: float
        /// </summary>
        public float BotPlateTrenchDepth
        {
            // The getter casts the stored Value to float; this holds on a fresh row because the
            // constructor seeds this entry with 0.0f, a float literal, rather than the integer 0.
            get { return (float)containedFields["BotPlateTrenchDepth"].Value; }

            // The setter writes through the same literal key the constructor added; if the key
            // were renamed in one place but not the other, the lookup would target an entry that
            // was never registered.
            set { containedFields["BotPlateTrenchDepth"].Value = value; }
        }
        /// <summary>
        ///  BotPlatePackerCount - DataType: int
        /// </summary>
        public int BotPlatePackerCount
        {
            // This column is an int, seeded with the int literal 0 so that the (int) cast on first
            // read matches; a float written into this entry directly through containedFields would
            // not satisfy the cast if Value is held as object.
            get { return (int)containedFields["BotPlatePackerCount"].Value; }

            // Because the setter's parameter is an int, assignments made through this property
            // keep the stored value an int and so stay readable by the getter.
            set { containedFields["BotPlatePackerCount"].Value = value; }
        }
        /// <summary>
        ///  BlockingStaggerDistance - DataType: float
        /// </summary>
        public float BlockingStaggerDistance
        {
            // Stored as given with no range check; a negative or zero distance is accepted and
            // returned unchanged.
            get { return (float)containedFields["BlockingStaggerDistance"].Value; }

            set { containedFields["BlockingStaggerDistance"].Value = value; }
        }
        /// <summary>
        ///  Height - DataType: float
        /// </summary>
        public float Height
        {
            // Height is kept apart from WallStudHeight; this class does not derive either value
            // from the other, so they are only as consistent as the code that fills the row.
            get { return (float)containedFields["Height"].Value; }

            set { containedFields["Height"].Value = value; }
        }
        /// <summary>
        ///  ID - DataType: Guid
        /// </summary>
        public Guid ID
        {
            // The (Guid) cast reads back the Guid.Empty default on a row nobody has filled, so an
            // unset ID shows up as the empty Guid rather than as an error.
            get { return (Guid)containedFields["ID"].Value; }

            // No uniqueness or emptiness check is made here; any Guid, including Guid.Empty, is
            // accepted.
            set { containedFields["ID"].Value = value; }
        }
        /// <summary>
        ///  ImageData - DataType: object
        /// </summary>
        public object ImageData
        {
            // No cast is applied, so this returns whatever object was last stored; on a fresh row
            // that is string.Empty, not null, so callers must test the runtime type before using
            // it as image bytes or any other specific type.
            get { return containedFields["ImageData"].Value; }

            // Any object is accepted without a type check, so the meaning of the stored value is
            // left to whoever reads it.
            set { containedFields["ImageData"].Value = value; }
        }
        /// <summary>
        ///  IsFieldFramed - DataType: bool
        /// </summary>
        public bool IsFieldFramed
        {
            // Defaults to false, so a row whose flag was never set reads the same as one
            // explicitly set to false.
            get { return (bool)containedFields["IsFieldFramed"].Value; }

            set { containedFields["IsFieldFramed"].Value = value; }
        }
        /// <summary>
        ///  IsWallRaked - DataType: bool
        /// </summary>
        public bool IsWallRaked
        {
            // As with the other bool columns, the (bool) cast depends on the entry being seeded
            // with the bool literal false in the constructor.
            get { return (bool)containedFields["IsWallRaked"].Value; }

            set { containedFields["IsWallRaked"].Value = value; }
        }
        /// <summary>
        ///  Labor - DataType: float
        /// </summary>
        public float Labor
        {
            // Stored as a float with no unit conversion or rounding; the value is whatever the
            // filler of the row supplied.
            get { return (float)containedFields["Labor"].Value; }

            set { containedFields["Labor"].Value = value; }
        }
        /// <summary>
        ///  Length - DataType: float
        /// </summary>
        public float Length
        {
            // Length is independent of WallSqLength and WallBoardFootActualLength; none of them is
            // computed from the others in this class.
            get { return (float)containedFields["Length"].Value; }

            set { containedFields["Length"].Value = value; }
        }
        /// <summary>
        ///  LevelID - DataType: Guid
        /// </summary>
        public Guid LevelID
        {
            // LevelID, like ParentID and MFRefUnitID, is a Guid reference this row only stores;
            // resolving it to another record is left to the code that consumes the row.
            get { return (Guid)containedFields["LevelID"].Value; }

            set { containedFields["LevelID"].Value = value; }
        }
        /// <summary>
        ///  LooseActualBoardfootage - DataType: float
        /// </summary>
        public float LooseActualBoardfootage
        {
            // The key spells "Boardfootage" with a lower-case f, unlike "LooseBoardFootage"; the
            // getter, setter and constructor must keep that exact spelling for the lookup to reach
            // the registered entry.
            get { return (float)containedFields["LooseActualBoardfootage"].Value; }

            set { containedFields["LooseActualBoardfootage"].Value = value; }
        }
        /// <summary>
        ///  LooseActualLinearFootage - DataType: float
        /// </summary>
        public float LooseActualLinearFootage
        {
            // The Loose and LooseActual footage columns are separate stored values; this class
            // keeps no relation between them.
            get { return (float)containedFields["LooseActualLinearFootage"].Value; }

            set { containedFields["LooseActualLinearFootage"].Value = value; }
        }
        /// <summary>
        ///  LooseBoardFootage - DataType: float
        /// </summary>
        public float LooseBoardFootage
        {
            // Float column seeded with 0.0f so the first read after construction casts without
            // error.
            get { return (float)containedFields["LooseBoardFootage"].Value; }

            set { containedFields["LooseBoardFootage"].Value = value; }
        }
        /// <summary>
        ///  LooseLinearFootage - DataType: float
        /// </summary>
        public float LooseLinearFootage
        {
            // Stored and returned unchanged; no conversion between linear and board footage
            // happens here.
            get { return (float)containedFields["LooseLinearFootage"].Value; }

            set { containedFields["LooseLinearFootage"].Value = value; }
        }
        /// <summary>
        ///  LooseSheathingBoardFootage - DataType: float
        /// </summary>
        public float LooseSheathingBoardFootage
        {
            // One of two sheathing footage columns; the square-footage one follows, and neither is
            // derived from the other.
            get { return (float)containedFields["LooseSheathingBoardFootage"].Value; }

            set { containedFields["LooseSheathingBoardFootage"].Value = value; }
        }
        /// <summary>
        ///  LooseSheathingSqFootage - DataType: float
        /// </summary>
        public float LooseSheathingSqFootage
        {
            // Float column read back through the same cast as the other footage values.
            get { return (float)containedFields["LooseSheathingSqFootage"].Value; }

            set { containedFields["LooseSheathingSqFootage"].Value = value; }
        }
        /// <summary>
        ///  MeasureCrippleFrom - DataType: object
        /// </summary>
        public object MeasureCrippleFrom
        {
            // Declared as object and seeded with string.Empty, so a fresh row returns an empty
            // string and any later value is returned with no cast.
            get { return containedFields["MeasureCrippleFrom"].Value; }

            set { containedFields["MeasureCrippleFrom"].Value = value; }
        }
        /// <summary>
        ///  MFRefUnitID - DataType: Guid
        /// </summary>
        public Guid MFRefUnitID
        {
            // Guid column seeded with Guid.Empty; the (Guid) cast relies on that seed on an
            // unfilled row.
            get { return (Guid)containedFields["MFRefUnitID"].Value; }

            set { containedFields["MFRefUnitID"].Value = value; }
        }
        /// <summary>
        ///  PanelDiagonal - DataType: object
        /// </summary>
        public object PanelDiagonal
        {
            // Object column like ImageData: no cast on read, string.Empty until something else is
            // stored.
            get { return containedFields["PanelDiagonal"].Value; }

            set { containedFields["PanelDiagonal"].Value = value; }
        }
        /// <summary>
        ///  PanelType - DataType: string
        /// </summary>
        public string PanelType
        {
            // The (string) cast returns null if null was stored, and returns string.Empty on a
            // fresh row because of the constructor's default.
            get { return (string)containedFields["PanelType"].Value; }

            set { containedFields["PanelType"].Value = value; }
        }
        /// <summary>
        ///  ParentID - DataType: Guid
        /// </summary>
        public Guid ParentID
        {
            // Holds the Guid of a parent record; an unset value reads as Guid.Empty, which callers
            // can test to tell a missing parent.
            get { return (Guid)containedFields["ParentID"].Value; }

            set { containedFields["ParentID"].Value = value; }
        }
        /// <summary>
        ///  SheathingEndDistance - DataType: float
        /// </summary>
        public float SheathingEndDistance
        {
            // Float distance stored as given; no check ties it to SheathingEndModifier.
            get { return (float)containedFields["SheathingEndDistance"].Value; }

            set { containedFields["SheathingEndDistance"].Value = value; }
        }
        /// <summary>
        ///  SheathingEndModifier - DataType: string
        /// </summary>
        public string SheathingEndModifier
        {
            // Free text with no validation against a fixed set of values; an empty string means it
            // was never set.
            get { return (string)containedFields["SheathingEndModifier"].Value; }

            set { containedFields["SheathingEndModifier"].Value = value; }
        }
        /// <summary>
        ///  FirstStudLocation - DataType: float
        /// </summary>
        public float FirstStudLocation
        {
            // Stored independently of StudSpacing and StudCount; this class does not compute stud
            // positions.
            get { return (float)containedFields["FirstStudLocation"].Value; }

            set { containedFields["FirstStudLocation"].Value = value; }
        }
        /// <summary>
        ///  StudCount - DataType: int
        /// </summary>
        public int StudCount
        {
            // Second int column; seeded with the int literal 0 so the (int) cast on a fresh row
            // succeeds.
            get { return (int)containedFields["StudCount"].Value; }

            set { containedFields["StudCount"].Value = value; }
        }
        /// <summary>
        ///  StudSpacing - DataType: float
        /// </summary>
        public float StudSpacing
        {
            // No relation to StudCount is enforced; for example a StudCount of 10 and a
            // StudSpacing of 0 can coexist in the same row.
            get { return (float)containedFields["StudSpacing"].Value; }

            set { containedFields["StudSpacing"].Value = value; }
        }
        /// <summary>
        ///  Thickness - DataType: float
        /// </summary>
        public float Thickness
        {
            // Float column with a 0.0f seed; zero thickness on a fresh row is a default, not a
            // measured value.
            get { return (float)containedFields["Thickness"].Value; }

            set { containedFields["Thickness"].Value = value; }
        }
        /// <summary>
        ///  TopPlateTrenchDepth - DataType: float
        /// </summary>
        public float TopPlateTrenchDepth
        {
            // Top-plate counterpart of BotPlateTrenchDepth, stored under its own key with the same
            // float default.
            get { return (float)containedFields["TopPlateTrenchDepth"].Value; }

            set { containedFields["TopPlateTrenchDepth"].Value = value; }
        }
        /// <summary>
        ///  WallBoardFoot - DataType: float
        /// </summary>
        public float WallBoardFoot
        {
            // WallBoardFoot and its ActualLength and Sheathing variants below are three separate
            // stored values.
            get { return (float)containedFields["WallBoardFoot"].Value; }

            set { containedFields["WallBoardFoot"].Value = value; }
        }
        /// <summary>
        ///  WallBoardFootActualLength - DataType: float
        /// </summary>
        public float WallBoardFootActualLength
        {
            // Float column returned unchanged; any rounding is done by whatever fills or formats
            // the row.
            get { return (float)containedFields["WallBoardFootActualLength"].Value; }

            set { containedFields["WallBoardFootActualLength"].Value = value; }
        }
        /// <summary>
        ///  WallBoardFootSheathing - DataType: float
        /// </summary>
        public float WallBoardFootSheathing
        {
            // Stored as float like the other board-foot values, seeded with 0.0f.
            get { return (float)containedFields["WallBoardFootSheathing"].Value; }

            set { containedFields["WallBoardFootSheathing"].Value = value; }
        }
        /// <summary>
        ///  WallBotEdgeHoldback - DataType: float
        /// </summary>
        public float WallBotEdgeHoldback
        {
            // The four edge holdbacks (bottom, left, right, top) each have their own key and
            // default; none is copied from another.
            get { return (float)containedFields["WallBotEdgeHoldback"].Value; }

            set { containedFields["WallBotEdgeHoldback"].Value = value; }
        }
        /// <summary>
        ///  WallBottomPlateMaterial - DataType: string
        /// </summary>
        public string WallBottomPlateMaterial
        {
            // Material name as free text, empty until set.
            get { return (string)containedFields["WallBottomPlateMaterial"].Value; }

            set { containedFields["WallBottomPlateMaterial"].Value = value; }
        }
        /// <summary>
        ///  WallContainsBlocking - DataType: bool
        /// </summary>
        public bool WallContainsBlocking
        {
            // Bool flag defaulting to false; the row does not check it against
            // BlockingStaggerDistance.
            get { return (bool)containedFields["WallContainsBlocking"].Value; }

            set { containedFields["WallContainsBlocking"].Value = value; }
        }
        /// <summary>
        ///  WallContainsComponents - DataType: bool
        /// </summary>
        public bool WallContainsComponents
        {
            // Stored flag only; this row holds no list of the components it refers to.
            get { return (bool)containedFields["WallContainsComponents"].Value; }

            set { containedFields["WallContainsComponents"].Value = value; }
        }
        /// <summary>
        ///  WallContainsSheathing - DataType: bool
        /// </summary>
        public bool WallContainsSheathing
        {
            // WallContainsSheathing and WallHasSheathing are two separate flags that this class
            // does not keep in sync, so they can disagree.
            get { return (bool)containedFields["WallContainsSheathing"].Value; }

            set { containedFields["WallContainsSheathing"].Value = value; }
        }
        /// <summary>
        ///  WallContainsStackedOpenings - DataType: bool
        /// </summary>
        public bool WallContainsStackedOpenings
        {
            // Bool flag with a false default, read through the same (bool) cast as the other
            // flags.
            get { return (bool)containedFields["WallContainsStackedOpenings"].Value; }

            set { containedFields["WallContainsStackedOpenings"].Value = value; }
        }
        /// <summary>
        ///  WallContainsStripBracing - DataType: bool
        /// </summary>
        public bool WallContainsStripBracing
        {
            // Stored flag, independent of the sheathing and blocking flags.
            get { return (bool)containedFields["WallContainsStripBracing"].Value; }

            set { containedFields["WallContainsStripBracing"].Value = value; }
        }
        /// <summary>
        ///  WallHasSheathing - DataType: bool
        /// </summary>
        public bool WallHasSheathing
        {
            // Second sheathing flag; setting it leaves WallContainsSheathing untouched.
            get { return (bool)containedFields["WallHasSheathing"].Value; }

            set { containedFields["WallHasSheathing"].Value = value; }
        }
        /// <summary>
        ///  WallIsLoadBearing - DataType: bool
        /// </summary>
        public bool WallIsLoadBearing
        {
            // Defaults to false, so an unfilled row reads as not load bearing.
            get { return (bool)containedFields["WallIsLoadBearing"].Value; }

            set { containedFields["WallIsLoadBearing"].Value = value; }
        }
        /// <summary>
        ///  WallIsStepped - DataType: bool
        /// </summary>
        public bool WallIsStepped
        {
            // Bool flag read with the (bool) cast the constructor's false seed makes valid.
            get { return (bool)containedFields["WallIsStepped"].Value; }

            set { containedFields["WallIsStepped"].Value = value; }
        }
        /// <summary>
        ///  WallLeftEdgeHoldback - DataType: float
        /// </summary>
        public float WallLeftEdgeHoldback
        {
            // Float holdback stored as given, seeded with 0.0f.
            get { return (float)containedFields["WallLeftEdgeHoldback"].Value; }

            set { containedFields["WallLeftEdgeHoldback"].Value = value; }
        }
        /// <summary>
        ///  WallName - DataType: string
        /// </summary>
        public string WallName
        {
            // Text name with an empty default; no uniqueness across rows is checked here.
            get { return (string)containedFields["WallName"].Value; }

            set { containedFields["WallName"].Value = value; }
        }
        /// <summary>
        ///  WallPricingMethod - DataType: string
        /// </summary>
        public string WallPricingMethod
        {
            // Pricing method held as free text rather than an enumeration, so any string is
            // accepted.
            get { return (string)containedFields["WallPricingMethod"].Value; }

            set { containedFields["WallPricingMethod"].Value = value; }
        }
        /// <summary>
        ///  WallPrimarySheathingMaterial - DataType: string
        /// </summary>
        public string WallPrimarySheathingMaterial
        {
            // Primary and secondary sheathing materials are separate text columns with empty
            // defaults.
            get { return (string)containedFields["WallPrimarySheathingMaterial"].Value; }

            set { containedFields["WallPrimarySheathingMaterial"].Value = value; }
        }
        /// <summary>
        ///  WallProductionNotes - DataType: string
        /// </summary>
        public string WallProductionNotes
        {
            // Notes are free text of any length; an empty string means none were set.
            get { return (string)containedFields["WallProductionNotes"].Value; }

            set { containedFields["WallProductionNotes"].Value = value; }
        }
        /// <summary>
        ///  WallRightEdgeHoldback - DataType: float
        /// </summary>
        public float WallRightEdgeHoldback
        {
            // Right-edge counterpart of WallLeftEdgeHoldback, stored under its own key.
            get { return (float)containedFields["WallRightEdgeHoldback"].Value; }

            set { containedFields["WallRightEdgeHoldback"].Value = value; }
        }
        /// <summary>
        ///  WallSecondarySheathingMaterial - DataType: string
        /// </summary>
        public string WallSecondarySheathingMaterial
        {
            // Text column that stays empty when no secondary material is assigned.
            get { return (string)containedFields["WallSecondarySheathingMaterial"].Value; }

            set { containedFields["WallSecondarySheathingMaterial"].Value = value; }
        }
        /// <summary>
        ///  WallSqLength - DataType: float
        /// </summary>
        public float WallSqLength
        {
            // Float column stored as given; no area is computed from Length or Height here.
            get { return (float)containedFields["WallSqLength"].Value; }

            set { containedFields["WallSqLength"].Value = value; }
        }
        /// <summary>
        ///  WallStudHeight - DataType: float
        /// </summary>
        public float WallStudHeight
        {
            // Kept apart from Height; both are plain stored values.
            get { return (float)containedFields["WallStudHeight"].Value; }

            set { containedFields["WallStudHeight"].Value = value; }
        }
        /// <summary>
        ///  WallTopEdgeHoldback - DataType: float
        /// </summary>
        public float WallTopEdgeHoldback
        {
            // Top-edge holdback, the last of the four edge holdback columns.
            get { return (float)containedFields["WallTopEdgeHoldback"].Value; }

            set { containedFields["WallTopEdgeHoldback"].Value = value; }
        }
        /// <summary>
        ///  WallTotalCost - DataType: float
        /// </summary>
        public float WallTotalCost
        {
            // Held as float, which keeps about seven significant digits; for example a cost of
            // 123456.78 is stored as 123456.78125, the nearest float value.
            get { return (float)containedFields["WallTotalCost"].Value; }

            set { containedFields["WallTotalCost"].Value = value; }
        }
        /// <summary>
        ///  Weight - DataType: float
        /// </summary>
        public float Weight
        {
            // Float column seeded with 0.0f; no unit is enforced by this class.
            get { return (float)containedFields["Weight"].Value; }

            set { containedFields["Weight"].Value = value; }
        }
        /// <summary>
        ///  PrimaryLeftJunction - DataType: string
        /// </summary>
        public string PrimaryLeftJunction
        {
            // Junction description held as text; left and right junctions are independent columns.
            get { return (string)containedFields["PrimaryLeftJunction"].Value; }

            set { containedFields["PrimaryLeftJunction"].Value = value; }
        }
        /// <summary>
        ///  PrimaryRightJunction - DataType: string
        /// </summary>
        public string PrimaryRightJunction
        {
            // Text column with an empty default, set separately from PrimaryLeftJunction.
            get { return (string)containedFields["PrimaryRightJunction"].Value; }

            set { containedFields["PrimaryRightJunction"].Value = value; }
        }
        /// <summary>
        ///  WallDesigner - DataType: string
        /// </summary>
        public string WallDesigner
        {
            // Name text stored as given; empty until set.
            get { return (string)containedFields["WallDesigner"].Value; }

            set { containedFields["WallDesigner"].Value = value; }
        }
        /// <summary>
        ///  WallInputBy - DataType: string
        /// </summary>
        public string WallInputBy
        {
            // Last column; like the others, its key must match the one registered in the
            // constructor.
            get { return (string)containedFields["WallInputBy"].Value; }

            set { containedFields["WallInputBy"].Value = value; }
        }


        /// <summary>
        /// Builds the field table every property depends on; any property read or written before
        /// its entry is added here would miss its key, so rows must be created through this
        /// constructor or one that chains to it.
        /// </summary>
        public WoodWallMasterRow()
        {
            // Each Add pairs a key with a field built from the same name, title and description
            // string IDs, the column type and a default; for this entry, reading
            // BotPlateTrenchDepth right after construction returns 0.0f.
            containedFields.Add("BotPlateTrenchDepth",new DataSetInternalField("BotPlateTrenchDepth",ReportStrings.ID.rsBotPlateTrenchDepthTitle,ReportStrings.ID.rsBotPlateTrenchDepthDescription,typeof(float), 0.0f));
            containedFields.Add("BotPlatePackerCount",new DataSetInternalField("BotPlatePackerCount",ReportStrings.ID.rsBotPlatePackerCountTitle,ReportStrings.ID.rsBotPlatePackerCountDescription,typeof(int), 0));
            containedFields.Add("BlockingStaggerDistance",new DataSetInternalField("BlockingStaggerDistance",ReportStrings.ID.rsBlockingStaggerDistanceTitle,ReportStrings.ID.rsBlockingStaggerDistanceDescription,typeof(float), 0.0f));
            containedFields.Add("Height",new DataSetInternalField("Height",ReportStrings.ID.rsHeightTitle,ReportStrings.ID.rsHeightDescription,typeof(float), 0.0f));
            // Guid columns are seeded with Guid.Empty so the (Guid) cast in their getters has a
            // value of the right type on a fresh row.
            containedFields.Add("ID",new DataSetInternalField("ID",ReportStrings.ID.rsIDTitle,ReportStrings.ID.rsIDDescription,typeof(Guid), Guid.Empty));
            // The declared type is Object while the default is string.Empty, so an untouched
            // ImageData reads as an empty string rather than null.
            containedFields.Add("ImageData",new DataSetInternalField("ImageData",ReportStrings.ID.rsImageDataTitle,ReportStrings.ID.rsImageDataDescription,typeof(Object), string.Empty));
            containedFields.Add("IsFieldFramed",new DataSetInternalField("IsFieldFramed",ReportStrings.ID.rsIsFieldFramedTitle,ReportStrings.ID.rsIsFieldFramedDescription,typeof(bool), false));
            containedFields.Add("IsWallRaked",new DataSetInternalField("IsWallRaked",ReportStrings.ID.rsIsWallRakedTitle,ReportStrings.ID.rsIsWallRakedDescription,typeof(bool), false));
            containedFields.Add("Labor",new DataSetInternalField("Labor",ReportStrings.ID.rsLaborTitle,ReportStrings.ID.rsLaborDescription,typeof(float), 0.0f));
            containedFields.Add("Length",new DataSetInternalField("Length",ReportStrings.ID.rsLengthTitle,ReportStrings.ID.rsLengthDescription,typeof(float), 0.0f));
            containedFields.Add("LevelID",new DataSetInternalField("LevelID",ReportStrings.ID.rsLevelIDTitle,ReportStrings.ID.rsLevelIDDescription,typeof(Guid), Guid.Empty));
            containedFields.Add("LooseActualBoardfootage",new DataSetInternalField("LooseActualBoardfootage",ReportStrings.ID.rsLooseActualBoardfootageTitle,ReportStrings.ID.rsLooseActualBoardfootageDescription,typeof(float), 0.0f));
            containedFields.Add("LooseActualLinearFootage",new DataSetInternalField("LooseActualLinearFootage",ReportStrings.ID.rsLooseActualLinearFootageTitle,ReportStrings.ID.rsLooseActualLinearFootageDescription,typeof(float), 0.0f));
            containedFields.Add("LooseBoardFootage",new DataSetInternalField("LooseBoardFootage",ReportStrings.ID.rsLooseBoardFootageTitle,ReportStrings.ID.rsLooseBoardFootageDescription,typeof(float), 0.0f));
            containedFields.Add("LooseLinearFootage",new DataSetInternalField("LooseLinearFootage",ReportStrings.ID.rsLooseLinearFootageTitle,ReportStrings.ID.rsLooseLinearFootageDescription,typeof(float), 0.0f));
            containedFields.Add("LooseSheathingBoardFootage",new DataSetInternalField("LooseSheathingBoardFootage",ReportStrings.ID.rsLooseSheathingBoardFootageTitle,ReportStrings.ID.rsLooseSheathingBoardFootageDescription,typeof(float), 0.0f));
            containedFields.Add("LooseSheathingSqFootage",new DataSetInternalField("LooseSheathingSqFootage",ReportStrings.ID.rsLooseSheathingSqFootageTitle,ReportStrings.ID.rsLooseSheathingSqFootageDescription,typeof(float), 0.0f));
            containedFields.Add("MeasureCrippleFrom",new DataSetInternalField("MeasureCrippleFrom",ReportStrings.ID.rsMeasureCrippleFromTitle,ReportStrings.ID.rsMeasureCrippleFromDescription,typeof(Object), string.Empty));
            containedFields.Add("MFRefUnitID",new DataSetInternalField("MFRefUnitID",ReportStrings.ID.rsMFRefUnitIDTitle,ReportStrings.ID.rsMFRefUnitIDDescription,typeof(Guid), Guid.Empty));
            containedFields.Add("PanelDiagonal",new DataSetInternalField("PanelDiagonal",ReportStrings.ID.rsPanelDiagonalTitle,ReportStrings.ID.rsPanelDiagonalDescription,typeof(Object), string.Empty));
            // String columns start as string.Empty, so their getters return an empty string, not
            // null, until something else is stored.
            containedFields.Add("PanelType",new DataSetInternalField("PanelType",ReportStrings.ID.rsPanelTypeTitle,ReportStrings.ID.rsPanelTypeDescription,typeof(string), string.Empty));
            containedFields.Add("ParentID",new DataSetInternalField("ParentID",ReportStrings.ID.rsParentIDTitle,ReportStrings.ID.rsParentIDDescription,typeof(Guid), Guid.Empty));
            containedFields.Add("SheathingEndDistance",new DataSetInternalField("SheathingEndDistance",ReportStrings.ID.rsSheathingEndDistanceTitle,ReportStrings.ID.rsSheathingEndDistanceDescription,typeof(float), 0.0f));
            containedFields.Add("SheathingEndModifier",new DataSetInternalField("SheathingEndModifier",ReportStrings.ID.rsSheathingEndModifierTitle,ReportStrings.ID.rsSheathingEndModifierDescription,typeof(string), string.Empty));
            containedFields.Add("FirstStudLocation",new DataSetInternalField("FirstStudLocation",ReportStrings.ID.rsFirstStudLocationTitle,ReportStrings.ID.rsFirstStudLocationDescription,typeof(float), 0.0f));
            // The int literal 0 here matches the getter's (int) cast; writing 0.0f instead would
            // give a float that the getter could not read back as an int if Value is held as
            // object.
            containedFields.Add("StudCount",new DataSetInternalField("StudCount",ReportStrings.ID.rsStudCountTitle,ReportStrings.ID.rsStudCountDescription,typeof(int), 0));
            containedFields.Add("StudSpacing",new DataSetInternalField("StudSpacing",ReportStrings.ID.rsStudSpacingTitle,ReportStrings.ID.rsStudSpacingDescription,typeof(float), 0.0f));
            containedFields.Add("Thickness",new DataSetInternalField("Thickness",ReportStrings.ID.rsThicknessTitle,ReportStrings.ID.rsThicknessDescription,typeof(float), 0.0f));
            containedFields.Add("TopPlateTrenchDepth",new DataSetInternalField("TopPlateTrenchDepth",ReportStrings.ID.rsTopPlateTrenchDepthTitle,ReportStrings.ID.rsTopPlateTrenchDepthDescription,typeof(float), 0.0f));
            containedFields.Add("WallBoardFoot",new DataSetInternalField("WallBoardFoot",ReportStrings.ID.rsWallBoardFootTitle,ReportStrings.ID.rsWallBoardFootDescription,typeof(float), 0.0f));
            containedFields.Add("WallBoardFootActualLength",new DataSetInternalField("WallBoardFootActualLength",ReportStrings.ID.rsWallBoardFootActualLengthTitle,ReportStrings.ID.rsWallBoardFootActualLengthDescription,typeof(float), 0.0f));
            containedFields.Add("WallBoardFootSheathing",new DataSetInternalField("WallBoardFootSheathing",ReportStrings.ID.rsWallBoardFootSheathingTitle,ReportStrings.ID.rsWallBoardFootSheathingDescription,typeof(float), 0.0f));
            containedFields.Add("WallBotEdgeHoldback",new DataSetInternalField("WallBotEdgeHoldback",ReportStrings.ID.rsWallBotEdgeHoldbackTitle,ReportStrings.ID.rsWallBotEdgeHoldbackDescription,typeof(float), 0.0f));
            containedFields.Add("WallBottomPlateMaterial",new DataSetInternalField("WallBottomPlateMaterial",ReportStrings.ID.rsWallBottomPlateMaterialTitle,ReportStrings.ID.rsWallBottomPlateMaterialDescription,typeof(string), string.Empty));
            containedFields.Add("WallContainsBlocking",new DataSetInternalField("WallContainsBlocking",ReportStrings.ID.rsWallContainsBlockingTitle,ReportStrings.ID.rsWallContainsBlockingDescription,typeof(bool), false));
            containedFields.Add("WallContainsComponents",new DataSetInternalField("WallContainsComponents",ReportStrings.ID.rsWallContainsComponentsTitle,ReportStrings.ID.rsWallContainsComponentsDescription,typeof(bool), false));
            containedFields.Add("WallContainsSheathing",new DataSetInternalField("WallContainsSheathing",ReportStrings.ID.rsWallContainsSheathingTitle,ReportStrings.ID.rsWallContainsSheathingDescription,typeof(bool), false));
            containedFields.Add("WallContainsStackedOpenings",new DataSetInternalField("WallContainsStackedOpenings",ReportStrings.ID.rsWallContainsStackedOpeningsTitle,ReportStrings.ID.rsWallContainsStackedOpeningsDescription,typeof(bool), false));
            containedFields.Add("WallContainsStripBracing",new DataSetInternalField("WallContainsStripBracing",ReportStrings.ID.rsWallContainsStripBracingTitle,ReportStrings.ID.rsWallContainsStripBracingDescription,typeof(bool), false));
            containedFields.Add("WallHasSheathing",new DataSetInternalField("WallHasSheathing",ReportStrings.ID.rsWallHasSheathingTitle,ReportStrings.ID.rsWallHasSheathingDescription,typeof(bool), false));
            containedFields.Add("WallIsLoadBearing",new DataSetInternalField("WallIsLoadBearing",ReportStrings.ID.rsWallIsLoadBearingTitle,ReportStrings.ID.rsWallIsLoadBearingDescription,typeof(bool), false));
            containedFields.Add("WallIsStepped",new DataSetInternalField("WallIsStepped",ReportStrings.ID.rsWallIsSteppedTitle,ReportStrings.ID.rsWallIsSteppedDescription,typeof(bool), false));
            containedFields.Add("WallLeftEdgeHoldback",new DataSetInternalField("WallLeftEdgeHoldback",ReportStrings.ID.rsWallLeftEdgeHoldbackTitle,ReportStrings.ID.rsWallLeftEdgeHoldbackDescription,typeof(float), 0.0f));
            containedFields.Add("WallName",new DataSetInternalField("WallName",ReportStrings.ID.rsWallNameTitle,ReportStrings.ID.rsWallNameDescription,typeof(string), string.Empty));
            containedFields.Add("WallPricingMethod",new DataSetInternalField("WallPricingMethod",ReportStrings.ID.rsWallPricingMethodTitle,ReportStrings.ID.rsWallPricingMethodDescription,typeof(string), string.Empty));
            containedFields.Add("WallPrimarySheathingMaterial",new DataSetInternalField("WallPrimarySheathingMaterial",ReportStrings.ID.rsWallPrimarySheathingMaterialTitle,ReportStrings.ID.rsWallPrimarySheathingMaterialDescription,typeof(string), string.Empty));
            containedFields.Add("WallProductionNotes",new DataSetInternalField("WallProductionNotes",ReportStrings.ID.rsWallProductionNotesTitle,ReportStrings.ID.rsWallProductionNotesDescription,typeof(string), string.Empty));
            containedFields.Add("WallRightEdgeHoldback",new DataSetInternalField("WallRightEdgeHoldback",ReportStrings.ID.rsWallRightEdgeHoldbackTitle,ReportStrings.ID.rsWallRightEdgeHoldbackDescription,typeof(float), 0.0f));
            containedFields.Add("WallSecondarySheathingMaterial",new DataSetInternalField("WallSecondarySheathingMaterial",ReportStrings.ID.rsWallSecondarySheathingMaterialTitle,ReportStrings.ID.rsWallSecondarySheathingMaterialDescription,typeof(string), string.Empty));
            containedFields.Add("WallSqLength",new DataSetInternalField("WallSqLength",ReportStrings.ID.rsWallSqLengthTitle,ReportStrings.ID.rsWallSqLengthDescription,typeof(float), 0.0f));
            containedFields.Add("WallStudHeight",new DataSetInternalField("WallStudHeight",ReportStrings.ID.rsWallStudHeightTitle,ReportStrings.ID.rsWallStudHeightDescription,typeof(float), 0.0f));
            containedFields.Add("WallTopEdgeHoldback",new DataSetInternalField("WallTopEdgeHoldback",ReportStrings.ID.rsWallTopEdgeHoldbackTitle,ReportStrings.ID.rsWallTopEdgeHoldbackDescription,typeof(float), 0.0f));
            containedFields.Add("WallTotalCost",new DataSetInternalField("WallTotalCost",ReportStrings.ID.rsWallTotalCostTitle,ReportStrings.ID.rsWallTotalCostDescription,typeof(float), 0.0f));
            containedFields.Add("Weight",new DataSetInternalField("Weight",ReportStrings.ID.rsWeightTitle,ReportStrings.ID.rsWeightDescription,typeof(float), 0.0f));
            containedFields.Add("PrimaryLeftJunction",new DataSetInternalField("PrimaryLeftJunction",ReportStrings.ID.rsPrimaryLeftJunctionTitle,ReportStrings.ID.rsPrimaryLeftJunctionDescription,typeof(string), string.Empty));
            containedFields.Add("PrimaryRightJunction",new DataSetInternalField("PrimaryRightJunction",ReportStrings.ID.rsPrimaryRightJunctionTitle,ReportStrings.ID.rsPrimaryRightJunctionDescription,typeof(string), string.Empty));
            containedFields.Add("WallDesigner",new DataSetInternalField("WallDesigner",ReportStrings.ID.rsWallDesignerTitle,ReportStrings.ID.rsWallDesignerDescription,typeof(string), string.Empty));
            // Last registration; the table now holds one entry for each property declared above,
            // the same keys the copy constructor relies on.
            containedFields.Add("WallInputBy",new DataSetInternalField("WallInputBy",ReportStrings.ID.rsWallInputByTitle,ReportStrings.ID.rsWallInputByDescription,typeof(string), string.Empty));
        }

        /// <summary>
        /// Chaining to this() first registers every key, so the assignments below update existing
        /// entries instead of looking up missing ones.
        /// </summary>
        public WoodWallMasterRow(WoodWallMasterRow rowToCopy) : this()
        {
            // Member access on a null rowToCopy throws NullReferenceException here, before any
            // field is copied.
            BotPlateTrenchDepth = rowToCopy.BotPlateTrenchDepth;
            BotPlatePackerCount = rowToCopy.BotPlatePackerCount;
            BlockingStaggerDistance = rowToCopy.BlockingStaggerDistance;
            Height = rowToCopy.Height;
            // The ID is copied too, so the new row and the source carry the same Guid.
            ID = rowToCopy.ID;
            // Object-typed columns are copied with no cast, whatever type their value holds in the
            // source row.
            ImageData = rowToCopy.ImageData;
            IsFieldFramed = rowToCopy.IsFieldFramed;
            IsWallRaked = rowToCopy.IsWallRaked;
            Labor = rowToCopy.Labor;
            Length = rowToCopy.Length;
            LevelID = rowToCopy.LevelID;
            LooseActualBoardfootage = rowToCopy.LooseActualBoardfootage;
            LooseActualLinearFootage = rowToCopy.LooseActualLinearFootage;
            LooseBoardFootage = rowToCopy.LooseBoardFootage;
            LooseLinearFootage = rowToCopy.LooseLinearFootage;
            LooseSheathingBoardFootage = rowToCopy.LooseSheathingBoardFootage;
            LooseSheathingSqFootage = rowToCopy.LooseSheathingSqFootage;
            MeasureCrippleFrom = rowToCopy.MeasureCrippleFrom;
            MFRefUnitID = rowToCopy.MFRefUnitID;
            PanelDiagonal = rowToCopy.PanelDiagonal;
            PanelType = rowToCopy.PanelType;
            // Copying ParentID keeps the new row linked to the same parent Guid as the source.
            ParentID = rowToCopy.ParentID;
            SheathingEndDistance = rowToCopy.SheathingEndDistance;
            SheathingEndModifier = rowToCopy.SheathingEndModifier;
            FirstStudLocation = rowToCopy.FirstStudLocation;
            StudCount = rowToCopy.StudCount;
            StudSpacing = rowToCopy.StudSpacing;
            Thickness = rowToCopy.Thickness;
            TopPlateTrenchDepth = rowToCopy.TopPlateTrenchDepth;
            WallBoardFoot = rowToCopy.WallBoardFoot;
            WallBoardFootActualLength = rowToCopy.WallBoardFootActualLength;
            WallBoardFootSheathing = rowToCopy.WallBoardFootSheathing;
            WallBotEdgeHoldback = rowToCopy.WallBotEdgeHoldback;
            WallBottomPlateMaterial = rowToCopy.WallBottomPlateMaterial;
            WallContainsBlocking = rowToCopy.WallContainsBlocking;
            WallContainsComponents = rowToCopy.WallContainsComponents;
            WallContainsSheathing = rowToCopy.WallContainsSheathing;
            WallContainsStackedOpenings = rowToCopy.WallContainsStackedOpenings;
            WallContainsStripBracing = rowToCopy.WallContainsStripBracing;
            WallHasSheathing = rowToCopy.WallHasSheathing;
            WallIsLoadBearing = rowToCopy.WallIsLoadBearing;
            WallIsStepped = rowToCopy.WallIsStepped;
            WallLeftEdgeHoldback = rowToCopy.WallLeftEdgeHoldback;
            // Each getter on rowToCopy casts the source's stored Value, so a source entry holding
            // a value of the wrong type fails during the copy.
            WallName = rowToCopy.WallName;
            WallPricingMethod = rowToCopy.WallPricingMethod;
            WallPrimarySheathingMaterial = rowToCopy.WallPrimarySheathingMaterial;
            WallProductionNotes = rowToCopy.WallProductionNotes;
            WallRightEdgeHoldback = rowToCopy.WallRightEdgeHoldback;
            WallSecondarySheathingMaterial = rowToCopy.WallSecondarySheathingMaterial;
            WallSqLength = rowToCopy.WallSqLength;
            WallStudHeight = rowToCopy.WallStudHeight;
            WallTopEdgeHoldback = rowToCopy.WallTopEdgeHoldback;
            WallTotalCost = rowToCopy.WallTotalCost;
            Weight = rowToCopy.Weight;
            PrimaryLeftJunction = rowToCopy.PrimaryLeftJunction;
            PrimaryRightJunction = rowToCopy.PrimaryRightJunction;
            WallDesigner = rowToCopy.WallDesigner;
            // Last assignment; each of the properties declared in this class has been copied from
            // the source row.
            WallInputBy = rowToCopy.WallInputBy;
        }

    }
}
