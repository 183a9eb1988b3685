/*
 * Stores one row of linear design report data as a set of named, typed entries in the inherited
 * containedFields collection, and gives each entry a strongly typed property. Each getter looks
 * its entry up by a string key and casts the stored Value back to the property's type; each setter
 * writes the value into that same entry. The parameterless constructor must run before any
 * property is used, because it is the only place the entries are added, each with its key, label
 * and description string IDs, CLR type and a starting argument. The copy constructor builds that
 * full set through this() and then copies the source row value by value through the same
 * properties.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	/// <summary>
	/// All of the row's data lives in containedFields inherited from BaseReportingRow. This class
	/// declares no storage of its own, only the typed accessors and the entry definitions, so every
	/// property, the constructor's Add call and the copy line must agree on one key string and one
	/// type.
	/// </summary>
	public class APLinearDesignMasterRow : BaseReportingRow
	{
		/// <summary>
		/// Every property uses the same pattern. The key in the indexer must be exactly the key
		/// given to containedFields.Add in the parameterless constructor. Because the ImageData
		/// setter stores an object into Value, Value holds boxed objects, and the (int) cast here
		/// is an unboxing: it succeeds only if a boxed int sits under this key. A boxed long or
		/// short written by some other route would throw InvalidCastException when read.
		/// </summary>
		public int JointID
		{
			get { return (int)containedFields["JointID"].Value; }
			set { containedFields["JointID"].Value = value; }
		}

		/// <summary>
		/// X and Y are two independent float entries with nothing linking them. The (float)
		/// unboxing is exact: a boxed double 1.5 under this key throws rather than reading back as
		/// 1.5f. Writing through this setter always stores a boxed float, so it is safe.
		/// </summary>
		public float JointLocationX
		{
			get { return (float)containedFields["JointLocationX"].Value; }
			set { containedFields["JointLocationX"].Value = value; }
		}

		/// <summary>
		/// This has the same exact-type rule as JointLocationX. Setting one coordinate leaves the
		/// other at whatever it held before.
		/// </summary>
		public float JointLocationY
		{
			get { return (float)containedFields["JointLocationY"].Value; }
			set { containedFields["JointLocationY"].Value = value; }
		}

		/// <summary>
		/// A (string) cast from object is a reference conversion, not an unboxing, so a null stored
		/// here reads back as null without an exception. Only a non-string object under this key
		/// makes the getter throw.
		/// </summary>
		public string MembersInChord
		{
			get { return (string)containedFields["MembersInChord"].Value; }
			set { containedFields["MembersInChord"].Value = value; }
		}

		/// <summary>
		/// The messages are held as one string. Nothing in this class splits, joins or counts them,
		/// so any separator convention is up to the code that fills the row.
		/// </summary>
		public string MessageList
		{
			get { return (string)containedFields["MessageList"].Value; }
			set { containedFields["MessageList"].Value = value; }
		}

		/// <summary>
		/// This is a plain string entry, and its key and label ID share the same name. The
		/// constructor passes string.Empty as its starting argument, the same as every other string
		/// entry.
		/// </summary>
		public string BuildingClass
		{
			get { return (string)containedFields["BuildingClass"].Value; }
			set { containedFields["BuildingClass"].Value = value; }
		}

		/// <summary>
		/// ImportanceLevel is kept as text, not a number, so comparisons or ordering on it are
		/// string comparisons unless a caller parses it.
		/// </summary>
		public string ImportanceLevel
		{
			get { return (string)containedFields["ImportanceLevel"].Value; }
			set { containedFields["ImportanceLevel"].Value = value; }
		}

		/// <summary>
		/// This is the only bool entry apart from LoadIsDistributed. Its key is k6, while the
		/// constructor takes its label and description from the k6LoadDurationFactor string IDs. A
		/// search for the key in the string table will therefore not find the label.
		/// </summary>
		public bool k6
		{
			get { return (bool)containedFields["k6"].Value; }
			set { containedFields["k6"].Value = value; }
		}

		/// <summary>
		/// This is a string entry. Nothing here restricts it to a fixed set of values.
		/// </summary>
		public string ComponentDesignType
		{
			get { return (string)containedFields["ComponentDesignType"].Value; }
			set { containedFields["ComponentDesignType"].Value = value; }
		}

		/// <summary>
		/// StudSpacing is a float entry, separate from MemberSpacing. Setting one does not update
		/// the other.
		/// </summary>
		public float StudSpacing
		{
			get { return (float)containedFields["StudSpacing"].Value; }
			set { containedFields["StudSpacing"].Value = value; }
		}

		/// <summary>
		/// The key is MemberSpan, but the constructor draws its label and description from
		/// MemberSpanWallHeight. Renaming either side needs the matching change in the constructor,
		/// not a search on one name.
		/// </summary>
		public float MemberSpan
		{
			get { return (float)containedFields["MemberSpan"].Value; }
			set { containedFields["MemberSpan"].Value = value; }
		}

		/// <summary>
		/// GridFactor is stored as a string, not a float, so no numeric rounding or formatting is
		/// applied here. Arithmetic on it needs an explicit parse by the caller.
		/// </summary>
		public string GridFactor
		{
			get { return (string)containedFields["GridFactor"].Value; }
			set { containedFields["GridFactor"].Value = value; }
		}

		/// <summary>
		/// The key is LoadSet, while the label and description IDs are DesignLoadSet and
		/// DesignLoadSetDescription.
		/// </summary>
		public string LoadSet
		{
			get { return (string)containedFields["LoadSet"].Value; }
			set { containedFields["LoadSet"].Value = value; }
		}

		/// <summary>
		/// LoadLabel through LoadDirection hold one load. The start and end locations and
		/// magnitudes are four separate float entries. No check ties them together, for example
		/// that LoadLocationEnd is at least LoadLocationStart.
		/// </summary>
		public string LoadLabel
		{
			get { return (string)containedFields["LoadLabel"].Value; }
			set { containedFields["LoadLabel"].Value = value; }
		}

		/// <summary>
		/// Whatever float is written is stored as is. Negative, zero and NaN values are not
		/// filtered.
		/// </summary>
		public float LoadLocationStart
		{
			get { return (float)containedFields["LoadLocationStart"].Value; }
			set { containedFields["LoadLocationStart"].Value = value; }
		}

		/// <summary>
		/// Pairs with LoadLocationStart. The two are set and read independently, so a caller
		/// filling one must fill the other.
		/// </summary>
		public float LoadMagnitudeStart
		{
			get { return (float)containedFields["LoadMagnitudeStart"].Value; }
			set { containedFields["LoadMagnitudeStart"].Value = value; }
		}

		/// <summary>
		/// Nothing in the class reads this flag. The end location and magnitude keep whatever value
		/// they hold whether it is true or false, so a reader for a point load must ignore them
		/// itself.
		/// </summary>
		public bool LoadIsDistributed
		{
			get { return (bool)containedFields["LoadIsDistributed"].Value; }
			set { containedFields["LoadIsDistributed"].Value = value; }
		}

		/// <summary>
		/// This is read and written independently of LoadIsDistributed. For a point load it keeps
		/// the starting argument unless a caller writes it.
		/// </summary>
		public float LoadLocationEnd
		{
			get { return (float)containedFields["LoadLocationEnd"].Value; }
			set { containedFields["LoadLocationEnd"].Value = value; }
		}

		/// <summary>
		/// Like LoadLocationEnd, this entry is not cleared or derived from the start magnitude.
		/// </summary>
		public float LoadMagnitudeEnd
		{
			get { return (float)containedFields["LoadMagnitudeEnd"].Value; }
			set { containedFields["LoadMagnitudeEnd"].Value = value; }
		}

		/// <summary>
		/// Direction is text rather than an enum, so the getter accepts any string, or null.
		/// </summary>
		public string LoadDirection
		{
			get { return (string)containedFields["LoadDirection"].Value; }
			set { containedFields["LoadDirection"].Value = value; }
		}

		/// <summary>
		/// This row holds three separate load case numbers: this one, PanelLoadCaseNumber and
		/// ReactionLoadCaseNumber. Setting one never changes the others, even when they should
		/// agree.
		/// </summary>
		public int LoadCaseNumber
		{
			get { return (int)containedFields["LoadCaseNumber"].Value; }
			set { containedFields["LoadCaseNumber"].Value = value; }
		}

		/// <summary>
		/// The case name is stored separately from LoadCaseNumber. Nothing keeps the two
		/// consistent.
		/// </summary>
		public string LoadCaseName
		{
			get { return (string)containedFields["LoadCaseName"].Value; }
			set { containedFields["LoadCaseName"].Value = value; }
		}

		/// <summary>
		/// This is a float entry whose key matches its label ID name.
		/// </summary>
		public float DOLWoodDry
		{
			get { return (float)containedFields["DOLWoodDry"].Value; }
			set { containedFields["DOLWoodDry"].Value = value; }
		}

		/// <summary>
		/// Roof, ceiling, floor and wall each have the same five entries: a material name string, a
		/// dead load float, a restraint spacing float, and fixing method and spacing method
		/// strings. A new surface would need all five added in the property list, the constructor
		/// and the copy constructor.
		/// </summary>
		public string RoofMaterialName
		{
			get { return (string)containedFields["RoofMaterialName"].Value; }
			set { containedFields["RoofMaterialName"].Value = value; }
		}

		/// <summary>
		/// The (float) unboxing means this reads correctly only if a boxed float was stored. The
		/// setter guarantees that.
		/// </summary>
		public float RoofMaterialDeadLoad
		{
			get { return (float)containedFields["RoofMaterialDeadLoad"].Value; }
			set { containedFields["RoofMaterialDeadLoad"].Value = value; }
		}

		/// <summary>
		/// This is a float entry. Zero is a valid stored value, and nothing distinguishes it from
		/// an unset one.
		/// </summary>
		public float RoofRestraintSpacing
		{
			get { return (float)containedFields["RoofRestraintSpacing"].Value; }
			set { containedFields["RoofRestraintSpacing"].Value = value; }
		}

		/// <summary>
		/// The fixing method is free text, with no validation against a list of methods.
		/// </summary>
		public string RoofFixingMethod
		{
			get { return (string)containedFields["RoofFixingMethod"].Value; }
			set { containedFields["RoofFixingMethod"].Value = value; }
		}

		/// <summary>
		/// The spacing method is a string, kept apart from the float RoofRestraintSpacing.
		/// </summary>
		public string RoofSpacingMethod
		{
			get { return (string)containedFields["RoofSpacingMethod"].Value; }
			set { containedFields["RoofSpacingMethod"].Value = value; }
		}

		/// <summary>
		/// The ceiling set mirrors the roof set entry for entry.
		/// </summary>
		public string CeilingMaterialName
		{
			get { return (string)containedFields["CeilingMaterialName"].Value; }
			set { containedFields["CeilingMaterialName"].Value = value; }
		}

		/// <summary>
		/// This is a float entry with the same exact-unboxing rule as the other dead loads.
		/// </summary>
		public float CeilingMaterialDeadLoad
		{
			get { return (float)containedFields["CeilingMaterialDeadLoad"].Value; }
			set { containedFields["CeilingMaterialDeadLoad"].Value = value; }
		}

		/// <summary>
		/// This is a float entry, independent of the roof, floor and wall spacings.
		/// </summary>
		public float CeilingRestraintSpacing
		{
			get { return (float)containedFields["CeilingRestraintSpacing"].Value; }
			set { containedFields["CeilingRestraintSpacing"].Value = value; }
		}

		/// <summary>
		/// Ceiling fixing method is free text.
		/// </summary>
		public string CeilingFixingMethod
		{
			get { return (string)containedFields["CeilingFixingMethod"].Value; }
			set { containedFields["CeilingFixingMethod"].Value = value; }
		}

		/// <summary>
		/// Ceiling spacing method is free text.
		/// </summary>
		public string CeilingSpacingMethod
		{
			get { return (string)containedFields["CeilingSpacingMethod"].Value; }
			set { containedFields["CeilingSpacingMethod"].Value = value; }
		}

		/// <summary>
		/// The floor set mirrors the roof set. It is separate from the FloorLiveLoad entries, which
		/// describe live load, not material.
		/// </summary>
		public string FloorMaterialName
		{
			get { return (string)containedFields["FloorMaterialName"].Value; }
			set { containedFields["FloorMaterialName"].Value = value; }
		}

		/// <summary>
		/// Floor dead load is a float, held apart from FloorLiveLoadDistributed and
		/// FloorLiveLoadConcentrated.
		/// </summary>
		public float FloorMaterialDeadLoad
		{
			get { return (float)containedFields["FloorMaterialDeadLoad"].Value; }
			set { containedFields["FloorMaterialDeadLoad"].Value = value; }
		}

		/// <summary>
		/// Floor restraint spacing is a float.
		/// </summary>
		public float FloorRestraintSpacing
		{
			get { return (float)containedFields["FloorRestraintSpacing"].Value; }
			set { containedFields["FloorRestraintSpacing"].Value = value; }
		}

		/// <summary>
		/// Floor fixing method is free text.
		/// </summary>
		public string FloorFixingMethod
		{
			get { return (string)containedFields["FloorFixingMethod"].Value; }
			set { containedFields["FloorFixingMethod"].Value = value; }
		}

		/// <summary>
		/// Floor spacing method is free text.
		/// </summary>
		public string FloorSpacingMethod
		{
			get { return (string)containedFields["FloorSpacingMethod"].Value; }
			set { containedFields["FloorSpacingMethod"].Value = value; }
		}

		/// <summary>
		/// The wall set is the last of the four material sets and has the same shape.
		/// </summary>
		public string WallMaterialName
		{
			get { return (string)containedFields["WallMaterialName"].Value; }
			set { containedFields["WallMaterialName"].Value = value; }
		}

		/// <summary>
		/// Wall dead load is a float.
		/// </summary>
		public float WallMaterialDeadLoad
		{
			get { return (float)containedFields["WallMaterialDeadLoad"].Value; }
			set { containedFields["WallMaterialDeadLoad"].Value = value; }
		}

		/// <summary>
		/// Wall restraint spacing is a float.
		/// </summary>
		public float WallRestraintSpacing
		{
			get { return (float)containedFields["WallRestraintSpacing"].Value; }
			set { containedFields["WallRestraintSpacing"].Value = value; }
		}

		/// <summary>
		/// Wall fixing method is free text.
		/// </summary>
		public string WallFixingMethod
		{
			get { return (string)containedFields["WallFixingMethod"].Value; }
			set { containedFields["WallFixingMethod"].Value = value; }
		}

		/// <summary>
		/// Wall spacing method is free text.
		/// </summary>
		public string WallSpacingMethod
		{
			get { return (string)containedFields["WallSpacingMethod"].Value; }
			set { containedFields["WallSpacingMethod"].Value = value; }
		}

		/// <summary>
		/// This is an int entry, read by unboxing. It is not derived from LoadCaseNumber.
		/// </summary>
		public int PanelLoadCaseNumber
		{
			get { return (int)containedFields["PanelLoadCaseNumber"].Value; }
			set { containedFields["PanelLoadCaseNumber"].Value = value; }
		}

		/// <summary>
		/// This is a float entry, stored without sign or range checks.
		/// </summary>
		public float AxialForce
		{
			get { return (float)containedFields["AxialForce"].Value; }
			set { containedFields["AxialForce"].Value = value; }
		}

		/// <summary>
		/// The key is k12XX, but the label and description come from the plain k12 string IDs. The
		/// YY entry uses k12Buckling instead, so the two labels are not a matched XX/YY pair.
		/// </summary>
		public float k12XX
		{
			get { return (float)containedFields["k12XX"].Value; }
			set { containedFields["k12XX"].Value = value; }
		}

		/// <summary>
		/// The key is k12YY, with its label and description from k12Buckling and
		/// k12BucklingDescription.
		/// </summary>
		public float k12YY
		{
			get { return (float)containedFields["k12YY"].Value; }
			set { containedFields["k12YY"].Value = value; }
		}

		/// <summary>
		/// Moment is a float entry, separate from AxialForce.
		/// </summary>
		public float Moment
		{
			get { return (float)containedFields["Moment"].Value; }
			set { containedFields["Moment"].Value = value; }
		}

		/// <summary>
		/// Here the key and the label ID share the name k12Bend, unlike k12XX and k12YY.
		/// </summary>
		public float k12Bend
		{
			get { return (float)containedFields["k12Bend"].Value; }
			set { containedFields["k12Bend"].Value = value; }
		}

		/// <summary>
		/// The property and key are upper-case CSI, while the string IDs are Csi and
		/// CsiDescription. Matching by name across them must allow for the case difference.
		/// </summary>
		public float CSI
		{
			get { return (float)containedFields["CSI"].Value; }
			set { containedFields["CSI"].Value = value; }
		}

		/// <summary>
		/// The key is PanelDeflection, while the string IDs reverse the words as DeflectionPanel.
		/// </summary>
		public float PanelDeflection
		{
			get { return (float)containedFields["PanelDeflection"].Value; }
			set { containedFields["PanelDeflection"].Value = value; }
		}

		/// <summary>
		/// Start and end joint deflections are two separate floats. The string IDs are named
		/// DeflectionJointStart and DeflectionJointEnd.
		/// </summary>
		public float JointDeflectionStart
		{
			get { return (float)containedFields["JointDeflectionStart"].Value; }
			set { containedFields["JointDeflectionStart"].Value = value; }
		}

		/// <summary>
		/// This is stored independently of JointDeflectionStart, and no order or difference between
		/// them is checked.
		/// </summary>
		public float JointDeflectionEnd
		{
			get { return (float)containedFields["JointDeflectionEnd"].Value; }
			set { containedFields["JointDeflectionEnd"].Value = value; }
		}

		/// <summary>
		/// Panel numbers are whole numbers, stored as int.
		/// </summary>
		public int PanelNumber
		{
			get { return (int)containedFields["PanelNumber"].Value; }
			set { containedFields["PanelNumber"].Value = value; }
		}

		/// <summary>
		/// Both joint distances are int even though PanelLength is float. A float such as 12.7f
		/// will not compile when assigned here, and an explicit (int) cast truncates it to 12, so
		/// fractional distances are lost before they reach the row.
		/// </summary>
		public int DistanceFromJoint
		{
			get { return (int)containedFields["DistanceFromJoint"].Value; }
			set { containedFields["DistanceFromJoint"].Value = value; }
		}

		/// <summary>
		/// This entry has the same int storage and truncation behaviour as DistanceFromJoint.
		/// </summary>
		public int DistanceToJoint
		{
			get { return (int)containedFields["DistanceToJoint"].Value; }
			set { containedFields["DistanceToJoint"].Value = value; }
		}

		/// <summary>
		/// The key is PanelLength, while the string IDs are LengthPanel and LengthPanelDescription.
		/// This is a float, unlike the int distances above.
		/// </summary>
		public float PanelLength
		{
			get { return (float)containedFields["PanelLength"].Value; }
			set { containedFields["PanelLength"].Value = value; }
		}

		/// <summary>
		/// This is a second joint ID entry, independent of JointID. A row can carry different
		/// values in the two.
		/// </summary>
		public int ReactionJointID
		{
			get { return (int)containedFields["ReactionJointID"].Value; }
			set { containedFields["ReactionJointID"].Value = value; }
		}

		/// <summary>
		/// This is the load case number for the reaction. It is stored apart from LoadCaseNumber
		/// and PanelLoadCaseNumber.
		/// </summary>
		public int ReactionLoadCaseNumber
		{
			get { return (int)containedFields["ReactionLoadCaseNumber"].Value; }
			set { containedFields["ReactionLoadCaseNumber"].Value = value; }
		}

		/// <summary>
		/// This is the reaction case name. Nothing ties it to ReactionLoadCaseNumber.
		/// </summary>
		public string ReactionLoadCaseName
		{
			get { return (string)containedFields["ReactionLoadCaseName"].Value; }
			set { containedFields["ReactionLoadCaseName"].Value = value; }
		}

		/// <summary>
		/// Vertical and horizontal reactions are separate floats, not a combined vector.
		/// </summary>
		public float VerticalReaction
		{
			get { return (float)containedFields["VerticalReaction"].Value; }
			set { containedFields["VerticalReaction"].Value = value; }
		}

		/// <summary>
		/// This is a float, stored without sign or range checks.
		/// </summary>
		public float HorizontalReaction
		{
			get { return (float)containedFields["HorizontalReaction"].Value; }
			set { containedFields["HorizontalReaction"].Value = value; }
		}

		/// <summary>
		/// The timber entries start here. Labels, species, size, treatment, grade, strength group,
		/// condition and inventory are all strings.
		/// </summary>
		public string TimberLabel
		{
			get { return (string)containedFields["TimberLabel"].Value; }
			set { containedFields["TimberLabel"].Value = value; }
		}

		/// <summary>
		/// Quantity is an int, so the getter throws if anything other than a boxed int is stored
		/// under this key.
		/// </summary>
		public int TimberQuantity
		{
			get { return (int)containedFields["TimberQuantity"].Value; }
			set { containedFields["TimberQuantity"].Value = value; }
		}

		/// <summary>
		/// This is a float entry and is not computed from any other field.
		/// </summary>
		public float TimberLength
		{
			get { return (float)containedFields["TimberLength"].Value; }
			set { containedFields["TimberLength"].Value = value; }
		}

		/// <summary>
		/// Self weight is stored as supplied, not derived from TimberLength or TimberQuantity.
		/// </summary>
		public float TimberSelfWeight
		{
			get { return (float)containedFields["TimberSelfWeight"].Value; }
			set { containedFields["TimberSelfWeight"].Value = value; }
		}

		/// <summary>
		/// This is distinct from TimberSpeciesLong further down. The two strings are set
		/// independently.
		/// </summary>
		public string TimberSpecies
		{
			get { return (string)containedFields["TimberSpecies"].Value; }
			set { containedFields["TimberSpecies"].Value = value; }
		}

		/// <summary>
		/// Size is text, not separate depth and width numbers. The numeric undersize values live in
		/// their own entries.
		/// </summary>
		public string TimberSize
		{
			get { return (string)containedFields["TimberSize"].Value; }
			set { containedFields["TimberSize"].Value = value; }
		}

		/// <summary>
		/// Treatment is free text.
		/// </summary>
		public string TimberTreatment
		{
			get { return (string)containedFields["TimberTreatment"].Value; }
			set { containedFields["TimberTreatment"].Value = value; }
		}

		/// <summary>
		/// Grade is free text.
		/// </summary>
		public string TimberGrade
		{
			get { return (string)containedFields["TimberGrade"].Value; }
			set { containedFields["TimberGrade"].Value = value; }
		}

		/// <summary>
		/// Strength group is stored as a string, not a number.
		/// </summary>
		public string TimberStrengthGroup
		{
			get { return (string)containedFields["TimberStrengthGroup"].Value; }
			set { containedFields["TimberStrengthGroup"].Value = value; }
		}

		/// <summary>
		/// Condition is free text.
		/// </summary>
		public string TimberCondition
		{
			get { return (string)containedFields["TimberCondition"].Value; }
			set { containedFields["TimberCondition"].Value = value; }
		}

		/// <summary>
		/// Inventory is free text.
		/// </summary>
		public string TimberInventory
		{
			get { return (string)containedFields["TimberInventory"].Value; }
			set { containedFields["TimberInventory"].Value = value; }
		}

		/// <summary>
		/// Undersize depth and width are two floats, independent of the TimberSize text.
		/// </summary>
		public float TimberUndersizeDepth
		{
			get { return (float)containedFields["TimberUndersizeDepth"].Value; }
			set { containedFields["TimberUndersizeDepth"].Value = value; }
		}

		/// <summary>
		/// This is a float entry paired by name with TimberUndersizeDepth.
		/// </summary>
		public float TimberUndersizeWidth
		{
			get { return (float)containedFields["TimberUndersizeWidth"].Value; }
			set { containedFields["TimberUndersizeWidth"].Value = value; }
		}

		/// <summary>
		/// MemberSpacing is a float, separate from StudSpacing.
		/// </summary>
		public float MemberSpacing
		{
			get { return (float)containedFields["MemberSpacing"].Value; }
			set { containedFields["MemberSpacing"].Value = value; }
		}

		/// <summary>
		/// Unlike JointID and ReactionJointID, which are int, MemberID is a string. Comparing it
		/// with a joint ID needs a conversion.
		/// </summary>
		public string MemberID
		{
			get { return (string)containedFields["MemberID"].Value; }
			set { containedFields["MemberID"].Value = value; }
		}

		/// <summary>
		/// Member name is free text.
		/// </summary>
		public string MemberName
		{
			get { return (string)containedFields["MemberName"].Value; }
			set { containedFields["MemberName"].Value = value; }
		}

		/// <summary>
		/// Member depth is a float.
		/// </summary>
		public float MemberDepth
		{
			get { return (float)containedFields["MemberDepth"].Value; }
			set { containedFields["MemberDepth"].Value = value; }
		}

		/// <summary>
		/// This is a string entry filled by whatever populates the row. Nothing here reads it.
		/// </summary>
		public string SoftwareVersion
		{
			get { return (string)containedFields["SoftwareVersion"].Value; }
			set { containedFields["SoftwareVersion"].Value = value; }
		}

		/// <summary>
		/// Building code is free text.
		/// </summary>
		public string BuildingCode
		{
			get { return (string)containedFields["BuildingCode"].Value; }
			set { containedFields["BuildingCode"].Value = value; }
		}

		/// <summary>
		/// The three FloorLiveLoad entries are a category name string and two floats, one
		/// concentrated and one distributed.
		/// </summary>
		public string FloorLiveLoadCategoryName
		{
			get { return (string)containedFields["FloorLiveLoadCategoryName"].Value; }
			set { containedFields["FloorLiveLoadCategoryName"].Value = value; }
		}

		/// <summary>
		/// This is a float, independent of FloorLiveLoadDistributed.
		/// </summary>
		public float FloorLiveLoadConcentrated
		{
			get { return (float)containedFields["FloorLiveLoadConcentrated"].Value; }
			set { containedFields["FloorLiveLoadConcentrated"].Value = value; }
		}

		/// <summary>
		/// This is a float, independent of the floor material dead load.
		/// </summary>
		public float FloorLiveLoadDistributed
		{
			get { return (float)containedFields["FloorLiveLoadDistributed"].Value; }
			set { containedFields["FloorLiveLoadDistributed"].Value = value; }
		}

		/// <summary>
		/// ImageData is the only property without a cast. The getter returns whatever object is
		/// stored and the setter accepts any object, so callers must test the actual type with is
		/// or as before use. The constructor declares this entry as typeof(object) and passes
		/// string.Empty as its starting argument.
		/// </summary>
		public object ImageData
		{
			get { return containedFields["ImageData"].Value; }
			set { containedFields["ImageData"].Value = value; }
		}

		/// <summary>
		/// Design status is free text.
		/// </summary>
		public string DesignStatus
		{
			get { return (string)containedFields["DesignStatus"].Value; }
			set { containedFields["DesignStatus"].Value = value; }
		}

		/// <summary>
		/// Member type is free text.
		/// </summary>
		public string MemberType
		{
			get { return (string)containedFields["MemberType"].Value; }
			set { containedFields["MemberType"].Value = value; }
		}

		/// <summary>
		/// Member material is a string, separate from the roof, ceiling, floor and wall material
		/// names.
		/// </summary>
		public string MemberMaterial
		{
			get { return (string)containedFields["MemberMaterial"].Value; }
			set { containedFields["MemberMaterial"].Value = value; }
		}

		/// <summary>
		/// Job level name is free text.
		/// </summary>
		public string JobLevelName
		{
			get { return (string)containedFields["JobLevelName"].Value; }
			set { containedFields["JobLevelName"].Value = value; }
		}

		/// <summary>
		/// The note is stored separately from UserLoadName.
		/// </summary>
		public string UserLoadNote
		{
			get { return (string)containedFields["UserLoadNote"].Value; }
			set { containedFields["UserLoadNote"].Value = value; }
		}

		/// <summary>
		/// This is a second species string alongside TimberSpecies. Neither is derived from the
		/// other.
		/// </summary>
		public string TimberSpeciesLong
		{
			get { return (string)containedFields["TimberSpeciesLong"].Value; }
			set { containedFields["TimberSpeciesLong"].Value = value; }
		}

		/// <summary>
		/// The key is MaxLay, but the string IDs are MaximumLayersInPly and
		/// MaximumLayersInPlyDescription. The value is stored as a string, not an int, so any count
		/// in it must be parsed by the reader.
		/// </summary>
		public string MaxLay
		{
			get { return (string)containedFields["MaxLay"].Value; }
			set { containedFields["MaxLay"].Value = value; }
		}

		/// <summary>
		/// UserLoadName is the last entry. It is also the last Add in the constructor and the last
		/// line of the copy constructor, so new entries are kept in the same order in all three
		/// places.
		/// </summary>
		public string UserLoadName
		{
			get { return (string)containedFields["UserLoadName"].Value; }
			set { containedFields["UserLoadName"].Value = value; }
		}

		/// <summary>
		/// The base constructor runs first, so containedFields exists before the first Add. Each
		/// Add passes five arguments: the key, the label string ID, the description string ID, the
		/// CLR type and a starting argument whose literal matches that type (0 for int, 0.0f for
		/// float, false for bool, string.Empty for string). The getters unbox exactly, so a new
		/// entry should keep that match, using 0.0f rather than 0 for a float. Every property key
		/// must be added here, since this is the only place entries are created.
		/// </summary>
		public APLinearDesignMasterRow() : base()
		{
			// The key appears twice, as the Add key and as the field's own first argument. Both
			// must equal the string used in the JointID property.
			containedFields.Add("JointID", new DataSetInternalField("JointID", ReportingStrings.ReportStrings.ID.JointID, ReportingStrings.ReportStrings.ID.JointIDDescription, typeof(int), 0));
			containedFields.Add("JointLocationX", new DataSetInternalField("JointLocationX", ReportingStrings.ReportStrings.ID.JointLocationX, ReportingStrings.ReportStrings.ID.JointLocationXDescription, typeof(float), 0.0f));
			containedFields.Add("JointLocationY", new DataSetInternalField("JointLocationY", ReportingStrings.ReportStrings.ID.JointLocationY, ReportingStrings.ReportStrings.ID.JointLocationYDescription, typeof(float), 0.0f));
			containedFields.Add("MembersInChord", new DataSetInternalField("MembersInChord", ReportingStrings.ReportStrings.ID.MembersInChord, ReportingStrings.ReportStrings.ID.MembersInChordDescription, typeof(string), string.Empty));
			containedFields.Add("MessageList", new DataSetInternalField("MessageList", ReportingStrings.ReportStrings.ID.MessageList, ReportingStrings.ReportStrings.ID.MessageListDescription, typeof(string), string.Empty));
			containedFields.Add("BuildingClass", new DataSetInternalField("BuildingClass", ReportingStrings.ReportStrings.ID.BuildingClass, ReportingStrings.ReportStrings.ID.BuildingClassDescription, typeof(string), string.Empty));
			containedFields.Add("ImportanceLevel", new DataSetInternalField("ImportanceLevel", ReportingStrings.ReportStrings.ID.ImportanceLevel, ReportingStrings.ReportStrings.ID.ImportanceLevelDescription, typeof(string), string.Empty));
			// This entry is declared typeof(bool) with false, matching the bool cast in the k6
			// property.
			containedFields.Add("k6", new DataSetInternalField("k6", ReportingStrings.ReportStrings.ID.k6LoadDurationFactor, ReportingStrings.ReportStrings.ID.k6LoadDurationFactorDescription, typeof(bool), false));
			containedFields.Add("ComponentDesignType", new DataSetInternalField("ComponentDesignType", ReportingStrings.ReportStrings.ID.ComponentDesignType, ReportingStrings.ReportStrings.ID.ComponentDesignTypeDescription, typeof(string), string.Empty));
			containedFields.Add("StudSpacing", new DataSetInternalField("StudSpacing", ReportingStrings.ReportStrings.ID.StudSpacing, ReportingStrings.ReportStrings.ID.StudSpacingDescription, typeof(float), 0.0f));
			// This is one of several entries whose label ID differs from the key. Here MemberSpan
			// maps to MemberSpanWallHeight.
			containedFields.Add("MemberSpan", new DataSetInternalField("MemberSpan", ReportingStrings.ReportStrings.ID.MemberSpanWallHeight, ReportingStrings.ReportStrings.ID.MemberSpanWallHeightDescription, typeof(float), 0.0f));
			containedFields.Add("GridFactor", new DataSetInternalField("GridFactor", ReportingStrings.ReportStrings.ID.GridFactor, ReportingStrings.ReportStrings.ID.GridFactorDescription, typeof(string), string.Empty));
			containedFields.Add("LoadSet", new DataSetInternalField("LoadSet", ReportingStrings.ReportStrings.ID.DesignLoadSet, ReportingStrings.ReportStrings.ID.DesignLoadSetDescription, typeof(string), string.Empty));
			containedFields.Add("LoadLabel", new DataSetInternalField("LoadLabel", ReportingStrings.ReportStrings.ID.LoadLabel, ReportingStrings.ReportStrings.ID.LoadLabelDescription, typeof(string), string.Empty));
			containedFields.Add("LoadLocationStart", new DataSetInternalField("LoadLocationStart", ReportingStrings.ReportStrings.ID.LoadLocationStart, ReportingStrings.ReportStrings.ID.LoadLocationStartDescription, typeof(float), 0.0f));
			containedFields.Add("LoadMagnitudeStart", new DataSetInternalField("LoadMagnitudeStart", ReportingStrings.ReportStrings.ID.LoadMagnitudeStart, ReportingStrings.ReportStrings.ID.LoadMagnitudeStartDescription, typeof(float), 0.0f));
			// The second bool entry starts at false. It does not affect the start and end entries
			// added around it.
			containedFields.Add("LoadIsDistributed", new DataSetInternalField("LoadIsDistributed", ReportingStrings.ReportStrings.ID.LoadIsDistributed, ReportingStrings.ReportStrings.ID.LoadIsDistributedDescription, typeof(bool), false));
			containedFields.Add("LoadLocationEnd", new DataSetInternalField("LoadLocationEnd", ReportingStrings.ReportStrings.ID.LoadLocationEnd, ReportingStrings.ReportStrings.ID.LoadLocationEndDescription, typeof(float), 0.0f));
			containedFields.Add("LoadMagnitudeEnd", new DataSetInternalField("LoadMagnitudeEnd", ReportingStrings.ReportStrings.ID.LoadMagnitudeEnd, ReportingStrings.ReportStrings.ID.LoadMagnitudeEndDescription, typeof(float), 0.0f));
			containedFields.Add("LoadDirection", new DataSetInternalField("LoadDirection", ReportingStrings.ReportStrings.ID.LoadDirection, ReportingStrings.ReportStrings.ID.LoadDirectionDescription, typeof(string), string.Empty));
			containedFields.Add("LoadCaseNumber", new DataSetInternalField("LoadCaseNumber", ReportingStrings.ReportStrings.ID.LoadCaseNumber, ReportingStrings.ReportStrings.ID.LoadCaseNumberDescription, typeof(int), 0));
			containedFields.Add("LoadCaseName", new DataSetInternalField("LoadCaseName", ReportingStrings.ReportStrings.ID.LoadCaseName, ReportingStrings.ReportStrings.ID.LoadCaseNameDescription, typeof(string), string.Empty));
			containedFields.Add("DOLWoodDry", new DataSetInternalField("DOLWoodDry", ReportingStrings.ReportStrings.ID.DOLWoodDry, ReportingStrings.ReportStrings.ID.DOLWoodDryDescription, typeof(float), 0.0f));
			containedFields.Add("RoofMaterialName", new DataSetInternalField("RoofMaterialName", ReportingStrings.ReportStrings.ID.RoofMaterialName, ReportingStrings.ReportStrings.ID.RoofMaterialNameDescription, typeof(string), string.Empty));
			containedFields.Add("RoofMaterialDeadLoad", new DataSetInternalField("RoofMaterialDeadLoad", ReportingStrings.ReportStrings.ID.RoofMaterialDeadLoad, ReportingStrings.ReportStrings.ID.RoofMaterialDeadLoadDescription, typeof(float), 0.0f));
			containedFields.Add("RoofRestraintSpacing", new DataSetInternalField("RoofRestraintSpacing", ReportingStrings.ReportStrings.ID.RoofRestraintSpacing, ReportingStrings.ReportStrings.ID.RoofRestraintSpacingDescription, typeof(float), 0.0f));
			containedFields.Add("RoofFixingMethod", new DataSetInternalField("RoofFixingMethod", ReportingStrings.ReportStrings.ID.RoofFixingMethod, ReportingStrings.ReportStrings.ID.RoofFixingMethodDescription, typeof(string), string.Empty));
			containedFields.Add("RoofSpacingMethod", new DataSetInternalField("RoofSpacingMethod", ReportingStrings.ReportStrings.ID.RoofSpacingMethod, ReportingStrings.ReportStrings.ID.RoofSpacingMethodDescription, typeof(string), string.Empty));
			containedFields.Add("CeilingMaterialName", new DataSetInternalField("CeilingMaterialName", ReportingStrings.ReportStrings.ID.CeilingMaterialName, ReportingStrings.ReportStrings.ID.CeilingMaterialNameDescription, typeof(string), string.Empty));
			containedFields.Add("CeilingMaterialDeadLoad", new DataSetInternalField("CeilingMaterialDeadLoad", ReportingStrings.ReportStrings.ID.CeilingMaterialDeadLoad, ReportingStrings.ReportStrings.ID.CeilingMaterialDeadLoadDescription, typeof(float), 0.0f));
			containedFields.Add("CeilingRestraintSpacing", new DataSetInternalField("CeilingRestraintSpacing", ReportingStrings.ReportStrings.ID.CeilingRestraintSpacing, ReportingStrings.ReportStrings.ID.CeilingRestraintSpacingDescription, typeof(float), 0.0f));
			containedFields.Add("CeilingFixingMethod", new DataSetInternalField("CeilingFixingMethod", ReportingStrings.ReportStrings.ID.CeilingFixingMethod, ReportingStrings.ReportStrings.ID.CeilingFixingMethodDescription, typeof(string), string.Empty));
			containedFields.Add("CeilingSpacingMethod", new DataSetInternalField("CeilingSpacingMethod", ReportingStrings.ReportStrings.ID.CeilingSpacingMethod, ReportingStrings.ReportStrings.ID.CeilingSpacingMethodDescription, typeof(string), string.Empty));
			containedFields.Add("FloorMaterialName", new DataSetInternalField("FloorMaterialName", ReportingStrings.ReportStrings.ID.FloorMaterialName, ReportingStrings.ReportStrings.ID.FloorMaterialNameDescription, typeof(string), string.Empty));
			containedFields.Add("FloorMaterialDeadLoad", new DataSetInternalField("FloorMaterialDeadLoad", ReportingStrings.ReportStrings.ID.FloorMaterialDeadLoad, ReportingStrings.ReportStrings.ID.FloorMaterialDeadLoadDescription, typeof(float), 0.0f));
			containedFields.Add("FloorRestraintSpacing", new DataSetInternalField("FloorRestraintSpacing", ReportingStrings.ReportStrings.ID.FloorRestraintSpacing, ReportingStrings.ReportStrings.ID.FloorRestraintSpacingDescription, typeof(float), 0.0f));
			containedFields.Add("FloorFixingMethod", new DataSetInternalField("FloorFixingMethod", ReportingStrings.ReportStrings.ID.FloorFixingMethod, ReportingStrings.ReportStrings.ID.FloorFixingMethodDescription, typeof(string), string.Empty));
			containedFields.Add("FloorSpacingMethod", new DataSetInternalField("FloorSpacingMethod", ReportingStrings.ReportStrings.ID.FloorSpacingMethod, ReportingStrings.ReportStrings.ID.FloorSpacingMethodDescription, typeof(string), string.Empty));
			containedFields.Add("WallMaterialName", new DataSetInternalField("WallMaterialName", ReportingStrings.ReportStrings.ID.WallMaterialName, ReportingStrings.ReportStrings.ID.WallMaterialNameDescription, typeof(string), string.Empty));
			containedFields.Add("WallMaterialDeadLoad", new DataSetInternalField("WallMaterialDeadLoad", ReportingStrings.ReportStrings.ID.WallMaterialDeadLoad, ReportingStrings.ReportStrings.ID.WallMaterialDeadLoadDescription, typeof(float), 0.0f));
			containedFields.Add("WallRestraintSpacing", new DataSetInternalField("WallRestraintSpacing", ReportingStrings.ReportStrings.ID.WallRestraintSpacing, ReportingStrings.ReportStrings.ID.WallRestraintSpacingDescription, typeof(float), 0.0f));
			containedFields.Add("WallFixingMethod", new DataSetInternalField("WallFixingMethod", ReportingStrings.ReportStrings.ID.WallFixingMethod, ReportingStrings.ReportStrings.ID.WallFixingMethodDescription, typeof(string), string.Empty));
			containedFields.Add("WallSpacingMethod", new DataSetInternalField("WallSpacingMethod", ReportingStrings.ReportStrings.ID.WallSpacingMethod, ReportingStrings.ReportStrings.ID.WallSpacingMethodDescription, typeof(string), string.Empty));
			containedFields.Add("PanelLoadCaseNumber", new DataSetInternalField("PanelLoadCaseNumber", ReportingStrings.ReportStrings.ID.PanelLoadCaseNumber, ReportingStrings.ReportStrings.ID.PanelLoadCaseNumberDescription, typeof(int), 0));
			containedFields.Add("AxialForce", new DataSetInternalField("AxialForce", ReportingStrings.ReportStrings.ID.AxialForce, ReportingStrings.ReportStrings.ID.AxialForceDescription, typeof(float), 0.0f));
			// The labels here are k12 for k12XX and k12Buckling for k12YY, so the two do not share
			// a naming scheme.
			containedFields.Add("k12XX", new DataSetInternalField("k12XX", ReportingStrings.ReportStrings.ID.k12, ReportingStrings.ReportStrings.ID.k12Description, typeof(float), 0.0f));
			containedFields.Add("k12YY", new DataSetInternalField("k12YY", ReportingStrings.ReportStrings.ID.k12Buckling, ReportingStrings.ReportStrings.ID.k12BucklingDescription, typeof(float), 0.0f));
			containedFields.Add("Moment", new DataSetInternalField("Moment", ReportingStrings.ReportStrings.ID.Moment, ReportingStrings.ReportStrings.ID.MomentDescription, typeof(float), 0.0f));
			containedFields.Add("k12Bend", new DataSetInternalField("k12Bend", ReportingStrings.ReportStrings.ID.k12Bend, ReportingStrings.ReportStrings.ID.k12BendDescription, typeof(float), 0.0f));
			// Key CSI takes its labels from the Csi string IDs.
			containedFields.Add("CSI", new DataSetInternalField("CSI", ReportingStrings.ReportStrings.ID.Csi, ReportingStrings.ReportStrings.ID.CsiDescription, typeof(float), 0.0f));
			containedFields.Add("PanelDeflection", new DataSetInternalField("PanelDeflection", ReportingStrings.ReportStrings.ID.DeflectionPanel, ReportingStrings.ReportStrings.ID.DeflectionPanelDescription, typeof(float), 0.0f));
			containedFields.Add("JointDeflectionStart", new DataSetInternalField("JointDeflectionStart", ReportingStrings.ReportStrings.ID.DeflectionJointStart, ReportingStrings.ReportStrings.ID.DeflectionJointStartDescription, typeof(float), 0.0f));
			containedFields.Add("JointDeflectionEnd", new DataSetInternalField("JointDeflectionEnd", ReportingStrings.ReportStrings.ID.DeflectionJointEnd, ReportingStrings.ReportStrings.ID.DeflectionJointEndDescription, typeof(float), 0.0f));
			containedFields.Add("PanelNumber", new DataSetInternalField("PanelNumber", ReportingStrings.ReportStrings.ID.PanelNumber, ReportingStrings.ReportStrings.ID.PanelNumberDescription, typeof(int), 0));
			// Both joint distance entries are declared typeof(int) with 0, consistent with their
			// int casts.
			containedFields.Add("DistanceFromJoint", new DataSetInternalField("DistanceFromJoint", ReportingStrings.ReportStrings.ID.DistanceFromJoint, ReportingStrings.ReportStrings.ID.DistanceFromJointDescription, typeof(int), 0));
			containedFields.Add("DistanceToJoint", new DataSetInternalField("DistanceToJoint", ReportingStrings.ReportStrings.ID.DistanceToJoint, ReportingStrings.ReportStrings.ID.DistanceToJointDescription, typeof(int), 0));
			containedFields.Add("PanelLength", new DataSetInternalField("PanelLength", ReportingStrings.ReportStrings.ID.LengthPanel, ReportingStrings.ReportStrings.ID.LengthPanelDescription, typeof(float), 0.0f));
			containedFields.Add("ReactionJointID", new DataSetInternalField("ReactionJointID", ReportingStrings.ReportStrings.ID.ReactionJointID, ReportingStrings.ReportStrings.ID.ReactionJointIDDescription, typeof(int), 0));
			containedFields.Add("ReactionLoadCaseNumber", new DataSetInternalField("ReactionLoadCaseNumber", ReportingStrings.ReportStrings.ID.ReactionLoadCaseNumber, ReportingStrings.ReportStrings.ID.ReactionLoadCaseNumberDescription, typeof(int), 0));
			containedFields.Add("ReactionLoadCaseName", new DataSetInternalField("ReactionLoadCaseName", ReportingStrings.ReportStrings.ID.ReactionLoadCaseName, ReportingStrings.ReportStrings.ID.ReactionLoadCaseNameDescription, typeof(string), string.Empty));
			containedFields.Add("VerticalReaction", new DataSetInternalField("VerticalReaction", ReportingStrings.ReportStrings.ID.VerticalReaction, ReportingStrings.ReportStrings.ID.VerticalReactionDescription, typeof(float), 0.0f));
			containedFields.Add("HorizontalReaction", new DataSetInternalField("HorizontalReaction", ReportingStrings.ReportStrings.ID.HorizontalReaction, ReportingStrings.ReportStrings.ID.HorizontalReactionDescription, typeof(float), 0.0f));
			containedFields.Add("TimberLabel", new DataSetInternalField("TimberLabel", ReportingStrings.ReportStrings.ID.TimberLabel, ReportingStrings.ReportStrings.ID.TimberLabelDescription, typeof(string), string.Empty));
			containedFields.Add("TimberQuantity", new DataSetInternalField("TimberQuantity", ReportingStrings.ReportStrings.ID.TimberQuantity, ReportingStrings.ReportStrings.ID.TimberQuantityDescription, typeof(int), 0));
			containedFields.Add("TimberLength", new DataSetInternalField("TimberLength", ReportingStrings.ReportStrings.ID.TimberLength, ReportingStrings.ReportStrings.ID.TimberLengthDescription, typeof(float), 0.0f));
			containedFields.Add("TimberSelfWeight", new DataSetInternalField("TimberSelfWeight", ReportingStrings.ReportStrings.ID.TimberSelfWeight, ReportingStrings.ReportStrings.ID.TimberSelfWeightDescription, typeof(float), 0.0f));
			containedFields.Add("TimberSpecies", new DataSetInternalField("TimberSpecies", ReportingStrings.ReportStrings.ID.TimberSpecies, ReportingStrings.ReportStrings.ID.TimberSpeciesDescription, typeof(string), string.Empty));
			containedFields.Add("TimberSize", new DataSetInternalField("TimberSize", ReportingStrings.ReportStrings.ID.TimberSize, ReportingStrings.ReportStrings.ID.TimberSizeDescription, typeof(string), string.Empty));
			containedFields.Add("TimberTreatment", new DataSetInternalField("TimberTreatment", ReportingStrings.ReportStrings.ID.TimberTreatment, ReportingStrings.ReportStrings.ID.TimberTreatmentDescription, typeof(string), string.Empty));
			containedFields.Add("TimberGrade", new DataSetInternalField("TimberGrade", ReportingStrings.ReportStrings.ID.TimberGrade, ReportingStrings.ReportStrings.ID.TimberGradeDescription, typeof(string), string.Empty));
			containedFields.Add("TimberStrengthGroup", new DataSetInternalField("TimberStrengthGroup", ReportingStrings.ReportStrings.ID.TimberStrengthGroup, ReportingStrings.ReportStrings.ID.TimberStrengthGroupDescription, typeof(string), string.Empty));
			containedFields.Add("TimberCondition", new DataSetInternalField("TimberCondition", ReportingStrings.ReportStrings.ID.TimberCondition, ReportingStrings.ReportStrings.ID.TimberConditionDescription, typeof(string), string.Empty));
			containedFields.Add("TimberInventory", new DataSetInternalField("TimberInventory", ReportingStrings.ReportStrings.ID.TimberInventory, ReportingStrings.ReportStrings.ID.TimberInventoryDescription, typeof(string), string.Empty));
			containedFields.Add("TimberUndersizeDepth", new DataSetInternalField("TimberUndersizeDepth", ReportingStrings.ReportStrings.ID.TimberUndersizeDepth, ReportingStrings.ReportStrings.ID.TimberUndersizeDepthDescription, typeof(float), 0.0f));
			containedFields.Add("TimberUndersizeWidth", new DataSetInternalField("TimberUndersizeWidth", ReportingStrings.ReportStrings.ID.TimberUndersizeWidth, ReportingStrings.ReportStrings.ID.TimberUndersizeWidthDescription, typeof(float), 0.0f));
			containedFields.Add("MemberSpacing", new DataSetInternalField("MemberSpacing", ReportingStrings.ReportStrings.ID.MemberSpacing, ReportingStrings.ReportStrings.ID.MemberSpacingDescription, typeof(float), 0.0f));
			containedFields.Add("MemberID", new DataSetInternalField("MemberID", ReportingStrings.ReportStrings.ID.MemberID, ReportingStrings.ReportStrings.ID.MemberIDDescription, typeof(string), string.Empty));
			containedFields.Add("MemberName", new DataSetInternalField("MemberName", ReportingStrings.ReportStrings.ID.MemberName, ReportingStrings.ReportStrings.ID.MemberNameDescription, typeof(string), string.Empty));
			containedFields.Add("MemberDepth", new DataSetInternalField("MemberDepth", ReportingStrings.ReportStrings.ID.MemberDepth, ReportingStrings.ReportStrings.ID.MemberDepthDescription, typeof(float), 0.0f));
			containedFields.Add("SoftwareVersion", new DataSetInternalField("SoftwareVersion", ReportingStrings.ReportStrings.ID.SoftwareVersion, ReportingStrings.ReportStrings.ID.SoftwareVersionDescription, typeof(string), string.Empty));
			containedFields.Add("BuildingCode", new DataSetInternalField("BuildingCode", ReportingStrings.ReportStrings.ID.BuildingCode, ReportingStrings.ReportStrings.ID.BuildingCodeDescription, typeof(string), string.Empty));
			containedFields.Add("FloorLiveLoadCategoryName", new DataSetInternalField("FloorLiveLoadCategoryName", ReportingStrings.ReportStrings.ID.FloorLiveLoadCategoryName, ReportingStrings.ReportStrings.ID.FloorLiveLoadCategoryNameDescription, typeof(string), string.Empty));
			containedFields.Add("FloorLiveLoadConcentrated", new DataSetInternalField("FloorLiveLoadConcentrated", ReportingStrings.ReportStrings.ID.FloorLiveLoadConcentrated, ReportingStrings.ReportStrings.ID.FloorLiveLoadConcentratedDescription, typeof(float), 0.0f));
			containedFields.Add("FloorLiveLoadDistributed", new DataSetInternalField("FloorLiveLoadDistributed", ReportingStrings.ReportStrings.ID.FloorLiveLoadDistributed, ReportingStrings.ReportStrings.ID.FloorLiveLoadDistributedDescription, typeof(float), 0.0f));
			// This is the only entry declared as typeof(object), and the only one whose starting
			// argument is not of a value type or string matching its declared type.
			containedFields.Add("ImageData", new DataSetInternalField("ImageData", ReportingStrings.ReportStrings.ID.ImageData, ReportingStrings.ReportStrings.ID.ImageDataDescription, typeof(object), string.Empty));
			containedFields.Add("DesignStatus", new DataSetInternalField("DesignStatus", ReportingStrings.ReportStrings.ID.DesignStatus, ReportingStrings.ReportStrings.ID.DesignStatusDescription, typeof(string), string.Empty));
			containedFields.Add("MemberType", new DataSetInternalField("MemberType", ReportingStrings.ReportStrings.ID.MemberType, ReportingStrings.ReportStrings.ID.MemberTypeDescription, typeof(string), string.Empty));
			containedFields.Add("MemberMaterial", new DataSetInternalField("MemberMaterial", ReportingStrings.ReportStrings.ID.MemberMaterial, ReportingStrings.ReportStrings.ID.MemberMaterialDescription, typeof(string), string.Empty));
			containedFields.Add("JobLevelName", new DataSetInternalField("JobLevelName", ReportingStrings.ReportStrings.ID.JobLevelName, ReportingStrings.ReportStrings.ID.JobLevelNameDescription, typeof(string), string.Empty));
			containedFields.Add("UserLoadNote", new DataSetInternalField("UserLoadNote", ReportingStrings.ReportStrings.ID.UserLoadNote, ReportingStrings.ReportStrings.ID.UserLoadNoteDescription, typeof(string), string.Empty));
			containedFields.Add("TimberSpeciesLong", new DataSetInternalField("TimberSpeciesLong", ReportingStrings.ReportStrings.ID.TimberSpeciesLong, ReportingStrings.ReportStrings.ID.TimberSpeciesLongDescription, typeof(string), string.Empty));
			// Key MaxLay takes its labels from the MaximumLayersInPly string IDs and is declared
			// as a string.
			containedFields.Add("MaxLay", new DataSetInternalField("MaxLay", ReportingStrings.ReportStrings.ID.MaximumLayersInPly, ReportingStrings.ReportStrings.ID.MaximumLayersInPlyDescription, typeof(string), string.Empty));
			containedFields.Add("UserLoadName", new DataSetInternalField("UserLoadName", ReportingStrings.ReportStrings.ID.UserLoadName, ReportingStrings.ReportStrings.ID.UserLoadNameDescription, typeof(string), string.Empty));
		}

		/// <summary>
		/// this() runs first, so every entry exists before the setters write into them. Each line
		/// then reads one value through rowToCopy's getter and writes it through this row's setter.
		/// If rowToCopy is null, the first getter throws NullReferenceException. If any source
		/// entry holds a value of the wrong boxed type, its getter throws, and construction fails.
		/// Labels and descriptions are not copied; the new row gets them from its own constructor.
		/// </summary>
		public APLinearDesignMasterRow(APLinearDesignMasterRow rowToCopy) : this()
		{
			// Each assignment is independent of the others, so their order has no effect on the
			// result.
			this.JointID = rowToCopy.JointID;
			this.JointLocationX = rowToCopy.JointLocationX;
			this.JointLocationY = rowToCopy.JointLocationY;
			this.MembersInChord = rowToCopy.MembersInChord;
			this.MessageList = rowToCopy.MessageList;
			this.BuildingClass = rowToCopy.BuildingClass;
			this.ImportanceLevel = rowToCopy.ImportanceLevel;
			this.k6 = rowToCopy.k6;
			this.ComponentDesignType = rowToCopy.ComponentDesignType;
			this.StudSpacing = rowToCopy.StudSpacing;
			this.MemberSpan = rowToCopy.MemberSpan;
			this.GridFactor = rowToCopy.GridFactor;
			this.LoadSet = rowToCopy.LoadSet;
			this.LoadLabel = rowToCopy.LoadLabel;
			this.LoadLocationStart = rowToCopy.LoadLocationStart;
			this.LoadMagnitudeStart = rowToCopy.LoadMagnitudeStart;
			// The flag is copied as a plain bool. The end location and magnitude are copied on
			// their own lines whatever its value.
			this.LoadIsDistributed = rowToCopy.LoadIsDistributed;
			this.LoadLocationEnd = rowToCopy.LoadLocationEnd;
			this.LoadMagnitudeEnd = rowToCopy.LoadMagnitudeEnd;
			this.LoadDirection = rowToCopy.LoadDirection;
			this.LoadCaseNumber = rowToCopy.LoadCaseNumber;
			this.LoadCaseName = rowToCopy.LoadCaseName;
			this.DOLWoodDry = rowToCopy.DOLWoodDry;
			this.RoofMaterialName = rowToCopy.RoofMaterialName;
			this.RoofMaterialDeadLoad = rowToCopy.RoofMaterialDeadLoad;
			this.RoofRestraintSpacing = rowToCopy.RoofRestraintSpacing;
			this.RoofFixingMethod = rowToCopy.RoofFixingMethod;
			this.RoofSpacingMethod = rowToCopy.RoofSpacingMethod;
			this.CeilingMaterialName = rowToCopy.CeilingMaterialName;
			this.CeilingMaterialDeadLoad = rowToCopy.CeilingMaterialDeadLoad;
			this.CeilingRestraintSpacing = rowToCopy.CeilingRestraintSpacing;
			this.CeilingFixingMethod = rowToCopy.CeilingFixingMethod;
			this.CeilingSpacingMethod = rowToCopy.CeilingSpacingMethod;
			this.FloorMaterialName = rowToCopy.FloorMaterialName;
			this.FloorMaterialDeadLoad = rowToCopy.FloorMaterialDeadLoad;
			this.FloorRestraintSpacing = rowToCopy.FloorRestraintSpacing;
			this.FloorFixingMethod = rowToCopy.FloorFixingMethod;
			this.FloorSpacingMethod = rowToCopy.FloorSpacingMethod;
			this.WallMaterialName = rowToCopy.WallMaterialName;
			this.WallMaterialDeadLoad = rowToCopy.WallMaterialDeadLoad;
			this.WallRestraintSpacing = rowToCopy.WallRestraintSpacing;
			this.WallFixingMethod = rowToCopy.WallFixingMethod;
			this.WallSpacingMethod = rowToCopy.WallSpacingMethod;
			this.PanelLoadCaseNumber = rowToCopy.PanelLoadCaseNumber;
			this.AxialForce = rowToCopy.AxialForce;
			this.k12XX = rowToCopy.k12XX;
			this.k12YY = rowToCopy.k12YY;
			this.Moment = rowToCopy.Moment;
			this.k12Bend = rowToCopy.k12Bend;
			this.CSI = rowToCopy.CSI;
			this.PanelDeflection = rowToCopy.PanelDeflection;
			this.JointDeflectionStart = rowToCopy.JointDeflectionStart;
			this.JointDeflectionEnd = rowToCopy.JointDeflectionEnd;
			this.PanelNumber = rowToCopy.PanelNumber;
			this.DistanceFromJoint = rowToCopy.DistanceFromJoint;
			this.DistanceToJoint = rowToCopy.DistanceToJoint;
			this.PanelLength = rowToCopy.PanelLength;
			this.ReactionJointID = rowToCopy.ReactionJointID;
			this.ReactionLoadCaseNumber = rowToCopy.ReactionLoadCaseNumber;
			this.ReactionLoadCaseName = rowToCopy.ReactionLoadCaseName;
			this.VerticalReaction = rowToCopy.VerticalReaction;
			this.HorizontalReaction = rowToCopy.HorizontalReaction;
			this.TimberLabel = rowToCopy.TimberLabel;
			this.TimberQuantity = rowToCopy.TimberQuantity;
			this.TimberLength = rowToCopy.TimberLength;
			this.TimberSelfWeight = rowToCopy.TimberSelfWeight;
			this.TimberSpecies = rowToCopy.TimberSpecies;
			this.TimberSize = rowToCopy.TimberSize;
			this.TimberTreatment = rowToCopy.TimberTreatment;
			this.TimberGrade = rowToCopy.TimberGrade;
			this.TimberStrengthGroup = rowToCopy.TimberStrengthGroup;
			this.TimberCondition = rowToCopy.TimberCondition;
			this.TimberInventory = rowToCopy.TimberInventory;
			this.TimberUndersizeDepth = rowToCopy.TimberUndersizeDepth;
			this.TimberUndersizeWidth = rowToCopy.TimberUndersizeWidth;
			this.MemberSpacing = rowToCopy.MemberSpacing;
			this.MemberID = rowToCopy.MemberID;
			this.MemberName = rowToCopy.MemberName;
			this.MemberDepth = rowToCopy.MemberDepth;
			this.SoftwareVersion = rowToCopy.SoftwareVersion;
			this.BuildingCode = rowToCopy.BuildingCode;
			this.FloorLiveLoadCategoryName = rowToCopy.FloorLiveLoadCategoryName;
			this.FloorLiveLoadConcentrated = rowToCopy.FloorLiveLoadConcentrated;
			this.FloorLiveLoadDistributed = rowToCopy.FloorLiveLoadDistributed;
			// ImageData is an object, so this assigns the reference. Both rows then share one
			// image object, and any change made to it in place through one row is seen through the
			// other.
			this.ImageData = rowToCopy.ImageData;
			this.DesignStatus = rowToCopy.DesignStatus;
			this.MemberType = rowToCopy.MemberType;
			this.MemberMaterial = rowToCopy.MemberMaterial;
			this.JobLevelName = rowToCopy.JobLevelName;
			this.UserLoadNote = rowToCopy.UserLoadNote;
			this.TimberSpeciesLong = rowToCopy.TimberSpeciesLong;
			this.MaxLay = rowToCopy.MaxLay;
			// A property left out of this list keeps the starting argument given to it by this()
			// in the new row, not the source row's value.
			this.UserLoadName = rowToCopy.UserLoadName;
		}
	}
}
