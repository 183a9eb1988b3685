/*
 * Declares the option enumerations that job and tool settings use to choose bearing symbols,
 * dimensioning, engineering and shop drawing flags, jig placement, gable and stud layout, pricing
 * units and report output, plus one interface for an indexed set of boolean flags. Most enums
 * leave their values implicit, so each member's integer is its position counting from zero.
 * Reordering or inserting members therefore changes the integer of every later member. Several
 * enums carry [Serializable] and some do not.
 */
using System;

namespace LormeNix.JobManSettings
{
	/// <summary>
	/// Enumerates options for applying bearing symbols to ends of web.
	/// </summary>
    [Serializable]
    public enum ApplyToeNailBearingSymbolToEnum
    {
		/// <summary>
		/// Both is listed first, so it is value 0 and also the value of any unassigned field of
		/// this type. TC is 1 and BC is 2, which does not match the bit values of
		/// ToeNailBearingDisplay.
		/// </summary>
		Both,
		TC,
		BC
	};

    [Serializable]
    public enum BearingDimensionType { BDT_FACE, BDT_CENTER, BDT_NONE, BDT_CONTROL_EDGE};
    public enum ButtCutSource { Basics, Default };
    [Serializable]
    public enum ChordDimensionType { SHOW_PANEL_LENGTHS, SHOW_SPAN_ONLY };

    /// <summary>
    /// Its only member has value 0.
    /// </summary>
    [Serializable]
    public enum DisplayFlagEnum { DISPLAY_DIMENSION_FLOAT_CHASE };
    [Serializable]
    public enum EP_LC_PRINT_OPTIONS { PRINT_ALL_MODIFIED_LOAD_CASES, PRINT_ALL_LOAD_CASES, PRINT_NO_LOAD_CASES, PRINT_SOME_MODIFIED_LOAD_CASES };

    [Serializable]
    public enum EngrFlagEnum
    {
        /// <summary>
        /// Members run from 0 in declaration order across all five lines. SHOW_CAMBER is 0,
        /// SHOW_REACTION is 15 and SHOW_QC_VALUE is 25, giving 26 members. New members belong at
        /// the end so stored integers keep their meaning.
        /// </summary>
        SHOW_CAMBER, SHOW_HANGER_NOTE, SHOW_WIND_NOTE_ON_GABLE, SHOW_SEPARATE_FIELD_DWG, SHOW_REF_TO_GIRD_FOR_CONN_NOTE, SHOW_DETAIL_LAT_BRC_DSN,
        SHOW_OPTIONAL_BUILDING_CODE_COMPLIANCE_NOTE, SHOW_PLT_JOINT_STRESS_INDEX, ENGR_POINTLOAD_ARROW, SHOW_MAX_COMP_MAX_TENSION,
        SHOW_NONCONCURRENT_BCLL_AS_STANDARD_LOAD, SHOW_BEARING_MATERIAL, SHOW_BEARING_CRUSHING_CAPACITY, SHOW_FIELD_CONN_NOTE, SHOW_BEARING_SIZE,
        SHOW_REACTION, ENG_CIRCLE_CRITICAL_JOINTS, ENG_SUPPRESS_SCALE_FLAG, ENG_SUPP_FIELD_JOINT_LABEL, ENG_SINGLE_FORCE_PER_PANEL, SHOW_ONLY_MAX_REACTIONS,
        SHOW_MIN_BEARING_REQUIRED, SUPPRESS_DADO_JOINT_LABEL, ALWAYS_SHOW_BASIC_SNOW_LOAD, SUPPRESS_FICT_JOINT_LABEL, SHOW_QC_VALUE
    };

    public enum ExtendOrientationDefaultEnum
    {
        /// <summary>
        /// MemberOrientation is 0, the default; ToolDefaults.Initialize also assigns it explicitly.
        /// </summary>
        MemberOrientation,
        Horizontal,
        RememberLastSaved
    }
    

    public enum GableStudDirection { Vertical, Horizontal };
    /// <summary>
    /// Enumerates gable types values.
    /// </summary>
    public enum GableType { NoGable, Normal, Structural, LouveredNormal, LouveredStructural};

    /// <summary>
    /// A boolean flag set addressed by integer position, with Count giving its size. Implementers
    /// must also provide Clone through ICloneable.
    /// </summary>
    public interface  IDisplayableFlags : ICloneable
    {
        int Count { get; }
        bool test(int i);
        void set(int i, bool value);
    }

