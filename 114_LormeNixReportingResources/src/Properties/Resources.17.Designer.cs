namespace LormeNix.Reporting.Resources.Properties {
    using System;
    
    
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Marker.
        /// </summary>
        internal static string DimensionPoint_Marker_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_Marker_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Colour of the marker belonging to the dimension point.
        /// </summary>
        internal static string DimensionPoint_MarkerColour_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_MarkerColour_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marker colour.
        /// </summary>
        internal static string DimensionPoint_MarkerColour_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_MarkerColour_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Radius of the marker belonging to the dimension point.
        /// </summary>
        internal static string DimensionPoint_MarkerRadius_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_MarkerRadius_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marker radius.
        /// </summary>
        internal static string DimensionPoint_MarkerRadius_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_MarkerRadius_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style of the marker belonging to the dimension point.
        /// </summary>
        internal static string DimensionPoint_MarkerStyle_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_MarkerStyle_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marker style.
        /// </summary>
        internal static string DimensionPoint_MarkerStyle_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_MarkerStyle_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Miscellaneous.
        /// </summary>
        internal static string DimensionPoint_Misc_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_Misc_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Part of the stack the dimension point should be added to.
        /// </summary>
        internal static string DimensionPoint_Part_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_Part_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Part.
        /// </summary>
        internal static string DimensionPoint_Part_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_Part_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates whether the box behind the text of the dimension point is shown or hidden.
        /// </summary>
        internal static string DimensionPoint_ShowBox_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_ShowBox_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show text box.
        /// </summary>
        internal static string DimensionPoint_ShowBox_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_ShowBox_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates whether the marker indicating the position the dimension refers to will be shown or not.
        /// </summary>
        internal static string DimensionPoint_ShowMarker_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_ShowMarker_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show marker.
        /// </summary>
        internal static string DimensionPoint_ShowMarker_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_ShowMarker_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side of the truss the dimension should be placed on.
        /// </summary>
        internal static string DimensionPoint_Side_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_Side_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side.
        /// </summary>
        internal static string DimensionPoint_Side_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_Side_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore the global offset setting in an Indirect Dimension set and use the offsets in this dimension point&apos;s setting only.
        /// </summary>
        internal static string DimensionPoint_SurpressOffset_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_SurpressOffset_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Surpress global offsets.
        /// </summary>
        internal static string DimensionPoint_SurpressOffset_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_SurpressOffset_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        internal static string DimensionPoint_Text_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_Text_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Colour of the text belonging to the dimension.
        /// </summary>
        internal static string DimensionPoint_TextColour_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_TextColour_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text colour.
        /// </summary>
        internal static string DimensionPoint_TextColour_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_TextColour_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Definition of how the dimension should be formatted. The wildcards &apos;{dimensionvalue}&apos; and &apos;{marktext}&apos; can be used to reference variables that are specific for indirect dimensions.
        /// </summary>
        internal static string DimensionPoint_TextFormat_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_TextFormat_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text format.
        /// </summary>
        internal static string DimensionPoint_TextFormat_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_TextFormat_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines how the dimension text will be orientated.
        /// </summary>
        internal static string DimensionPoint_TextOrientation_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_TextOrientation_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text orientation.
        /// </summary>
        internal static string DimensionPoint_TextOrientation_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_TextOrientation_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position of the dimension value in comparison to the marker.
        /// </summary>
        internal static string DimensionPoint_TextPosition_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_TextPosition_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text position.
        /// </summary>
        internal static string DimensionPoint_TextPosition_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_TextPosition_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style of the dimension text belonging to the dimension point.
        /// </summary>
        internal static string DimensionPoint_TextStyle_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_TextStyle_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text style.
        /// </summary>
        internal static string DimensionPoint_TextStyle_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_TextStyle_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tick.
        /// </summary>
        internal static string DimensionPoint_Tick_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_Tick_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Colour of the tick belonging to the dimension point.
        /// </summary>
        internal static string DimensionPoint_TickColour_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_TickColour_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tick colour.
        /// </summary>
        internal static string DimensionPoint_TickColour_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_TickColour_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style of the tick belonging to the dimension point.
        /// </summary>
        internal static string DimensionPoint_TickStyle_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_TickStyle_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tick style.
        /// </summary>
        internal static string DimensionPoint_TickStyle_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_TickStyle_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select webs at joint ranges.
        /// </summary>
        internal static string DimensionPoint_WebsAtJointRanges_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_WebsAtJointRanges_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Webs at joint range.
        /// </summary>
        internal static string DimensionPoint_WebsAtJointRanges_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_WebsAtJointRanges_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base Dimensions.
        /// </summary>
        internal static string DimensionSetType_BaseDimensions {
            get {
                return ResourceManager.GetString("DimensionSetType_BaseDimensions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application Specific.
        /// </summary>
        internal static string DimensionSetType_SpecialisedByTrussApplication {
            get {
                return ResourceManager.GetString("DimensionSetType_SpecialisedByTrussApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Truss Part Specific.
        /// </summary>
        internal static string DimensionSetType_SpecialisedByTrussPart {
            get {
                return ResourceManager.GetString("DimensionSetType_SpecialisedByTrussPart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Truss Type Specific.
        /// </summary>
        internal static string DimensionSetType_SpecialisedByTrussType {
            get {
                return ResourceManager.GetString("DimensionSetType_SpecialisedByTrussType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A Setting Context and the InheritedValues need to be provided.
        /// </summary>
        internal static string DimensionStyleOverridesSetting_RequiresSettingContextAndInheritedValuesError {
            get {
                return ResourceManager.GetString("DimensionStyleOverridesSetting_RequiresSettingContextAndInheritedValuesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional points for wall with small/large dims.
        /// </summary>
        internal static string DimPointProp_AddAnnotationPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_AddAnnotationPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add annotation points.
        /// </summary>
        internal static string DimPointProp_AddAnnotationPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_AddAnnotationPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions of the tops of all members at edge on cut lines.
        /// </summary>
        internal static string DimPointProp_AnalogPoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_AnalogPoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analog points.
        /// </summary>
        internal static string DimPointProp_AnalogPoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_AnalogPoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limits the type of attic DimensionPoint signal.
        /// </summary>
        internal static string DimPointProp_AtticPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_AtticPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attic point type.
        /// </summary>
        internal static string DimPointProp_AtticPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_AtticPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bearing dimension point.
        /// </summary>
        internal static string DimPointProp_BearingPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_BearingPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bearing point.
        /// </summary>
        internal static string DimPointProp_BearingPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_BearingPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines the bearing dimensions that are included for the supports of a truss, for example, the left, right, or both supports could be included. The &apos;None&apos; value is only intended for use with the Topology API.
        /// </summary>
        internal static string DimPointProp_BearingSupportFilter_Description {
            get {
                return ResourceManager.GetString("DimPointProp_BearingSupportFilter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bearing support filter.
        /// </summary>
        internal static string DimPointProp_BearingSupportFilter_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_BearingSupportFilter_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cavity wall DimensionPoint.
        /// </summary>
        internal static string DimPointProp_CavityWallPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_CavityWallPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cavity wall point.
        /// </summary>
        internal static string DimPointProp_CavityWallPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_CavityWallPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limits the DimensionPoint signal to be attached to either the top or bottom chord of a truss.
        /// </summary>
        internal static string DimPointProp_ChordFilter_Description {
            get {
                return ResourceManager.GetString("DimPointProp_ChordFilter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chord filter.
        /// </summary>
        internal static string DimPointProp_ChordFilter_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_ChordFilter_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collar dimension.
        /// </summary>
        internal static string DimPointProp_CollarHeight_Description {
            get {
                return ResourceManager.GetString("DimPointProp_CollarHeight_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collar height.
        /// </summary>
        internal static string DimPointProp_CollarHeight_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_CollarHeight_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates whether only verticals at the either end of the truss should be considered.
        /// </summary>
        internal static string DimPointProp_EndVerticalsOnly_Description {
            get {
                return ResourceManager.GetString("DimPointProp_EndVerticalsOnly_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End verticals only.
        /// </summary>
        internal static string DimPointProp_EndVerticalsOnly_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_EndVerticalsOnly_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, the DimensionPoint signal will not include any points that refers to a joint that joins more than 2 members together.
        /// </summary>
        internal static string DimPointProp_ExcludeMultiMemberJoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_ExcludeMultiMemberJoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude multi-member joint points.
        /// </summary>
        internal static string DimPointProp_ExcludeMultiMemberJoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_ExcludeMultiMemberJoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked in combination with using nodes and using splice points, the dimension point will extend to the nearest point of a member that contains the referenced splice/cut point.
        /// </summary>
        internal static string DimPointProp_ExtendToNeighbouringMembers_Description {
            get {
                return ResourceManager.GetString("DimPointProp_ExtendToNeighbouringMembers_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend to nearest member.
        /// </summary>
        internal static string DimPointProp_ExtendToNeighbouringMembers_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_ExtendToNeighbouringMembers_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extreme Bearing dimension point.
        /// </summary>
        internal static string DimPointProp_ExtremeBearingPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_ExtremeBearingPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extreme bearing point.
        /// </summary>
        internal static string DimPointProp_ExtremeBearingPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_ExtremeBearingPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether the dimension is set to the tooth point ends, splice points, or both on the bottom chord of the truss..
        /// </summary>
        internal static string DimPointProp_FloorPoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_FloorPoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floor points.
        /// </summary>
        internal static string DimPointProp_FloorPoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_FloorPoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening triple stud.
        /// </summary>
        internal static string DimPointProp_FullStudOpeningPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_FullStudOpeningPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening triple stud.
        /// </summary>
        internal static string DimPointProp_FullStudOpeningPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_FullStudOpeningPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gable wall dimension.
        /// </summary>
        internal static string DimPointProp_GableWallPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_GableWallPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gable wall point.
        /// </summary>
        internal static string DimPointProp_GableWallPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_GableWallPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether a single line (detail) indicator should be sent, or a pair of lines (indicating the width of the hanger).
        /// </summary>
        internal static string DimPointProp_HangerSelection_Description {
            get {
                return ResourceManager.GetString("DimPointProp_HangerSelection_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hanger selection.
        /// </summary>
        internal static string DimPointProp_HangerSelection_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_HangerSelection_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether external, internal, piggyback, piggyback inline, or special webs should be looked for when creating a hanger dimension.
        /// </summary>
        internal static string DimPointProp_HangerType_Description {
            get {
                return ResourceManager.GetString("DimPointProp_HangerType_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hanger type.
        /// </summary>
        internal static string DimPointProp_HangerType_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_HangerType_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates whether to use the highest top chord member of the truss or not when including Apex.
        /// </summary>
        internal static string DimPointProp_HighestMember_Description {
            get {
                return ResourceManager.GetString("DimPointProp_HighestMember_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highest top chord member.
        /// </summary>
        internal static string DimPointProp_HighestMember_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_HighestMember_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highest point.
        /// </summary>
        internal static string DimPointProp_HighestPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_HighestPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highest point.
        /// </summary>
        internal static string DimPointProp_HighestPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_HighestPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates whether a node or cut shall be included in the dimension point, even if they are related to a splice/center joint.
        /// </summary>
        internal static string DimPointProp_IgnoreSplices_Description {
            get {
                return ResourceManager.GetString("DimPointProp_IgnoreSplices_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore splices.
        /// </summary>
        internal static string DimPointProp_IgnoreSplices_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_IgnoreSplices_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include extremities.
        /// </summary>
        internal static string DimPointProp_IncludeExtremities_Description {
            get {
                return ResourceManager.GetString("DimPointProp_IncludeExtremities_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include extremities.
        /// </summary>
        internal static string DimPointProp_IncludeExtremities_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_IncludeExtremities_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions of the interior sides of the outer members top chord.
        /// </summary>
        internal static string DimPointProp_InteriorPoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_InteriorPoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interior points.
        /// </summary>
        internal static string DimPointProp_InteriorPoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_InteriorPoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joiner Plates dimension.
        /// </summary>
        internal static string DimPointProp_JoinerPlatePoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_JoinerPlatePoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joiner plates.
        /// </summary>
        internal static string DimPointProp_JoinerPlatePoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_JoinerPlatePoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions of the tops of all joint labels.
        /// </summary>
        internal static string DimPointProp_JointLabelFilter_Description {
            get {
                return ResourceManager.GetString("DimPointProp_JointLabelFilter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint labels.
        /// </summary>
        internal static string DimPointProp_JointLabelFilter_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_JointLabelFilter_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint dimension.
        /// </summary>
        internal static string DimPointProp_JointPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_JointPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint point.
        /// </summary>
        internal static string DimPointProp_JointPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_JointPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The format of the displayed label (e.g., for ATTIC point it can be Y, X, Y/X).
        /// </summary>
        internal static string DimPointProp_LabelFormat_Description {
            get {
                return ResourceManager.GetString("DimPointProp_LabelFormat_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label format.
        /// </summary>
        internal static string DimPointProp_LabelFormat_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_LabelFormat_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions of the endpoints of the plate.
        /// </summary>
        internal static string DimPointProp_MemberEndPoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_MemberEndPoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member end points.
        /// </summary>
        internal static string DimPointProp_MemberEndPoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_MemberEndPoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moment connector points.
        /// </summary>
        internal static string DimPointProp_MomentConnectorPoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_MomentConnectorPoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moment connector points.
        /// </summary>
        internal static string DimPointProp_MomentConnectorPoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_MomentConnectorPoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions of the support cut lines.
        /// </summary>
        internal static string DimPointProp_NotchPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_NotchPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notch point.
        /// </summary>
        internal static string DimPointProp_NotchPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_NotchPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panel opening dimension.
        /// </summary>
        internal static string DimPointProp_PanelOpeningPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_PanelOpeningPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panel opening point.
        /// </summary>
        internal static string DimPointProp_PanelOpeningPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_PanelOpeningPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panel dimension.
        /// </summary>
        internal static string DimPointProp_PanelPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_PanelPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panel point.
        /// </summary>
        internal static string DimPointProp_PanelPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_PanelPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates the mode in which the pitch breakpoints should be included in the dimension: Locked, Optional, or On request.
        /// </summary>
        internal static string DimPointProp_PitchBreakPointSelection_Description {
            get {
                return ResourceManager.GetString("DimPointProp_PitchBreakPointSelection_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pitch breakpoints in the dimension.
        /// </summary>
        internal static string DimPointProp_PitchBreakPointSelection_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_PitchBreakPointSelection_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan point focus.
        /// </summary>
        internal static string DimPointProp_PlanPointFocus_Description {
            get {
                return ResourceManager.GetString("DimPointProp_PlanPointFocus_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan point focus.
        /// </summary>
        internal static string DimPointProp_PlanPointFocus_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_PlanPointFocus_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plywood header dimension.
        /// </summary>
        internal static string DimPointProp_PlywoodPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_PlywoodPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plywood point.
        /// </summary>
        internal static string DimPointProp_PlywoodPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_PlywoodPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The location of the center of rotation of the truss in relativity to the truss plan.
        /// </summary>
        internal static string DimPointProp_PointPosition_Description {
            get {
                return ResourceManager.GetString("DimPointProp_PointPosition_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point position.
        /// </summary>
        internal static string DimPointProp_PointPosition_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_PointPosition_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posiblock dimension.
        /// </summary>
        internal static string DimPointProp_PosiBlockPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_PosiBlockPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posiblock point.
        /// </summary>
        internal static string DimPointProp_PosiBlockPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_PosiBlockPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indirect dimension from posi points.
        /// </summary>
        internal static string DimPointProp_PosiPoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_PosiPoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posiblock dimension.
        /// </summary>
        internal static string DimPointProp_PosiPoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_PosiPoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension position, i.e. either at the left ,right, or both side.
        /// </summary>
        internal static string DimPointProp_Position_Description {
            get {
                return ResourceManager.GetString("DimPointProp_Position_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position.
        /// </summary>
        internal static string DimPointProp_Position_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_Position_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions of the projections of the tips of the profiles.
        /// </summary>
        internal static string DimPointProp_ProfilePoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_ProfilePoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile points.
        /// </summary>
        internal static string DimPointProp_ProfilePoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_ProfilePoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, the dimension point will use the projected position on the bottom chord of any webs containing the given positions.
        /// </summary>
        internal static string DimPointProp_ProjectToBC_Description {
            get {
                return ResourceManager.GetString("DimPointProp_ProjectToBC_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project to the bottom chord.
        /// </summary>
        internal static string DimPointProp_ProjectToBC_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_ProjectToBC_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only the rightmost support line should be considered, the distances to both supports are not considered.
        /// </summary>
        internal static string DimPointProp_RightMostOnly_Description {
            get {
                return ResourceManager.GetString("DimPointProp_RightMostOnly_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only include rightmost support.
        /// </summary>
        internal static string DimPointProp_RightMostOnly_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_RightMostOnly_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions of the outer sides of outside members.
        /// </summary>
        internal static string DimPointProp_RightMostWall_Description {
            get {
                return ResourceManager.GetString("DimPointProp_RightMostWall_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right most wall.
        /// </summary>
        internal static string DimPointProp_RightMostWall_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_RightMostWall_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Room height dimension.
        /// </summary>
        internal static string DimPointProp_RoomHeightPoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_RoomHeightPoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Room height points.
        /// </summary>
        internal static string DimPointProp_RoomHeightPoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_RoomHeightPoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Room width dimension.
        /// </summary>
        internal static string DimPointProp_RoomWidthPoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_RoomWidthPoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Room width points.
        /// </summary>
        internal static string DimPointProp_RoomWidthPoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_RoomWidthPoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates if the angle should be shown (in grades or degrees).
        /// </summary>
        internal static string DimPointProp_ShowAngleValue_Description {
            get {
                return ResourceManager.GetString("DimPointProp_ShowAngleValue_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show angle value.
        /// </summary>
        internal static string DimPointProp_ShowAngleValue_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_ShowAngleValue_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side of the truss where the dimension should be placed.
        /// </summary>
        internal static string DimPointProp_Side_Description {
            get {
                return ResourceManager.GetString("DimPointProp_Side_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side.
        /// </summary>
        internal static string DimPointProp_Side_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_Side_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limits the DimensionPoint signal to only positions on the top or bottom chord.
        /// </summary>
        internal static string DimPointProp_SideFilter_Description {
            get {
                return ResourceManager.GetString("DimPointProp_SideFilter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side filter.
        /// </summary>
        internal static string DimPointProp_SideFilter_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_SideFilter_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A line number that is to be used for teh top chord of the truss rather than auto-detecting its.position.
        /// </summary>
        internal static string DimPointProp_TopChordOverride_Description {
            get {
                return ResourceManager.GetString("DimPointProp_TopChordOverride_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top chord override.
        /// </summary>
        internal static string DimPointProp_TopChordOverride_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_TopChordOverride_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The full overall dimensions of the truss will be dimensioned.
        /// </summary>
        internal static string DimPointProp_TrussPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_TrussPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Truss point.
        /// </summary>
        internal static string DimPointProp_TrussPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_TrussPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applying to a top chord: Defines whether to show the height at the highest point from the bearing points when this value is set to True. In the dimension applied referencing the heights at the bearing points, this value is automatically set to False.
        /// </summary>
        internal static string DimPointProp_UseApex_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseApex_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use apex.
        /// </summary>
        internal static string DimPointProp_UseApex_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseApex_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, noses and augmented points should be ignored.
        /// </summary>
        internal static string DimPointProp_UseCentroidConnectionsOnly_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseCentroidConnectionsOnly_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use centroid connections only.
        /// </summary>
        internal static string DimPointProp_UseCentroidConnectionsOnly_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseCentroidConnectionsOnly_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, the position of the shortest end of the concrete floor should be used (relative to the global origin), not the overall height.
        /// </summary>
        internal static string DimPointProp_UseConcreteFloor_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseConcreteFloor_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use concrete floor position.
        /// </summary>
        internal static string DimPointProp_UseConcreteFloor_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseConcreteFloor_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string DimPointProp_UseDefaultPurlins_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseDefaultPurlins_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use default purlins.
        /// </summary>
        internal static string DimPointProp_UseDefaultPurlins_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseDefaultPurlins_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In the absence of a vertical web at the appropriate end, an end vertical would be used to dimension both sides of the truss if set.
        /// </summary>
        internal static string DimPointProp_UseEndVertical_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseEndVertical_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use virtual end verticals.
        /// </summary>
        internal static string DimPointProp_UseEndVertical_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseEndVertical_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If the positions of the ends of the rafters should be used to find the rake width.
        /// </summary>
        internal static string DimPointProp_UseHeuristicForRafters_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseHeuristicForRafters_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use rafter ends.
        /// </summary>
        internal static string DimPointProp_UseHeuristicForRafters_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseHeuristicForRafters_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, the position of the tallest end of the concrete floor should be used (relative to the global origin), not the overall height.
        /// </summary>
        internal static string DimPointProp_UseHighEnd_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseHighEnd_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use high end.
        /// </summary>
        internal static string DimPointProp_UseHighEnd_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseHighEnd_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, only the joining members of the bottom chord should be used for this dimension.
        /// </summary>
        internal static string DimPointProp_UseHorizontalTopChordOnly_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseHorizontalTopChordOnly_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal top chord members only.
        /// </summary>
        internal static string DimPointProp_UseHorizontalTopChordOnly_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseHorizontalTopChordOnly_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, uses the lower line of the floor (amongst different edges of the floor).
        /// </summary>
        internal static string DimPointProp_UseLowEnds_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseLowEnds_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use low ends.
        /// </summary>
        internal static string DimPointProp_UseLowEnds_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseLowEnds_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applying to a top chord: Instead of using the vertical extremities of the chord, the vertical on the bearing points will be used.
        /// </summary>
        internal static string DimPointProp_UseRightMostPoint_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseRightMostPoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use rightmost point.
        /// </summary>
        internal static string DimPointProp_UseRightMostPoint_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseRightMostPoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates whether the dimension has to use a splice joint or center line joint to the truss, in situations where all dimension use them.
        /// </summary>
        internal static string DimPointProp_UseSpliceJoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseSpliceJoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use nodes/cuts.
        /// </summary>
        internal static string DimPointProp_UseSpliceJoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseSpliceJoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include ends of multiple-stud clusters configured to have their ends mitered (metal web sections excluded).
        /// </summary>
        internal static string DimPointProp_UseStudClusters_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseStudClusters_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use stud cluster ends.
        /// </summary>
        internal static string DimPointProp_UseStudClusters_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseStudClusters_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply to nodes and cuts on top chord members.
        /// </summary>
        internal static string DimPointProp_UseTopChordJoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseTopChordJoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use nodes/cuts on top chords.
        /// </summary>
        internal static string DimPointProp_UseTopChordJoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseTopChordJoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, the position of the highest top chord member that is not a nose or an augmented pair should be used (i.e., the tap point), rather than the vertical maximum of the truss.
        /// </summary>
        internal static string DimPointProp_UseUnderSides_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseUnderSides_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use underside.
        /// </summary>
        internal static string DimPointProp_UseUnderSides_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseUnderSides_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, the dimension will use the highest part of the top chord as reference (nearest to the support, not the highest anywhere on the truss).
        /// </summary>
        internal static string DimPointProp_UseUpperEdge_Description {
            get {
                return ResourceManager.GetString("DimPointProp_UseUpperEdge_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use upper edge of top chord.
        /// </summary>
        internal static string DimPointProp_UseUpperEdge_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_UseUpperEdge_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions of the horizontal edges of the wall.
        /// </summary>
        internal static string DimPointProp_WallEdgePoints_Description {
            get {
                return ResourceManager.GetString("DimPointProp_WallEdgePoints_Description", resourceCulture);
            }
        }
    }
}
