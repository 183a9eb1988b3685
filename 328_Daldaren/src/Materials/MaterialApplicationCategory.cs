using System;
using Daldaren.Security;
using Daldaren.LocalizedStrings;

namespace Daldaren.Materials
{
    /// <summary>
    /// This enumerator lists all the MaterialCategories. These values and there child values are serialized
    /// between versions of the product. Do not reuse the value of a known Category to represent something else.
    /// A new server (or client) may (inadvertently) request everything from a customers database if you do, by
    /// setting a SearchCriteria.MaterialCategory.Guid with a value of 0, for example.
    /// When sending "All" Material queries, use MaterialCategory.All.
    /// The preferred way of adding a new category is by starting at Category 100. "Child" categories are 
    /// always identified with 200. You may fill in the gaps between previously defined categories, but don't 
    /// overlap previously defined values.
    /// </summary>
    [Serializable]
    public enum MaterialApplicationCategory
    {
        /// <summary>
        /// Catch-all for when Material Category is unknown or completely undefined. Use is discouraged, define instead.
        /// </summary>
        [NotDisplayed]
        [DisplayIDString(Strings.ID.MM_Text_Undefined)]
        Undefined = 0,

        /// <summary>
        /// Intended for: Stud, Bridging Stud, purlin, ridge board, corner Stud, valley jack, hip, ledger, nailer, girder, header.
        ///  Unknown custom members that do not fit elsewhere may have been moved to Wall members during a file save when reverting to
        ///  or sharing with a v3 product.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 3)]
        [LicensedMaterialCategories(LicenseCategory.ValueLineWall, 1792)]
        [ValidForHybrid]
        [ValidForOddSized]
        [DisplayIDString(Strings.ID.MM_Text_WallMembers)]
        WallMembers = 1,

        /// <summary>
        /// Wood and lightgage members that are used to construct a gable end, which are (at this time)
        /// not handled automatically. The materials database uses Studs and Braces for gable ends
        /// currently because they can be modified like trusses. If there was a standard gable end member
        /// in the materials database, it might appear as an option here.
        /// Intended for: Wood/Lightgage? Stud, Bridging Stud, brace. Trusses.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [DisplayIDString(Strings.ID.MM_Text_RoofMembers)]
        RoofMembers = 2,

        /// <summary>
        /// Intended for: Joists, rimboard.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [DisplayIDString(Strings.ID.MM_Text_FloorMembers)]
        FloorMembers = 3,

        /// <summary>
        /// Intended for:  L-Brace,  septa rod.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [DisplayIDString(Strings.ID.MM_Text_Bracing)]
        Bracing = 4,

        /// <summary>
        /// Intended for:  joist and strap hangers.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 33808404)]
        [DisplayIDString(Strings.ID.MM_Text_Connectors)]
        FramingConnectors = 5,

        /// <summary>
        /// Intended for: OSB, CDX
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 512)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [DisplayIDString(Strings.ID.MM_Text_Sheathing)]
        Sheathing = 6,

        /// <summary>
        /// Intended for reinforcement in the Pocket Modules
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [DisplayIDString(Strings.ID.MM_Text_ReinforcementAccessories)]
        ReinforcementAccessories = 7,