    public enum JigLocation { PT_EXTERNAL, PT_INTERNAL };
    public enum JigMethod { JG_NONE, JG_FILE, JG_JOINT };
    /// <summary>
    /// Numbering starts at 1, so ORIG_CENTER is 2 and ORIG_HIGH_PT is 3. The default value 0 of
    /// this type matches no named member.
    /// </summary>
    public enum JigOrigin { ORIG_LFH = 1, ORIG_CENTER, ORIG_HIGH_PT };

    /// <summary>
    /// Enumeration for tabs displayed within Defaults dialog box.
    /// </summary>
    public enum JobDefaultsScheme
    {
        /// <summary>
        /// Values run from GeneralSettings = 0 to RepairOptionsFloor = 28. The trailing comma after
        /// the last member is legal and adds no member.
        /// </summary>
        GeneralSettings,
        BasicsShape,
        BasicsDetail,
        HangerOptions,
        StandardNotes,
        GeneralPreferencesRoof,
        GeneralPreferencesFloor,
        BracingOptionsRoof,
        BracingOptionsFloor,
        BearingOptionsRoof,
        BearingOptionsFloor,
        BuildingCodeSettings,
        FixityModel,
        GussetRepairOptionsRoof,
        GussetRepairOptionsFloor,
        FastenerSettingsRoof,
        FastenerSettingsFloor,
        PlatingOptionsRoof,
        PlatingOptionsFloor,
        HeelOptions,
        SpecialQuantities,
        FloorDetails,
        MasterVariantSettings,
        TurbOWebDefaults,
        StructuralAssemblyInfo,
        ProfessionalOptionsRoof,
        ProfessionalOptionsFloor,
		RepairOptionsRoof,
		RepairOptionsFloor,
    }

    [Serializable]
    public enum LaborCostOption {Use_Engineering_Labor, Use_Management_Labor};
    /// <summary>
    /// LCTP_NONE is 0, so an unassigned field of this type means none.
    /// </summary>
    [Serializable]
    public enum LaodCasesToOutput {LCTP_NONE, LCTP_FIRST, LCTP_ALL};
    public enum LouveredGableDirection { Width, Height};
    public enum LouveredGableMethod { Rectangular, Triangular};
    /// <summary>
    /// Enumerates MV Notification values.
    /// </summary>
    public enum MVNotificationEnum
    {
        /// <summary>
        /// Do not apply changes to any Variants. The default.
        /// </summary>
        DoNotApplyChangesToVariant,
        /// <summary>
        /// Apply changes to Variants with prompting to the user to save the truss option database as needed.
        /// </summary>
        ApplyChangesToVariantWithPrompt,
        /// <summary>
        /// Apply changes to Variants without prompting to the user to save the truss option database.
        /// </summary>
        ApplyChangesToVariantWithoutPrompt
    }

    [Serializable]
    public enum PiggyBackStyle { GirderCut, ExtendedTopChord };
    [Serializable]
    public enum PlateEditFlagEnum { SHOW_JOINTS_WITH_OFFSETS, SHOW_HEEL_JOINTS, SHOW_SPLICE_JOINTS, SHOW_PITCHBREAK_JOINTS, SHOW_NONSTD_ROTATION_JOINTS, SHOW_USER_SELECTED };
    /// <summary>
    /// Values are positions, not the digits in the names: PS_10 is 0 and PS_16 casts to 4, not 16.
    /// </summary>
    public enum PosiDepth { PS_10, PS_12, PS_13, PS_14, PS_16 };
    [Serializable]
    public enum PricingOption { MarkupOption, MarginOption };
    [Serializable]
    public enum REVIEW_NOTES_IN_PROGRAM_MODE { rvw_none, rvw_all, rvw_normal, rvw_seals };
    [Serializable]
    public enum REVIEW_NOTES_TO { own_page, append_to_existing_page, Add_to_Notes, Add_to_Banner };
    [Serializable]
    public enum ShopFlagEnum
    {
        /// <summary>
        /// Thirty members numbered 0 to 29, six per line. For example, SHOW_TRUSS_INFO is 6 and
        /// SHOP_SUPPRESS_DADO_JOINT_LABELS is 29.
        /// </summary>
        COLOUR_CODING, THREE_COLUMNS, NEW_COLUMN_AT_TYPE_CHANGE, REVERSE_ANGLES_NEGATIVE, SHOW_TS_AND_BS, TOPRIGHT_QUANTITY,
        SHOW_TRUSS_INFO, SHOW_CNTR_DBL_CUTS, SHOW_TIMBER_SUMMARY, SHOW_PLATE_SUMMARY, TIMBER_ON_FLAT_NOTE, CLIENT_HEADER,
        GIRDER_FASTENING, SHOW_PLATE_OFFSETS, DESIGNED_OR_DETAIL, STABILIZERS_ON_CHORDS, PLATE_TABLE, LBR_PLT_REQUISITION_TABLE,
        EXCLUDE_SCABS, SHOP_POINTLOAD_ARROW, SCISSOR_TWO_BLADED_SAWS, SHOW_SCAB_NAILING, SHOP_SHOW_BEARING_SIZE, SHOP_SHOW_REACTION,
        SHOP_CIRCLE_CRITICAL_JOINTS, SHOP_SUPPRESS_SCALE_FLAG, SHOP_SUPP_FIELD_JOINT_LABEL, SHOP_SUPPRESS_HANGER_FLAG, SHOW_MEMBERTYPE_BOARDFOOTAGE, SHOP_SUPPRESS_DADO_JOINT_LABELS
    };
    public enum SpacingMethod { CenterOfStud, BottomOfStud };
    /// <summary>
    /// SQCUT0 is 0 and SQCUT90 is 1; the number in a name is not the value.
    /// </summary>
    [Serializable]
    public enum SquareCutAngle { SQCUT0, SQCUT90 }
    /// <summary>
    /// LeftToRight is 0 and is the default for an unassigned field.
    /// </summary>
    [Serializable]
    public enum StudFlow { LeftToRight, RightToLeft, CenterOut, OutsideIn, PeakOut, LouverOut, SpecifiedStartLocation };
    [Serializable]
    public enum ThreeWebJointLocation { Top, Bottom, Vertical };

