/*
 * Declares the schema of a reporting data set named "APWallDesignEngineMaster", which groups wall
 * design results: joints, loads, load cases, materials and restraints, panel strength and
 * deflection, reactions, timber, lintels, wind and uplift. GetDataSetItems builds a fresh list of
 * DataSetField entries on every call. Each entry pairs a column name with a display string ID, a
 * description string ID, a CLR type and a default value. The remaining members describe the data
 * set itself: its name, localized display name, description and category. They also state that it
 * has no table interfaces, row interfaces or query parameters, and that it is licensed and visible
 * only when the Advanced configuration is active. The class holds no state, so its members can be
 * read in any order.
 */
using System.Collections.Generic;

using LormeNix.Settings;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

using Daldaren.Utilities;

namespace LormeNix.Structure.Reporting.DataSets
{
    // Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
    using Configuration = LormeNix.Settings.Configuration;
	/// <summary>
	/// Implements IDataSetCreator purely declaratively: the schema is rebuilt on each call, and
	/// nothing is cached or stored in fields.
	/// </summary>
	public class MasterAPWallDesignEngineDataSet : IDataSetCreator
	{
		/// <summary>
		/// Returns a new list each time, so a caller that adds or removes entries changes only its
		/// own copy. Fields appear in the order they are added, grouped by the section comments
		/// below. Each name is distinct within the list, so a new field needs a new name.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			// Each DataSetField takes five arguments: a column name, an IDS_ string ID for its
			// label, an IDD_ string ID for its description, the value type, and a default whose
			// runtime type matches that type.
			List<DataSetField> dataSetFieldList1 = new List<DataSetField>();
			// Joint fields
			dataSetFieldList1.Add(new DataSetField("JointID", ReportStrings.ID.IDS_ID_294612, ReportStrings.ID.IDD_ID_294613, typeof(int), 0));
			// Joint coordinates are floats defaulting to 0.0f, so an unset joint reads as the
			// origin rather than as missing.
			dataSetFieldList1.Add(new DataSetField("JointLocationX", ReportStrings.ID.IDS_ID_294614, ReportStrings.ID.IDD_ID_294615, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("JointLocationY", ReportStrings.ID.IDS_ID_294616, ReportStrings.ID.IDD_ID_294617, typeof(float), 0.0f));
			// The member list is carried as a single string, not as a collection, so any joining
			// of member names into one value happens wherever the rows are filled.
			dataSetFieldList1.Add(new DataSetField("MembersInChord", ReportStrings.ID.IDS_ID_294618, ReportStrings.ID.IDD_ID_294619, typeof(string), string.Empty));
			// Messages are also one string field, which lets a joint carry several messages in one
			// value.
			dataSetFieldList1.Add(new DataSetField("MessageList", ReportStrings.ID.IDS_ID_294620, ReportStrings.ID.IDD_ID_294621, typeof(string), string.Empty));

			// WallDesign fields (all @joint 0,0 for now)
			dataSetFieldList1.Add(new DataSetField("BuildingClass", ReportStrings.ID.IDS_ID_294622, ReportStrings.ID.IDD_ID_294623, typeof(string), string.Empty));
			// Importance level is typed as text rather than a number, with an empty-string
			// default.
			dataSetFieldList1.Add(new DataSetField("ImportanceLevel", ReportStrings.ID.IDS_ID_294624, ReportStrings.ID.IDD_ID_294625, typeof(string), string.Empty));
			// k6 is the one boolean in this design group and defaults to false.
			dataSetFieldList1.Add(new DataSetField("k6", ReportStrings.ID.IDS_ID_294626, ReportStrings.ID.IDD_ID_294627, typeof(bool), false));
			dataSetFieldList1.Add(new DataSetField("ComponentDesignType", ReportStrings.ID.IDS_ID_294628, ReportStrings.ID.IDD_ID_294629, typeof(string), string.Empty));
			// StudSpacing and MemberSpan are floats, while GridFactor below is a string, so the
			// three cannot be combined arithmetically without conversion.
			dataSetFieldList1.Add(new DataSetField("StudSpacing", ReportStrings.ID.IDS_ID_294630, ReportStrings.ID.IDD_ID_294631, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("MemberSpan", ReportStrings.ID.IDS_ID_294632, ReportStrings.ID.IDD_ID_294633, typeof(float), 0.0f));
			// The string IDs for this group run from 294622 to 294635, and the load-combination
			// group continues from 294636.
			dataSetFieldList1.Add(new DataSetField("GridFactor", ReportStrings.ID.IDS_ID_294634, ReportStrings.ID.IDD_ID_294635, typeof(string), string.Empty));

			// LoadCombinations for current WallDesign
			dataSetFieldList1.Add(new DataSetField("LiveLoadCategory", ReportStrings.ID.IDS_ID_294640, ReportStrings.ID.IDD_ID_294641, typeof(string), string.Empty));
			// The live-load fields take string IDs 294640 to 294645, yet they are listed before
			// LoadSet and LoadLabel, which use 294636 to 294639. List order therefore does not
			// follow string-ID order.
			dataSetFieldList1.Add(new DataSetField("LiveLoadConcentrated", ReportStrings.ID.IDS_ID_294642, ReportStrings.ID.IDD_ID_294643, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("LiveLoadDistributed", ReportStrings.ID.IDS_ID_294644, ReportStrings.ID.IDD_ID_294645, typeof(float), 0.0f));
			// LoadSet and LoadLabel are plain strings with empty defaults.
			dataSetFieldList1.Add(new DataSetField("LoadSet", ReportStrings.ID.IDS_ID_294636, ReportStrings.ID.IDD_ID_294637, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("LoadLabel", ReportStrings.ID.IDS_ID_294638, ReportStrings.ID.IDD_ID_294639, typeof(string), string.Empty));

			// Loads in WallDesignLoadCase
			dataSetFieldList1.Add(new DataSetField("LoadLocationStart", ReportStrings.ID.IDS_ID_294646, ReportStrings.ID.IDD_ID_294647, typeof(float), 0.0f));
			// A load is described by a start point and an end point. With LoadIsDistributed false,
			// the End fields keep their 0.0f defaults unless a value is set.
			dataSetFieldList1.Add(new DataSetField("LoadMagnitudeStart", ReportStrings.ID.IDS_ID_294648, ReportStrings.ID.IDD_ID_294649, typeof(float), 0.0f));
			// Flags whether the load spans from start to end or acts at the start point only.
			dataSetFieldList1.Add(new DataSetField("LoadIsDistributed", ReportStrings.ID.IDS_ID_294650, ReportStrings.ID.IDD_ID_294651, typeof(bool), false));
			// LoadLocationEnd and LoadMagnitudeEnd pair with the Start fields above to describe a
			// load that varies over its length.
			dataSetFieldList1.Add(new DataSetField("LoadLocationEnd", ReportStrings.ID.IDS_ID_294652, ReportStrings.ID.IDD_ID_294653, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("LoadMagnitudeEnd", ReportStrings.ID.IDS_ID_294654, ReportStrings.ID.IDD_ID_294655, typeof(float), 0.0f));
			// The direction is stored as text, so no numeric encoding of direction is implied by
			// this schema.
			dataSetFieldList1.Add(new DataSetField("LoadDirection", ReportStrings.ID.IDS_ID_294656, ReportStrings.ID.IDD_ID_294657, typeof(string), string.Empty));
			// LoadCaseNumber is the load-case key for these load rows. Panel, reaction and uplift
			// rows each have their own case-number field further down.
			dataSetFieldList1.Add(new DataSetField("LoadCaseNumber", ReportStrings.ID.IDS_ID_294658, ReportStrings.ID.IDD_ID_294659, typeof(int), 0));
			dataSetFieldList1.Add(new DataSetField("LoadCaseName", ReportStrings.ID.IDS_ID_294660, ReportStrings.ID.IDD_ID_294661, typeof(string), string.Empty));

			// Year of Load duration for timber
			dataSetFieldList1.Add(new DataSetField("DOLWoodDry", ReportStrings.ID.IDS_ID_294662, ReportStrings.ID.IDD_ID_294663, typeof(float), 0.0f));

			// Roof Material, restraint, spacing, Attachment
			dataSetFieldList1.Add(new DataSetField("RoofMaterialName", ReportStrings.ID.IDS_ID_294664, ReportStrings.ID.IDD_ID_294665, typeof(string), string.Empty));
			// Each material group follows the same pattern: name (string), dead load and restraint
			// spacing (float), fixing method (string), restraint method (int) and spacing method
			// (string).
			dataSetFieldList1.Add(new DataSetField("RoofMaterialDeadLoad", ReportStrings.ID.IDS_ID_294666, ReportStrings.ID.IDD_ID_294667, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("RoofRestraintSpacing", ReportStrings.ID.IDS_ID_294668, ReportStrings.ID.IDD_ID_294669, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("RoofFixingMethod", ReportStrings.ID.IDS_ID_294670, ReportStrings.ID.IDD_ID_294671, typeof(string), string.Empty));
			// RoofRestraintMethod is an int defaulting to 0, unlike the string-typed fixing and
			// spacing methods beside it.
			dataSetFieldList1.Add(new DataSetField("RoofRestraintMethod", ReportStrings.ID.IDS_ID_294672, ReportStrings.ID.IDD_ID_294673, typeof(int), 0));
			dataSetFieldList1.Add(new DataSetField("RoofSpacingMethod", ReportStrings.ID.IDS_ID_294674, ReportStrings.ID.IDD_ID_294675, typeof(string), string.Empty));

			// Ceiling Material, restraint, spacing, Attachment
			dataSetFieldList1.Add(new DataSetField("CeilingMaterialName", ReportStrings.ID.IDS_ID_294676, ReportStrings.ID.IDD_ID_294677, typeof(string), string.Empty));
			// Ceiling fields mirror the roof group, but here the spacing method is listed before
			// the restraint method.
			dataSetFieldList1.Add(new DataSetField("CeilingMaterialDeadLoad", ReportStrings.ID.IDS_ID_294678, ReportStrings.ID.IDD_ID_294679, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("CeilingRestraintSpacing", ReportStrings.ID.IDS_ID_294680, ReportStrings.ID.IDD_ID_294681, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("CeilingFixingMethod", ReportStrings.ID.IDS_ID_294682, ReportStrings.ID.IDD_ID_294683, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("CeilingSpacingMethod", ReportStrings.ID.IDS_ID_294684, ReportStrings.ID.IDD_ID_294685, typeof(string), string.Empty));
			// CeilingRestraintMethod is an int like the roof and floor versions.
			dataSetFieldList1.Add(new DataSetField("CeilingRestraintMethod", ReportStrings.ID.IDS_ID_294686, ReportStrings.ID.IDD_ID_294687, typeof(int), 0));

			// Floor Material, restraint, spacing, Attachment
			dataSetFieldList1.Add(new DataSetField("FloorMaterialName", ReportStrings.ID.IDS_ID_294688, ReportStrings.ID.IDD_ID_294689, typeof(string), string.Empty));
			// Floor fields follow the roof ordering, with the restraint method before the spacing
			// method.
			dataSetFieldList1.Add(new DataSetField("FloorMaterialDeadLoad", ReportStrings.ID.IDS_ID_294690, ReportStrings.ID.IDD_ID_294691, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("FloorRestraintSpacing", ReportStrings.ID.IDS_ID_294692, ReportStrings.ID.IDD_ID_294693, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("FloorFixingMethod", ReportStrings.ID.IDS_ID_294694, ReportStrings.ID.IDD_ID_294695, typeof(string), string.Empty));
			// FloorRestraintMethod is an int with a default of 0.
			dataSetFieldList1.Add(new DataSetField("FloorRestraintMethod", ReportStrings.ID.IDS_ID_294696, ReportStrings.ID.IDD_ID_294697, typeof(int), 0));
			dataSetFieldList1.Add(new DataSetField("FloorSpacingMethod", ReportStrings.ID.IDS_ID_294698, ReportStrings.ID.IDD_ID_294699, typeof(string), string.Empty));

			// Wall Material, restraint, spacing, Attachment
			dataSetFieldList1.Add(new DataSetField("WallMaterialName", ReportStrings.ID.IDS_ID_294700, ReportStrings.ID.IDD_ID_294701, typeof(string), string.Empty));
			// The wall group has only name, dead load, restraint spacing, fixing method and
			// spacing method. It declares no WallRestraintMethod field, unlike the roof, ceiling
			// and floor groups.
			dataSetFieldList1.Add(new DataSetField("WallMaterialDeadLoad", ReportStrings.ID.IDS_ID_294702, ReportStrings.ID.IDD_ID_294703, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("WallRestraintSpacing", ReportStrings.ID.IDS_ID_294704, ReportStrings.ID.IDD_ID_294705, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("WallFixingMethod", ReportStrings.ID.IDS_ID_294706, ReportStrings.ID.IDD_ID_294707, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("WallSpacingMethod", ReportStrings.ID.IDS_ID_294708, ReportStrings.ID.IDD_ID_294709, typeof(string), string.Empty));

			// Strength/Serviceability, Deflection per panel
			dataSetFieldList1.Add(new DataSetField("PanelLoadCaseNumber", ReportStrings.ID.IDS_ID_294710, ReportStrings.ID.IDD_ID_294711, typeof(int), 0));
			// From here on, each field belongs to a panel result row keyed by PanelLoadCaseNumber
			// and PanelNumber below.
			dataSetFieldList1.Add(new DataSetField("AxialForce", ReportStrings.ID.IDS_ID_294712, ReportStrings.ID.IDD_ID_294713, typeof(float), 0.0f));
			// k12XX and k12YY are separate floats for the two axes, and k12Bend below is a third
			// float for bending.
			dataSetFieldList1.Add(new DataSetField("k12XX", ReportStrings.ID.IDS_ID_294714, ReportStrings.ID.IDD_ID_294715, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("k12YY", ReportStrings.ID.IDS_ID_294716, ReportStrings.ID.IDD_ID_294717, typeof(float), 0.0f));
			// Moment and AxialForce are stored as raw floats; the schema itself attaches no unit
			// to them.
			dataSetFieldList1.Add(new DataSetField("Moment", ReportStrings.ID.IDS_ID_294718, ReportStrings.ID.IDD_ID_294719, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("k12Bend", ReportStrings.ID.IDS_ID_294720, ReportStrings.ID.IDD_ID_294721, typeof(float), 0.0f));
			// CSI is a float defaulting to 0.0f, so an unset row reads as zero.
			dataSetFieldList1.Add(new DataSetField("CSI", ReportStrings.ID.IDS_ID_294722, ReportStrings.ID.IDD_ID_294723, typeof(float), 0.0f));
			// Panel deflection and the two joint deflections are stored separately, so each can be
			// reported on its own.
			dataSetFieldList1.Add(new DataSetField("PanelDeflection", ReportStrings.ID.IDS_ID_294724, ReportStrings.ID.IDD_ID_294725, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("JointDeflectionStart", ReportStrings.ID.IDS_ID_294726, ReportStrings.ID.IDD_ID_294727, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("JointDeflectionEnd", ReportStrings.ID.IDS_ID_294728, ReportStrings.ID.IDD_ID_294729, typeof(float), 0.0f));
			// PanelNumber is an int, whereas PanelID in the Design group is a string.
			dataSetFieldList1.Add(new DataSetField("PanelNumber", ReportStrings.ID.IDS_ID_294730, ReportStrings.ID.IDD_ID_294731, typeof(int), 0));
			// FromJoint and ToJoint reuse the lower string-ID range (294580 to 294583) instead of
			// continuing the 2947xx sequence.
			dataSetFieldList1.Add(new DataSetField("FromJoint", ReportStrings.ID.IDS_ID_294580, ReportStrings.ID.IDD_ID_294581, typeof(int), 0));
			dataSetFieldList1.Add(new DataSetField("ToJoint", ReportStrings.ID.IDS_ID_294582, ReportStrings.ID.IDD_ID_294583, typeof(int), 0));
			// PanelLength is a float.
			dataSetFieldList1.Add(new DataSetField("PanelLength", ReportStrings.ID.IDS_ID_294732, ReportStrings.ID.IDD_ID_294733, typeof(float), 0.0f));

			// Reactions
			dataSetFieldList1.Add(new DataSetField("ReactionJointID", ReportStrings.ID.IDS_ID_294734, ReportStrings.ID.IDD_ID_294735, typeof(int), 0));
			// ReactionLoadCaseNumber also draws its label and description IDs from the lower
			// 29458x range.
			dataSetFieldList1.Add(new DataSetField("ReactionLoadCaseNumber", ReportStrings.ID.IDS_ID_294586, ReportStrings.ID.IDD_ID_294587, typeof(int), 0));
			dataSetFieldList1.Add(new DataSetField("ReactionLoadCaseName", ReportStrings.ID.IDS_ID_294738, ReportStrings.ID.IDD_ID_294739, typeof(string), string.Empty));
			// Vertical and horizontal reactions are separate float columns, both defaulting to
			// 0.0f.
			dataSetFieldList1.Add(new DataSetField("VerticalReaction", ReportStrings.ID.IDS_ID_294740, ReportStrings.ID.IDD_ID_294741, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("HorizontalReaction", ReportStrings.ID.IDS_ID_294742, ReportStrings.ID.IDD_ID_294743, typeof(float), 0.0f));

			// Timber
			dataSetFieldList1.Add(new DataSetField("TimberLabel", ReportStrings.ID.IDS_ID_294744, ReportStrings.ID.IDD_ID_294745, typeof(string), string.Empty));
			// TimberQuantity is an int. Length, self weight and the two undersize dimensions are
			// floats, and the descriptive attributes are strings.
			dataSetFieldList1.Add(new DataSetField("TimberQuantity", ReportStrings.ID.IDS_ID_294746, ReportStrings.ID.IDD_ID_294747, typeof(int), 0));
			dataSetFieldList1.Add(new DataSetField("TimberLength", ReportStrings.ID.IDS_ID_294748, ReportStrings.ID.IDD_ID_294749, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("TimberSelfWeight", ReportStrings.ID.IDS_ID_294750, ReportStrings.ID.IDD_ID_294751, typeof(float), 0.0f));
			// Species, size, treatment, grade, strength group, condition and inventory are all
			// free-text fields with empty-string defaults.
			dataSetFieldList1.Add(new DataSetField("TimberSpecies", ReportStrings.ID.IDS_ID_294752, ReportStrings.ID.IDD_ID_294753, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("TimberSize", ReportStrings.ID.IDS_ID_294754, ReportStrings.ID.IDD_ID_294755, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("TimberTreatment", ReportStrings.ID.IDS_ID_294756, ReportStrings.ID.IDD_ID_294757, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("TimberGrade", ReportStrings.ID.IDS_ID_294758, ReportStrings.ID.IDD_ID_294759, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("TimberStrengthGroup", ReportStrings.ID.IDS_ID_294760, ReportStrings.ID.IDD_ID_294761, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("TimberCondition", ReportStrings.ID.IDS_ID_294762, ReportStrings.ID.IDD_ID_294763, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("TimberInventory", ReportStrings.ID.IDS_ID_294764, ReportStrings.ID.IDD_ID_294765, typeof(string), string.Empty));
			// The undersize depth and width default to 0.0f, so an unset value shows as zero.
			dataSetFieldList1.Add(new DataSetField("TimberUndersizeDepth", ReportStrings.ID.IDS_ID_294766, ReportStrings.ID.IDD_ID_294767, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("TimberUndersizeWidth", ReportStrings.ID.IDS_ID_294768, ReportStrings.ID.IDD_ID_294769, typeof(float), 0.0f));
			// MemberSpacing sits in the timber group, separate from StudSpacing in the wall design
			// group.
			dataSetFieldList1.Add(new DataSetField("MemberSpacing", ReportStrings.ID.IDS_ID_294770, ReportStrings.ID.IDD_ID_294771, typeof(float), 0.0f));

			// Design
			dataSetFieldList1.Add(new DataSetField("PanelID", ReportStrings.ID.IDS_ID_294588, ReportStrings.ID.IDD_ID_294589, typeof(string), string.Empty));
			// PanelID and DesignTag use string IDs 294588 to 294591, again from the lower range.
			dataSetFieldList1.Add(new DataSetField("DesignTag", ReportStrings.ID.IDS_ID_294590, ReportStrings.ID.IDD_ID_294591, typeof(string), string.Empty));
			// MemberDepth is a float.
			dataSetFieldList1.Add(new DataSetField("MemberDepth", ReportStrings.ID.IDS_ID_294772, ReportStrings.ID.IDD_ID_294773, typeof(float), 0.0f));

			//Software Version number,BuildingCode details
			dataSetFieldList1.Add(new DataSetField("SoftwareVersion", ReportStrings.ID.IDS_ID_294774, ReportStrings.ID.IDD_ID_294775, typeof(string), string.Empty));
			// SoftwareVersion and BuildingCode are strings; no format is imposed by this schema.
			dataSetFieldList1.Add(new DataSetField("BuildingCode", ReportStrings.ID.IDS_ID_294776, ReportStrings.ID.IDD_ID_294777, typeof(string), string.Empty));

			//Live load details for floor
			dataSetFieldList1.Add(new DataSetField("FloorLiveLoadCategoryName", ReportStrings.ID.IDS_ID_294778, ReportStrings.ID.IDD_ID_294779, typeof(string), string.Empty));
			// These floor live-load fields are separate from the LiveLoadConcentrated and
			// LiveLoadDistributed fields in the load-combination group.
			dataSetFieldList1.Add(new DataSetField("FloorLiveLoadConcentrated", ReportStrings.ID.IDS_ID_294780, ReportStrings.ID.IDD_ID_294781, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("FloorLiveLoadDistributed", ReportStrings.ID.IDS_ID_294782, ReportStrings.ID.IDD_ID_294783, typeof(float), 0.0f));
			// ImageData is the only field declared as object. Its default is an empty string,
			// which is still an object, so the value's type stays consistent with the declared
			// type.
			dataSetFieldList1.Add(new DataSetField("ImageData", ReportStrings.ID.IDS_ID_294786, ReportStrings.ID.IDD_ID_294787, typeof(object), string.Empty));

			// The wind load case name and both pressure-coefficient sets are held as strings, not
			// numbers.
			dataSetFieldList1.Add(new DataSetField("WindLoadcaseName", ReportStrings.ID.IDS_ID_294788, ReportStrings.ID.IDD_ID_294789, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("WindPressureCoefficientsInternal", ReportStrings.ID.IDS_ID_294790, ReportStrings.ID.IDD_ID_294791, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("WindPressureCoefficientsExternal", ReportStrings.ID.IDS_ID_294792, ReportStrings.ID.IDD_ID_294793, typeof(string), string.Empty));

			// DesignStatus and MemberType are plain strings with empty defaults.
			dataSetFieldList1.Add(new DataSetField("DesignStatus", ReportStrings.ID.IDS_ID_294794, ReportStrings.ID.IDD_ID_294795, typeof(string), string.Empty));
			dataSetFieldList1.Add(new DataSetField("MemberType", ReportStrings.ID.IDS_ID_294796, ReportStrings.ID.IDD_ID_294797, typeof(string), string.Empty));

			//Lintel fields (for Lintel Lintel Table Report)
			dataSetFieldList1.Add(new DataSetField("LintelLabel", ReportStrings.ID.IDS_ID_294798, ReportStrings.ID.IDD_ID_294799, typeof(string), string.Empty));
			// LintelPly is declared as a float rather than an int.
			dataSetFieldList1.Add(new DataSetField("LintelPly", ReportStrings.ID.IDS_ID_294800, ReportStrings.ID.IDD_ID_294801, typeof(float), 0.0f));
			// DesignWindSpeed is numeric, while WindClassification beside it is text.
			dataSetFieldList1.Add(new DataSetField("DesignWindSpeed", ReportStrings.ID.IDS_ID_294802, ReportStrings.ID.IDD_ID_294803, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("WindClassification", ReportStrings.ID.IDS_ID_294804, ReportStrings.ID.IDD_ID_294805, typeof(string), string.Empty));

			//Member Material,Jool Level Name,Stud Height, Entity ID of each member
			dataSetFieldList1.Add(new DataSetField("MemberMaterial", ReportStrings.ID.IDS_ID_294806, ReportStrings.ID.IDD_ID_294807, typeof(string), string.Empty));
			// JobLevelName is a string with an empty default.
			dataSetFieldList1.Add(new DataSetField("JobLevelName", ReportStrings.ID.IDS_ID_294808, ReportStrings.ID.IDD_ID_294809, typeof(string), string.Empty));
			// StudHeight is declared as a string, unlike the float StudSpacing and MemberSpan, so
			// it is carried as text.
			dataSetFieldList1.Add(new DataSetField("StudHeight", ReportStrings.ID.IDS_ID_294810, ReportStrings.ID.IDD_ID_294811, typeof(string), string.Empty));
			// The panel's model entity ID is held as a string, not an int.
			dataSetFieldList1.Add(new DataSetField("PanelModelEntityId", ReportStrings.ID.IDS_ID_294812, ReportStrings.ID.IDD_ID_294813, typeof(string), string.Empty));
			// PartTypeName is a string.
			dataSetFieldList1.Add(new DataSetField("PartTypeName", ReportStrings.ID.IDS_ID_294814, ReportStrings.ID.IDD_ID_294815, typeof(string), string.Empty));

			// StrengthRatio and ServiceabilityRatio are floats defaulting to 0.0f. CriticalLC is a
			// string, so it holds a name rather than a case number.
			dataSetFieldList1.Add(new DataSetField("StrengthRatio", ReportStrings.ID.IDS_ID_294816, ReportStrings.ID.IDD_ID_294817, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("ServiceabilityRatio", ReportStrings.ID.IDS_ID_294818, ReportStrings.ID.IDD_ID_294819, typeof(float), 0.0f));
			// CriticalLC is stored as text rather than as an int load-case number.
			dataSetFieldList1.Add(new DataSetField("CriticalLC", ReportStrings.ID.IDS_ID_294820, ReportStrings.ID.IDD_ID_294821, typeof(string), string.Empty));

			//Self weight Deflection 
			dataSetFieldList1.Add(new DataSetField("DLDeflection", ReportStrings.ID.IDS_ID_294822, ReportStrings.ID.IDD_ID_294823, typeof(float), 0.0f));

			//Calc Id for resource string access
			dataSetFieldList1.Add(new DataSetField("CalcID", ReportStrings.ID.IDS_ID_1537, ReportStrings.ID.IDD_ID_1538, typeof(string), string.Empty));

			//TimberSubComponent
			dataSetFieldList1.Add(new DataSetField("TimberSubComponentLabel", ReportStrings.ID.IDS_ID_294836, ReportStrings.ID.IDD_ID_294837, typeof(string), string.Empty));
			// TimberSpeciesLong is a separate column from TimberSpecies.
			dataSetFieldList1.Add(new DataSetField("TimberSpeciesLong", ReportStrings.ID.IDS_ID_294838, ReportStrings.ID.IDD_ID_294839, typeof(string), string.Empty));
			// MaxLay is typed as a string even though the name suggests a count.
			dataSetFieldList1.Add(new DataSetField("MaxLay", ReportStrings.ID.IDS_ID_294840, ReportStrings.ID.IDD_ID_294841, typeof(string), string.Empty));

			// Fields for annotations (which reference cad tools (user loads) not included in model)
			dataSetFieldList1.Add(new DataSetField("UserLoadNote", ReportStrings.ID.IDS_ID_294844, ReportStrings.ID.IDD_ID_294845, typeof(string), string.Empty));
			// UserLoadNote and UserLoadName are both strings with empty defaults.
			dataSetFieldList1.Add(new DataSetField("UserLoadName", ReportStrings.ID.IDS_ID_294846, ReportStrings.ID.IDD_ID_294847, typeof(string), string.Empty));

			// holdown labels on Panel
			dataSetFieldList1.Add(new DataSetField("UpliftSupportingMemberLabels", ReportStrings.ID.IDS_ID_294848, ReportStrings.ID.IDD_ID_294849, typeof(string), string.Empty));
			// The uplift location is stored as X and Y floats, in the same form as JointLocationX
			// and JointLocationY.
			dataSetFieldList1.Add(new DataSetField("UpliftLocationX", ReportStrings.ID.IDS_ID_294850, ReportStrings.ID.IDD_ID_294851, typeof(float), 0.0f));
			dataSetFieldList1.Add(new DataSetField("UpliftLocationY", ReportStrings.ID.IDS_ID_294852, ReportStrings.ID.IDD_ID_294853, typeof(float), 0.0f));
			// UpliftVerticalReaction is separate from the VerticalReaction field in the Reactions
			// group.
			dataSetFieldList1.Add(new DataSetField("UpliftVerticalReaction", ReportStrings.ID.IDS_ID_294854, ReportStrings.ID.IDD_ID_294855, typeof(float), 0.0f));
			// The default is -1, which makes this the only int field here whose default is not 0.
			// Code that tests for an unset uplift load case must compare against -1, because 0 can
			// be a real value.
			dataSetFieldList1.Add(new DataSetField("UpliftLoadCaseNumber", ReportStrings.ID.IDS_ID_294856, ReportStrings.ID.IDD_ID_294857, typeof(int), -1));
			// UpliftLoadCaseName is a string with an empty default.
			dataSetFieldList1.Add(new DataSetField("UpliftLoadCaseName", ReportStrings.ID.IDS_ID_294858, ReportStrings.ID.IDD_ID_294859, typeof(string), string.Empty));
            
			// The caller receives ownership of the newly built list.
			return dataSetFieldList1;
		}

		/// <summary>
		/// The name is a constant string, returned identically on every read.
		/// </summary>
		public string DataSetName => "APWallDesignEngineMaster";

		/// <summary>
		/// Each read allocates a new empty list, so the data set declares no table interfaces, and
		/// anything a caller adds to the list is discarded.
		/// </summary>
		public List<System.Type> TableInterfaces => new List<System.Type>();

		/// <summary>
		/// Each read returns a new empty list, so no row interfaces are declared.
		/// </summary>
		public List<System.Type> RowInterfaces => new List<System.Type>();

		/// <summary>
		/// Each read returns a new empty list, so the data set takes no query parameters.
		/// </summary>
		public List<QueryParameterField> QueryParameters => new List<QueryParameterField>(); 
		/// <summary>
		/// Returns an enum string ID rather than text, so the displayed label comes from wherever
		/// ReportStrings IDs are turned into text.
		/// </summary>
		public ReportStrings.ID DisplayName => ReportStrings.ID.IDS_ID_294578;

		/// <summary>
		/// The description is also a string ID, so its text comes from ReportStrings in the same
		/// way as the display name.
		/// </summary>
		public ReportStrings.ID Description => ReportStrings.ID.IDD_ID_294580;

		/// <summary>
		/// The category is another string ID, so its text is resolved the same way.
		/// </summary>
		public ReportStrings.ID Category => ReportStrings.ID.IDS_ID_294592;

		/// <summary>
		/// Configuration here is the alias declared inside the namespace, which points at
		/// LormeNix.Settings.Configuration. The result is true only when the current configuration
		/// is Advanced; under any other configuration this returns false.
		/// </summary>
		public bool ValidLicensing => ProgramConfiguration.IsCurrentConfiguration(Configuration.Advanced);

		/// <summary>
		/// Uses the same check as ValidLicensing, so the data set is visible exactly when it is
		/// licensed: both are true under Advanced and both are false otherwise.
		/// </summary>
		public bool IsVisible => ProgramConfiguration.IsCurrentConfiguration(Configuration.Advanced);
	}
}
