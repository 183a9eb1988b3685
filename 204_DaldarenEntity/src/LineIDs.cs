/*
 * Defines the enums for wall drawing line categories, dimension lines, link lines and end framing
 * choices. In the [Flags] enums each member has its own bit, so one value can hold several line
 * IDs. Attributes give each member a localized name, the views it belongs to and its switch marks,
 * and SlaveLineIDs names other members of the same enum by string so that one switch covers a
 * group. The plain enums number their members from 0 in declaration order.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// Twenty members, each a distinct power of two from 1 to 524288, so any mix can be ORed
    /// together; RoughOpening_Door | RoughOpening_Window is 4 + 8 = 12.
    /// </summary>
    [Flags]
    public enum BuilderLineID
    {
        [LocDisplayName(Strings.ID.IDSBUTTINGWALLLINES)][NoSwitch][ValidViewType(ViewType.LinelessWorkSpace)] ButtingWallLines = 1,
		[LocDisplayName(Strings.ID.IDSCRIPPLEASSEMBLY)][ValidViewType(ViewType.Elevation | ViewType.LinelessWorkSpace)] CrippleAssembly = 2,
        [LocDisplayName(Strings.ID.IDSROUGHOPENINGS_DOOR)][NoSwitch] RoughOpening_Door = 4,
        [LocDisplayName(Strings.ID.IDSROUGHOPENINGS_WINDOW)][NoSwitch] RoughOpening_Window = 8,
        [LocDisplayName(Strings.ID.IDSROUGHOPENINGS_DEFINED)][NoSwitch] RoughOpening_Defined = 16,
		[LocDisplayName(Strings.ID.IDSHEADERASSEMBLY)][ValidViewType(ViewType.Elevation | ViewType.LinelessWorkSpace)] HeaderAssembly = 32,
        [LocDisplayName(Strings.ID.IDSINNERPLATELINES)][ValidViewType(ViewType.LinelessWorkSpace)] InnerPlateLines = 64,
        [LocDisplayName(Strings.ID.IDSKINGSTUDS)][NoSwitch] KingStuds = 128,
        [LocDisplayName(Strings.ID.IDSLADDERSTUD)][NoSwitch] LadderStud = 256,
        [LocDisplayName(Strings.ID.IDSJUNCTIONMEMBERS)][NoSwitch] JunctionMembers = 512,
        [LocDisplayName(Strings.ID.IDSTRIMMERSTUDS)][NoSwitch] TrimmerStuds = 1024,
        [LocDisplayName(Strings.ID.IDSWALLEXTENTS)][ValidViewType(ViewType.LinelessWorkSpace)] WallExtents = 2048,
        [LocDisplayName(Strings.ID.IDSHIDDENLINES)][NoSwitch][ValidViewType(ViewType.LinelessWorkSpace)] HiddenLines = 4096,
        /// <summary>
        /// The SlaveLineIDs strings spell out RoughOpening_Door, RoughOpening_Window and
        /// RoughOpening_Defined (4 | 8 | 16 = 28) literally, so renaming any of them leaves the old
        /// name in this list.
        /// </summary>
        [LocDisplayName(Strings.ID.IDSROUGHOPENINGS_SWITCH)][NoColor][ValidViewType(ViewType.Elevation | ViewType.LinelessWorkSpace)][SlaveLineIDs(typeof(BuilderLineID), new string[] { "RoughOpening_Door", "RoughOpening_Window", "RoughOpening_Defined" })] RoughOpeningsSwitch = 8192,
		/// <summary>
		/// Groups KingStuds and TrimmerStuds, 128 | 1024 = 1152, under one switch entry.
		/// </summary>
		[LocDisplayName(Strings.ID.IDSSHOULDER_SWITCH)][NoColor][ValidViewType(ViewType.Elevation | ViewType.LinelessWorkSpace)][SlaveLineIDs(typeof(BuilderLineID), new string[] { "KingStuds", "TrimmerStuds" })] ShoulderSwitch = 16384,
        /// <summary>
        /// Has no LocDisplayName, and it is one of two members, along with ElevationBlobs, that are
        /// marked SwitchOffByDefault.
        /// </summary>
        [ValidViewType(ViewType.LinelessWorkSpace)][NoColor][SwitchOffByDefault] SwitchOff = 32768,
        [LocDisplayName(Strings.ID.IDSELEVATIONBLOBS)][ValidViewType(ViewType.Elevation)][NoColor][SwitchOffByDefault] ElevationBlobs = 65536,
		[LocDisplayName(Strings.ID.IDSSINGLEMEMBER_SWITCH)][ValidViewType(ViewType.Elevation | ViewType.LinelessWorkSpace)] SingleMember = 131072,
        [LocDisplayName(Strings.ID.IDSLAYERZONEMEMBERS)] LayerZoneMembers = 262144,	    
	    [LocDisplayName(Strings.ID.IDSLAYERZONES)][SlaveLineIDs(typeof(BuilderLineID), new string[] { "LayerZoneMembers" })] LayerZones = 524288,
    }
	/// <summary>
	/// Two bits, 1 and 2, so a value of 3 holds both the top and bottom plate dimension lines.
	/// </summary>
	[Flags]
	public enum ElevationPlateDimensionLineID
	{
		[LocDisplayName(Strings.ID.IDSTOPPLATEDIMENSIONSINDIMENSIONSCATEGORY)][ValidViewType(ViewType.Elevation)][NoColor] EV_TopPlateDimensions_InDimensionsCategory = 1,
		[LocDisplayName(Strings.ID.IDSBOTTOMPLATEDIMENSIONSINDIMENSIONSCATEGORY)][ValidViewType(ViewType.Elevation)][NoColor] EV_BottomPlateDimensions_InDimensionsCategory = 2
	}

	/// <summary>
	/// Not marked [Flags], yet the values double from 2 to 65536, giving each of the eight primary
	/// and eight secondary layers its own bit; no member equals 1, and the default 0 matches none.
	/// </summary>
	public enum ComponentDimensionLineID
	{
		[ValidViewType(ViewType.Elevation)][NoColor] PrimaryLayer1 = 2,
		[ValidViewType(ViewType.Elevation)][NoColor] PrimaryLayer2 = 4,
		[ValidViewType(ViewType.Elevation)][NoColor] PrimaryLayer3 = 8,
		[ValidViewType(ViewType.Elevation)][NoColor] PrimaryLayer4 = 16,
		[ValidViewType(ViewType.Elevation)][NoColor] PrimaryLayer5 = 32,
		[ValidViewType(ViewType.Elevation)][NoColor] PrimaryLayer6 = 64,
		[ValidViewType(ViewType.Elevation)][NoColor] PrimaryLayer7 = 128,
		[ValidViewType(ViewType.Elevation)][NoColor] PrimaryLayer8 = 256,
		[ValidViewType(ViewType.Elevation)][NoColor] SecondaryLayer1 = 512,
		[ValidViewType(ViewType.Elevation)][NoColor] SecondaryLayer2 = 1024,
		[ValidViewType(ViewType.Elevation)][NoColor] SecondaryLayer3 = 2048,
		[ValidViewType(ViewType.Elevation)][NoColor] SecondaryLayer4 = 4096,
		[ValidViewType(ViewType.Elevation)][NoColor] SecondaryLayer5 = 8192,
		[ValidViewType(ViewType.Elevation)][NoColor] SecondaryLayer6 = 16384,
		[ValidViewType(ViewType.Elevation)][NoColor] SecondaryLayer7 = 32768,
		[ValidViewType(ViewType.Elevation)][NoColor] SecondaryLayer8 = 65536,
	}

	/// <summary>
	/// Counts up from 0 in order, so Vertical_Center is 2 and Horizontal_Top is 5.
	/// </summary>
	public enum CrippleLinkLines
	{
		Vertical_Left = 0,
		Vertical_Right,
		Vertical_Center,
		Horizontal_Bottom,
		Horizontal_Center,
		Horizontal_Top
	}

	/// <summary>
	/// Shares names with CrippleLinkLines but not numbers: Horizontal_Bottom is 2 here and 3 there,
	/// so casting between the two through int changes the line.
	/// </summary>
	public enum HeaderLinkLines
	{
		Vertical_Left = 0,
		Vertical_Right,
		Horizontal_Bottom,
		Horizontal_Top,
	}
    /// <summary>
    /// BottomOfTopPlate through FirstPlacementLine run from 0 to 5. Off follows implicitly at 6 and
    /// is the only member without a LocDisplayName.
    /// </summary>
    public enum CustomComponentCoreLinks
    {
        [LocDisplayName(Strings.ID.IDSBOTTOMOFTOPPLATELINE)] BottomOfTopPlate = 0,
        [LocDisplayName(Strings.ID.IDSTOPOFBOTTOMPLATELINE)] TopOfBottomPlate,
        [LocDisplayName(Strings.ID.IDSABSOLUTEBOTTOM)] AbsoluteBottom,
        [LocDisplayName(Strings.ID.IDSABSOLUTETOP)] AbsoluteTop,
        [LocDisplayName(Strings.ID.IDSHORIZONTALCENTERLINE)] HorizontalCenter,
        [LocDisplayName(Strings.ID.IDSFIRSTPLACEMENTLINE)] FirstPlacementLine,
        // A link to no line (a member whose top is not linked), and the inside (top) of the bottom
        // plate under another name.
        Off,
    }
	public enum ComponentTemplateLink
	{
		Bottom = 0,
		Top,
		Left,
		Right,
		DefinitionLink
	}

    /// <summary>
    /// Values 0 to 7 in order, each one a single choice rather than a bit; SharedStud is the
    /// default 0 and CornerFiller45 is 7.
    /// </summary>
    public enum EndFramingType
    {
        SharedStud = 0,
        Subcomponent,
        EndStud,
        CornerPost,
        FreeEnd,
        AngledStud,
        RippedStud,
        CornerFiller45
    }
    /// <summary>
    /// Three bits, 1, 2 and 4; GangBox lists the other two in its SlaveLineIDs, so the group
    /// together covers 7.
    /// </summary>
    [Flags]
    public enum GangBoxLineIDs
    {
        [LocDisplayName(Strings.ID.IDSGANG_BOX)]
        [ValidViewType(ViewType.PlanView | ViewType.Elevation | ViewType.WorkSpace | ViewType.Properties | ViewType.ExternalGraphics)]
        [SlaveLineIDs(typeof(GangBoxLineIDs), new string[] { "GangBoxLabel", "GangBoxToleranceOutline" })]
        GangBox = 1,
        /// <summary>
        /// The label and tolerance outline each carry a SwitchCategory, labels and cut-backs
        /// respectively, both under the GangBox subcategory.
        /// </summary>
        [LocDisplayName(Strings.ID.IDSGANG_BOX_LABEL)][ValidViewType(ViewType.Elevation | ViewType.PlanView)]
        [SwitchCategory(SwitchCategory.LabelsCategory, SwitchSubCategory.GangBox)]
        GangBoxLabel = 2,
        [LocDisplayName(Strings.ID.IDSGANG_BOX_TOLERANCE_OUTLINE)][ValidViewType(ViewType.Elevation)]
        [SwitchCategory(SwitchCategory.CutBacksCategory, SwitchSubCategory.GangBox)]
        GangBoxToleranceOutline = 4,
    }
}