    /// <summary>
    /// Enumerates location of toe nailing bearing symobols on webs.
    /// </summary>
    [Serializable, Flags]
    public enum ToeNailBearingDisplay
    {
        /// <summary>
        /// Values are bits, so Both = 3 = TopChord | BottomChord. HasFlag(TopChord) is true for
        /// TopChord and for Both, and false for None. Casting from ApplyToeNailBearingSymbolToEnum
        /// by integer maps its Both (0) to None here.
        /// </summary>
        None = 0,
        TopChord = 1,
        BottomChord = 2,
        Both = 3
    }

    /// <summary>
    /// Enumerates the different ways to price a truss or job container.
    /// </summary>
    [Serializable]
    public enum UnitType {
        /// <summary>
        /// Values are positions from 0. Subtotal is 37, PerLumberWidth4 is 30, PerLumberWidth5 is
        /// 46 and PerSheathingSquareFoot is 52, out of 53 members. Appending new units at the end
        /// keeps existing stored values valid.
        /// </summary>
        PerTruss,
        PerLinearFoot,
        PerBoardFoot,
        PerPiece,
        PerDesign,
        PerBreak,
        PerBreakSetup,
        PerJointSetup,
        PerJoint,
        PerCut,
        PerAngleSetup,
        PerPly,
        PerPieceSetup,
        PerUniquePieceSetup,
        PerBrace,
        PerLumberChange,
        PerLengthChange,
        PerAngleAndLengthSetupChords,
        PerAngleAndLengthSetupWebs,
        PerLengthOnlySetupChords,
        PerLengthOnlySetupWebs,
        PerWidthChangeChords,
        PerWidthChangeWebs,
        PerLumberLengthRange1,
        PerLumberLengthRange2,
        PerLumberLengthRange3,
        PerLumberLengthRange4,
		PerLumberWidth1,
		PerLumberWidth2,
		PerLumberWidth3,
        PerLumberWidth4,
		PerLinearFootGable,
        PerLinearFootStructGable,
        PerBreakTop,
        PerBreakBottom,
        PerBreakSetupTop,
        PerBreakSetupBottom,
        Subtotal,
        PerSingleBevel,
        PerDoubleBevel,
        PerLinearFootSetup,
        PerSubtotalBreak,
        PerAtticSetup,
        PerAtticTruss,
        PerPlate,
        PerPlateSetup,
        PerLumberWidth5,
        PerPieceNoWedge,
        PerLumberWidth6,
        PerLumberWidth7,
        PerSheathingPiece,
        PerSheathingPly,
        PerSheathingSquareFoot
    }


    /// <summary>
    /// Enumerates the possible variant use states.
    /// Note the 'DoNotUse' value is the default, since we 'OPT-IN' for a variant to be used.
    /// </summary>
    public enum UseExistingMaterialStatus { DoNotUse, Use, Disable }
}
