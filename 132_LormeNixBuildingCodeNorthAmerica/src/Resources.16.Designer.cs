namespace LormeNix.BuildingCode.NorthAmerica.Resources {
    using System;
    
    
    internal partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to 90 DEGREES.
        /// </summary>
        internal static string WallAngle_ANGLE_90 {
            get {
                return ResourceManager.GetString("WallAngle_ANGLE_90", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dead load not input or set to 0 psf.  The current chord dead load was used.
        /// </summary>
        internal static string WindBotDeadLoadWarning {
            get {
                return ResourceManager.GetString("WindBotDeadLoadWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Directional Envelope.
        /// </summary>
        internal static string WindCCLoadCaseOption_DirectionalEnvelope {
            get {
                return ResourceManager.GetString("WindCCLoadCaseOption_DirectionalEnvelope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Envelope.
        /// </summary>
        internal static string WindCCLoadCaseOption_SingleEnvelope {
            get {
                return ResourceManager.GetString("WindCCLoadCaseOption_SingleEnvelope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore Part 4.
        /// </summary>
        internal static string WindConsiderationOptions_IgnorePart4 {
            get {
                return ResourceManager.GetString("WindConsiderationOptions_IgnorePart4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only Part 4.
        /// </summary>
        internal static string WindConsiderationOptions_OnlyPart4 {
            get {
                return ResourceManager.GetString("WindConsiderationOptions_OnlyPart4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Defined.
        /// </summary>
        internal static string WindConsiderationOptions_UserDefined {
            get {
                return ResourceManager.GetString("WindConsiderationOptions_UserDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes, all conditions.
        /// </summary>
        internal static string WindConsiderationOptions_YesAll {
            get {
                return ResourceManager.GetString("WindConsiderationOptions_YesAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2005/SBC-2005 method (Section 4.1.7.3) for C&amp;C.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC2005CC {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC2005CC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2005/SBC-2005 method (Section 4.1.7.2) for MWFRS.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC2005MWFRS {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC2005MWFRS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2010/SBC-2010 method (Section 4.1.7.3) for C&amp;C.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC2010CC {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC2010CC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2010/SBC-2010 method (Section 4.1.7.2) for MWFRS.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC2010MWFRS {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC2010MWFRS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2015/SBC-2015 method (Section 4.1.7.3) for C&amp;C.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC2015CC {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC2015CC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2015/SBC-2015 method (Section 4.1.7.2) for MWFRS.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC2015MWFRS {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC2015MWFRS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2020/SBC-2020 method (Section 4.1.7.3) for C&amp;C.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC2020CC {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC2020CC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2020/SBC-2020 method (Section 4.1.7.2) for MWFRS.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC2020MWFRS {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC2020MWFRS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-1995/SBC-1995 method for MWFRS.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC95CC {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC95CC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-1995/SBC-1995 method for MWFRS.
        /// </summary>
        internal static string WindDesignMethodCA_NBCC95MWFRS {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_NBCC95MWFRS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Defined.
        /// </summary>
        internal static string WindDesignMethodCA_UserDefined {
            get {
                return ResourceManager.GetString("WindDesignMethodCA_UserDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 50-Year MRI.
        /// </summary>
        internal static string WindDriftRecurrenceCategory_FiftyYearMRI {
            get {
                return ResourceManager.GetString("WindDriftRecurrenceCategory_FiftyYearMRI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 10-Year MRI.
        /// </summary>
        internal static string WindDriftRecurrenceCategory_TenYearMRI {
            get {
                return ResourceManager.GetString("WindDriftRecurrenceCategory_TenYearMRI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 25-Year MRI.
        /// </summary>
        internal static string WindDriftRecurrenceCategory_TwentyFiveYearMRI {
            get {
                return ResourceManager.GetString("WindDriftRecurrenceCategory_TwentyFiveYearMRI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to METHOD 2.
        /// </summary>
        internal static string WindLoadingMethod_MethodTwo {
            get {
                return ResourceManager.GetString("WindLoadingMethod_MethodTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2002 ASCE C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_CC_02 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_CC_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2005 ASCE C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_CC_05 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_CC_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2010 ASCE C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_CC_10 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_CC_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2016 ASCE C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_CC_16 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_CC_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2022 ASCE C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_CC_22 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_CC_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCE 7-93 Part 1 C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_CC_93 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_CC_93", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCE 7-95 Part 1 C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_CC_95 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_CC_95", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCE 7-98 Part 1 C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_CC_98 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_CC_98", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2002 ASCE Hybrid.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_02 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2005 ASCE Hybrid.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_05 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2010 ASCE Hybrid.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_10 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2016 ASCE Hybrid.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_16 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2022 ASCE Hybrid.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_22 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCE 7-93 Hybrid.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_93 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_93", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCE 7-95 Hybrid.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_95 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_95", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCE 7-98 Hybrid.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_98 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_98", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2002 ASCE Hybrid All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_02 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2005 ASCE Hybrid All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_05 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2010 ASCE Hybrid All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_10 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2016 ASCE Hybrid All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_16 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2022 ASCE Hybrid All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_22 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2002 ASCE MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_02 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2005 ASCE MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_05 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2010 ASCE MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_10 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2016 ASCE MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_16 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2022 ASCE MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_22 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCE 7-93 MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_93 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_93", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCE 7-95 MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_95 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_95", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCE 7-98 MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_98 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_98", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2002 ASCE MWFRS All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_02 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2005 ASCE MWFRS All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_05 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2010 ASCE MWFRS All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_10 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2016 ASCE MWFRS All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_16 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2022 ASCE MWFRS All Heights.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_22 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HUD C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_HUD_CC {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_HUD_CC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2005/SBC-2005 C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_CC_05 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_CC_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2010/SBC-2010 C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_CC_10 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_CC_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2015/SBC-2015 C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_CC_15 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_CC_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2020/SBC-2020 C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_CC_20 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_CC_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-1995/SBC-1995 C&amp;C.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_CC_95 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_CC_95", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2005/SBC-2005 MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_MWFRS_05 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_MWFRS_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2010/SBC-2010 MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_MWFRS_10 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_MWFRS_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2015/SBC-2015 MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_MWFRS_15 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_MWFRS_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-2020/SBC-2020 MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_MWFRS_20 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_MWFRS_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NBC-1995/SBC-1995 MWFRS.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NBCC_MWFRS_95 {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NBCC_MWFRS_95", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Defined.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_NOT_DEFINED {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_NOT_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Defined.
        /// </summary>
        internal static string WindLoadingStandardType_WIND_USER_DEF {
            get {
                return ResourceManager.GetString("WindLoadingStandardType_WIND_USER_DEF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dead load not input or set to 0 psf.  The current chord dead load was used.
        /// </summary>
        internal static string WindTopDeadLoadWarning {
            get {
                return ResourceManager.GetString("WindTopDeadLoadWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Common Truss.
        /// </summary>
        internal static string WindTrussCategory_CommonTruss {
            get {
                return ResourceManager.GetString("WindTrussCategory_CommonTruss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner Truss.
        /// </summary>
        internal static string WindTrussCategory_CornerTruss {
            get {
                return ResourceManager.GetString("WindTrussCategory_CornerTruss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hip End Truss.
        /// </summary>
        internal static string WindTrussCategory_EndJackTruss {
            get {
                return ResourceManager.GetString("WindTrussCategory_EndJackTruss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hip Truss.
        /// </summary>
        internal static string WindTrussCategory_HipTruss {
            get {
                return ResourceManager.GetString("WindTrussCategory_HipTruss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undefined Truss.
        /// </summary>
        internal static string WindTrussCategory_UndefinedTruss {
            get {
                return ResourceManager.GetString("WindTrussCategory_UndefinedTruss", resourceCulture);
            }
        }
    }
}
