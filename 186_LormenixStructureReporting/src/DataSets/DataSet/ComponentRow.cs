/*
 * Stores one reporting record about a wall component as a set of named, typed fields kept in the
 * containedFields collection inherited from BaseReportingRow. Each property is a thin typed view:
 * its getter looks up the entry by a fixed string key and casts the stored Value, and its setter
 * writes Value under the same key. The parameterless constructor must run first, because it
 * registers every key with its description and display string IDs, declared type and default. The
 * copy constructor chains to it and then assigns each property from the source row. Adding a field
 * therefore means changing the property, the registration and the copy step together.
 */
using System;
using System.Windows;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.ModeledWall.Interface;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// A data row that holds special informations on components in a dataset.
    /// </summary>
    public class ComponentRow : BaseReportingRow, IElevationViewDataRow, IBottomPlateViewDataRow, IReportOnMaterialInfoRow
    {
		#region Properties

		/// <summary>
		/// Reads and writes the entry registered under "JobName". The key string here and the one
		/// in the constructor must be identical, because the exact text of the key is the only link
		/// between a property and its entry.
		/// </summary>
		public string JobName
		{
			get { return (string)containedFields["JobName"].Value; }
			set { containedFields["JobName"].Value = value; }
		}

		/// <summary>
		/// Like the other string fields, this defaults to string.Empty, so an unset level name
		/// reads as an empty string rather than null.
		/// </summary>
		public string LevelName
		{
			get { return (string)containedFields["LevelName"].Value; }
			set { containedFields["LevelName"].Value = value; }
		}

		public string WallName
		{
			get { return (string)containedFields["WallName"].Value; }
			set { containedFields["WallName"].Value = value; }
		}


		/// <summary>
		/// Both unit fields are plain strings with an empty default. Nothing here converts or
		/// validates them, so callers get back exactly what was set.
		/// </summary>
		public string MFBaseUnit
		{
			get { return (string)containedFields["MFBaseUnit"].Value; }
			set { containedFields["MFBaseUnit"].Value = value; }
		}

		public string MFRefUnit
		{
			get { return (string)containedFields["MFRefUnit"].Value; }
			set { containedFields["MFRefUnit"].Value = value; }
		}


		/// <summary>
		/// The cast to string also accepts null, so if null is assigned explicitly the getter
		/// returns null instead of the empty default.
		/// </summary>
		public string ComponentName
		{
			get { return (string)containedFields["ComponentName"].Value; }
			set { containedFields["ComponentName"].Value = value; }
		}

		public string BundleName
		{
			get { return (string)containedFields["BundleName"].Value; }
			set { containedFields["BundleName"].Value = value; }
		}

		/// <summary>
		/// Defaults to -1 rather than 0, so an unset bundle row differs from a real row 0. The
		/// getter unboxes to int, which works only because the registered default is a boxed int.
		/// </summary>
		public int BundleRow
		{
			get { return (int)containedFields["BundleRow"].Value; }
			set { containedFields["BundleRow"].Value = value; }
		}

		public string BundleMemberNumber
		{
			get { return (string)containedFields["BundleMemberNumber"].Value; }
			set { containedFields["BundleMemberNumber"].Value = value; }
		}

		/// <summary>
		/// The float fields are registered with 0.0f, not 0. Unboxing needs the exact type, so an
		/// int default would make this (float) cast throw InvalidCastException the first time the
		/// field is read.
		/// </summary>
		public float RoughWidth
		{
			get { return (float)containedFields["RoughWidth"].Value; }
			set { containedFields["RoughWidth"].Value = value; }
		}

		public float RoughHeight
		{
			get { return (float)containedFields["RoughHeight"].Value; }
			set { containedFields["RoughHeight"].Value = value; }
		}

		public float HeaderHeight
		{
			get { return (float)containedFields["HeaderHeight"].Value; }
			set { containedFields["HeaderHeight"].Value = value; }
		}

		public float FirstSillCripple
		{
			get { return (float)containedFields["FirstSillCripple"].Value; }
			set { containedFields["FirstSillCripple"].Value = value; }
		}

		public float FirstHeaderCripple
		{
			get { return (float)containedFields["FirstHeaderCripple"].Value; }
			set { containedFields["FirstHeaderCripple"].Value = value; }
		}

		/// <summary>
		/// LeftMost and RightMost both start at 0.0f, so a row whose values were never set reports
		/// the same number for both.
		/// </summary>
		public float LeftMost
		{
			get { return (float)containedFields["LeftMost"].Value; }
			set { containedFields["LeftMost"].Value = value; }
		}

		public float RightMost
		{
			get { return (float)containedFields["RightMost"].Value; }
			set { containedFields["RightMost"].Value = value; }
		}
		
		/// <summary>
		/// MemberTypeName and MemberTypeID are both kept as strings with empty defaults; nothing
		/// here ties one to the other.
		/// </summary>
		public string MemberTypeName
		{
			get { return (string)containedFields["MemberTypeName"].Value; }
			set { containedFields["MemberTypeName"].Value = value; }
		}

		public string MemberTypeID
		{
			get { return (string)containedFields["MemberTypeID"].Value; }
			set { containedFields["MemberTypeID"].Value = value; }
		}


		public float MemberLength
		{
			get { return (float)containedFields["MemberLength"].Value; }
			set { containedFields["MemberLength"].Value = value; }
		}

		public string MemberMaterial
		{
			get { return (string)containedFields["MemberMaterial"].Value; }
			set { containedFields["MemberMaterial"].Value = value; }
		}

		/// <summary>
		/// The four ply fields default to -1 and are unboxed as int, so reading one before it is
		/// set gives -1, not 0.
		/// </summary>
		public int LeftFlushHeaderCripplePly
		{
			get { return (int)containedFields["LeftFlushHeaderCripplePly"].Value; }
			set { containedFields["LeftFlushHeaderCripplePly"].Value = value; }
		}

		public int RightFlushHeaderCripplePly
		{
			get { return (int)containedFields["RightFlushHeaderCripplePly"].Value; }
			set { containedFields["RightFlushHeaderCripplePly"].Value = value; }
		}


		public int LeftFlushSillCripplePly
		{
			get { return (int)containedFields["LeftFlushSillCripplePly"].Value; }
			set { containedFields["LeftFlushSillCripplePly"].Value = value; }
		}

		public int RightFlushSillCripplePly
		{
			get { return (int)containedFields["RightFlushSillCripplePly"].Value; }
			set { containedFields["RightFlushSillCripplePly"].Value = value; }
		}

		/// <summary>
		/// Both cripple spacings default to 0.0f, so an unset spacing reads as zero.
		/// </summary>
		public float SillCrippleSpacing
		{
			get { return (float)containedFields["SillCrippleSpacing"].Value; }
			set { containedFields["SillCrippleSpacing"].Value = value; }
		}

		public float HeaderCrippleSpacing
		{
			get { return (float)containedFields["HeaderCrippleSpacing"].Value; }
			set { containedFields["HeaderCrippleSpacing"].Value = value; }
		}

		/// <summary>
		/// Kept as a string, unlike the int-typed consolidation and shoulder IDs that follow.
		/// </summary>
		public string ComponentTypeID
		{
			get { return (string)containedFields["ComponentTypeID"].Value; }
			set { containedFields["ComponentTypeID"].Value = value; }
		}

		/// <summary>
		/// Defaults to -1, as ConsolidatedCount does. If counts are summed over rows where one was
		/// never set, the -1 lowers the total: 3 plus an unset row gives 2.
		/// </summary>
		public int ComponentConsolidationID
		{
			get { return (int)containedFields["ComponentConsolidationID"].Value; }
			set { containedFields["ComponentConsolidationID"].Value = value; }
		}

		public int ConsolidatedCount
		{
			get { return (int)containedFields["ConsolidatedCount"].Value; }
			set { containedFields["ConsolidatedCount"].Value = value; }
		}

		/// <summary>
		/// Both shoulder IDs default to -1 and are unboxed as int.
		/// </summary>
		public int LeftShoulderID
		{
			get { return (int)containedFields["LeftShoulderID"].Value; }
			set { containedFields["LeftShoulderID"].Value = value; }
		}

		public int RightShoulderID
		{
			get { return (int)containedFields["RightShoulderID"].Value; }
			set { containedFields["RightShoulderID"].Value = value; }
		}

		/// <summary>
		/// Returned as object with no cast. The entry is declared as typeof(object) but its default
		/// is string.Empty, so a row whose wall object was never set returns an empty string here,
		/// not null, and a null check alone won't detect that state.
		/// </summary>
		public object WallObj
		{
			get { return containedFields["WallObj"].Value; }
			set { containedFields["WallObj"].Value = value; }
		}

		/// <summary>
		/// Holds a reference to the row itself, set to this during construction, so the row can be
		/// reached by the key "ThisRow" through its own field collection.
		/// </summary>
		public IDataRow ThisRow
		{
			get { return (IDataRow)containedFields["ThisRow"].Value; }
			set { containedFields["ThisRow"].Value = value; }
		}

		/// <summary>
		/// Defaults to false, so a member reads as not vertical until it is set.
		/// </summary>
		public bool MemberIsVertical
		{
			get { return (bool)containedFields["MemberIsVertical"].Value; }
			set { containedFields["MemberIsVertical"].Value = value; }
		}

		/// <summary>
		/// Point is a struct, so the unboxing cast returns a copy. Changing X or Y on the returned
		/// value leaves the stored field unchanged; assign a whole new Point through the setter.
		/// </summary>
		public Point BottomPlateWallLabelLocation
		{
			get { return (Point)containedFields["BottomPlateWallLabelLocation"].Value; }
			set { containedFields["BottomPlateWallLabelLocation"].Value = value; }
		}

		/// <summary>
		/// The label text is separate from its location field above; setting one does not touch the
		/// other.
		/// </summary>
		public string BottomPlateWallLabel
		{
			get { return (string)containedFields["BottomPlateWallLabel"].Value; }
			set { containedFields["BottomPlateWallLabel"].Value = value; }
		}

		/// <summary>
		/// Like WallObj, this is object-typed with a string.Empty default, so an unset value is an
		/// empty string, not an enum value.
		/// </summary>
		public object PartTypeEnum
		{
			get { return containedFields["PartTypeEnum"].Value; }
			set { containedFields["PartTypeEnum"].Value = value; }
		}

		/// <summary>
		/// Both plate-connection flags default to false.
		/// </summary>
		public bool IsBottomPlateConnected
		{
			get { return (bool)containedFields["IsBottomPlateConnected"].Value; }
			set { containedFields["IsBottomPlateConnected"].Value = value; }
		}

		public bool IsTopPlateConnected
		{
			get { return (bool)containedFields["IsTopPlateConnected"].Value; }
			set { containedFields["IsTopPlateConnected"].Value = value; }
		}

		/// <summary>
		/// Defaults to a zero-length array rather than null, so enumerating it on a fresh row
		/// yields nothing instead of throwing.
		/// </summary>
		public Point[] BottomPoints
		{
			get { return (Point[])containedFields["BottomPoints"].Value; }
			set { containedFields["BottomPoints"].Value = value; }
		}

		/// <summary>
		/// Object-typed with a string.Empty default, returned without a cast.
		/// </summary>
		public object Portal
		{
			get { return containedFields["Portal"].Value; }
			set { containedFields["Portal"].Value = value; }
		}

		public string PartLabel
		{
			get { return (string)containedFields["PartLabel"].Value; }
			set { containedFields["PartLabel"].Value = value; }
		}

		/// <summary>
		/// Defaults to false and is unboxed as bool.
		/// </summary>
		public bool SheathingSheetFull
		{
			get { return (bool)containedFields["SheathingSheetFull"].Value; }
			set { containedFields["SheathingSheetFull"].Value = value; }
		}

		/// <summary>
		/// LabelLocation, LabelLineSegment and ElevationPoints each default to their own
		/// zero-length Point array.
		/// </summary>
		public Point[] LabelLocation
		{
			get { return (Point[])containedFields["LabelLocation"].Value; }
			set { containedFields["LabelLocation"].Value = value; }
		}

		public Point[] LabelLineSegment
		{
			get { return (Point[])containedFields["LabelLineSegment"].Value; }
			set { containedFields["LabelLineSegment"].Value = value; }
		}

		public Point[] ElevationPoints
		{
			get { return (Point[])containedFields["ElevationPoints"].Value; }
			set { containedFields["ElevationPoints"].Value = value; }
		}

		/// <summary>
		/// Object-typed like Portal and WallObj; its default is string.Empty, so callers that
		/// expect another type must check the runtime type before casting.
		/// </summary>
		public object MeasureCrippleFrom
		{
			get { return containedFields["MeasureCrippleFrom"].Value; }
			set { containedFields["MeasureCrippleFrom"].Value = value; }
		}

		/// <summary>
		/// Defaults to false, so elevations are not hatched unless this is set.
		/// </summary>
		public bool IsElevationHatched
		{
			get { return (bool)containedFields["IsElevationHatched"].Value; }
			set { containedFields["IsElevationHatched"].Value = value; }
		}

		/// <summary>
		/// BundleUniqueID, PanelUniqueID and ParentWallUniqueID are stored as strings, unlike
		/// MaterialInfo_MaterialID, which is a Guid.
		/// </summary>
		public string BundleUniqueID
		{
			get { return (string)containedFields["BundleUniqueID"].Value; }
			set { containedFields["BundleUniqueID"].Value = value; }
		}

		public string PanelUniqueID
		{
			get { return (string)containedFields["PanelUniqueID"].Value; }
			set { containedFields["PanelUniqueID"].Value = value; }
		}

        /// <summary>
        /// Indicates whether this row contains sheathing information
        /// </summary>
        public bool RowContainsSheathingInfo
        {
            // Defaults to false, so a row reports no sheathing information until it is set.
            get { return (bool)containedFields["RowContainsSheathingInfo"].Value; }
            set { containedFields["RowContainsSheathingInfo"].Value = value; }
        }
        /// <summary>
        /// Defaults to false and is unboxed as bool.
        /// </summary>
        public bool IsCustomComponent
		{
			get { return (bool)containedFields["IsCustomComponent"].Value; }
			set { containedFields["IsCustomComponent"].Value = value; }
		}

        /// <summary>
        /// Defaults to Guid.Empty. The getter unboxes to Guid, so the stored value must be a boxed
        /// Guid, not its string form.
        /// </summary>
        public Guid MaterialInfo_MaterialID
        {
            get { return (Guid)containedFields["MaterialInfo_MaterialID"].Value; }
            set { containedFields["MaterialInfo_MaterialID"].Value = value; }
        }

        /// <summary>
        /// StockLength and ActualBoardLength are independent floats, both defaulting to 0.0f;
        /// nothing here derives one from the other.
        /// </summary>
        public float MaterialInfo_StockLength
        {
            get { return (float)containedFields["MaterialInfo_StockLength"].Value; }
            set { containedFields["MaterialInfo_StockLength"].Value = value; }
        }

        public string MaterialInfo_PanelType
        {
            get { return (string)containedFields["MaterialInfo_PanelType"].Value; }
            set { containedFields["MaterialInfo_PanelType"].Value = value; }
        }

        public float MaterialInfo_ActualBoardLength
        {
            get { return (float)containedFields["MaterialInfo_ActualBoardLength"].Value; }
            set { containedFields["MaterialInfo_ActualBoardLength"].Value = value; }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool MaterialInfo_IsPrecut
        {
            get { return (bool)containedFields["MaterialInfo_IsPrecut"].Value; }
            set { containedFields["MaterialInfo_IsPrecut"].Value = value; }
        }

        public string ParentWallUniqueID
        {
            get { return (string)containedFields["ParentWallUniqueID"].Value; }
            set { containedFields["ParentWallUniqueID"].Value = value; }
        }

        /// <summary>
        /// Defaults to 0.0f like the other float measurements.
        /// </summary>
        public float SillHeight
        {
            get { return (float)containedFields["SillHeight"].Value; }
            set { containedFields["SillHeight"].Value = value; }
        }

        /// <summary>
        /// Unlike the other int fields, which start at -1, this one defaults to 0, so an unset
        /// build order can't be told apart from a real order of 0.
        /// </summary>
        public int MemberBuildOrder
        {
            get { return (int)containedFields["MemberBuildOrder"].Value; }
            set { containedFields["MemberBuildOrder"].Value = value; }
        }

        /// <summary>
        /// A string with an empty default.
        /// </summary>
        public string MemberStudLocation
        {
            get { return (string)containedFields["MemberStudLocation"].Value; }
            set { containedFields["MemberStudLocation"].Value = value; }
        }

        #endregion

        /// <summary>
        /// Initialise a new component row.
        /// </summary>
        public ComponentRow()
        {
	        // Registers every field in one place. Each entry pairs its key with description and
	        // display string IDs, a declared type and a default whose boxed type matches the
	        // getter's cast. The properties never add entries; they only look them up by key, so a
	        // property whose key is not added here has no entry to use.
	        containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.DESC_JOB_NAME, ReportStrings.ID.DISPLAY_JOB_NAME, typeof(string), string.Empty));
			containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.DESC_LEVEL_NAME, ReportStrings.ID.DISPLAY_LEVEL_NAME, typeof(string), string.Empty));
			containedFields.Add("WallName", new DataSetInternalField("WallName", ReportStrings.ID.DESC_WALL_NAME, ReportStrings.ID.DISPLAY_WALL_NAME, typeof(string), string.Empty));
	        
			// The unit fields start empty.
			containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportStrings.ID.DESC_MFBASEUNIT, ReportStrings.ID.DISPLAY_MFBASEUNIT, typeof(string), string.Empty));
			containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportStrings.ID.DESC_MFREFUNIT, ReportStrings.ID.DISPLAY_MFREFUNIT, typeof(string), string.Empty));
	        
			containedFields.Add("ComponentName", new DataSetInternalField("ComponentName", ReportStrings.ID.DESC_COMPONENTNAME, ReportStrings.ID.DISPLAY_COMPONENTNAME, typeof(string), string.Empty));
			containedFields.Add("BundleName", new DataSetInternalField("BundleName", ReportStrings.ID.DESC_BUNDLENAME, ReportStrings.ID.DISPLAY_BUNDLENAME, typeof(string), string.Empty));
			// The -1 here is a boxed int, which matches the (int) cast in the BundleRow getter.
			containedFields.Add("BundleRow", new DataSetInternalField("BundleRow", ReportStrings.ID.DESC_BUNDLEROW, ReportStrings.ID.DISPLAY_BUNDLEROW, typeof(int), -1));
			containedFields.Add("BundleMemberNumber", new DataSetInternalField("BundleMemberNumber", ReportStrings.ID.DESC_BUNDLEMEMBERNUMBER, ReportStrings.ID.DISPLAY_BUNDLEMEMBERNUMBER, typeof(string), string.Empty));
			// The 0.0f literals box as float; a plain 0 would box as int and break the getter's
			// (float) unboxing.
			containedFields.Add("RoughWidth", new DataSetInternalField("RoughWidth", ReportStrings.ID.DESC_ROUGHWIDTH, ReportStrings.ID.DISPLAY_ROUGHWIDTH, typeof(float), 0.0f));
			containedFields.Add("RoughHeight", new DataSetInternalField("RoughHeight", ReportStrings.ID.DESC_ROUGHHEIGHT, ReportStrings.ID.DISPLAY_ROUGHHEIGHT, typeof(float), 0.0f));
			containedFields.Add("HeaderHeight", new DataSetInternalField("HeaderHeight", ReportStrings.ID.DESC_HEADERHEIGHT, ReportStrings.ID.DISPLAY_HEADERHEIGHT, typeof(float), 0.0f));
			containedFields.Add("FirstSillCripple", new DataSetInternalField("FirstSillCripple", ReportStrings.ID.DESC_FIRSTSILLCRIPPLE, ReportStrings.ID.DISPLAY_FIRSTSILLCRIPPLE, typeof(float), 0.0f));
			containedFields.Add("FirstHeaderCripple", new DataSetInternalField("FirstHeaderCripple", ReportStrings.ID.DESC_FIRSTHEADERCRIPPLE, ReportStrings.ID.DISPLAY_FIRSTHEADERCRIPPLE, typeof(float), 0.0f));
			containedFields.Add("LeftMost", new DataSetInternalField("LeftMost", ReportStrings.ID.DESC_LEFTMOST, ReportStrings.ID.DISPLAY_LEFTMOST, typeof(float), 0.0f));
			containedFields.Add("RightMost", new DataSetInternalField("RightMost", ReportStrings.ID.DESC_RIGHTMOST, ReportStrings.ID.DISPLAY_RIGHTMOST, typeof(float), 0.0f));
			containedFields.Add("MemberTypeName", new DataSetInternalField("MemberTypeName", ReportStrings.ID.DESC_MEMBERTYPENAME, ReportStrings.ID.DISPLAY_MEMBERTYPENAME, typeof(string), string.Empty));
			containedFields.Add("MemberTypeID", new DataSetInternalField("MemberTypeID", ReportStrings.ID.DESC_MEMBERTYPEID, ReportStrings.ID.DISPLAY_MEMBERTYPEID, typeof(string), string.Empty));
			containedFields.Add("MemberLength", new DataSetInternalField("MemberLength", ReportStrings.ID.DESC_MEMBERLENGTH, ReportStrings.ID.DISPLAY_MEMBERLENGTH, typeof(float), 0.0f));
			containedFields.Add("MemberMaterial", new DataSetInternalField("MemberMaterial", ReportStrings.ID.DESC_MEMBERMATERIAL, ReportStrings.ID.DISPLAY_MEMBERMATERIAL, typeof(string), string.Empty));
			// The ply fields and the consolidation and shoulder IDs below share the -1 default for
			// unset.
			containedFields.Add("LeftFlushHeaderCripplePly", new DataSetInternalField("LeftFlushHeaderCripplePly", ReportStrings.ID.DESC_LEFTFLUSHHEADERCRIPPLEPLY, ReportStrings.ID.DISPLAY_LEFTFLUSHHEADERCRIPPLEPLY, typeof(int), -1));
			containedFields.Add("RightFlushHeaderCripplePly", new DataSetInternalField("RightFlushHeaderCripplePly", ReportStrings.ID.DESC_RIGHTFLUSHHEADERCRIPPLEPLY, ReportStrings.ID.DISPLAY_RIGHTFLUSHHEADERCRIPPLEPLY, typeof(int), -1));
			containedFields.Add("LeftFlushSillCripplePly", new DataSetInternalField("LeftFlushSillCripplePly", ReportStrings.ID.DESC_LEFTFLUSHSILLCRIPPLEPLY, ReportStrings.ID.DISPLAY_LEFTFLUSHSILLCRIPPLEPLY, typeof(int), -1));
			containedFields.Add("RightFlushSillCripplePly", new DataSetInternalField("RightFlushSillCripplePly", ReportStrings.ID.DESC_RIGHTFLUSHSILLCRIPPLEPLY, ReportStrings.ID.DISPLAY_RIGHTFLUSHSILLCRIPPLEPLY, typeof(int), -1));
			containedFields.Add("SillCrippleSpacing", new DataSetInternalField("SillCrippleSpacing", ReportStrings.ID.DESC_SILLCRIPPLESPACING, ReportStrings.ID.DISPLAY_SILLCRIPPLESPACING, typeof(float), 0.0f));
			containedFields.Add("HeaderCrippleSpacing", new DataSetInternalField("HeaderCrippleSpacing", ReportStrings.ID.DESC_HEADERCRIPPLESPACING, ReportStrings.ID.DISPLAY_HEADERCRIPPLESPACING, typeof(float), 0.0f));
			containedFields.Add("ComponentTypeID", new DataSetInternalField("ComponentTypeID", ReportStrings.ID.DESC_COMPONENTTYPEID, ReportStrings.ID.DISPLAY_COMPONENTTYPEID, typeof(string), string.Empty));
			containedFields.Add("ComponentConsolidationID", new DataSetInternalField("ComponentConsolidationID", ReportStrings.ID.DESC_COMPONENTCONSOLIDATIONID, ReportStrings.ID.DISPLAY_COMPONENTCONSOLIDATIONID, typeof(int), -1));
			containedFields.Add("ConsolidatedCount", new DataSetInternalField("ConsolidatedCount", ReportStrings.ID.DESC_CONSOLIDATEDCOUNT, ReportStrings.ID.DISPLAY_CONSOLIDATEDCOUNT, typeof(int), -1));
			containedFields.Add("LeftShoulderID", new DataSetInternalField("LeftShoulderID", ReportStrings.ID.DESC_LEFTSHOULDERID, ReportStrings.ID.DISPLAY_LEFTSHOULDERID, typeof(int), -1));
			containedFields.Add("RightShoulderID", new DataSetInternalField("RightShoulderID", ReportStrings.ID.DESC_RIGHTSHOULDERID, ReportStrings.ID.DISPLAY_RIGHTSHOULDERID, typeof(int), -1));
			// Declared as typeof(object) but given string.Empty, so the stored runtime type is
			// string until something else is assigned. The same holds for PartTypeEnum, Portal and
			// MeasureCrippleFrom.
			containedFields.Add("WallObj", new DataSetInternalField("WallObj", ReportStrings.ID.DESC_WALLOBJ, ReportStrings.ID.DISPLAY_WALLOBJ, typeof(object), string.Empty));
			// The row registers itself as this field's default and passes an extra false argument
			// that no other registration uses. The copy constructor reassigns the field so that it
			// points at the new row.
			containedFields.Add("ThisRow", new DataSetInternalField("ThisRow", ReportStrings.ID.DESC_THISROW, ReportStrings.ID.DISPLAY_THISROW, typeof(IDataRow), this, false));
			containedFields.Add("MemberIsVertical", new DataSetInternalField("MemberIsVertical", ReportStrings.ID.DESC_MEMBERISVERTICAL, ReportStrings.ID.DISPLAY_MEMBERISVERTICAL, typeof(bool), false));
			// The float literals widen to the double coordinates that System.Windows.Point uses.
			containedFields.Add("BottomPlateWallLabelLocation", new DataSetInternalField("BottomPlateWallLabelLocation", ReportStrings.ID.DESC_BOTTOMPLATEWALLLABELLOCATION, ReportStrings.ID.DISPLAY_BOTTOMPLATEWALLLABELLOCATION, typeof(System.Windows.Point), new System.Windows.Point(0.0f, 0.0f)));
			containedFields.Add("BottomPlateWallLabel", new DataSetInternalField("BottomPlateWallLabel", ReportStrings.ID.DESC_BOTTOMPLATEWALLLABEL, ReportStrings.ID.DISPLAY_BOTTOMPLATEWALLLABEL, typeof(string), string.Empty));
			containedFields.Add("PartTypeEnum", new DataSetInternalField("PartTypeEnum", ReportStrings.ID.DESC_PARTTYPEENUM, ReportStrings.ID.DISPLAY_PARTTYPEENUM, typeof(object), string.Empty));
			containedFields.Add("IsBottomPlateConnected", new DataSetInternalField("IsBottomPlateConnected", ReportStrings.ID.DESC_ISBOTTOMPLATECONNECTED, ReportStrings.ID.DISPLAY_ISBOTTOMPLATECONNECTED, typeof(bool), false));
			containedFields.Add("IsTopPlateConnected", new DataSetInternalField("IsTopPlateConnected", ReportStrings.ID.DESC_ISTOPPLATECONNECTED, ReportStrings.ID.DISPLAY_ISTOPPLATECONNECTED, typeof(bool), false));
			// Each Point[] field gets its own new zero-length array, so a new row's array fields
			// don't start out sharing one array instance.
			containedFields.Add("BottomPoints", new DataSetInternalField("BottomPoints", ReportStrings.ID.DESC_BOTTOMPOINTS, ReportStrings.ID.DISPLAY_BOTTOMPOINTS, typeof(Point[]), new System.Windows.Point[0]));
			containedFields.Add("Portal", new DataSetInternalField("Portal", ReportStrings.ID.DESC_PORTAL, ReportStrings.ID.DISPLAY_PORTAL, typeof(object), string.Empty));
			containedFields.Add("PartLabel", new DataSetInternalField("PartLabel", ReportStrings.ID.DESC_PARTLABEL, ReportStrings.ID.DISPLAY_PARTLABEL, typeof(string), string.Empty));
			containedFields.Add("SheathingSheetFull", new DataSetInternalField("SheathingSheetFull", ReportStrings.ID.DESC_SHEATHINGSHEETFULL, ReportStrings.ID.DISPLAY_SHEATHINGSHEETFULL, typeof(bool), false));
			containedFields.Add("LabelLocation", new DataSetInternalField("LabelLocation", ReportStrings.ID.DESC_LABELLOCATION, ReportStrings.ID.DISPLAY_LABELLOCATION, typeof(Point[]), new System.Windows.Point[0]));
			containedFields.Add("LabelLineSegment", new DataSetInternalField("LabelLineSegment", ReportStrings.ID.DESC_LABELLINESEGMENT, ReportStrings.ID.DISPLAY_LABELLINESEGMENT, typeof(Point[]), new System.Windows.Point[0]));
			containedFields.Add("ElevationPoints", new DataSetInternalField("ElevationPoints", ReportStrings.ID.DESC_ELEVATIONPOINTS, ReportStrings.ID.DISPLAY_ELEVATIONPOINTS, typeof(Point[]), new System.Windows.Point[0]));
			containedFields.Add("MeasureCrippleFrom", new DataSetInternalField("MeasureCrippleFrom", ReportStrings.ID.DESC_MEASURECRIPPLEFROM, ReportStrings.ID.DISPLAY_MEASURECRIPPLEFROM, typeof(object), string.Empty));
			containedFields.Add("IsElevationHatched", new DataSetInternalField("IsElevationHatched", ReportStrings.ID.DESC_ISELEVATIONHATCHED, ReportStrings.ID.DISPLAY_ISELEVATIONHATCHED, typeof(bool), false));
			containedFields.Add("BundleUniqueID", new DataSetInternalField("BundleUniqueID", ReportStrings.ID.DESC_BUNDLEUNIQUEID, ReportStrings.ID.DISPLAY_BUNDLEUNIQUEID, typeof(string), string.Empty));
			containedFields.Add("PanelUniqueID", new DataSetInternalField("PanelUniqueID", ReportStrings.ID.DESC_PANELUNIQUEID, ReportStrings.ID.DISPLAY_PANELUNIQUEID, typeof(string), string.Empty));
			containedFields.Add("RowContainsSheathingInfo", new DataSetInternalField("RowContainsSheathingInfo", ReportStrings.ID.DESC_ROWCONTAINSSHEATHINGINFO, ReportStrings.ID.DISPLAY_ROWCONTAINSSHEATHINGINFO, typeof(bool), false));
			containedFields.Add("IsCustomComponent", new DataSetInternalField("IsCustomComponent", ReportStrings.ID.DESC_ISCUSTOMCOMPONENT, ReportStrings.ID.DISPLAY_ISCUSTOMCOMPONENT, typeof(bool), false));
	        
			// The MaterialInfo_ fields default to Guid.Empty, 0.0f, an empty string and false,
			// each matching its getter's cast.
			containedFields.Add("MaterialInfo_MaterialID", new DataSetInternalField("MaterialInfo_MaterialID", ReportStrings.ID.DESC_MATERIALINFO_ID, ReportStrings.ID.DISPLAY_MATERIALINFO_ID, typeof(Guid), Guid.Empty));
            containedFields.Add("MaterialInfo_StockLength", new DataSetInternalField("MaterialInfo_StockLength", ReportStrings.ID.DESC_MATERIALINFO_STOCKLENGTH, ReportStrings.ID.DISPLAY_MATERIALINFO_STOCKLENGTH, typeof(float), 0.0f));
            containedFields.Add("MaterialInfo_PanelType", new DataSetInternalField("MaterialInfo_PanelType", ReportStrings.ID.DESC_MATERIALINFO_PANELTYPE, ReportStrings.ID.DISPLAY_MATERIALINFO_PANELTYPE, typeof(string), string.Empty));
            containedFields.Add("MaterialInfo_ActualBoardLength", new DataSetInternalField("MaterialInfo_ActualBoardLength", ReportStrings.ID.DESC_MATERIALINFO_ACTUALBOARDLENGTH, ReportStrings.ID.DISPLAY_MATERIALINFO_ACTUALBOARDLENGTH, typeof(float), 0.0f));
            containedFields.Add("MaterialInfo_IsPrecut", new DataSetInternalField("MaterialInfo_IsPrecut", ReportStrings.ID.DESC_MATERIALINFO_ISPRECUT, ReportStrings.ID.DISPLAY_MATERIALINFO_ISPRECUT, typeof(bool), false));
            containedFields.Add("ParentWallUniqueID", new DataSetInternalField("ParentWallUniqueID", ReportStrings.ID.DESC_PARENT_WALL_ID, ReportStrings.ID.DISPLAY_PARENT_WALL_ID, typeof(string), string.Empty));
            containedFields.Add("SillHeight", new DataSetInternalField("SillHeight", ReportStrings.ID.DESC_SILLHEIGHT, ReportStrings.ID.DISPLAY_SILLHEIGHT, typeof(float), 0.0f));
            // 0 is an int literal, which matches the (int) cast in the MemberBuildOrder getter.
            // The float fields use the f suffix for the same reason.
            containedFields.Add("MemberBuildOrder", new DataSetInternalField("MemberBuildOrder", ReportStrings.ID.DESC_MEMBERBUILDORDER, ReportStrings.ID.DISPLAY_MEMBERBUILDORDER, typeof(int), 0));
            containedFields.Add("MemberStudLocation", new DataSetInternalField("MemberStudLocation", ReportStrings.ID.DESC_MEMBERSTUDLOCATION, ReportStrings.ID.DISPLAY_MEMBERSTUDLOCATION, typeof(string), string.Empty));
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="rowToCopy"></param>
        public ComponentRow(ComponentRow rowToCopy) : this()
        {
			// The ": this()" chain runs first, so every key already exists with its default before
			// these assignments overwrite the entries through the typed setters. No setter reads
			// another field, so the order of the assignments does not matter.
			JobName = rowToCopy.JobName;
			LevelName = rowToCopy.LevelName;
			WallName = rowToCopy.WallName;
			MFBaseUnit = rowToCopy.MFBaseUnit;
			MFRefUnit = rowToCopy.MFRefUnit;
			ComponentName = rowToCopy.ComponentName;
			BundleName = rowToCopy.BundleName;
			// The int, float and bool values are copied by value, and an unset -1 in the source
			// stays -1 here.
			BundleRow = rowToCopy.BundleRow;
			BundleMemberNumber = rowToCopy.BundleMemberNumber;
			RoughWidth = rowToCopy.RoughWidth;
			RoughHeight = rowToCopy.RoughHeight;
			HeaderHeight = rowToCopy.HeaderHeight;
			FirstSillCripple = rowToCopy.FirstSillCripple;
			FirstHeaderCripple = rowToCopy.FirstHeaderCripple;
			LeftMost = rowToCopy.LeftMost;
			RightMost = rowToCopy.RightMost;
			MemberTypeName = rowToCopy.MemberTypeName;
			MemberTypeID = rowToCopy.MemberTypeID;
			MemberLength = rowToCopy.MemberLength;
			MemberMaterial = rowToCopy.MemberMaterial;
			LeftFlushHeaderCripplePly = rowToCopy.LeftFlushHeaderCripplePly;
			RightFlushHeaderCripplePly = rowToCopy.RightFlushHeaderCripplePly;
			LeftFlushSillCripplePly = rowToCopy.LeftFlushSillCripplePly;
			RightFlushSillCripplePly = rowToCopy.RightFlushSillCripplePly;
			SillCrippleSpacing = rowToCopy.SillCrippleSpacing;
			HeaderCrippleSpacing = rowToCopy.HeaderCrippleSpacing;
			ComponentTypeID = rowToCopy.ComponentTypeID;
			ComponentConsolidationID = rowToCopy.ComponentConsolidationID;
			ConsolidatedCount = rowToCopy.ConsolidatedCount;
			LeftShoulderID = rowToCopy.LeftShoulderID;
			RightShoulderID = rowToCopy.RightShoulderID;
			// WallObj, PartTypeEnum, Portal and MeasureCrippleFrom are passed through as they are,
			// with no conversion or cloning in this constructor.
			WallObj = rowToCopy.WallObj;
			// Not taken from the source: the source's ThisRow points at the source row, so copying
			// it would make the new row refer back to the original.
			ThisRow = this;
			MemberIsVertical = rowToCopy.MemberIsVertical;
			// Point is a struct, so the assignment copies its coordinates.
			BottomPlateWallLabelLocation = rowToCopy.BottomPlateWallLabelLocation;
			BottomPlateWallLabel = rowToCopy.BottomPlateWallLabel;
			PartTypeEnum = rowToCopy.PartTypeEnum;
			IsBottomPlateConnected = rowToCopy.IsBottomPlateConnected;
			IsTopPlateConnected = rowToCopy.IsTopPlateConnected;
			// The arrays from the source are assigned here without being duplicated by this
			// constructor. They replace the empty arrays that this() created.
			BottomPoints = rowToCopy.BottomPoints;
			Portal = rowToCopy.Portal;
			PartLabel = rowToCopy.PartLabel;
			SheathingSheetFull = rowToCopy.SheathingSheetFull;
			LabelLocation = rowToCopy.LabelLocation;
			LabelLineSegment = rowToCopy.LabelLineSegment;
			ElevationPoints = rowToCopy.ElevationPoints;
			MeasureCrippleFrom = rowToCopy.MeasureCrippleFrom;
			IsElevationHatched = rowToCopy.IsElevationHatched;
			BundleUniqueID = rowToCopy.BundleUniqueID;
			PanelUniqueID = rowToCopy.PanelUniqueID;
            // Sheathing and custom-component flags are copied like the other bools.
            RowContainsSheathingInfo = rowToCopy.RowContainsSheathingInfo;
			IsCustomComponent = rowToCopy.IsCustomComponent;
	        
			// The material-info block is copied field by field, in the same order as it was
			// registered.
			MaterialInfo_MaterialID = rowToCopy.MaterialInfo_MaterialID;
            MaterialInfo_StockLength = rowToCopy.MaterialInfo_StockLength;
            MaterialInfo_PanelType = rowToCopy.MaterialInfo_PanelType;
            MaterialInfo_ActualBoardLength = rowToCopy.MaterialInfo_ActualBoardLength;
            MaterialInfo_IsPrecut = rowToCopy.MaterialInfo_IsPrecut;
            ParentWallUniqueID = rowToCopy.ParentWallUniqueID;
            SillHeight = rowToCopy.SillHeight;
            MemberBuildOrder = rowToCopy.MemberBuildOrder;
            // Each property declared above has a matching assignment here. A new field left out of
            // this list would keep its default in copies, for example -1 for an int field
            // registered the way BundleRow is.
            MemberStudLocation = rowToCopy.MemberStudLocation;
        }
    }
}