        /// <summary>
        /// Intended for: I-Joist. old name was Joist
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 3)]
        [ValidForUDM(19)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Beam)]
        Beam = 8,

        /// <summary>
        /// Intended for: Wood Multiple member post, steel post
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 3)]
        [ValidForUDM(1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Post)]
        Post = 9,

        /// <summary>
        /// Intended for: Filler
        /// </summary>
        [AutoRotate(new[] { 14, 19 })]
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLineWall, 512)]
        [ValidForUDM(5)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Filler)]
        [Parent(MaterialApplicationCategory.WallMembers)]
        WallMembers_Filler = 10,

        /// <summary>
        /// Intended for: Wall headers
        /// </summary>
        [AutoRotate(new[] { 14, 19 })]
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 3)]
        [ValidForUDM(1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Header)]
        [Parent(MaterialApplicationCategory.WallMembers)]
        WallMembers_Header = 11,

        /// <summary>
        /// Obsolete. Pre v4.6.
        ///  Intended for: Portal panels.
        /// </summary>
        [Obsolete("Phased out")]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_PortalPanels)]
        [Parent(MaterialApplicationCategory.WallMembers)]
        WallMembers_PortalPanel = 12,

        /// <summary>
        /// These are fully framed panelized walls: Studwall, Prefab, LightGage ... This is not the Wall module pieces (common studs and headers), these are the entire wall.
        /// </summary>
        [AutoRotate(new[] { 14, 19 })]
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLineWall, 768)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(5)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Wall)]
        [Parent(MaterialApplicationCategory.WallMembers)]
        WallMembers_Wall = 13,

        /// <summary>
        /// Intended for: Middle and edge chords of the lateral braces (wood) or shear panels (light gage).
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1280)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_ShearPanelBraceFrame)]
        [Parent(MaterialApplicationCategory.WallMembers)]
        WallMembers_ShearPanel_BraceFrame = 14,

        /// <summary>
        /// Intended for: Corner stud.
        /// </summary>
        [AutoRotate(new[] { 14, 19 })]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_45DegreeCornerStud)]
        [Parent(MaterialApplicationCategory.WallMembers)]
        WallMembers_45DegreeCornerStud = 15,

        /// <summary>
        /// Intended for: Truss.
        /// Obsolete. Roof trusses are now applied to MaterialApplicationCategory.Truss (58)
        /// </summary>
        [Obsolete("Use MaterialApplicationCategory.Truss instead", true)]
        [DisplayIDString(Strings.ID.MM_Text_Undefined)]
        [Parent(MaterialApplicationCategory.RoofMembers)]
        [ReplacedWith(MaterialApplicationCategory.Truss)]
        RoofMembers_RoofTruss = 16,

        /// <summary>
        /// Intended for: Joist, Flat Member ... need to know licensed content
        ///  Unknown custom members that do not fit elsewhere may have been moved to Joist during a file save when reverting to
        ///  or sharing with a v3 product.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(19)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_RoofMembers_Joist)]
        [Parent(MaterialApplicationCategory.RoofMembers)]
        RoofMembers_Joist = 17,

        /// <summary>
        ///  Not implemented.
        /// </summary>
        [NotImplemented("Currently not implemented")]
        [DisplayIDString(Strings.ID.MM_Text_ConventionalFraming)]
        [Parent(MaterialApplicationCategory.RoofMembers)]
        RoofMembers_ConventionalFraming = 18,

        /// <summary>
        /// Intended for: Outlookers.
        /// Previous Parent = RoofMembers_Joist
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(19)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Blocking)]
        [Parent(MaterialApplicationCategory.RoofMembers)]
        RoofMembers_Blocking = 19,

        /// <summary>
        /// Intended for: Flat outlookers and barge boards.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_RoofOverhang)]
        [Parent(MaterialApplicationCategory.RoofMembers)]
        RoofMembers_OutlookersRoofOverhang = 20,

        /// <summary>
        /// Intended for: blocking member. This wood item is added to the MES 5/2016
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_ShearBlocking)]
        [Parent(MaterialApplicationCategory.RoofMembers)]
        RoofMembers_ShearBlocking = 21,

        /// <summary>
        /// Intended for: blocking member.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [DisplayIDString(Strings.ID.MM_Text_HeelBlocking)]
        [Parent(MaterialApplicationCategory.RoofMembers)]
        RoofMembers_HeelBlocking = 22,

        /// <summary>
        /// Intended for: Joists, Wood Flat Member
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(19)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_FloorMembers_Joist)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        FloorMembers_Joist = 23,

        /// <summary>
        /// Intended for: Wood, Lightgage, Steel ... Joist, blocking, common stud ... up to user setting, CFL. Determine what closure item is.  Should be the only item allowed in this place (in addition to the floor joist). Hard to move into other categories, because Custom check should be different.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_ParallelClosure)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        FloorMembers_ParallelClosure = 24,

        /// <summary>
        /// Intended for: Non-parallel Closure.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(19)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_NonParallelClosure)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        FloorMembers_NonParallelClosure = 25,

        /// <summary>
        /// Intended for: Blocking member.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(19)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Blocking)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        FloorMembers_Blocking = 26,

        /// <summary>
        /// Intended for: Truss.
        /// Obsolete. Floor trusses are now applied to MaterialApplicationCategory.Truss (58)
        /// </summary>
        [Obsolete("Use MaterialApplicationCategory.Truss instead", true)]
        [DisplayIDString(Strings.ID.MM_Text_Undefined)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        [ReplacedWith(MaterialApplicationCategory.Truss)]
        FloorMembers_FloorTruss = 27,

        /// <summary>
        /// Intended for: Bearing Filler, Squash Blocks (1.5" LVL).
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_SquashBlocks)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        FloorMembers_SquashBlocks = 28,

        /// <summary>
        /// Intended for: Cantilever Closures.   Note that this is a different category than GEBL in the database. Different code to support the differences.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(19)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_CantileverClosure)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        FloorMembers_CantileverClosure = 29,

        /// <summary>
        /// Intended for: Web Stiffeners (metal web trusses)
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1048576)]
        [DisplayIDString(Strings.ID.MM_Text_TrussWebStiffeners)]
        [Parent(MaterialApplicationCategory.Truss)]
        Truss_WebStiffeners = 30,

        /// <summary>
        /// Intended for:  L-Bracing in the shape of an L on an end wall.
        /// Purposefully disabled in Stud Module, to only allow these as L-Brace in autoplate mode.
        /// </summary>
        [NotImplemented("Currently not implemented")]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Stabilizers)]
        [Parent(MaterialApplicationCategory.Bracing)]
        Bracing_Stabilizers = 31,

        /// <summary>
        /// Intended for: Lateral End Braces
        /// Previous Parent = Bracing_Bridging
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_RoofBracing)]
        [Parent(MaterialApplicationCategory.Bracing)]
        Bracing_TrussBracing = 32,

        /// <summary>
        /// Intended for: Gable end bridging.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Bridging)]
        [Parent(MaterialApplicationCategory.Bracing)]
        Bracing_Bridging = 33,

        /// <summary>
        /// Intended for: L-Brace.
        /// Placed into a different part file (pnl or mfg) then the other Bracing items. Otherwise there is no apparent difference.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [ValidForUDM(4)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_SheetBracing)]
        [Parent(MaterialApplicationCategory.Bracing)]
        Bracing_SheetBracing = 34,

        /// <summary>
        /// Intended for:  Strap Brace, Septa Rod.
        /// Placed into a different part file (pnl or mfg) then the other Bracing items. Otherwise there is no apparent difference.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [ValidForUDM(4)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_StripBracing)]
        [Parent(MaterialApplicationCategory.Bracing)]
        Bracing_StripBracing = 35,

        /// <summary>
        /// Obsolete.
        /// Intended for: "Top Flange Hanger" is seperated in the database by "Purpose"
        /// </summary>
        [Obsolete("Use FramingConnectors_Hangers instead", true)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_TopFlange)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_TopFlange = 36,

        /// <summary>
        /// Obsolete.
        /// Intended for: "Face Mount Hanger" is seperated in the database by "Purpose"
        /// </summary>
        [Obsolete("Use FramingConnectors_Hangers instead", true)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_FaceMount)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_FaceMount = 37,

        /// <summary>
        /// Intended for: Joist and Rimboard ties.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 131092)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_StrapTies)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_StrapTies = 38,

        /// <summary>
        /// Intended for: Blocking in-curb (poured concrete).
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 32768)]
        [DisplayIDString(Strings.ID.MM_Text_ConcreteAndMasonry)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_ConcreteAndMasonry = 39,

        /// <summary>
        /// Not implemented.
        /// </summary>
        [NotYetImplemented("Not yet fully implemented")]
        [DisplayIDString(Strings.ID.MM_Text_TrussConnectors)]
        TrussConnectors = 40,

        /// <summary>
        /// Intended for: Usage information only. identify framing pieces
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 512)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(4)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_FloorSheathing)]
        [Parent(MaterialApplicationCategory.Sheathing)]
        Sheathing_FloorSheathing = 41,

        /// <summary>
        /// Intended for: Usage information only. identify framing pieces
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 512)]
        [ValidForUDM(4)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_RoofSheathing)]
        [Parent(MaterialApplicationCategory.Sheathing)]
        Sheathing_RoofSheathing = 42,

        /// <summary>
        /// Intended for: Usage information only. identify framing pieces
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 512)]
        [ValidForUDM(4)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_WallSheathing)]
        [Parent(MaterialApplicationCategory.Sheathing)]
        Sheathing_WallSheathing = 43,

        /// <summary>
        /// Intended for: Usage information only. identify framing pieces
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 512)]
        [ValidForUDM(4)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_CeilingSheathing)]
        [Parent(MaterialApplicationCategory.Sheathing)]
        Sheathing_CeilingSheathing = 44,

        /// <summary>
        /// Intended for: Icf blocks
        /// These should use the BP_... part indices.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_FillerBlocks)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_FillerBlocks = 45,

        /// <summary>
        /// Intended for: Icf blocks
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_CantileverFillerBlocks)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_CantileverFillerBlocks = 46,

        /// <summary>
        /// Intended for: Icf blocks
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_BackerBlocks)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_BackerBlocks = 47,

        /// <summary>
        /// Intended for: Icf blocks
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_WebStiffeners)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_WebStiffeners = 48,

        /// <summary>
        /// Intended for: Icf blocks
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_CantileverReinforcement)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_CantileverReinforcement = 49,

        /// <summary>
        /// Intended for: Icf blocks
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_BeveledWebStiffeners)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_BeveledWebStiffeners = 50,

        /// <summary>
        /// Intended for: Direct Bearing Padding
        /// These should use the DP_... part indices.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 16404)]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_DirectBearing)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_DirectBearing = 51,

        /// <summary>
        /// Obsolete.
        /// Intended for: "Top Flange Hanger" is seperated in the database by "Purpose"
        /// </summary>
        [Obsolete("Use FramingConnectors_Hangers instead", true)]
        [DisplayIDString(Strings.ID.MM_Text_TopFlange)]
        [Parent(MaterialApplicationCategory.TrussConnectors)]
        [ReplacedWith(MaterialApplicationCategory.FramingConnectors_Hangers)]
        TrussConnectors_TopFlange = 52,

        /// <summary>
        /// Obsolete.
        /// Intended for: "Face Mount Hanger" is seperated in the database by "Purpose"
        /// </summary>
        [Obsolete("Use FramingConnectors_Hangers instead", true)]
        [DisplayIDString(Strings.ID.MM_Text_FaceMount)]
        [Parent(MaterialApplicationCategory.TrussConnectors)]
        [ReplacedWith(MaterialApplicationCategory.FramingConnectors_Hangers)]
        TrussConnectors_FaceMount = 53,

        /// <summary>
        /// Not implemented.
        /// </summary>
        [Obsolete("Use FramingConnectors_Hangers instead", true)]
        [NotYetImplemented("Not yet fully implemented")]
        [DisplayIDString(Strings.ID.MM_Text_StrapTies)]
        [Parent(MaterialApplicationCategory.TrussConnectors)]
        [ReplacedWith(MaterialApplicationCategory.FramingConnectors_Hangers)]
        TrussConnectors_StrapTies = 54,

        /// <summary>
        /// Not implemented.
        /// </summary>
        [Obsolete("Use FramingConnectors_DirectBearing instead", true)]
        [NotYetImplemented("Not yet fully implemented")]
        [DisplayIDString(Strings.ID.MM_Text_DirectBearing)]
        [Parent(MaterialApplicationCategory.TrussConnectors)]
        [ReplacedWith(MaterialApplicationCategory.FramingConnectors_DirectBearing)]
        TrussConnectors_DirectBearing = 55,

        /// <summary>
        /// Reserved, as memory indicator.
        /// </summary>
        [NotDisplayed]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [DisplayIDString(Strings.ID.MM_Text_LongCDXCantileverReinforcementMaterial)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_LongCDXCantileverReinforcementMaterial = 56,

        /// <summary>
        /// Reserved, as memory indicator.
        /// </summary>
        [NotDisplayed]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [DisplayIDString(Strings.ID.MM_Text_ShortCDXCantileverReinforcementMaterial)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_ShortCDXCantileverReinforcementMaterial = 57,

        /// <summary>
        /// Intended for: Truss.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [ValidForHybrid]
        [ValidForOddSized]
        [MMComboBox(136)]
        [DisplayIDString(Strings.ID.MM_Text_Truss)]
        Truss = 58,

        /// <summary>
        /// Intended for: Metal Web Truss Members
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 32)]
        [DisplayIDString(Strings.ID.MM_Text_MetalWeb)]
        [Parent(MaterialApplicationCategory.Truss)]
        Truss_MetalWeb = 59,

        /// <summary>
        /// Intended for: Plates, miscellaneous hardware, etc.
        /// Old Name: Connectors
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 20)]
        [DisplayIDString(Strings.ID.MM_Text_MetalPlate)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_MetalPlate = 60,

        /// <summary>
        /// Intended for: Top flange hangers, hangers, angle and strap, etc.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 20)]
        [DisplayIDString(Strings.ID.MM_Text_Hangers)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_Hangers = 61,

        /// <summary>
        /// Intended for: Wall braces.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1024)]
        [ValidForUDM(1)]
        [MMComboBox(2048)]
        [DisplayIDString(Strings.ID.MM_Text_WallBracing)]
        [Parent(MaterialApplicationCategory.Bracing)]
        Bracing_WallStripBracing = 62,

        /// <summary>
        /// Do not use
        /// </summary>
        [Obsolete("Do Not Use This Enum", false)]
        OldDoNotUse = 63,

        /// <summary>
        /// Intended for: Battens
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [ValidForUDM(1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_RoofBattens)]
        [Parent(MaterialApplicationCategory.RoofMembers)]
        Sheathing_RoofBattens = 64,

        /// <summary>
        /// Do not use
        /// </summary>
        [Obsolete("Do Not Use This Enum", false)]
        DoNotUse = 65,

        /// <summary>
        /// Intended for: Wood and Lightgage ledgers
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 3)]
        [ValidForUDM(19)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Ledgers)]
        Ledgers = 66,

        /// <summary>
        /// Intended for: Nails and other fasteners
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 4096)]
        [MMComboBox(4096)]
        [DisplayIDString(Strings.ID.MM_Text_Fasteners)]
        Fasteners = 67,

        /// <summary>
        /// Intended for: Angle and strap fasteners
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 8192)]
        [DisplayIDString(Strings.ID.MM_Text_AngleAndStrap)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_AngleAndStrap = 68,

        /// <summary>
        /// Intended for: Wall holdowns
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 65536)]
        [DisplayIDString(Strings.ID.MM_Text_Holdown)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_Holdown = 69,

        /// <summary>
        /// Intended for:Joist box reinforcement in the Pocket Modules (Daldaren)
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 32768)]
        [DisplayIDString(Strings.ID.PocketAccessoryType_JoistBox)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_JoistBox = 70,

        /// <summary>
        /// Intended for:End cap material in the Pocket Module (Daldaren)
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 32768)]
        [DisplayIDString(Strings.ID.PocketAccessoryType_EndCap)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_EndCap = 71,

        /// <summary>
        /// Intended for: Wall Ties (ladder, horizontal ladder, truss, oscillating and vertical joint ties)
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 8192)]
        [MMComboBox(8192)]
        [DisplayIDString(Strings.ID.MM_Text_WallTies)]
        WallTies = 72,

        /// <summary>
        /// Intended for: Fascia 
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 2185)]
        [DisplayIDString(Strings.ID.MM_Text_Fascia)]
        Fascia = 73,

        /// <summary>
        /// Intended for: Wall brace assemblies.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1024)]
        [DisplayIDString(Strings.ID.MM_Text_WallBracingAssembly)]
        [Parent(MaterialApplicationCategory.Bracing)]
        Bracing_WallStripBracingAssembly = 74,

        /// <summary>
        /// Intended for: Trusses, like a Longspan.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [DisplayIDString(Strings.ID.MM_Text_TrimmableEnd)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        TrussTrimmableEnd = 75,

        /// <summary>
        /// Intended for: Reserved, as memory indicator.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [DisplayIDString(Strings.ID.MM_Text_SpecifiedLengthCantileverReinforcementMaterial)]
        [Parent(MaterialApplicationCategory.ReinforcementAccessories)]
        ReinforcementAccessories_SpecifiedLengthCantileverReinforcementMaterial = 76,

        /// <summary>
        /// Intended for: Open-web and parallel closures.
        /// Joist, blocking, common stud... up to user setting.
        /// Determine what the item is.  Should be the only item allowed in this place
        /// (in addition to the floor joist).
        /// Hard to move into other categories, because custom check should be
        /// different.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Strongback)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        Strongback = 77,

        /// <summary>
        /// Intended for: Open-web and parallel closures.
        /// Joist, blocking, common stud.
        /// Determine what the item is.  Should be the only item allowed in this place
        /// (in addition to the floor joist).
        /// Hard to move into other categories, because custom check should be
        /// different.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_Ribbon)]
        [Parent(MaterialApplicationCategory.FloorMembers)]
        FloorMembers_Ribbon = 78,

        /// <summary>
        /// Intended for: Strap brace assembly.
        /// Note that THIS IS the same as GE Strap Brace Assembly category 101.
        /// The server code is having a hard time relating differently named and
        /// same valued enumerations, so this is the career choice. Better would
        /// be to replace MaterialCategory with this everywhere instead.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1024)]
        [DisplayIDString(Strings.ID.MM_Text_RolledStripBracing)]
        [Parent(MaterialApplicationCategory.Bracing)]
        Bracing_RolledStripBracing = 79,

        /// <summary>
        /// Intended for: DataLine Tool Material
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 4194304)]
        [MMComboBox(4194304)]
        [DisplayIDString(Strings.ID.MM_Text_BottomPlatePacker)]
        WallMembers_BottomPlatePacker = 80,

        /// <summary>
        /// Intended for: Truss Repair 
        /// </summary>        
        [ValidForHybrid]
        [ValidForOddSized]
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 3)]
        [DisplayIDString(Strings.ID.MM_Text_Truss)]
        Repairs_TrussMember = 81,

        /// <summary>
        /// Intended for: Fastener Options for Truss Repair
        /// </summary>        
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 4096)]
        [DisplayIDString(Strings.ID.MM_Text_Fasteners)]
        Repairs_Fastener = 82,

        /// <summary>
        /// Intended for: Sheathing used in Truss Repair
        /// </summary>        
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 512)]
        [DisplayIDString(Strings.ID.MM_Text_Sheathing)]
        Repairs_Sheathing = 83,

        /// <summary>
        /// Intended for:Insulation Material
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 8388608)]
        [DisplayIDString(Strings.ID.MM_Insulation_Ceiling)]
        Insulation_Ceiling = 84,

        /// <summary>
        /// Intended for:Insulation Material
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 8388608)]
        [DisplayIDString(Strings.ID.MM_Insulation_Floor)]
        Insulation_Floor = 85,

        /// <summary>
        /// Intended for:Insulation Material
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 8388608)]
        [DisplayIDString(Strings.ID.MM_Insulation_Roof)]
        Insulation_Roof = 86,

        /// <summary>
        /// Intended for:Insulation Material
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 8388608)]
        [DisplayIDString(Strings.ID.MM_Insulation_Wall)]
        Insulation_Wall = 87,

        /// <summary>
        /// Intended for: Truss spacer members    
        /// </summary>        
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 16777216)]
        [MMComboBox(16777216)]
        [DisplayIDString(Strings.ID.TrussSpacer)]
        [Parent(MaterialApplicationCategory.Bracing)]
        TrussSpacer = 88,

        /// <summary>
        /// Intended for: Ceiling Joists.
        /// Old Name: RoofMembers_Joist
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [LicensedMaterialCategories(LicenseCategory.ValueLine, 2)]
        [ValidForUDM(19)]
        [MMComboBox(2184)]
        [DisplayIDString(Strings.ID.MM_Text_RoofMembers_CeilingJoist)]
        [Parent(MaterialApplicationCategory.RoofMembers)]
        RoofMembers_Joist_Ceiling = 89,

        /// <summary>
        ///  Intended for: Marine Products.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 33554432)]
        [DisplayIDString(Strings.ID.MM_Text_GeneralHardware)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_GeneralHardware = 90,

        /// <summary>
        ///  Intended for: Lally columns in mFrame/sFrame products
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 67108864)]
        [DisplayIDString(Strings.ID.Adjustable_Column)]
        AdjustableColumn = 91,

        /// <summary>
        ///  Intended for: Accessory for lally column
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 67108864)]
        [DisplayIDString(Strings.ID.Adjustable_Column_Cap)]
        AdjustableColumnCap = 92,

        /// <summary>
        /// Intended for: Electrical outlets ... overhead, single, double and floor mount.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 134217728)]
        [DisplayIDString(Strings.ID.GangBox)]
        GangBox = 93,

        /// <summary>
        ///  Intended for: C4 Junction.
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1)]
        [DisplayIDString(Strings.ID.C4Junction_Name)]
        C4Junction = 94,

        /// <summary>
        /// Intended for: Truss nail plates
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 268435456)]
        [DisplayIDString(Strings.ID.LormeNixTrussNailPlate)]
        [Parent(MaterialApplicationCategory.FramingConnectors)]
        FramingConnectors_NailPlate = 95,

        /// <summary>
        /// Intended for Diaphragm Assemblies
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 536870912)]
        [DisplayIDString(Strings.ID.LormeNixDiaphragmAssembly)]
        DiaphragmAssembly = 96,

        /// <summary>
        /// Intended for Moment Frames
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, 1073741824)]
        [DisplayIDString(Strings.ID.LormeNixMomentFrame)]
        MomentFrame = 97,

        /// <summary>
        /// Intended for:Shear Wall
        /// </summary>
        [LicensedMaterialCategories(LicenseCategory.ProductVersion3, Int32.MinValue)]
        [DisplayIDString(Strings.ID.MM_Text_ShearWallWood)]
        ShearWallWood = 98,

        // The categories that the roof solid properties (part 065) ask for and no other value
        // stands for: a roof accessory's plate and material, the laminated arch beam, and the
        // roof joist of a member analysis.
        Plate = 99,
        LsArchBm = 100,
        MemberAnalysisRoofJoist = 101,
        RoofAccessoryMaterial = 102,

        // The categories of a shear panel's panel, outer studs and strapping (part 330), which no
        // other value plainly stands for.
        FramingShear = 103,
        FramingStud = 104,
        ShearStrapping = 105,
        // The plane's materials (part 313): its decking, the non-design sheathing and battens the
        // roof material grid swaps, and the structural fascia's board.
        Decking = 106,
        NonDesignBatten = 107,
        NonDesignSheathing = 108,
        RoofFasciaSB = 109,
        // The truss repairs' materials that the repair gusset's material picker (part 215) offers.
        Repair = 110,
        // The sheathing of a truss's infill and of a lay-in gable (part 318).
        TrussSheathing = 111,
        GableSheathing = 112,
        // Read by the truss display properties (part 318) under these names. New categories (the
        // lookup tables are indexed by value and hold 128, so values stay contiguous below that):
        Assembly = 113,
        BasicMaterialCategory_Generic_Peaks,
        BasicMaterialCategory_Generic_StackedBC,
        GenericallyModeledMember,
        WestCoastLumber,
        WoodNonDesign,
        // the heel's slider and wedge materials,
        Fitting,
        // A step floor's packer of a generic size (part 331).
        GenericPacker,
        // Part 185's names. The truss design engine's material categories that its category mapper
        // (MatCatMapper) takes each to a suite category of its own, and the categories its
        // extractor asks for (values from 121: MatCatHelper's masks were widened to 256 categories
        // for them).
        BeamTopChord = 121,
        Beam3Ply6Wide = 122,
        Beam3Ply8Wide = 123,
        Beam4Ply8Wide = 124,
        BeamBottomChord = 125,
        Beam4Ply6Wide = 126,
        Beam5Ply8Wide = 127,
        EarlyChord = 128,
        MiscGussets = 129,
        LatePartial = 130,
        OutrigggerL = 131,
        VChords = 132,
        Bank = 133,
        FloorGussets = 134,
        McDGussets = 135,
        SCI = 136,
        SCSMaterial = 137,
        SICMaterial = 138,
        SLRMaterial = 139,
        SMIMaterial = 140,
        SPLMaterial = 141,
        GABLETOP = 142,
        BalloonTop = 143,
        Blocking = 144,
        Bridging = 145,
        Continuous = 146,
        Layout = 147,
        Miscellaneous3Dto4Plys = 148,
        Miscellaneous5OrGT = 149,
        Vertical = 150,
        HIP = 151,
        HipGring = 152,
        KingJacks = 153,
        Tee = 154,
        Carrier = 155,
        HSs = 156,
        LaminatedVeneerLumber38in = 157,
        Mcd2Ply = 158,
        Leiws = 159,
        PartialGussets = 160,
        DALTATO = 161,
        Tbrace = 162,
        PurlinCap = 163,
        Scab = 164,
        Misc84 = 165,
        Segmented = 166,
        SingleK = 167,
        Splice = 168,
        Sscab = 169,
        Tops = 170,
        WebReinforcement = 171,
        WallPanel = 172,
        UserDefinedConnector = 173,
        ConnectorWoodToWood = 174,
        ConnectorWoodToWoodAngled = 175,
        JackTruss = 176,
        DeliveryInsert = 177,
        Tensioner = 178,
        Sweep = 179,
        WoodWallCrippleMetal = 180,
        RetailRoofJoist = 181,
        // A roof truss and a floor truss (the framing model's kinds of a truss profile; the
        // categories of those names above are obsolete).
        RoofTruss = 182,
        FloorTruss = 183,
        // The truss repairs' fasteners and scab lumber (part 215's repair connection and scab grids).
        RepairsFasteners = 184,
        RepairsTruss = 185
    }
}
