namespace LormeNix.EntityTypes.Resources.Properties {
    using System;
    
    
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Other Member.
        /// </summary>
        public static string EntityTypeMember_OtherMember {
            get {
                return ResourceManager.GetString("EntityTypeMember_OtherMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outside Gable Stud.
        /// </summary>
        public static string EntityTypeMember_OutsideGableStud {
            get {
                return ResourceManager.GetString("EntityTypeMember_OutsideGableStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packer.
        /// </summary>
        public static string EntityTypeMember_Packer {
            get {
                return ResourceManager.GetString("EntityTypeMember_Packer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packing Stud.
        /// </summary>
        public static string EntityTypeMember_PackingStud {
            get {
                return ResourceManager.GetString("EntityTypeMember_PackingStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pad.
        /// </summary>
        public static string EntityTypeMember_Pad {
            get {
                return ResourceManager.GetString("EntityTypeMember_Pad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panel Block.
        /// </summary>
        public static string EntityTypeMember_PanelBlock {
            get {
                return ResourceManager.GetString("EntityTypeMember_PanelBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parapet.
        /// </summary>
        public static string EntityTypeMember_Parapet {
            get {
                return ResourceManager.GetString("EntityTypeMember_Parapet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posi-Block.
        /// </summary>
        public static string EntityTypeMember_PosiBlock {
            get {
                return ResourceManager.GetString("EntityTypeMember_PosiBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Post.
        /// </summary>
        public static string EntityTypeMember_Post {
            get {
                return ResourceManager.GetString("EntityTypeMember_Post", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raking Top Chord.
        /// </summary>
        public static string EntityTypeMember_RakingTopChord {
            get {
                return ResourceManager.GetString("EntityTypeMember_RakingTopChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ReinforcingWeb.
        /// </summary>
        public static string EntityTypeMember_ReinforcingWeb {
            get {
                return ResourceManager.GetString("EntityTypeMember_ReinforcingWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ribbon.
        /// </summary>
        public static string EntityTypeMember_Ribbon {
            get {
                return ResourceManager.GetString("EntityTypeMember_Ribbon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ribbon Block.
        /// </summary>
        public static string EntityTypeMember_RibbonBlock {
            get {
                return ResourceManager.GetString("EntityTypeMember_RibbonBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Chase Vertical.
        /// </summary>
        public static string EntityTypeMember_RightChaseVertical {
            get {
                return ResourceManager.GetString("EntityTypeMember_RightChaseVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right ReinforcingMember.
        /// </summary>
        public static string EntityTypeMember_RightReinforcingMember {
            get {
                return ResourceManager.GetString("EntityTypeMember_RightReinforcingMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Wedge.
        /// </summary>
        public static string EntityTypeMember_RightWedge {
            get {
                return ResourceManager.GetString("EntityTypeMember_RightWedge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ripped Block.
        /// </summary>
        public static string EntityTypeMember_RippedBlock {
            get {
                return ResourceManager.GetString("EntityTypeMember_RippedBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ripped Stud.
        /// </summary>
        public static string EntityTypeMember_RippedStud {
            get {
                return ResourceManager.GetString("EntityTypeMember_RippedStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof Bracing.
        /// </summary>
        public static string EntityTypeMember_RoofBracing {
            get {
                return ResourceManager.GetString("EntityTypeMember_RoofBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rung.
        /// </summary>
        public static string EntityTypeMember_Rung {
            get {
                return ResourceManager.GetString("EntityTypeMember_Rung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety Rail.
        /// </summary>
        public static string EntityTypeMember_SafetyRail {
            get {
                return ResourceManager.GetString("EntityTypeMember_SafetyRail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab.
        /// </summary>
        public static string EntityTypeMember_Scab {
            get {
                return ResourceManager.GetString("EntityTypeMember_Scab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Panel.
        /// </summary>
        public static string EntityTypeMember_ShearPanel {
            get {
                return ResourceManager.GetString("EntityTypeMember_ShearPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheet Zone Fasteners.
        /// </summary>
        public static string EntityTypeMember_SheetZoneFasteners {
            get {
                return ResourceManager.GetString("EntityTypeMember_SheetZoneFasteners", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sill Cripple.
        /// </summary>
        public static string EntityTypeMember_SillCripple {
            get {
                return ResourceManager.GetString("EntityTypeMember_SillCripple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sill Nailer.
        /// </summary>
        public static string EntityTypeMember_SillNailer {
            get {
                return ResourceManager.GetString("EntityTypeMember_SillNailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sill Plate.
        /// </summary>
        public static string EntityTypeMember_SillPlate {
            get {
                return ResourceManager.GetString("EntityTypeMember_SillPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Special Floor Sheathing.
        /// </summary>
        public static string EntityTypeMember_SpecialFloorSheathing {
            get {
                return ResourceManager.GetString("EntityTypeMember_SpecialFloorSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Splice Block.
        /// </summary>
        public static string EntityTypeMember_SpliceBlock {
            get {
                return ResourceManager.GetString("EntityTypeMember_SpliceBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strapping.
        /// </summary>
        public static string EntityTypeMember_Strapping {
            get {
                return ResourceManager.GetString("EntityTypeMember_Strapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strip Bracing.
        /// </summary>
        public static string EntityTypeMember_StripBracing {
            get {
                return ResourceManager.GetString("EntityTypeMember_StripBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strongback Bracing.
        /// </summary>
        public static string EntityTypeMember_StrongbackBracing {
            get {
                return ResourceManager.GetString("EntityTypeMember_StrongbackBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strongback Vertical.
        /// </summary>
        public static string EntityTypeMember_StrongbackVertical {
            get {
                return ResourceManager.GetString("EntityTypeMember_StrongbackVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stud.
        /// </summary>
        public static string EntityTypeMember_Stud {
            get {
                return ResourceManager.GetString("EntityTypeMember_Stud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stud Tie.
        /// </summary>
        public static string EntityTypeMember_StudTie {
            get {
                return ResourceManager.GetString("EntityTypeMember_StudTie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tail Bearing Bottom Chord.
        /// </summary>
        public static string EntityTypeMember_TailBearingBottomChord {
            get {
                return ResourceManager.GetString("EntityTypeMember_TailBearingBottomChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tail Bearing Top Chord.
        /// </summary>
        public static string EntityTypeMember_TailBearingTopChord {
            get {
                return ResourceManager.GetString("EntityTypeMember_TailBearingTopChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tie Plates.
        /// </summary>
        public static string EntityTypeMember_TiePlates {
            get {
                return ResourceManager.GetString("EntityTypeMember_TiePlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Chord.
        /// </summary>
        public static string EntityTypeMember_TopChord {
            get {
                return ResourceManager.GetString("EntityTypeMember_TopChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Plate.
        /// </summary>
        public static string EntityTypeMember_TopPlate {
            get {
                return ResourceManager.GetString("EntityTypeMember_TopPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trimmable End.
        /// </summary>
        public static string EntityTypeMember_TrimmableEnd {
            get {
                return ResourceManager.GetString("EntityTypeMember_TrimmableEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trimmable Web.
        /// </summary>
        public static string EntityTypeMember_TrimmableWeb {
            get {
                return ResourceManager.GetString("EntityTypeMember_TrimmableWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trim Stud.
        /// </summary>
        public static string EntityTypeMember_TrimStud {
            get {
                return ResourceManager.GetString("EntityTypeMember_TrimStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turbo Web.
        /// </summary>
        public static string EntityTypeMember_TurboWeb {
            get {
                return ResourceManager.GetString("EntityTypeMember_TurboWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Under Stud.
        /// </summary>
        public static string EntityTypeMember_UnderStud {
            get {
                return ResourceManager.GetString("EntityTypeMember_UnderStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper Chord.
        /// </summary>
        public static string EntityTypeMember_UpperChord {
            get {
                return ResourceManager.GetString("EntityTypeMember_UpperChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Bottom Plate.
        /// </summary>
        public static string EntityTypeMember_VeryBottomPlate {
            get {
                return ResourceManager.GetString("EntityTypeMember_VeryBottomPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Top Plate.
        /// </summary>
        public static string EntityTypeMember_VeryTopPlate {
            get {
                return ResourceManager.GetString("EntityTypeMember_VeryTopPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wall Member.
        /// </summary>
        public static string EntityTypeMember_WallMember {
            get {
                return ResourceManager.GetString("EntityTypeMember_WallMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web.
        /// </summary>
        public static string EntityTypeMember_Web {
            get {
                return ResourceManager.GetString("EntityTypeMember_Web", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Window Sill.
        /// </summary>
        public static string EntityTypeMember_WindowSill {
            get {
                return ResourceManager.GetString("EntityTypeMember_WindowSill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reflection load failed.
        /// </summary>
        public static string ER_ReflectionLoadFailed {
            get {
                return ResourceManager.GetString("ER_ReflectionLoadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gable Set.
        /// </summary>
        public static string EST_GableSet {
            get {
                return ResourceManager.GetString("EST_GableSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hip Set.
        /// </summary>
        public static string EST_HipSet {
            get {
                return ResourceManager.GetString("EST_HipSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string EST_None {
            get {
                return ResourceManager.GetString("EST_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valley Set.
        /// </summary>
        public static string EST_ValleySet {
            get {
                return ResourceManager.GetString("EST_ValleySet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional Bottom Chord.
        /// </summary>
        public static string ETM_AdditionalBottomChord {
            get {
                return ResourceManager.GetString("ETM_AdditionalBottomChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional Top Chord.
        /// </summary>
        public static string ETM_AdditionalTopChord {
            get {
                return ResourceManager.GetString("ETM_AdditionalTopChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional Top Chord - Vert.
        /// </summary>
        public static string ETM_AdditionalTopChordVertical {
            get {
                return ResourceManager.GetString("ETM_AdditionalTopChordVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle45DegStud.
        /// </summary>
        public static string ETM_Angle45DegStud {
            get {
                return ResourceManager.GetString("ETM_Angle45DegStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angled Stud.
        /// </summary>
        public static string ETM_AngledStud {
            get {
                return ResourceManager.GetString("ETM_AngledStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backer Block.
        /// </summary>
        public static string ETM_BackerBlock {
            get {
                return ResourceManager.GetString("ETM_BackerBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battens.
        /// </summary>
        public static string ETM_Battens {
            get {
                return ResourceManager.GetString("ETM_Battens", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beam Capping Plate.
        /// </summary>
        public static string ETM_BeamCappingPlate {
            get {
                return ResourceManager.GetString("ETM_BeamCappingPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bearing Block.
        /// </summary>
        public static string ETM_BearingBlock {
            get {
                return ResourceManager.GetString("ETM_BearingBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block.
        /// </summary>
        public static string ETM_Block {
            get {
                return ResourceManager.GetString("ETM_Block", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Chord.
        /// </summary>
        public static string ETM_BottomChord {
            get {
                return ResourceManager.GetString("ETM_BottomChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Plate.
        /// </summary>
        public static string ETM_BottomPlate {
            get {
                return ResourceManager.GetString("ETM_BottomPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Plate Packer.
        /// </summary>
        public static string ETM_BottomPlatePacker {
            get {
                return ResourceManager.GetString("ETM_BottomPlatePacker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Stud Filler.
        /// </summary>
        public static string ETM_BottomStudFiller {
            get {
                return ResourceManager.GetString("ETM_BottomStudFiller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cantilever Strut.
        /// </summary>
        public static string ETM_CantileverStrut {
            get {
                return ResourceManager.GetString("ETM_CantileverStrut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cap.
        /// </summary>
        public static string ETM_Cap {
            get {
                return ResourceManager.GetString("ETM_Cap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capping Plate.
        /// </summary>
        public static string ETM_CappingPlate {
            get {
                return ResourceManager.GetString("ETM_CappingPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ceiling Chord.
        /// </summary>
        public static string ETM_CeilingChord {
            get {
                return ResourceManager.GetString("ETM_CeilingChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collar Tie.
        /// </summary>
        public static string ETM_CollarTie {
            get {
                return ResourceManager.GetString("ETM_CollarTie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Critical Stud.
        /// </summary>
        public static string ETM_CriticalStud {
            get {
                return ResourceManager.GetString("ETM_CriticalStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EndFireCut - Vert.
        /// </summary>
        public static string ETM_EndFireCutVertical {
            get {
                return ResourceManager.GetString("ETM_EndFireCutVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Padding.
        /// </summary>
        public static string ETM_EndPadding {
            get {
                return ResourceManager.GetString("ETM_EndPadding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End - Vert.
        /// </summary>
        public static string ETM_EndVertical {
            get {
                return ResourceManager.GetString("ETM_EndVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exterior Wall Sheathing.
        /// </summary>
        public static string ETM_ExteriorWallSheathing {
            get {
                return ResourceManager.GetString("ETM_ExteriorWallSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External Sheathing.
        /// </summary>
        public static string ETM_ExternalSheathing {
            get {
                return ResourceManager.GetString("ETM_ExternalSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filler Block.
        /// </summary>
        public static string ETM_FillerBlock {
            get {
                return ResourceManager.GetString("ETM_FillerBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filler Bottom Nailer.
        /// </summary>
        public static string ETM_FillerBottomNailer {
            get {
                return ResourceManager.GetString("ETM_FillerBottomNailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filler Chord.
        /// </summary>
        public static string ETM_FillerChord {
            get {
                return ResourceManager.GetString("ETM_FillerChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filler Cripple.
        /// </summary>
        public static string ETM_FillerCripple {
            get {
                return ResourceManager.GetString("ETM_FillerCripple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filler Top Nailer.
        /// </summary>
        public static string ETM_FillerTopNailer {
            get {
                return ResourceManager.GetString("ETM_FillerTopNailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filler Web.
        /// </summary>
        public static string ETM_FillerWeb {
            get {
                return ResourceManager.GetString("ETM_FillerWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flat Block.
        /// </summary>
        public static string ETM_FlatBlock {
            get {
                return ResourceManager.GetString("ETM_FlatBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flat Stud.
        /// </summary>
        public static string ETM_FlatStud {
            get {
                return ResourceManager.GetString("ETM_FlatStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floor Sheathing.
        /// </summary>
        public static string ETM_FloorSheathing {
            get {
                return ResourceManager.GetString("ETM_FloorSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gable Stud.
        /// </summary>
        public static string ETM_GableStud {
            get {
                return ResourceManager.GetString("ETM_GableStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hardy Frames.
        /// </summary>
        public static string ETM_HardyFrames {
            get {
                return ResourceManager.GetString("ETM_HardyFrames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header.
        /// </summary>
        public static string ETM_Header {
            get {
                return ResourceManager.GetString("ETM_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Backer.
        /// </summary>
        public static string ETM_HeaderBacker {
            get {
                return ResourceManager.GetString("ETM_HeaderBacker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Bottom Nailer.
        /// </summary>
        public static string ETM_HeaderBottomNailer {
            get {
                return ResourceManager.GetString("ETM_HeaderBottomNailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Cap.
        /// </summary>
        public static string ETM_HeaderCap {
            get {
                return ResourceManager.GetString("ETM_HeaderCap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Cripple.
        /// </summary>
        public static string ETM_HeaderCripple {
            get {
                return ResourceManager.GetString("ETM_HeaderCripple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Plate.
        /// </summary>
        public static string ETM_HeaderPlate {
            get {
                return ResourceManager.GetString("ETM_HeaderPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Sill.
        /// </summary>
        public static string ETM_HeaderSill {
            get {
                return ResourceManager.GetString("ETM_HeaderSill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Top Nailer.
        /// </summary>
        public static string ETM_HeaderTopNailer {
            get {
                return ResourceManager.GetString("ETM_HeaderTopNailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal Top Chord.
        /// </summary>
        public static string ETM_HorizontalTopChord {
            get {
                return ResourceManager.GetString("ETM_HorizontalTopChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interior Chord.
        /// </summary>
        public static string ETM_InteriorChord {
            get {
                return ResourceManager.GetString("ETM_InteriorChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interior Wall Sheathing.
        /// </summary>
        public static string ETM_InteriorWallSheathing {
            get {
                return ResourceManager.GetString("ETM_InteriorWallSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intermediate - Vert.
        /// </summary>
        public static string ETM_IntermediateVertical {
            get {
                return ResourceManager.GetString("ETM_IntermediateVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal Sheathing.
        /// </summary>
        public static string ETM_InternalSheathing {
            get {
                return ResourceManager.GetString("ETM_InternalSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joist Web Stiffener.
        /// </summary>
        public static string ETM_JoistWebStiffener {
            get {
                return ResourceManager.GetString("ETM_JoistWebStiffener", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Junction Stud.
        /// </summary>
        public static string ETM_JunctionStud {
            get {
                return ResourceManager.GetString("ETM_JunctionStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ,Ledger.
        /// </summary>
        public static string ETM_Ledger {
            get {
                return ResourceManager.GetString("ETM_Ledger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left Chase Vertical.
        /// </summary>
        public static string ETM_LeftChaseVertical {
            get {
                return ResourceManager.GetString("ETM_LeftChaseVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left Reinforcing Member.
        /// </summary>
        public static string ETM_LeftReinforcingMember {
            get {
                return ResourceManager.GetString("ETM_LeftReinforcingMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left Wedge.
        /// </summary>
        public static string ETM_LeftWedge {
            get {
                return ResourceManager.GetString("ETM_LeftWedge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower Chord.
        /// </summary>
        public static string ETM_LowerChord {
            get {
                return ResourceManager.GetString("ETM_LowerChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metal Strapping.
        /// </summary>
        public static string ETM_MetalStrapping {
            get {
                return ResourceManager.GetString("ETM_MetalStrapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metal Web.
        /// </summary>
        public static string ETM_MetalWeb {
            get {
                return ResourceManager.GetString("ETM_MetalWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nib Block.
        /// </summary>
        public static string ETM_NibBlock {
            get {
                return ResourceManager.GetString("ETM_NibBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nog.
        /// </summary>
        public static string ETM_Nog {
            get {
                return ResourceManager.GetString("ETM_Nog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string ETM_None {
            get {
                return ResourceManager.GetString("ETM_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other Member.
        /// </summary>
        public static string ETM_OtherMember {
            get {
                return ResourceManager.GetString("ETM_OtherMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outside Gable Stud.
        /// </summary>
        public static string ETM_OutsideGableStud {
            get {
                return ResourceManager.GetString("ETM_OutsideGableStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packer.
        /// </summary>
        public static string ETM_Packer {
            get {
                return ResourceManager.GetString("ETM_Packer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packing Stud.
        /// </summary>
        public static string ETM_PackingStud {
            get {
                return ResourceManager.GetString("ETM_PackingStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pad.
        /// </summary>
        public static string ETM_Pad {
            get {
                return ResourceManager.GetString("ETM_Pad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panel Block.
        /// </summary>
        public static string ETM_PanelBlock {
            get {
                return ResourceManager.GetString("ETM_PanelBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parapet.
        /// </summary>
        public static string ETM_Parapet {
            get {
                return ResourceManager.GetString("ETM_Parapet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posi-Block.
        /// </summary>
        public static string ETM_PosiBlock {
            get {
                return ResourceManager.GetString("ETM_PosiBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Post.
        /// </summary>
        public static string ETM_Post {
            get {
                return ResourceManager.GetString("ETM_Post", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raking Top Chord.
        /// </summary>
        public static string ETM_RakingTopChord {
            get {
                return ResourceManager.GetString("ETM_RakingTopChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reinforcing Web.
        /// </summary>
        public static string ETM_ReinforcingWeb {
            get {
                return ResourceManager.GetString("ETM_ReinforcingWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ribbon.
        /// </summary>
        public static string ETM_Ribbon {
            get {
                return ResourceManager.GetString("ETM_Ribbon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ribbon Block.
        /// </summary>
        public static string ETM_RibbonBlock {
            get {
                return ResourceManager.GetString("ETM_RibbonBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Chase Vertical.
        /// </summary>
        public static string ETM_RightChaseVertical {
            get {
                return ResourceManager.GetString("ETM_RightChaseVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Reinforcing Member.
        /// </summary>
        public static string ETM_RightReinforcingMember {
            get {
                return ResourceManager.GetString("ETM_RightReinforcingMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Wedge.
        /// </summary>
        public static string ETM_RightWedge {
            get {
                return ResourceManager.GetString("ETM_RightWedge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rim Beam.
        /// </summary>
        public static string ETM_RimBeam {
            get {
                return ResourceManager.GetString("ETM_RimBeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ripped Block.
        /// </summary>
        public static string ETM_RippedBlock {
            get {
                return ResourceManager.GetString("ETM_RippedBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ripped Stud.
        /// </summary>
        public static string ETM_RippedStud {
            get {
                return ResourceManager.GetString("ETM_RippedStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof Bracing.
        /// </summary>
        public static string ETM_RoofBracing {
            get {
                return ResourceManager.GetString("ETM_RoofBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rung.
        /// </summary>
        public static string ETM_Rung {
            get {
                return ResourceManager.GetString("ETM_Rung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety Rail.
        /// </summary>
        public static string ETM_SafetyRail {
            get {
                return ResourceManager.GetString("ETM_SafetyRail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab.
        /// </summary>
        public static string ETM_Scab {
            get {
                return ResourceManager.GetString("ETM_Scab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Panel.
        /// </summary>
        public static string ETM_ShearPanel {
            get {
                return ResourceManager.GetString("ETM_ShearPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheet Zone Fasteners.
        /// </summary>
        public static string ETM_SheetZoneFasteners {
            get {
                return ResourceManager.GetString("ETM_SheetZoneFasteners", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sill Cripple.
        /// </summary>
        public static string ETM_SillCripple {
            get {
                return ResourceManager.GetString("ETM_SillCripple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sill Nailer.
        /// </summary>
        public static string ETM_SillNailer {
            get {
                return ResourceManager.GetString("ETM_SillNailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sill Plate.
        /// </summary>
        public static string ETM_SillPlate {
            get {
                return ResourceManager.GetString("ETM_SillPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Special Floor Sheathing.
        /// </summary>
        public static string ETM_SpecialFloorSheathing {
            get {
                return ResourceManager.GetString("ETM_SpecialFloorSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Splice Block.
        /// </summary>
        public static string ETM_SpliceBlock {
            get {
                return ResourceManager.GetString("ETM_SpliceBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strapping.
        /// </summary>
        public static string ETM_Strapping {
            get {
                return ResourceManager.GetString("ETM_Strapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strip Bracing.
        /// </summary>
        public static string ETM_StripBracing {
            get {
                return ResourceManager.GetString("ETM_StripBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strongback Bracing.
        /// </summary>
        public static string ETM_StrongbackBracing {
            get {
                return ResourceManager.GetString("ETM_StrongbackBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strongback Vertical.
        /// </summary>
        public static string ETM_StrongbackVertical {
            get {
                return ResourceManager.GetString("ETM_StrongbackVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stud.
        /// </summary>
        public static string ETM_Stud {
            get {
                return ResourceManager.GetString("ETM_Stud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stud Tie.
        /// </summary>
        public static string ETM_StudTie {
            get {
                return ResourceManager.GetString("ETM_StudTie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tail Bearing Bottom Chord.
        /// </summary>
        public static string ETM_TailBearingBottomChord {
            get {
                return ResourceManager.GetString("ETM_TailBearingBottomChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tail Bearing Top Chord.
        /// </summary>
        public static string ETM_TailBearingTopChord {
            get {
                return ResourceManager.GetString("ETM_TailBearingTopChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temporary Sheet Seam Nailer.
        /// </summary>
        public static string ETM_TemporarySheetSeamNailer {
            get {
                return ResourceManager.GetString("ETM_TemporarySheetSeamNailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tie Plates.
        /// </summary>
        public static string ETM_TiePlates {
            get {
                return ResourceManager.GetString("ETM_TiePlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Chord.
        /// </summary>
        public static string ETM_TopChord {
            get {
                return ResourceManager.GetString("ETM_TopChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Plate.
        /// </summary>
        public static string ETM_TopPlate {
            get {
                return ResourceManager.GetString("ETM_TopPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Stud Filler.
        /// </summary>
        public static string ETM_TopStudFiller {
            get {
                return ResourceManager.GetString("ETM_TopStudFiller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trimmable End.
        /// </summary>
        public static string ETM_TrimmableEnd {
            get {
                return ResourceManager.GetString("ETM_TrimmableEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trimmable Web.
        /// </summary>
        public static string ETM_TrimmableWeb {
            get {
                return ResourceManager.GetString("ETM_TrimmableWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trim Stud.
        /// </summary>
        public static string ETM_TrimStud {
            get {
                return ResourceManager.GetString("ETM_TrimStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turbo Web.
        /// </summary>
        public static string ETM_TurboWeb {
            get {
                return ResourceManager.GetString("ETM_TurboWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Under Stud.
        /// </summary>
        public static string ETM_UnderStud {
            get {
                return ResourceManager.GetString("ETM_UnderStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper Chord.
        /// </summary>
        public static string ETM_UpperChord {
            get {
                return ResourceManager.GetString("ETM_UpperChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Bottom Plate.
        /// </summary>
        public static string ETM_VeryBottomPlate {
            get {
                return ResourceManager.GetString("ETM_VeryBottomPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Top Plate.
        /// </summary>
        public static string ETM_VeryTopPlate {
            get {
                return ResourceManager.GetString("ETM_VeryTopPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wall Member.
        /// </summary>
        public static string ETM_WallMember {
            get {
                return ResourceManager.GetString("ETM_WallMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web.
        /// </summary>
        public static string ETM_Web {
            get {
                return ResourceManager.GetString("ETM_Web", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Window Sill.
        /// </summary>
        public static string ETM_WindowSill {
            get {
                return ResourceManager.GetString("ETM_WindowSill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BC Defined By Piggy Plane.
        /// </summary>
        public static string ETP_BCDefinedByPiggyPlane {
            get {
                return ResourceManager.GetString("ETP_BCDefinedByPiggyPlane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bell Sloped TopPlate Profile.
        /// </summary>
        public static string ETP_BellSlopedTopPlateProfile {
            get {
                return ResourceManager.GetString("ETP_BellSlopedTopPlateProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Carries Other Entities.
        /// </summary>
        public static string ETP_CarriesOtherEntities {
            get {
                return ResourceManager.GetString("ETP_CarriesOtherEntities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains Ledger Plate.
        /// </summary>
        public static string ETP_ContainsLedgerPlate {
            get {
                return ResourceManager.GetString("ETP_ContainsLedgerPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains PosiStrut.
        /// </summary>
        public static string ETP_ContainsPosiStrut {
            get {
                return ResourceManager.GetString("ETP_ContainsPosiStrut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains Room.
        /// </summary>
        public static string ETP_ContainsRoom {
            get {
                return ResourceManager.GetString("ETP_ContainsRoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains Scissor Profile.
        /// </summary>
        public static string ETP_ContainsScissorProfile {
            get {
                return ResourceManager.GetString("ETP_ContainsScissorProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains Strapped Gable Studs.
        /// </summary>
        public static string ETP_ContainsStrappedGableStuds {
            get {
                return ResourceManager.GetString("ETP_ContainsStrappedGableStuds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains Vertical Webs.
        /// </summary>
        public static string ETP_ContainsVerticalWebs {
            get {
                return ResourceManager.GetString("ETP_ContainsVerticalWebs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Curved TC Profile.
        /// </summary>
        public static string ETP_CurvedTCProfile {
            get {
                return ResourceManager.GetString("ETP_CurvedTCProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Sloped TopPlate Profile.
        /// </summary>
        public static string ETP_DoubleSlopedTopPlateProfile {
            get {
                return ResourceManager.GetString("ETP_DoubleSlopedTopPlateProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Vertical Offset.
        /// </summary>
        public static string ETP_EndVerticalOffset {
            get {
                return ResourceManager.GetString("ETP_EndVerticalOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flat BC Profile.
        /// </summary>
        public static string ETP_FlatBCProfile {
            get {
                return ResourceManager.GetString("ETP_FlatBCProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flat BottomPlate Profile.
        /// </summary>
        public static string ETP_FlatBottomPlateProfile {
            get {
                return ResourceManager.GetString("ETP_FlatBottomPlateProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flat TC Profile.
        /// </summary>
        public static string ETP_FlatTCProfile {
            get {
                return ResourceManager.GetString("ETP_FlatTCProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flat TopPlate Profile.
        /// </summary>
        public static string ETP_FlatTopPlateProfile {
            get {
                return ResourceManager.GetString("ETP_FlatTopPlateProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Sloped BottomPlate Profile.
        /// </summary>
        public static string ETP_FullSlopedBottomPlateProfile {
            get {
                return ResourceManager.GetString("ETP_FullSlopedBottomPlateProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Sloped TopPlate Profile.
        /// </summary>
        public static string ETP_FullSlopedTopPlateProfile {
            get {
                return ResourceManager.GetString("ETP_FullSlopedTopPlateProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Sloping TC Profile.
        /// </summary>
        public static string ETP_FullSlopingTCProfile {
            get {
                return ResourceManager.GetString("ETP_FullSlopingTCProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chord.
        /// </summary>
        public static string ETP_Group_Chord {
            get {
                return ResourceManager.GetString("ETP_Group_Chord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Framing Material.
        /// </summary>
        public static string ETP_Group_Construction {
            get {
                return ResourceManager.GetString("ETP_Group_Construction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string ETP_Group_Location {
            get {
                return ResourceManager.GetString("ETP_Group_Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model Type.
        /// </summary>
        public static string ETP_Group_ModelType {
            get {
                return ResourceManager.GetString("ETP_Group_ModelType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string ETP_Group_Other {
            get {
                return ResourceManager.GetString("ETP_Group_Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plate.
        /// </summary>
        public static string ETP_Group_Plate {
            get {
                return ResourceManager.GetString("ETP_Group_Plate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile.
        /// </summary>
        public static string ETP_Group_Profile {
            get {
                return ResourceManager.GetString("ETP_Group_Profile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shape.
        /// </summary>
        public static string ETP_Group_Shape {
            get {
                return ResourceManager.GetString("ETP_Group_Shape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Span.
        /// </summary>
        public static string ETP_Group_Span {
            get {
                return ResourceManager.GetString("ETP_Group_Span", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supports.
        /// </summary>
        public static string ETP_Group_Support {
            get {
                return ResourceManager.GetString("ETP_Group_Support", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usage.
        /// </summary>
        public static string ETP_Group_Usage {
            get {
                return ResourceManager.GetString("ETP_Group_Usage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Half Sloping TC Profile.
        /// </summary>
        public static string ETP_HalfSlopingTCProfile {
            get {
                return ResourceManager.GetString("ETP_HalfSlopingTCProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Has Gaps Between BottomPlates.
        /// </summary>
        public static string ETP_HasGapsBetweenBottomPlates {
            get {
                return ResourceManager.GetString("ETP_HasGapsBetweenBottomPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Has Gaps Between TopPlates.
        /// </summary>
        public static string ETP_HasGapsBetweenTopPlates {
            get {
                return ResourceManager.GetString("ETP_HasGapsBetweenTopPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Has Single TC.
        /// </summary>
        public static string ETP_HasSingleTC {
            get {
                return ResourceManager.GetString("ETP_HasSingleTC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Closed Jack Span Range.
        /// </summary>
        public static string ETP_InClosedJackSpanRange {
            get {
                return ResourceManager.GetString("ETP_InClosedJackSpanRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Jack Rafter Span Range.
        /// </summary>
        public static string ETP_InJackRafterSpanRange {
            get {
                return ResourceManager.GetString("ETP_InJackRafterSpanRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Open Jack Span Range.
        /// </summary>
        public static string ETP_InOpenJackSpanRange {
            get {
                return ResourceManager.GetString("ETP_InOpenJackSpanRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Partial Jack Span Range.
        /// </summary>
        public static string ETP_InPartialJackSpanRange {
            get {
                return ResourceManager.GetString("ETP_InPartialJackSpanRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Attic Entity.
        /// </summary>
        public static string ETP_IsAtticEntity {
            get {
                return ResourceManager.GetString("ETP_IsAtticEntity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Beam.
        /// </summary>
        public static string ETP_IsBeam {
            get {
                return ResourceManager.GetString("ETP_IsBeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Bell Shape.
        /// </summary>
        public static string ETP_IsBellShape {
            get {
                return ResourceManager.GetString("ETP_IsBellShape", resourceCulture);
            }
        }
    }
}
