using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss {
	/// <summary>
	/// Every member is nullable, so a value that is absent stays distinct from zero or false. The
	/// parameterless constructor leaves all of them null. No member checks ranges, counts or
	/// consistency against another member: NumOfMembers, NumberOfPlates and the list lengths can
	/// disagree, and IsPlateInverted can disagree with PlateOrientation.
	/// </summary>
	public sealed class PlatedMemberConnection {
		/// <summary>
		/// Gets or sets the quality factor of the plated member connection.
		/// </summary>
		public float? QualityFactor { get; set; }
		/// <summary>
		/// Gets or sets the list of damages associated with the plated line.
		/// </summary>
		public List<Damage> Damages { get; set; }
		/// <summary>
		/// Gets or sets the index of the main member.
		/// </summary>
		public int? iMain_member { get; set; }
		/// <summary>
		/// Gets or sets the left support point.
		/// </summary>
		public Point2D fptLeft_support { get; set; }
		/// <summary>
		/// Gets or sets the right support point.
		/// </summary>
		public Point2D fptRight_support { get; set; }
		/// <summary>
		/// Gets or sets the unique identifier of a plate that matches the currently active plate.
		/// </summary>
		public Guid? ExistPlateID { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether a match with an existing plate was found.
		/// </summary>
		public bool? bExistPlate { get; set; }
		/// <summary>
		/// Gets or sets the index of a library plate referenced by the plated member connection.
		/// </summary>
		public int? iPlateRef { get; set; }
		/// <summary>
		/// Gets or sets the corner index of the plate used to connect the members.
		/// </summary>
		public int? iPlate_corner { get; set; }
		/// <summary>
		/// Gets or sets the degree to which engineering algorithms can move the plate to maximize its quality factor.
		/// </summary>
		public int? iInclude_moment { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether the plate has violated the lateral border.
		/// </summary>
		public bool? bBorder { get; set; }
		/// <summary>
		/// Gets or sets a type of plate used for joining.
		/// </summary>
		public int? iKind { get; set; }
		/// <summary>
		/// Gets or sets a field that upon input instructs the program where to place plates on hinge joints.
		/// </summary>
		public HingeFieldDetail? iHingeNField { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether a turboweb is present on the web.
		/// </summary>
		public bool? hasTurbowebMember { get; set; }
		/// <summary>
		/// Gets or sets a value indicating that the plate only needs to be nailed once.
		/// </summary>
		public bool? bNailedRibbon { get; set; }
		/// <summary>
		/// Gets or sets a list of indexes used to determine the z-order of plates relative to other plates.
		/// </summary>
		public List<int?> vZOrder { get; set; }
		/// <summary>
		/// Gets or sets the index of the plate.
		/// </summary>
		public int? iIndex { get; set; }
		/// <summary>
		/// Gets or sets the value that defines where a plate is configured to be office spliced by Reviewer 605 relative to the back view.
		/// </summary>
		public SpliceBlockLocation? BlockSpliced { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether the plate is considered to be blessed.
		/// </summary>
		public bool? IsBlessedPlate { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether the plate is considered to be professionally blessed.
		/// </summary>
		public bool? IsProfessionallyBlessed { get; set; }
		/// <summary>
		/// Gets or sets the distance from the edge of the plate to the next series of teeth in the X direction.
		/// </summary>
		public int? Xasymm { get; set; }
		/// <summary>
		/// Gets or sets the distance from the edge of the plate to the next series of teeth in the Y direction.
		/// </summary>
		public int? Yasymm { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether asymmetrical X offsets can be used.
		/// </summary>
		public bool? bAllowXSym { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether asymmetrical Y offsets can be used.
		/// </summary>
		public bool? bAllowYSym { get; set; }
		/// <summary>
		/// Gets or sets a positive integer value used to combine plates.
		/// </summary>
		public int? MergeGroup { get; set; }
		/// <summary>
		/// Gets or sets the current state of a complex plate in the auto plate workflow.
		/// </summary>
		public int? ComplexFamily { get; set; }
		/// <summary>
		/// Gets the title or label associated with the current object.
		/// </summary>
		public string Label { get; set; }
		/// <summary>
		/// Gets or sets the unique identifier of a plate used to find a match within the library.
		/// </summary>
		public Guid? PlateID { get; set; }
		/// <summary>
		/// Gets the description.
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// Gets or sets the picking origin for the plate.
		/// </summary>
		public Point2D JointCenter { get; set; }
		/// <summary>
		/// Gets the number of Members this plated member connection applies to.
		/// </summary>
		public int? NumOfMembers { get; set; }
		/// <summary>
		/// Gets or sets the type, for example, whether the plate is intended for a particular type of truss design.
		/// </summary>
		public int? Type { get; set; }
		/// <summary>
		/// Gets or sets an integer value that is used to mark joints as being analogous, for example, left and right hand gusset plates at the point of a truss where the bottom chords connect to the end of a steeply inclined web in a mono truss.
		/// </summary>
		public int? AnalogJointID { get; set; }
		/// <summary>
		/// Gets or sets the center of the plate.
		/// </summary>
		public Point2D PlateCenter { get; set; }
		/// <summary>
		/// Gets or sets a list of points used to adjust the plate during engineering algorithms.
		/// </summary>
		public List<Point2D> RefPoint { get; set; }
		/// <summary>
		/// Gets or sets the orientation of a plate in degrees.
		/// </summary>
		public float? PlateAngle { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether the plate is horizontally inverted.
		/// </summary>
		public PlateOrientation? PlateOrientation { get; set; }
		/// <summary>
		/// Gets or sets the index of a different joint that is related to the current joint.
		/// </summary>
		public int? JointRelated { get; set; }
		/// <summary>
		/// Gets or sets the unique identifier of a specific joint in a truss.
		/// </summary>
		public int? JointNum { get; set; }
		/// <summary>
		/// Gets or sets a timestamp representing the last time the data was modified.
		/// </summary>
		public long? Xtics { get; set; }
		/// <summary>
		/// Gets or sets flags set at joints within the truss, indicating no plate should be placed at the joint.
		/// </summary>
		public JointCharacteristics? JointCharacteristics { get; set; }
		/// <summary>
		/// Gets or sets the ID corresponding to current border violation.
		/// </summary>
		public BorderViolationSeqEnum? CurrentBorderViolation { get; set; }
		/// <summary>
		/// Gets or sets flag indicating that plate position has been manually adjusted.
		/// </summary>
		public bool? ManAdjust { get; set; }
		/// <summary>
		/// Gets or sets the customer specified joint center.
		/// </summary>
		public Point2D CustJointCenter { get; set; }
		/// <summary>
		/// Gets or sets the coordinates of the point where the plate should be located.
		/// </summary>
		public Point2D LocPt { get; set; }
		/// <summary>
		/// Gets or sets the coordinates of the plate reference point.
		/// </summary>
		public Point2D RefPt { get; set; }
		/// <summary>
		/// Gets or sets the direction in which the plate should correspond to the end joint relative to the web.
		/// </summary>
		public int? EdgeDir { get; set; }
		/// <summary>
		/// Gets or sets the value that determines over what range of rotation the plate still can have the same part number in order to allow plate engineering algorithms to adjust the plate orientation within the tolerance.
		/// </summary>
		public float? RotationTol { get; set; }
		/// <summary>
		/// Gets the number of plates associated to this line.
		/// </summary>
		public int? NumberOfPlates { get; set; }
		/// <summary>
		/// Gets the polygon that defines the anti-flip zone around the joint location.
		/// </summary>
		public List<Point2D> Polygon { get; set; }
		/// <summary>
		/// Gets a value indicating whether the current plate uses editable connector body placement.
		/// </summary>
		public bool? IsECBPlate { get; set; }
		/// <summary>
		/// Gets a value indicating whether auto manual adjust was activated.
		/// </summary>
		public bool? IsManuallyAdjusted { get; set; }
		/// <summary>
		/// Gets a value indicating whether the plate is flipped.
		/// </summary>
		public bool? IsPlateInverted { get; set; }
		/// <summary>
		/// Gets a value indicating whether the plate has violated the border.
		/// </summary>
		public bool? IsPlateExceedingBorder { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PlatedMemberConnection"/> class.
		/// </summary>
		public PlatedMemberConnection() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PlatedMemberConnection"/> class.
		/// </summary>
		public PlatedMemberConnection(float? qualityFactor, List<Damage> damages, int? iMain_member, Point2D fptLeft_support, Point2D fptRight_support, Guid? existPlateID, bool? bExistPlate, int? iPlateRef, int? iPlate_corner, int? iInclude_moment, bool? bBorder, int? iKind, HingeFieldDetail? iHingeNField, bool? hasTurbowebMember, bool? bNailedRibbon, List<int?> vZOrder, int? iIndex, SpliceBlockLocation? blockSpliced, bool? isBlessedPlate, bool? isProfessionallyBlessed, int? xasymm, int? yasymm, bool? bAllowXSym, bool? bAllowYSym, int? mergeGroup, int? complexFamily, string label, Guid? plateID, string description, Point2D jointCenter, int? numOfMembers, int? type, int? analogJointID, Point2D plateCenter, List<Point2D> refPoint, float? plateAngle, PlateOrientation? plateOrientation, int? jointRelated, int? jointNum, long? xtics, JointCharacteristics? jointCharacteristics, BorderViolationSeqEnum? currentBorderViolation, bool? manAdjust, Point2D custJointCenter, Point2D locPt, Point2D refPt, int? edgeDir, float? rotationTol, int? numberOfPlates, List<Point2D> polygon, bool? isECBPlate, bool? isManuallyAdjusted, bool? isPlateInverted, bool? isPlateExceedingBorder) {
			// The constructor stores each argument as given. It does not validate, default or
			// normalize anything, so null, negative or out-of-range values pass straight into the
			// record.
			this.QualityFactor = qualityFactor;
			// The list reference is stored, not copied. A caller that later changes its own list
			// also changes this record, and a null argument leaves Damages null rather than empty.
			this.Damages = damages;
			// This parameter has the same name as its property. Without "this." the line would
			// assign the parameter to itself and leave the property null. The same applies to each
			// assignment below whose parameter keeps the property's own spelling.
			this.iMain_member = iMain_member;
			// The two support points come in as separate arguments. Nothing here requires them to
			// be ordered left to right or to differ from each other.
			this.fptLeft_support = fptLeft_support;
			this.fptRight_support = fptRight_support;
			// ExistPlateID and bExistPlate are set independently. A record can therefore hold an
			// identifier while the flag is false or null, or the reverse.
			this.ExistPlateID = existPlateID;
			this.bExistPlate = bExistPlate;
			this.iPlateRef = iPlateRef;
			this.iPlate_corner = iPlate_corner;
			this.iInclude_moment = iInclude_moment;
			// bBorder, CurrentBorderViolation and IsPlateExceedingBorder all describe a border.
			// Each is assigned on its own, with no rule linking them.
			this.bBorder = bBorder;
			this.iKind = iKind;
			this.iHingeNField = iHingeNField;
			this.hasTurbowebMember = hasTurbowebMember;
			this.bNailedRibbon = bNailedRibbon;
			// The list is shared with the caller, not copied. Its entries are nullable, and
			// duplicate entries are kept as given.
			this.vZOrder = vZOrder;
			this.iIndex = iIndex;
			this.BlockSpliced = blockSpliced;
			this.IsBlessedPlate = isBlessedPlate;
			this.IsProfessionallyBlessed = isProfessionallyBlessed;
			// Xasymm and Yasymm are stored whether or not bAllowXSym or bAllowYSym permits them.
			// The constructor enforces no dependency between an offset and its flag.
			this.Xasymm = xasymm;
			this.Yasymm = yasymm;
			this.bAllowXSym = bAllowXSym;
			this.bAllowYSym = bAllowYSym;
			this.MergeGroup = mergeGroup;
			this.ComplexFamily = complexFamily;
			this.Label = label;
			this.PlateID = plateID;
			this.Description = description;
			this.JointCenter = jointCenter;
			this.NumOfMembers = numOfMembers;
			this.Type = type;
			this.AnalogJointID = analogJointID;
			// PlateCenter, JointCenter, CustJointCenter, LocPt and RefPt are separate arguments.
			// None of them is derived from another here.
			this.PlateCenter = plateCenter;
			// RefPoint and Polygon keep the caller's list references. Nothing checks that the
			// polygon has at least three points or that it is closed.
			this.RefPoint = refPoint;
			// The angle is stored unchanged, so any wrapping or range limit is left to whoever
			// reads it.
			this.PlateAngle = plateAngle;
			// The property shares its name with the PlateOrientation type. Inside this class the
			// bare name PlateOrientation can therefore resolve to the property rather than the
			// type. JointCharacteristics is in the same position.
			this.PlateOrientation = plateOrientation;
			this.JointRelated = jointRelated;
			this.JointNum = jointNum;
			// The tick count is copied unchanged. Nothing here converts it to a time or compares
			// it with another value.
			this.Xtics = xtics;
			this.JointCharacteristics = jointCharacteristics;
			this.CurrentBorderViolation = currentBorderViolation;
			// ManAdjust and IsManuallyAdjusted are assigned from separate arguments and can hold
			// different values.
			this.ManAdjust = manAdjust;
			this.CustJointCenter = custJointCenter;
			this.LocPt = locPt;
			this.RefPt = refPt;
			this.EdgeDir = edgeDir;
			// Any float is accepted, including a negative or zero tolerance.
			this.RotationTol = rotationTol;
			this.NumberOfPlates = numberOfPlates;
			this.Polygon = polygon;
			this.IsECBPlate = isECBPlate;
			this.IsManuallyAdjusted = isManuallyAdjusted;
			this.IsPlateInverted = isPlateInverted;
			this.IsPlateExceedingBorder = isPlateExceedingBorder;
		}
	}
}
