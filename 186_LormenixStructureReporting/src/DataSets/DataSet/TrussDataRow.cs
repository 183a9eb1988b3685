/*
 * TrussDataRow holds one reporting row of truss data as a set of named, typed fields kept in the
 * inherited containedFields collection. The parameterless constructor registers every field under
 * a string key, with a pair of ReportStrings identifiers, a declared type and a default value. The
 * ripped-tail fields also receive true and the result of a check for the IWS program
 * configuration. Each property is a typed view of the field with the same key: the getter casts
 * the stored Value to the property's type and the setter writes it back. The copy constructor
 * first chains to the parameterless one so that every key exists, then copies each property from
 * the source row.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.Utilities;
using LormeNix.Settings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	// Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
	using Configuration = LormeNix.Settings.Configuration;
	/// <summary>
	/// TrussDataRow class. Used to create a data table for reporting.
	/// </summary>
	public class TrussDataRow : BaseReportingRow
	{
		#region Properties

		/// <summary>
		/// The getter unboxes Value with a direct cast, so the stored object must be a Guid. A new
		/// row returns Guid.Empty until this is set.
		/// </summary>
		public Guid ID { get { return (Guid)containedFields["ID"].Value; } set { containedFields["ID"].Value = value; } }
		
		/// <summary>
		/// A null Value comes back as null through the string cast. A Value of any other type would
		/// make the cast throw. A fresh row returns string.Empty.
		/// </summary>
		public string JobName { get { return (string)containedFields["JobName"].Value; } set { containedFields["JobName"].Value = value; } }
		
		/// <summary>
		/// Same pattern as JobName. The field starts as string.Empty, so an unset level name reads
		/// as empty rather than null.
		/// </summary>
		public string LevelName { get { return (string)containedFields["LevelName"].Value; } set { containedFields["LevelName"].Value = value; } }
		
		/// <summary>
		/// Unlike ID, GroupID is stored and typed as a string, so it is never parsed or compared as
		/// a Guid here. It defaults to string.Empty.
		/// </summary>
		public string GroupID { get { return (string)containedFields["GroupID"].Value; } set { containedFields["GroupID"].Value = value; } }
		
		/// <summary>
		/// String field with the same cast rule as JobName. It defaults to string.Empty.
		/// </summary>
		public string Label { get { return (string)containedFields["Label"].Value; } set { containedFields["Label"].Value = value; } }
		
		/// <summary>
		/// Float getters unbox, and unboxing needs the exact type. A boxed double such as 12.0
		/// written straight into Value would throw InvalidCastException on read, even though a
		/// numeric conversion would accept it. Values written through this setter are floats. The
		/// field starts at 0f.
		/// </summary>
		public float Span { get { return (float)containedFields["Span"].Value; } set { containedFields["Span"].Value = value; } }
		
		/// <summary>
		/// Float field, default 0f. It is kept separate from OverallHeight.
		/// </summary>
		public float Height { get { return (float)containedFields["Height"].Value; } set { containedFields["Height"].Value = value; } }
		
		/// <summary>
		/// Stored independently of Height. Nothing in this class derives one from the other or
		/// checks that one is at least the other.
		/// </summary>
		public float OverallHeight { get { return (float)containedFields["OverallHeight"].Value; } set { containedFields["OverallHeight"].Value = value; } }
		
		/// <summary>
		/// Left and right overhang lengths are separate float fields, both 0f on a new row.
		/// </summary>
		public float LeftOverhangLength { get { return (float)containedFields["LeftOverhangLength"].Value; } set { containedFields["LeftOverhangLength"].Value = value; } }
		
		/// <summary>
		/// Mirror of LeftOverhangLength under its own key.
		/// </summary>
		public float RightOverhangLength { get { return (float)containedFields["RightOverhangLength"].Value; } set { containedFields["RightOverhangLength"].Value = value; } }
		
		/// <summary>
		/// Heel heights follow the same left/right split as the overhangs. Both default to 0f.
		/// </summary>
		public float LeftHeelHeight { get { return (float)containedFields["LeftHeelHeight"].Value; } set { containedFields["LeftHeelHeight"].Value = value; } }
		
		/// <summary>
		/// Mirror of LeftHeelHeight under its own key.
		/// </summary>
		public float RightHeelHeight { get { return (float)containedFields["RightHeelHeight"].Value; } set { containedFields["RightHeelHeight"].Value = value; } }
		
		/// <summary>
		/// Float field, default 0f.
		/// </summary>
		public float Spacing { get { return (float)containedFields["Spacing"].Value; } set { containedFields["Spacing"].Value = value; } }
		
		/// <summary>
		/// Int fields start at -1, not 0, so an unset Ply reads as -1 and a stored 0 means 0 was
		/// written. The getter's (int) cast matches the boxed -1 the constructor supplies.
		/// </summary>
		public int Ply { get { return (int)containedFields["Ply"].Value; } set { containedFields["Ply"].Value = value; } }
		
		/// <summary>
		/// Defaults to -1, like Ply. It is kept apart from InContextQuantity.
		/// </summary>
		public int Quantity { get { return (int)containedFields["Quantity"].Value; } set { containedFields["Quantity"].Value = value; } }
		
		/// <summary>
		/// A second quantity field with its own -1 default. Neither quantity is computed from the
		/// other in this class.
		/// </summary>
		public int InContextQuantity { get { return (int)containedFields["InContextQuantity"].Value; } set { containedFields["InContextQuantity"].Value = value; } }
		
		/// <summary>
		/// Free string field, default string.Empty. No set of allowed values is enforced here.
		/// </summary>
		public string TrussType { get { return (string)containedFields["TrussType"].Value; } set { containedFields["TrussType"].Value = value; } }
		
		/// <summary>
		/// The three material fields are plain strings, each defaulting to string.Empty.
		/// </summary>
		public string MaterialTC { get { return (string)containedFields["MaterialTC"].Value; } set { containedFields["MaterialTC"].Value = value; } }
		
		/// <summary>
		/// Same as MaterialTC, under the key "MaterialBC".
		/// </summary>
		public string MaterialBC { get { return (string)containedFields["MaterialBC"].Value; } set { containedFields["MaterialBC"].Value = value; } }
		
		/// <summary>
		/// Same as MaterialTC, under the key "MaterialWeb".
		/// </summary>
		public string MaterialWeb { get { return (string)containedFields["MaterialWeb"].Value; } set { containedFields["MaterialWeb"].Value = value; } }
		
		/// <summary>
		/// The only property with no cast, so any object can be stored and read back. Because its
		/// default is string.Empty, an unset row returns an empty string rather than null. Callers
		/// expecting image data must check the runtime type.
		/// </summary>
		public object ImageData { get { return containedFields["ImageData"].Value; } set { containedFields["ImageData"].Value = value; } }
		
		/// <summary>
		/// Defaults to -1. The row only stores the value; any ordering by it happens elsewhere.
		/// </summary>
		public int SortOrder { get { return (int)containedFields["SortOrder"].Value; } set { containedFields["SortOrder"].Value = value; } }
		
		/// <summary>
		/// Defaults to false. It is not tied to HoleSize or NumberOfHoles, so a row can hold Holes
		/// = false with NumberOfHoles = 3 without any check.
		/// </summary>
		public bool Holes { get { return (bool)containedFields["Holes"].Value; } set { containedFields["Holes"].Value = value; } }
		
		/// <summary>
		/// Float field, default 0f.
		/// </summary>
		public float HoleSize { get { return (float)containedFields["HoleSize"].Value; } set { containedFields["HoleSize"].Value = value; } }
		
		/// <summary>
		/// Int field, default -1, like the other counts.
		/// </summary>
		public int NumberOfHoles { get { return (int)containedFields["NumberOfHoles"].Value; } set { containedFields["NumberOfHoles"].Value = value; } }
		
		/// <summary>
		/// String field, default string.Empty.
		/// </summary>
		public string HoleMeshLocation { get { return (string)containedFields["HoleMeshLocation"].Value; } set { containedFields["HoleMeshLocation"].Value = value; } }
		
		/// <summary>
		/// String field, default string.Empty.
		/// </summary>
		public string HoleMeshMaterial { get { return (string)containedFields["HoleMeshMaterial"].Value; } set { containedFields["HoleMeshMaterial"].Value = value; } }
		
		/// <summary>
		/// The ripped-tail fields are registered with extra constructor arguments tied to the IWS
		/// configuration. This property still reads and writes the value under every configuration.
		/// </summary>
		public bool IsLeftRippedTail { get { return (bool)containedFields["IsLeftRippedTail"].Value; } set { containedFields["IsLeftRippedTail"].Value = value; } }

		/// <summary>
		/// Mirror of IsLeftRippedTail under its own key. Both flags default to false.
		/// </summary>
		public bool IsRightRippedTail { get { return (bool)containedFields["IsRightRippedTail"].Value; } set { containedFields["IsRightRippedTail"].Value = value; } }

		/// <summary>
		/// Ten floats describe the left ripped tail: Point1X to Point5X, then Point1Y to Point5Y.
		/// Each coordinate has its own key and defaults to 0f.
		/// </summary>
		public float LeftRippedTailPoint1X { get { return (float)containedFields["LeftRippedTailPoint1X"].Value; } set { containedFields["LeftRippedTailPoint1X"].Value = value; } }

		/// <summary>
		/// Same float pattern as Point1X, under its own key.
		/// </summary>
		public float LeftRippedTailPoint2X { get { return (float)containedFields["LeftRippedTailPoint2X"].Value; } set { containedFields["LeftRippedTailPoint2X"].Value = value; } }
		
		/// <summary>
		/// Same float pattern as Point1X, under its own key.
		/// </summary>
		public float LeftRippedTailPoint3X { get { return (float)containedFields["LeftRippedTailPoint3X"].Value; } set { containedFields["LeftRippedTailPoint3X"].Value = value; } }

		/// <summary>
		/// Same float pattern as Point1X, under its own key.
		/// </summary>
		public float LeftRippedTailPoint4X { get { return (float)containedFields["LeftRippedTailPoint4X"].Value; } set { containedFields["LeftRippedTailPoint4X"].Value = value; } }

		/// <summary>
		/// Last X coordinate of the left group.
		/// </summary>
		public float LeftRippedTailPoint5X { get { return (float)containedFields["LeftRippedTailPoint5X"].Value; } set { containedFields["LeftRippedTailPoint5X"].Value = value; } }

		/// <summary>
		/// First of the five left Y coordinates. It is registered after all five X values, in the
		/// same order as these properties.
		/// </summary>
		public float LeftRippedTailPoint1Y { get { return (float)containedFields["LeftRippedTailPoint1Y"].Value; } set { containedFields["LeftRippedTailPoint1Y"].Value = value; } }

		/// <summary>
		/// Same float pattern, under its own key.
		/// </summary>
		public float LeftRippedTailPoint2Y { get { return (float)containedFields["LeftRippedTailPoint2Y"].Value; } set { containedFields["LeftRippedTailPoint2Y"].Value = value; } }

		/// <summary>
		/// Same float pattern, under its own key.
		/// </summary>
		public float LeftRippedTailPoint3Y { get { return (float)containedFields["LeftRippedTailPoint3Y"].Value; } set { containedFields["LeftRippedTailPoint3Y"].Value = value; } }

		/// <summary>
		/// Same float pattern, under its own key.
		/// </summary>
		public float LeftRippedTailPoint4Y { get { return (float)containedFields["LeftRippedTailPoint4Y"].Value; } set { containedFields["LeftRippedTailPoint4Y"].Value = value; } }
		
		/// <summary>
		/// Last left Y coordinate, which ends the left group of ten.
		/// </summary>
		public float LeftRippedTailPoint5Y { get { return (float)containedFields["LeftRippedTailPoint5Y"].Value; } set { containedFields["LeftRippedTailPoint5Y"].Value = value; } }

		/// <summary>
		/// The right ripped tail repeats the left layout: five X, then five Y, each a float
		/// defaulting to 0f.
		/// </summary>
		public float RightRippedTailPoint1X { get { return (float)containedFields["RightRippedTailPoint1X"].Value; } set { containedFields["RightRippedTailPoint1X"].Value = value; } }

		/// <summary>
		/// Same float pattern, under its own key.
		/// </summary>
		public float RightRippedTailPoint2X { get { return (float)containedFields["RightRippedTailPoint2X"].Value; } set { containedFields["RightRippedTailPoint2X"].Value = value; } }
		
		/// <summary>
		/// Same float pattern, under its own key.
		/// </summary>
		public float RightRippedTailPoint3X { get { return (float)containedFields["RightRippedTailPoint3X"].Value; } set { containedFields["RightRippedTailPoint3X"].Value = value; } }
		
		/// <summary>
		/// Same float pattern, under its own key.
		/// </summary>
		public float RightRippedTailPoint4X { get { return (float)containedFields["RightRippedTailPoint4X"].Value; } set { containedFields["RightRippedTailPoint4X"].Value = value; } }
		
		/// <summary>
		/// Last X coordinate of the right group.
		/// </summary>
		public float RightRippedTailPoint5X { get { return (float)containedFields["RightRippedTailPoint5X"].Value; } set { containedFields["RightRippedTailPoint5X"].Value = value; } }

		/// <summary>
		/// First of the five right Y coordinates.
		/// </summary>
		public float RightRippedTailPoint1Y { get { return (float)containedFields["RightRippedTailPoint1Y"].Value; } set { containedFields["RightRippedTailPoint1Y"].Value = value; } }

		/// <summary>
		/// Same float pattern, under its own key.
		/// </summary>
		public float RightRippedTailPoint2Y { get { return (float)containedFields["RightRippedTailPoint2Y"].Value; } set { containedFields["RightRippedTailPoint2Y"].Value = value; } }

		/// <summary>
		/// Same float pattern, under its own key.
		/// </summary>
		public float RightRippedTailPoint3Y { get { return (float)containedFields["RightRippedTailPoint3Y"].Value; } set { containedFields["RightRippedTailPoint3Y"].Value = value; } }

		/// <summary>
		/// Same float pattern, under its own key.
		/// </summary>
		public float RightRippedTailPoint4Y { get { return (float)containedFields["RightRippedTailPoint4Y"].Value; } set { containedFields["RightRippedTailPoint4Y"].Value = value; } }

		/// <summary>
		/// Final field of the class. Any new field needs a property here, a matching Add in the
		/// constructor and a line in the copy constructor.
		/// </summary>
		public float RightRippedTailPoint5Y { get { return (float)containedFields["RightRippedTailPoint5Y"].Value; } set { containedFields["RightRippedTailPoint5Y"].Value = value; } }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// TrussDataRow Constructor.
		/// </summary>
		public TrussDataRow()
		{
			// Each Add passes the key, a ReportStrings name id, a description id, the declared
			// type and the default value. The key must equal the string used by the property
			// exactly, or the property's containedFields lookup will not find this entry.
			containedFields.Add("ID", new DataSetInternalField("ID", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_ID, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_ID_Description, typeof(System.Guid), System.Guid.Empty)); // 3471, 3472
			containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_JobName, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_JobName_Description, typeof(System.String), string.Empty)); // 3475, 3476
			containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_LevelName, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_LevelName_Description, typeof(System.String), string.Empty)); // 3479, 3480
			containedFields.Add("GroupID", new DataSetInternalField("GroupID", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_GroupID, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_GroupID_Description, typeof(System.String), string.Empty)); // 3467, 3468
			containedFields.Add("Label", new DataSetInternalField("Label", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_Label, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_Label_Description, typeof(System.String), string.Empty)); // 3477, 3478
			// Span, Spacing, TrussType and the hole and ripped-tail fields use ReportStrings ids
			// with a different prefix from most other fields. Both kinds come from the same
			// ReportStrings.ID source.
			containedFields.Add("Span", new DataSetInternalField("Span", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_Span, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_Span_Description, typeof(System.Single), 0f)); // 3551, 3552
			// The default must be boxed as the declared type. Here 0f boxes a float, which the
			// (float) cast in the getter can unbox.
			containedFields.Add("Height", new DataSetInternalField("Height", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_Height, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_Height_Description, typeof(System.Single), 0f)); // 3469, 3470
			containedFields.Add("OverallHeight", new DataSetInternalField("OverallHeight", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_OverallHeight, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_OverallHeight_Description, typeof(System.Single), 0f)); // 3566, 3567
			containedFields.Add("LeftOverhangLength", new DataSetInternalField("LeftOverhangLength", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_LeftOverhangLength, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_LeftOverhangLength_Description, typeof(System.Single), 0f)); // 3558, 3559
			containedFields.Add("RightOverhangLength", new DataSetInternalField("RightOverhangLength", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_RightOverhangLength, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_RightOverhangLength_Description, typeof(System.Single), 0f)); // 3560, 3561
			containedFields.Add("LeftHeelHeight", new DataSetInternalField("LeftHeelHeight", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_LeftHeelHeight, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_LeftHeelHeight_Description, typeof(System.Single), 0f)); // 3562, 3563
			containedFields.Add("RightHeelHeight", new DataSetInternalField("RightHeelHeight", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_RightHeelHeight, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_RightHeelHeight_Description, typeof(System.Single), 0f)); // 3564, 3565
			containedFields.Add("Spacing", new DataSetInternalField("Spacing", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_Spacing, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_Spacing_Description, typeof(System.Single), 0f)); // 3549, 3550
			// Ply is declared Int32 with default -1, matching both the int property and its
			// unboxing cast.
			containedFields.Add("Ply", new DataSetInternalField("Ply", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_Ply, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_Ply_Description, typeof(System.Int32), -1)); // 3531, 3532
			containedFields.Add("Quantity", new DataSetInternalField("Quantity", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_Quantity, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_Quantity_Description, typeof(System.Int32), -1)); // 3533, 3534
			containedFields.Add("InContextQuantity", new DataSetInternalField("InContextQuantity", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_InContextQuantity, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_InContextQuantity_Description, typeof(System.Int32), -1)); // 3535, 3536
			containedFields.Add("TrussType", new DataSetInternalField("TrussType", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_TrussType, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_TrussType_Description, typeof(System.String), string.Empty)); // 3553, 3554
			containedFields.Add("MaterialTC", new DataSetInternalField("MaterialTC", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_MaterialTC, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_MaterialTC_Description, typeof(System.String), string.Empty)); // 3483, 3484
			containedFields.Add("MaterialBC", new DataSetInternalField("MaterialBC", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_MaterialBC, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_MaterialBC_Description, typeof(System.String), string.Empty)); // 3481, 3482
			containedFields.Add("MaterialWeb", new DataSetInternalField("MaterialWeb", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_MaterialWeb, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_MaterialWeb_Description, typeof(System.String), string.Empty)); // 3529, 3530
			// Declared as Object but seeded with string.Empty, which is what an unread ImageData
			// returns.
			containedFields.Add("ImageData", new DataSetInternalField("ImageData", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_ImageData, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_ImageData_Description, typeof(System.Object), string.Empty)); // 3473, 3474
			containedFields.Add("SortOrder", new DataSetInternalField("SortOrder", ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_SortOrder, ReportStrings.ID.OFSReports_OfsDatasets_DataSets_TrussDataSet_SortOrder_Description, typeof(System.Int32), -1)); // 3537, 3538
			// Hole fields use bool false, float 0f, int -1 and empty strings as defaults, in the
			// same order as their properties.
			containedFields.Add("Holes", new DataSetInternalField("Holes",  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_Holes,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_Holes_Description, typeof(System.Boolean), false)); // 3539, 3540
			containedFields.Add("HoleSize", new DataSetInternalField("HoleSize",  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_HoleSize,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_HoleSize_Description, typeof(System.Single), 0f)); // 3541, 3542
			containedFields.Add("NumberOfHoles", new DataSetInternalField("NumberOfHoles",  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_NumberOfHoles, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_NumberOfHoles_Description, typeof(System.Int32), -1)); // 3543, 3544
			containedFields.Add("HoleMeshLocation", new DataSetInternalField("HoleMeshLocation", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_HoleMeshLocation,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_HoleMeshLocation_Description,  typeof(System.String), string.Empty)); // 3545, 3546
			containedFields.Add("HoleMeshMaterial", new DataSetInternalField("HoleMeshMaterial",  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_HoleMeshMaterial,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_HoleMeshMaterial_Description, typeof(System.String), string.Empty)); // 3547, 3548
			// The ripped-tail fields pass two more arguments: true, and
			// ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS). That check runs once
			// per field when the row is built, so a row created before a configuration change
			// keeps the value from its creation.
			containedFields.Add("IsLeftRippedTail", new DataSetInternalField("IsLeftRippedTail", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTail, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTail_Description, typeof(System.Boolean), false, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3507, 3508
			// Mirror of the left flag, with the same two extra arguments.
			containedFields.Add("IsRightRippedTail", new DataSetInternalField("IsRightRippedTail", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTail, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTail_Description, typeof(System.Boolean), false, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3485, 3486
			// Left tail X coordinates one to five, then the Y coordinates, each with default 0f
			// and the same trailing arguments as the flags.
			containedFields.Add("LeftRippedTailPoint1X", new DataSetInternalField("LeftRippedTailPoint1X", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint1X, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint1X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3509, 3510
			containedFields.Add("LeftRippedTailPoint2X", new DataSetInternalField("LeftRippedTailPoint2X", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint2X, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint2X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3511, 3512
			containedFields.Add("LeftRippedTailPoint3X", new DataSetInternalField("LeftRippedTailPoint3X", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint3X, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint3X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3513, 3514
			containedFields.Add("LeftRippedTailPoint4X", new DataSetInternalField("LeftRippedTailPoint4X", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint4X, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint4X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3515, 3516
			containedFields.Add("LeftRippedTailPoint5X", new DataSetInternalField("LeftRippedTailPoint5X", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint5X, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint5X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3517, 3518
			// Left Y coordinates are added after the X ones, matching the order of the properties.
			containedFields.Add("LeftRippedTailPoint1Y", new DataSetInternalField("LeftRippedTailPoint1Y", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint1Y, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint1Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3519, 3520
			containedFields.Add("LeftRippedTailPoint2Y", new DataSetInternalField("LeftRippedTailPoint2Y", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint2Y, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint2Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3521, 3522
			containedFields.Add("LeftRippedTailPoint3Y", new DataSetInternalField("LeftRippedTailPoint3Y", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint3Y, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint3Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3523, 3524
			containedFields.Add("LeftRippedTailPoint4Y", new DataSetInternalField("LeftRippedTailPoint4Y", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint4Y, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint4Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3525, 3526
			containedFields.Add("LeftRippedTailPoint5Y", new DataSetInternalField("LeftRippedTailPoint5Y", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint5Y, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_LeftRippedTailPoint5Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3527, 3528
			// Right tail coordinates repeat the left pattern under their own keys and string ids.
			containedFields.Add("RightRippedTailPoint1X", new DataSetInternalField("RightRippedTailPoint1X",  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint1X,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint1X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3487, 3488
			containedFields.Add("RightRippedTailPoint2X", new DataSetInternalField("RightRippedTailPoint2X",  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint2X,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint2X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3489, 3490
			containedFields.Add("RightRippedTailPoint3X", new DataSetInternalField("RightRippedTailPoint3X",  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint3X,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint3X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3491, 3492
			containedFields.Add("RightRippedTailPoint4X", new DataSetInternalField("RightRippedTailPoint4X",  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint4X,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint4X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3493, 3494
			containedFields.Add("RightRippedTailPoint5X", new DataSetInternalField("RightRippedTailPoint5X", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint5X, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint5X_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3495, 3496
			// Right Y coordinates follow the right X coordinates, ending the field list.
			containedFields.Add("RightRippedTailPoint1Y", new DataSetInternalField("RightRippedTailPoint1Y", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint1Y, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint1Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3497, 3498
			containedFields.Add("RightRippedTailPoint2Y", new DataSetInternalField("RightRippedTailPoint2Y", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint2Y, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint2Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3499, 3500
			containedFields.Add("RightRippedTailPoint3Y", new DataSetInternalField("RightRippedTailPoint3Y", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint3Y, ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint3Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3501, 3502
			containedFields.Add("RightRippedTailPoint4Y", new DataSetInternalField("RightRippedTailPoint4Y", ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint4Y,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint4Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3503, 3504
			containedFields.Add("RightRippedTailPoint5Y", new DataSetInternalField("RightRippedTailPoint5Y",  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint5Y,  ReportStrings.ID.OFSDataProvider_DataSets_TrussDataSet_RightRippedTailPoint5Y_Description, typeof(System.Single), 0f, true, ProgramConfiguration.IsCurrentConfiguration(Configuration.IWS))); // 3505, 3506
		}

		/// <summary>
		/// Chaining to this() first creates every field with its default. Each assignment below
		/// then goes through the property setters, which look up keys that exist only after that
		/// constructor has run.
		/// </summary>
		public TrussDataRow(TrussDataRow rowToCopy) : this()
		{
			// If rowToCopy is null, this first read throws NullReferenceException after the
			// defaults have already been built.
			this.ID = rowToCopy.ID;
			this.JobName = rowToCopy.JobName;
			this.LevelName = rowToCopy.LevelName;
			this.GroupID = rowToCopy.GroupID;
			this.Label = rowToCopy.Label;
			// The float, int and bool properties are read with casts on the source row, so a field
			// in rowToCopy holding a mistyped object makes the copy throw at that line.
			this.Span = rowToCopy.Span;
			this.Height = rowToCopy.Height;
			this.OverallHeight = rowToCopy.OverallHeight;
			this.LeftOverhangLength = rowToCopy.LeftOverhangLength;
			this.RightOverhangLength = rowToCopy.RightOverhangLength;
			this.LeftHeelHeight = rowToCopy.LeftHeelHeight;
			this.RightHeelHeight = rowToCopy.RightHeelHeight;
			this.Spacing = rowToCopy.Spacing;
			// Count fields are copied as they are, including -1 defaults, so an unset source stays
			// unset in the copy.
			this.Ply = rowToCopy.Ply;
			this.Quantity = rowToCopy.Quantity;
			this.InContextQuantity = rowToCopy.InContextQuantity;
			this.TrussType = rowToCopy.TrussType;
			this.MaterialTC = rowToCopy.MaterialTC;
			this.MaterialBC = rowToCopy.MaterialBC;
			this.MaterialWeb = rowToCopy.MaterialWeb;
			// ImageData is copied with no cast, so the string.Empty default or any stored object
			// passes through unchanged in type.
			this.ImageData = rowToCopy.ImageData;
			this.SortOrder = rowToCopy.SortOrder;
			// The hole fields are copied separately. An inconsistent combination in the source is
			// reproduced in the copy.
			this.Holes = rowToCopy.Holes;
			this.HoleSize = rowToCopy.HoleSize;
			this.NumberOfHoles = rowToCopy.NumberOfHoles;
			this.HoleMeshLocation = rowToCopy.HoleMeshLocation;
			this.HoleMeshMaterial = rowToCopy.HoleMeshMaterial;
			
			// The ripped-tail flags are copied whatever the current configuration. The copy's own
			// fields still received their configuration argument from this().
			this.IsLeftRippedTail = rowToCopy.IsLeftRippedTail;
			this.IsRightRippedTail = rowToCopy.IsRightRippedTail;

			// Left tail coordinates are copied X1 to X5, then Y1 to Y5, mirroring the property
			// order.
			this.LeftRippedTailPoint1X = rowToCopy.LeftRippedTailPoint1X;
			this.LeftRippedTailPoint2X = rowToCopy.LeftRippedTailPoint2X;
			this.LeftRippedTailPoint3X = rowToCopy.LeftRippedTailPoint3X;
			this.LeftRippedTailPoint4X = rowToCopy.LeftRippedTailPoint4X;
			this.LeftRippedTailPoint5X = rowToCopy.LeftRippedTailPoint5X;
			this.LeftRippedTailPoint1Y = rowToCopy.LeftRippedTailPoint1Y;
			this.LeftRippedTailPoint2Y = rowToCopy.LeftRippedTailPoint2Y;
			this.LeftRippedTailPoint3Y = rowToCopy.LeftRippedTailPoint3Y;
			this.LeftRippedTailPoint4Y = rowToCopy.LeftRippedTailPoint4Y;
			this.LeftRippedTailPoint5Y = rowToCopy.LeftRippedTailPoint5Y;

			// Right tail coordinates are copied in the same order. Leaving out any line here would
			// leave that field at its default in the copy.
			this.RightRippedTailPoint1X = rowToCopy.RightRippedTailPoint1X;
			this.RightRippedTailPoint2X = rowToCopy.RightRippedTailPoint2X;
			this.RightRippedTailPoint3X = rowToCopy.RightRippedTailPoint3X;
			this.RightRippedTailPoint4X = rowToCopy.RightRippedTailPoint4X;
			this.RightRippedTailPoint5X = rowToCopy.RightRippedTailPoint5X;
			this.RightRippedTailPoint1Y = rowToCopy.RightRippedTailPoint1Y;
			this.RightRippedTailPoint2Y = rowToCopy.RightRippedTailPoint2Y;
			this.RightRippedTailPoint3Y = rowToCopy.RightRippedTailPoint3Y;
			this.RightRippedTailPoint4Y = rowToCopy.RightRippedTailPoint4Y;
			this.RightRippedTailPoint5Y = rowToCopy.RightRippedTailPoint5Y;
		}
		#endregion Constructors
	}
}
