namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to Right Chord Dim Gap.
        /// </summary>
        internal static string DiagramStyle_RightDimGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_RightDimGap_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distance between the roof line and the dimension to the right, in inches..
        /// </summary>
        internal static string DiagramStyle_RightDimOffset_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_RightDimOffset_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Chord Dim Offset.
        /// </summary>
        internal static string DiagramStyle_RightDimOffset_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_RightDimOffset_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate Bracing Text.
        /// </summary>
        internal static string DiagramStyle_RotateBracingText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_RotateBracingText_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate Bracing Text.
        /// </summary>
        internal static string DiagramStyle_RotateBracingText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_RotateBracingText_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate 90 degrees.
        /// </summary>
        internal static string DiagramStyle_RotatePosiTruss_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_RotatePosiTruss_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate Posi Truss.
        /// </summary>
        internal static string DiagramStyle_RotatePosiTruss_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_RotatePosiTruss_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate 90 degrees.
        /// </summary>
        internal static string DiagramStyle_RotateWoodTruss_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_RotateWoodTruss_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate Wood Truss.
        /// </summary>
        internal static string DiagramStyle_RotateWoodTruss_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_RotateWoodTruss_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The font scale, which can be between 0 and 100..
        /// </summary>
        internal static string DiagramStyle_ScaleFont_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ScaleFont_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Font.
        /// </summary>
        internal static string DiagramStyle_ScaleFont_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ScaleFont_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The weight of font scaling, which increases the boldness of text.
        /// </summary>
        internal static string DiagramStyle_ScaleFontWeight_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ScaleFontWeight_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight Of Font Scaling.
        /// </summary>
        internal static string DiagramStyle_ScaleFontWeight_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ScaleFontWeight_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scales the drawn size of the text on the diagram by value given. E.g. 0.5 is half the size.  2.0 is double the size..
        /// </summary>
        internal static string DiagramStyle_ScaleText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ScaleText_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Diagram Text.
        /// </summary>
        internal static string DiagramStyle_ScaleText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ScaleText_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The size to draw dimension text on the diagram when selected..
        /// </summary>
        internal static string DiagramStyle_ScaleTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ScaleTextSize_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scaling Text Size.
        /// </summary>
        internal static string DiagramStyle_ScaleTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ScaleTextSize_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The screw text size in inches..
        /// </summary>
        internal static string DiagramStyle_ScrewTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ScrewTextSize_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screw Text Size.
        /// </summary>
        internal static string DiagramStyle_ScrewTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ScrewTextSize_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Displays the shortened title.
        /// </summary>
        internal static string DiagramStyle_ShortTitle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShortTitle_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short Title.
        /// </summary>
        internal static string DiagramStyle_ShortTitle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShortTitle_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Above Stud X.
        /// </summary>
        internal static string DiagramStyle_ShowAboveStudX_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAboveStudX_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Above Stud X.
        /// </summary>
        internal static string DiagramStyle_ShowAboveStudX_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAboveStudX_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle whether accidents are shown.  Accidents are joints that appear to be rotated from their true position..
        /// </summary>
        internal static string DiagramStyle_ShowAccidents_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAccidents_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Accidents.
        /// </summary>
        internal static string DiagramStyle_ShowAccidents_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAccidents_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show All User Dims.
        /// </summary>
        internal static string DiagramStyle_ShowAllUserDims_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAllUserDims_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show All User Dims.
        /// </summary>
        internal static string DiagramStyle_ShowAllUserDims_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAllUserDims_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analog.
        /// </summary>
        internal static string DiagramStyle_ShowAnalog_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAnalog_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Analog.
        /// </summary>
        internal static string DiagramStyle_ShowAnalog_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAnalog_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Angle Lines.
        /// </summary>
        internal static string DiagramStyle_ShowAngleLines_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAngleLines_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Angle Lines.
        /// </summary>
        internal static string DiagramStyle_ShowAngleLines_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAngleLines_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Angle Lines Accurately.
        /// </summary>
        internal static string DiagramStyle_ShowAngleLinesAccurately_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAngleLinesAccurately_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Angle Lines Accurately.
        /// </summary>
        internal static string DiagramStyle_ShowAngleLinesAccurately_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAngleLinesAccurately_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Annotations.
        /// </summary>
        internal static string DiagramStyle_ShowAnnotations_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAnnotations_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Annotations.
        /// </summary>
        internal static string DiagramStyle_ShowAnnotations_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAnnotations_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Attic Room Annotation.
        /// </summary>
        internal static string DiagramStyle_ShowAtticRoomAnnotation_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAtticRoomAnnotation_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Attic Room Annotation.
        /// </summary>
        internal static string DiagramStyle_ShowAtticRoomAnnotation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAtticRoomAnnotation_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Attic Room Annotation Text.
        /// </summary>
        internal static string DiagramStyle_ShowAtticRoomAnnotationText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAtticRoomAnnotationText_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Attic Room Annotation Text.
        /// </summary>
        internal static string DiagramStyle_ShowAtticRoomAnnotationText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowAtticRoomAnnotationText_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Back Scabs.
        /// </summary>
        internal static string DiagramStyle_ShowBackScabs_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBackScabs_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Back Scabs.
        /// </summary>
        internal static string DiagramStyle_ShowBackScabs_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBackScabs_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show BC Bracing.
        /// </summary>
        internal static string DiagramStyle_ShowBCBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBCBracing_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show BC Bracing.
        /// </summary>
        internal static string DiagramStyle_ShowBCBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBCBracing_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show BC Bracing Analog.
        /// </summary>
        internal static string DiagramStyle_ShowBCBracingA_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBCBracingA_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show BC Bracing Analog.
        /// </summary>
        internal static string DiagramStyle_ShowBCBracingA_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBCBracingA_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Beam Pocket Heights.
        /// </summary>
        internal static string DiagramStyle_ShowBeamPocketHeights_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBeamPocketHeights_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Beam Pocket Heights.
        /// </summary>
        internal static string DiagramStyle_ShowBeamPocketHeights_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBeamPocketHeights_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Beam Pocket Widths.
        /// </summary>
        internal static string DiagramStyle_ShowBeamPocketWidths_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBeamPocketWidths_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Beam Pocket Widths.
        /// </summary>
        internal static string DiagramStyle_ShowBeamPocketWidths_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBeamPocketWidths_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Bearing Joints.
        /// </summary>
        internal static string DiagramStyle_ShowBearingJoints_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBearingJoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Bearing Joints.
        /// </summary>
        internal static string DiagramStyle_ShowBearingJoints_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBearingJoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Below Stud X.
        /// </summary>
        internal static string DiagramStyle_ShowBelowStudX_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBelowStudX_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Below Stud X.
        /// </summary>
        internal static string DiagramStyle_ShowBelowStudX_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBelowStudX_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Bevels.
        /// </summary>
        internal static string DiagramStyle_ShowBevels_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBevels_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Bevels.
        /// </summary>
        internal static string DiagramStyle_ShowBevels_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBevels_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Big Physical Bearings.
        /// </summary>
        internal static string DiagramStyle_ShowBigPhysicalBearings_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBigPhysicalBearings_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Big Physical Bearings.
        /// </summary>
        internal static string DiagramStyle_ShowBigPhysicalBearings_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBigPhysicalBearings_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Boards.
        /// </summary>
        internal static string DiagramStyle_ShowBoards_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBoards_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Boards.
        /// </summary>
        internal static string DiagramStyle_ShowBoards_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBoards_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Bracing Text.
        /// </summary>
        internal static string DiagramStyle_ShowBracingText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBracingText_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Bracing Text.
        /// </summary>
        internal static string DiagramStyle_ShowBracingText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowBracingText_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Cad Objects.
        /// </summary>
        internal static string DiagramStyle_ShowCadObjects_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCadObjects_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Cad Objects.
        /// </summary>
        internal static string DiagramStyle_ShowCadObjects_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCadObjects_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Cantilever Info.
        /// </summary>
        internal static string DiagramStyle_ShowCDBCantInfo_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCDBCantInfo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Cantilever Info.
        /// </summary>
        internal static string DiagramStyle_ShowCDBCantInfo_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCDBCantInfo_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show CDB Stub Info.
        /// </summary>
        internal static string DiagramStyle_ShowCDBStubInfo_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCDBStubInfo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show CDB Stub Info.
        /// </summary>
        internal static string DiagramStyle_ShowCDBStubInfo_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCDBStubInfo_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Centre Of Gravity.
        /// </summary>
        internal static string DiagramStyle_ShowCentreOfGravity_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCentreOfGravity_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Centre Of Gravity.
        /// </summary>
        internal static string DiagramStyle_ShowCentreOfGravity_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCentreOfGravity_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Centroid Mark.
        /// </summary>
        internal static string DiagramStyle_ShowCentroidMark_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCentroidMark_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Centroid Mark.
        /// </summary>
        internal static string DiagramStyle_ShowCentroidMark_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCentroidMark_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Chevron Bracing.
        /// </summary>
        internal static string DiagramStyle_ShowChevronBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowChevronBracing_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Chevron Bracing.
        /// </summary>
        internal static string DiagramStyle_ShowChevronBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowChevronBracing_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Cross Dimension.
        /// </summary>
        internal static string DiagramStyle_ShowCrossDimension_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCrossDimension_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Cross Dimension.
        /// </summary>
        internal static string DiagramStyle_ShowCrossDimension_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowCrossDimension_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Eliminator Member Bracing.
        /// </summary>
        internal static string DiagramStyle_ShowEliminatorMemberBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowEliminatorMemberBracing_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Eliminator Member Bracing.
        /// </summary>
        internal static string DiagramStyle_ShowEliminatorMemberBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowEliminatorMemberBracing_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Extended Purlin Info.
        /// </summary>
        internal static string DiagramStyle_ShowExtendedPurlinInfo_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowExtendedPurlinInfo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Extended Purlin Info.
        /// </summary>
        internal static string DiagramStyle_ShowExtendedPurlinInfo_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowExtendedPurlinInfo_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Far Side Posi Struts.
        /// </summary>
        internal static string DiagramStyle_ShowFarSidePosiStruts_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowFarSidePosiStruts_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Far Side Posi Struts.
        /// </summary>
        internal static string DiagramStyle_ShowFarSidePosiStruts_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowFarSidePosiStruts_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Front Scabs.
        /// </summary>
        internal static string DiagramStyle_ShowFrontScabs_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowFrontScabs_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Front Scabs.
        /// </summary>
        internal static string DiagramStyle_ShowFrontScabs_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowFrontScabs_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Full Stud X.
        /// </summary>
        internal static string DiagramStyle_ShowFullStudX_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowFullStudX_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Full Stud X.
        /// </summary>
        internal static string DiagramStyle_ShowFullStudX_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowFullStudX_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Gable Outline.
        /// </summary>
        internal static string DiagramStyle_ShowGableOutline_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowGableOutline_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Gable Outline.
        /// </summary>
        internal static string DiagramStyle_ShowGableOutline_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowGableOutline_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Hangers.
        /// </summary>
        internal static string DiagramStyle_ShowHangers_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowHangers_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Hangers.
        /// </summary>
        internal static string DiagramStyle_ShowHangers_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowHangers_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Horizontal Member X.
        /// </summary>
        internal static string DiagramStyle_ShowHorizontalMemberX_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowHorizontalMemberX_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Horizontal Member X.
        /// </summary>
        internal static string DiagramStyle_ShowHorizontalMemberX_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowHorizontalMemberX_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Horizontal View.
        /// </summary>
        internal static string DiagramStyle_ShowHorizontalView_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowHorizontalView_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Horizontal View.
        /// </summary>
        internal static string DiagramStyle_ShowHorizontalView_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowHorizontalView_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Interior Joint Labels.
        /// </summary>
        internal static string DiagramStyle_ShowInteriorJointLabels_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowInteriorJointLabels_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Interior Joint Labels.
        /// </summary>
        internal static string DiagramStyle_ShowInteriorJointLabels_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowInteriorJointLabels_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Internal Bearing Labels.
        /// </summary>
        internal static string DiagramStyle_ShowInternalBearingLabels_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowInternalBearingLabels_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Internal Bearing Labels.
        /// </summary>
        internal static string DiagramStyle_ShowInternalBearingLabels_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowInternalBearingLabels_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show I-Stiffener Member Bracing.
        /// </summary>
        internal static string DiagramStyle_ShowIStiffenerMemberBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowIStiffenerMemberBracing_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show I-Stiffener Member Bracing.
        /// </summary>
        internal static string DiagramStyle_ShowIStiffenerMemberBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowIStiffenerMemberBracing_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jack Variants.
        /// </summary>
        internal static string DiagramStyle_ShowJackVariants_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJackVariants_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jack Variants.
        /// </summary>
        internal static string DiagramStyle_ShowJackVariants_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJackVariants_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Points.
        /// </summary>
        internal static string DiagramStyle_ShowJigPoints_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPoints_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Points.
        /// </summary>
        internal static string DiagramStyle_ShowJigPoints_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPoints_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Bottom Left Revolutions.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckBottomLeftRevolutionsLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckBottomLeftRevolutionsLabel_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Bottom Left Revolutions.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckBottomLeftRevolutionsLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckBottomLeftRevolutionsLabel_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Bottom Right Revolutions.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckBottomRightRevolutionsLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckBottomRightRevolutionsLabel_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Bottom Right Revolutions.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckBottomRightRevolutionsLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckBottomRightRevolutionsLabel_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Ejector Labels.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckEjectorLabels_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckEjectorLabels_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Ejector Labels.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckEjectorLabels_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckEjectorLabels_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Ejectors.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckEjectors_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckEjectors_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Ejectors.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckEjectors_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckEjectors_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Rail Labels.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckRailLabels_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckRailLabels_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Rail Labels.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckRailLabels_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckRailLabels_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Rail Marks.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckRailMarks_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckRailMarks_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Rail Marks.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckRailMarks_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckRailMarks_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Rails.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckRails_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckRails_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Rails.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckRails_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckRails_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Pucks.
        /// </summary>
        internal static string DiagramStyle_ShowJigPucks_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPucks_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Pucks.
        /// </summary>
        internal static string DiagramStyle_ShowJigPucks_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPucks_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Top Left Revolutions.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckTopLeftRevolutionsLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckTopLeftRevolutionsLabel_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Top Left Revolutions.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckTopLeftRevolutionsLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckTopLeftRevolutionsLabel_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Top Right Revolutions.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckTopRightRevolutionsLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckTopRightRevolutionsLabel_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Puck Top Right Revolutions.
        /// </summary>
        internal static string DiagramStyle_ShowJigPuckTopRightRevolutionsLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigPuckTopRightRevolutionsLabel_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Reference Point.
        /// </summary>
        internal static string DiagramStyle_ShowJigReferencePoint_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigReferencePoint_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Jig Reference Point.
        /// </summary>
        internal static string DiagramStyle_ShowJigReferencePoint_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJigReferencePoint_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Annotations.
        /// </summary>
        internal static string DiagramStyle_ShowJointAnnotations_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointAnnotations_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Annotations.
        /// </summary>
        internal static string DiagramStyle_ShowJointAnnotations_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointAnnotations_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Labels as Letter.
        /// </summary>
        internal static string DiagramStyle_ShowJointLabelsAsLetter_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointLabelsAsLetter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Labels as Letter.
        /// </summary>
        internal static string DiagramStyle_ShowJointLabelsAsLetter_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointLabelsAsLetter_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Members.
        /// </summary>
        internal static string DiagramStyle_ShowJointMembers_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointMembers_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Members.
        /// </summary>
        internal static string DiagramStyle_ShowJointMembers_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointMembers_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Member Text.
        /// </summary>
        internal static string DiagramStyle_ShowJointMemberText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointMemberText_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Member Text.
        /// </summary>
        internal static string DiagramStyle_ShowJointMemberText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointMemberText_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Physical Bearings.
        /// </summary>
        internal static string DiagramStyle_ShowJointPhysicalBearings_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointPhysicalBearings_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Physical Bearings.
        /// </summary>
        internal static string DiagramStyle_ShowJointPhysicalBearings_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointPhysicalBearings_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Plates.
        /// </summary>
        internal static string DiagramStyle_ShowJointPlates_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointPlates_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Plates.
        /// </summary>
        internal static string DiagramStyle_ShowJointPlates_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointPlates_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Plate Teeth.
        /// </summary>
        internal static string DiagramStyle_ShowJointPlateTeeth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointPlateTeeth_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Plate Teeth.
        /// </summary>
        internal static string DiagramStyle_ShowJointPlateTeeth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowJointPlateTeeth_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Label Above Rail.
        /// </summary>
        internal static string DiagramStyle_ShowLabelAboveRail_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelAboveRail_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Label Above Rail.
        /// </summary>
        internal static string DiagramStyle_ShowLabelAboveRail_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelAboveRail_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The joint label shows the label and number (e.g. &apos;A1&apos;) .
        /// </summary>
        internal static string DiagramStyle_ShowLabelJointNum_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelJointNum_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Joint Number.
        /// </summary>
        internal static string DiagramStyle_ShowLabelJointNum_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelJointNum_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Label Lines.
        /// </summary>
        internal static string DiagramStyle_ShowLabelLines_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelLines_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Label Lines.
        /// </summary>
        internal static string DiagramStyle_ShowLabelLines_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelLines_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Plate Angle.
        /// </summary>
        internal static string DiagramStyle_ShowLabelPlateAngle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelPlateAngle_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Plate Angle.
        /// </summary>
        internal static string DiagramStyle_ShowLabelPlateAngle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelPlateAngle_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Plate Gauge.
        /// </summary>
        internal static string DiagramStyle_ShowLabelPlateGauge_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelPlateGauge_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Plate Gauge.
        /// </summary>
        internal static string DiagramStyle_ShowLabelPlateGauge_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelPlateGauge_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Plate Name.
        /// </summary>
        internal static string DiagramStyle_ShowLabelPlateName_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelPlateName_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Plate Name.
        /// </summary>
        internal static string DiagramStyle_ShowLabelPlateName_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelPlateName_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Plate Size.
        /// </summary>
        internal static string DiagramStyle_ShowLabelPlateSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelPlateSize_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Plate Size.
        /// </summary>
        internal static string DiagramStyle_ShowLabelPlateSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLabelPlateSize_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Leader Line Annotations.
        /// </summary>
        internal static string DiagramStyle_ShowLeaderLineAnnotations_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLeaderLineAnnotations_Description", resourceCulture);
            }
        }
    }
}
