/*
 * Translates string codes from the framing model into the enum values and numbers used by the
 * AlveRen payload types. The codes cover member types, building codes, loads, supports, materials
 * and holes. It also fills bracing, end-cut, support-material and notch fields on payload objects
 * passed in. Each Get method is a standalone lookup, mostly a switch on an exact, case-sensitive
 * string. Some fall back to a default for unknown input while others throw
 * NotImplementedException, so callers must know which kind they call. The only shared state is the
 * static product table and two constants, and no call order is needed between methods.
 */
using AlveRen;
using BCUnits;
using CSUtil;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using static AlveRen.HorizontalMemberPayloadDTO;
using static AlveRen.HorizontalMemberPayloadDTO.HorizontalBracingDetails;
using static AlveRen.HorizontalMemberPayloadDTO.Hole;

namespace QualaRio.FramerConverter
{
    using Product = AlveRen.Product;
    /// <summary>
    /// 
    ///<para>Pack for conversion from Framer products to DTOs for BC API and Acceptance tests</para>
    /// </summary>
    public class FromFramer
    {
        /// <summary>
        /// Absolute length tolerance, read only in the Connector case of GetSupportCondition, where
        /// it is compared with the absolute difference of the start and end positions.
        /// </summary>
        private const float _lenghtTol = 0.0001f;
        /// <summary>
        /// Exact metres per inch. GetCeilingType multiplies the nominal gypsum thicknesses by it,
        /// so its thickness argument must be in metres: 0.5 in becomes 0.0127 and 0.625 in becomes
        /// 0.015875.
        /// </summary>
        private readonly static double INCH_TO_METER = 0.0254;
        /// <summary>
        /// Lookup table for GetProductIDByDimension, shared by every instance and not modified in
        /// this class. Rows are ordered by width (1.5, 3.5, 5.25) and, within a width, by rising
        /// depth. The lookup takes the last row that fits, so a row inserted out of this order
        /// changes which ID is returned. The numbers are compared directly with the caller's
        /// dimensions, so callers must use the table's unit.
        /// </summary>
        static List<Product> products = new List<Product>()
        {
            new Product() { materialID = 1275, productWidth = 1.5, productDepth = 5.5 },
            new Product() { materialID = 1276, productWidth = 1.5, productDepth = 7.25 },
            new Product() { materialID = 1277, productWidth = 1.5, productDepth = 9.25 },
            new Product() { materialID = 1278, productWidth = 1.5, productDepth = 11.25 },
            new Product() { materialID = 2971, productWidth = 3.5, productDepth = 7.0 },
            new Product() { materialID = 2972, productWidth = 3.5, productDepth = 7.25 },
            new Product() { materialID = 2973, productWidth = 3.5, productDepth = 7.5 },
            new Product() { materialID = 2974, productWidth = 3.5, productDepth = 8.625 },
            new Product() { materialID = 2975, productWidth = 3.5, productDepth = 9.25 },
            new Product() { materialID = 2976, productWidth = 3.5, productDepth = 9.5 },
            new Product() { materialID = 2977, productWidth = 3.5, productDepth = 11.25 },
            new Product() { materialID = 2978, productWidth = 3.5, productDepth = 11.875 },
            new Product() { materialID = 2979, productWidth = 3.5, productDepth = 14.0 },
            new Product() { materialID = 2980, productWidth = 3.5, productDepth = 16.0 },
            new Product() { materialID = 2981, productWidth = 3.5, productDepth = 18.0 },
            new Product() { materialID = 2982, productWidth = 3.5, productDepth = 20.0 },
            new Product() { materialID = 2983, productWidth = 3.5, productDepth = 22.0 },
            new Product() { materialID = 2984, productWidth = 3.5, productDepth = 24.0 },
            new Product() { materialID = 2987, productWidth = 5.25, productDepth = 7.0 },
            new Product() { materialID = 2988, productWidth = 5.25, productDepth = 7.25 },
            new Product() { materialID = 2989, productWidth = 5.25, productDepth = 7.5 },
            new Product() { materialID = 2990, productWidth = 5.25, productDepth = 8.625 },
            new Product() { materialID = 2991, productWidth = 5.25, productDepth = 9.25 },
            new Product() { materialID = 2992, productWidth = 5.25, productDepth = 9.5 },
            new Product() { materialID = 2993, productWidth = 5.25, productDepth = 11.25 },
            new Product() { materialID = 2994, productWidth = 5.25, productDepth = 11.875 },
            new Product() { materialID = 2995, productWidth = 5.25, productDepth = 14.0 },
            new Product() { materialID = 2996, productWidth = 5.25, productDepth = 16.0 },
            new Product() { materialID = 2997, productWidth = 5.25, productDepth = 18.0 },
            new Product() { materialID = 2998, productWidth = 5.25, productDepth = 20.0 },
            new Product() { materialID = 2999, productWidth = 5.25, productDepth = 22.0 },
            new Product() { materialID = 2300, productWidth = 5.25, productDepth = 24.0 },
            };

        /// <summary>
        /// Turns a member-type code into its spaced display label. Only the eight listed codes are
        /// known. Any other value, including null (a null string in a C# switch goes to default),
        /// gives an empty string rather than an error, so callers that need a label should check
        /// for empty.
        /// </summary>
        public string getBCMemberUsage(string memberType)
        {
            switch (memberType)
            {
                case "DroppedBeam":
                    return "Dropped Beam";
                case "DroppedRoofBeam":
                    return "Dropped Roof Beam";
                case "EmbeddedColumn":
                    return "Embedded Column";
                case "FloorJoist":
                    return "Floor Joist";
                case "FlushBeam":
                    return "Flush Beam";
                case "FlushRoofBeam":
                    return "Flush Roof Beam";
                case "RoofJoist":
                    return "Roof Joist";
                case "WallHeader":
                    return "Wall Header";
                default:
                    return "";
            }

        }

        /// <summary>
        /// Chooses the design methodology from a building-code identifier. IBC editions before
        /// 2012, IRC2009 and "Other" share ASD_ASCE7, and 2012 groups IBC and IRC together. From
        /// 2015 on, each IBC and IRC edition has its own value. NBCC 1995 to 2010 collapse into
        /// LSD_NBCC, while later NBCC editions map one to one.
        /// </summary>
        public AnalysisProblems.DesignMethodologyEnum GetBCDesignMethod(string buildingcode)
        {
            switch (buildingcode)
            {
                case "IBC2000":
                case "IBC2003":
                case "IBC2006":
                case "IBC2009":
                case "IRC2009":
                case "Other":
                    return AnalysisProblems.DesignMethodologyEnum.ASD_ASCE7;
                case "IBC2012":
                case "IRC2012":
                    return AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2012;
                case "IRC2015":
                    return AnalysisProblems.DesignMethodologyEnum.IRC_ASD_2015;
                case "IBC2015":
                    return AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2015;
                case "IRC2018":
                    return AnalysisProblems.DesignMethodologyEnum.IRC_ASD_2018;
                case "IBC2018":
                    return AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2018;
                case "IRC2021":
                    return AnalysisProblems.DesignMethodologyEnum.IRC_ASD_2021;
                case "IBC2021":
                    return AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2021;
                case "IRC2024":
                    return AnalysisProblems.DesignMethodologyEnum.IRC_ASD_2024;
                case "IBC2024":
                    return AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2024;
                case "NBCC1995":
                case "NBCC2005":
                case "NBCC2010":
                    return AnalysisProblems.DesignMethodologyEnum.LSD_NBCC;
                case "NBCC2015":
                    return AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2015;
                case "NBCC2020":
                    return AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2020;
                case "NBCC2025":
                    return AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2025;
                // Any code not listed throws here, including null, an empty string or a different
                // casing such as "ibc2018", so a new code edition needs its own case before it can
                // be converted.
                default:
                    throw new System.NotImplementedException("Design methodology: Only ASD and LSD are supported.");
            }
        }

        /// <summary>
        /// Maps a member-type code to the design-engine member type. The simple-hip flag is checked
        /// before the switch and wins over the code. A simple hip therefore returns MT_SIMPLEHIP
        /// even when memberType is unknown or null, and never reaches the throwing default.
        /// </summary>
        public MemberPayload.DesignEngineMemberTypeEnum GetBCMemberType(string memberType, bool isSimpleHip)
        {
            if (isSimpleHip)
            {
                return MemberPayload.DesignEngineMemberTypeEnum.MT_SIMPLEHIP;
            }

            switch (memberType)
            {
                case "FloorJoist":
                    return MemberPayload.DesignEngineMemberTypeEnum.MT_JOIST;
                case "RoofJoist":
                    return MemberPayload.DesignEngineMemberTypeEnum.MT_RAFTER;
                case "FlushBeam":
                    return MemberPayload.DesignEngineMemberTypeEnum.MT_FLUSHFLOORBEAM;
                case "DroppedBeam":
                    return MemberPayload.DesignEngineMemberTypeEnum.MT_DROPPEDFLOORBEAM;
                // Flush and dropped roof beams both become MT_ROOFBEAM, so the flush or dropped
                // distinction kept for floor beams above is not carried for roof members.
                case "FlushRoofBeam":
                case "DroppedRoofBeam":
                    return MemberPayload.DesignEngineMemberTypeEnum.MT_ROOFBEAM;
                case "WallHeader":
                    return MemberPayload.DesignEngineMemberTypeEnum.MT_WALLHEADER;
                case "Column":
                    return MemberPayload.DesignEngineMemberTypeEnum.MT_COLUMN;
                // Unlisted codes throw NotImplementedException, and so does null, which a string
                // switch sends to default.
                default:
                    throw new System.NotImplementedException("Member Type not supported.");
            }
        }

        /// <summary>
        /// Maps the preferred multi-ply fastener name. The match is exact and case-sensitive, and
        /// anything else, null included, falls back to BOLTS, the same result as "Bolts".
        /// </summary>
        public MemberPayload.MultiPlyFastenerTypeEnum GetMultiPlyFastenerType(string preferredFastener)
        {
            switch (preferredFastener)
            {
                case "Bolts":
                    return MemberPayload.MultiPlyFastenerTypeEnum.BOLTS;
                case "Nails":
                    return MemberPayload.MultiPlyFastenerTypeEnum.NAILS;
                case "Screws":
                    return MemberPayload.MultiPlyFastenerTypeEnum.SCREWS;
                default:
                    return MemberPayload.MultiPlyFastenerTypeEnum.BOLTS;
            }
        }

        /// <summary>
        /// Picks the connector vendor from a manufacturer name. The substring test runs before the
        /// switch, so any name containing "TrussLok" (case-sensitive) maps to TrussLok whatever the
        /// rest of the text. The switch then handles exact names, with two spellings each for
        /// Simpson and USP, and unknown names give kFastenerNeutral.
        /// </summary>
        public ConnectorVendorEnum GetConnectorVendorType(string preferredFastenerManufacturer)
        {
            // Calling Contains on a null name throws NullReferenceException before the switch is
            // reached, so unlike most lookups here this one needs a non-null argument.
            if (preferredFastenerManufacturer.Contains("TrussLok")) return ConnectorVendorEnum.kFastenerTrussLok;
            switch (preferredFastenerManufacturer)
            {
                case "Simpson_Connectors":
                case "Simpson_Strong_Tie":
                    return ConnectorVendorEnum.kFastenerSimpson;
                case "LormeNix_Connectors":
                case "USP_Structural_Connectors":
                    return ConnectorVendorEnum.kFastenerUSP;
                // A FastenMaster name without the TrussLok substring reaches the same vendor
                // through this exact case.
                case "FastenMaster":
                    return ConnectorVendorEnum.kFastenerTrussLok;
                default:
                    return ConnectorVendorEnum.kFastenerNeutral;
            }
        }

        /// <summary>
        /// Maps a service-condition code to its service class: dry to SC1, moist to SC2, wet to
        /// SC3. Unknown or null input becomes DRY_SC1 without any error, the same result as
        /// "DryUse".
        /// </summary>
        public MemberPayload.ServiceLevelEnum getServiceLevel(string serviceLevel)
        {
            switch (serviceLevel)
            {
                case "DryUse":
                    return MemberPayload.ServiceLevelEnum.DRY_SC1;
                case "MoistUse":
                    return MemberPayload.ServiceLevelEnum.MOIST_SC2;
                case "WetUse":
                    return MemberPayload.ServiceLevelEnum.WET_SC3;
                default:
                    return MemberPayload.ServiceLevelEnum.DRY_SC1;
            }
        }

        /// <summary>
        /// Maps usage-category codes to enum values. The single letters A to H are matched exactly
        /// and case-sensitively, so "a" falls to the default. "Alpha" and every unrecognised code
        /// both give USE_UNKNOWN, so the result cannot tell them apart.
        /// </summary>
        public MemberPayload.UsageCategoryEnum getUsageCategory(string usageCategory)
        {
            switch (usageCategory)
            {
                case "Alpha":
                    return MemberPayload.UsageCategoryEnum.USE_UNKNOWN;
                case "A":
                    return MemberPayload.UsageCategoryEnum.USE_A;
                case "B":
                    return MemberPayload.UsageCategoryEnum.USE_B;
                case "C":
                    return MemberPayload.UsageCategoryEnum.USE_C;
                case "D":
                    return MemberPayload.UsageCategoryEnum.USE_D;
                case "E":
                    return MemberPayload.UsageCategoryEnum.USE_E;
                case "F":
                    return MemberPayload.UsageCategoryEnum.USE_F;
                case "G":
                    return MemberPayload.UsageCategoryEnum.USE_G;
                case "H":
                    return MemberPayload.UsageCategoryEnum.USE_H;
                case "SnowGreaterThan1000":
                    return MemberPayload.UsageCategoryEnum.USE_SNOW_GTR_THAN_1000;
                case "SnowLessThan1000":
                    return MemberPayload.UsageCategoryEnum.USE_SNOW_LESS_THAN_1000;
                case "Wind":
                    return MemberPayload.UsageCategoryEnum.USE_WIND;
                case "Earthquake":
                    return MemberPayload.UsageCategoryEnum.USE_EARTHQUAKE;
                default:
                    return MemberPayload.UsageCategoryEnum.USE_UNKNOWN;
            }
        }

        /// <summary>
        /// Converts the blocking-ply code for floor performance. "Bridging" and "None" both give
        /// NONE, so the output does not separate bridging from no blocking. Any other code, null
        /// included, throws.
        /// </summary>
        public FloorPerformance.BlockingPlyEnum GetBlockingType(string blockingPly)
        {
            switch (blockingPly)
            {
                case "OnePly":
                    return FloorPerformance.BlockingPlyEnum.ONEPLY;
                case "TwoPly":
                    return FloorPerformance.BlockingPlyEnum.TWOPLY;
                case "Bridging":
                case "None":
                    return FloorPerformance.BlockingPlyEnum.NONE;
                default:
                    throw new System.NotImplementedException("type " + blockingPly + " is not implemented");
            }
        }


        /// <summary>
        /// Selects the ceiling type for floor performance. Gypsum is refined by its thickness,
        /// which is compared in metres with the half-inch and five-eighths-inch values using
        /// tolerance 0.001 through CSUtil's ApproxEquals. All other ceiling codes ignore the
        /// thickness argument.
        /// </summary>
        public FloorPerformance.CeilingTypeEnum GetCeilingType(string ceilingType, double thickness)
        {
            double tolerance = 0.001;
            switch (ceilingType)
            {
                case "Gypsum":
                    // The half-inch test runs first, so a thickness satisfying both comparisons is
                    // reported as half-inch. A gypsum thickness matching neither value returns
                    // GypsumOther.
                    if (CSUtil.MathFunctions.ApproxEquals(thickness, 0.5 * INCH_TO_METER, tolerance))
                    {
                        return FloorPerformance.CeilingTypeEnum.CT_HALF_INCH_GYPSUM;
                    }
                    else if (CSUtil.MathFunctions.ApproxEquals(thickness, 0.625 * INCH_TO_METER, tolerance))
                    {
                        return FloorPerformance.CeilingTypeEnum.CT_FIVE_EIGTHS_GYPSUM;
                    }
                    else
                    {
                        return FloorPerformance.CeilingTypeEnum.GypsumOther;
                    }
                case "Suspended":
                    return FloorPerformance.CeilingTypeEnum.CT_SUSPENDED;
                case "PlasterBoardTwelvePtFiveMM":
                    return FloorPerformance.CeilingTypeEnum.CT_PLASTERBOARD_TWELVE_PT_FIVE_MM;
                case "PlasterBoardFifteenMM":
                    return FloorPerformance.CeilingTypeEnum.CT_PLASTERBOARD_FIFTEEN_MM;
                case "PlasterBoardNineteenMM":
                    return FloorPerformance.CeilingTypeEnum.CT_PLASTERBOARD_NINETEE_MM;
                case "PlasterBoardTwoXTwelvePtFiveMM":
                    return FloorPerformance.CeilingTypeEnum.CT_PLASTERBOARD_TWO_X_TWELVE_PT_FIVE_MM;
                case "PlasterBoardTwoXFifteenMM":
                    return FloorPerformance.CeilingTypeEnum.CT_PLASTERBOARD_TWO_X_FIFTEEN_MM;
                case "PlasterBoardThirtyOnePtFiveMM":
                    return FloorPerformance.CeilingTypeEnum.CT_PLASTERBOARD_THIRTY_ONE_PT_FIVE_MM;
                // A missing ceiling is sent as CT_SUSPENDED, the same value as "Suspended", so the
                // two inputs cannot be told apart downstream.
                case "None":
                    return FloorPerformance.CeilingTypeEnum.CT_SUSPENDED;
                // Unlisted codes, null included, throw NotImplementedException with the code in
                // its message.
                default:
                    throw new System.NotImplementedException("type " + ceilingType + " is not implemented");
            }
        }

        /// <summary>
        /// Maps the decking material code. Each listed code has its own enum value and "None" gives
        /// DT_NONE. Codes are exact and case-sensitive, and anything else throws.
        /// </summary>
        public FloorPerformance.DeckingTypeEnum GetDeckingType(string DeckingType)
        {
            switch (DeckingType)
            {
                case "Other":
                    return FloorPerformance.DeckingTypeEnum.DT_OTHER;
                case "Plywood_DF":
                    return FloorPerformance.DeckingTypeEnum.DT_PLYWOOD_DF;
                case "Plywood_Softwood":
                    return FloorPerformance.DeckingTypeEnum.DT_PLYWOOD_SOFTWOOD;
                case "OSB":
                    return FloorPerformance.DeckingTypeEnum.DT_OSB;
                case "OSB2":
                    return FloorPerformance.DeckingTypeEnum.DT_OSB2;
                case "OSB3":
                    return FloorPerformance.DeckingTypeEnum.DT_OSB3;
                case "OSB4":
                    return FloorPerformance.DeckingTypeEnum.DT_OSB4;
                case "P4":
                    return FloorPerformance.DeckingTypeEnum.DT_P4;
                case "P5":
                    return FloorPerformance.DeckingTypeEnum.DT_P5;
                case "None":
                    return FloorPerformance.DeckingTypeEnum.DT_NONE;
                default:
                    throw new System.NotImplementedException("type " + DeckingType + " is not implemented");
            }
        }

        /// <summary>
        /// Maps the decking attachment code. The four listed codes map one to one, and any other
        /// value, null included, throws NotImplementedException.
        /// </summary>
        public DeckingAttachmentTypeEnum GetDeckingAttachementType(string deckingAttachmentType)
        {
            switch (deckingAttachmentType)
            {
                case "GluedAndNailed":
                    return DeckingAttachmentTypeEnum.DAT_GLUEDANDNAILED;
                case "Nailed":
                    return DeckingAttachmentTypeEnum.DAT_NAILED;
                case "Other":
                    return DeckingAttachmentTypeEnum.DAT_OTHER;
                case "None":
                    return DeckingAttachmentTypeEnum.DAT_NONE;
                default:
                    throw new System.NotImplementedException("type " + deckingAttachmentType + " is not implemented");
            }
        }

        /// <summary>
        /// Maps strapping sizes 1xN and 2xN for N from 2 to 6, plus "None". The lowercase x is
        /// required, so "Strap_1X2" throws like any other unlisted code.
        /// </summary>
        public FloorPerformance.StrappingTypeEnum GetStrappingType(string strappingType)
        {
            switch (strappingType)
            {
                case "Strap_1x2":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_1X2;
                case "Strap_1x3":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_1X3;
                case "Strap_1x4":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_1X4;
                case "Strap_1x5":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_1X5;
                case "Strap_1x6":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_1X6;
                case "Strap_2x2":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_2X2;
                case "Strap_2x3":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_2X3;
                case "Strap_2x4":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_2X4;
                case "Strap_2x5":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_2X5;
                case "Strap_2x6":
                    return FloorPerformance.StrappingTypeEnum.ST_STRAP_2X6;
                case "None":
                    return FloorPerformance.StrappingTypeEnum.ST_NONE;
                default:
                    throw new System.NotImplementedException("type " + strappingType + " is not implemented");
            }
        }

        /// <summary>
        /// Reduces the connector report type to FaceMount, TopMount or Other. It never throws: any
        /// unlisted value, null included, is reported as Other.
        /// </summary>
        public ConnectorInformation.ConnectorTypeReportEnum GetConnectorType2(string ConnectorTypeReport)
        {
            switch (ConnectorTypeReport)
            {
                case "FaceMount":
                    return ConnectorInformation.ConnectorTypeReportEnum.FaceMount;
                case "TopMount":
                    return ConnectorInformation.ConnectorTypeReportEnum.TopMount;
                default:
                    return ConnectorInformation.ConnectorTypeReportEnum.Other;
            }
        }

        /// <summary>
        /// Maps a load-component code to the engine's load type. Dead, floor live, roof live and
        /// partition loads come first, then snow cases, then the wind and tornado families.
        /// "FloorLive" becomes LIVELOAD, while roof live has its own ROOFLIVELOAD value.
        /// </summary>
        public LoadComponentTypeEnum GetLoadType(string loadType)
        {
            switch (loadType)
            {
                case "Dead":
                    return LoadComponentTypeEnum.DEADLOAD;
                case "FloorLive":
                    return LoadComponentTypeEnum.LIVELOAD;
                case "RoofLive":
                    return LoadComponentTypeEnum.ROOFLIVELOAD;
                case "Partition":
                    return LoadComponentTypeEnum.PARTITIONLOAD;
                // Snow codes are balanced, overhang and unbalanced per plan direction; the
                // unbalanced cases cover only the four cardinal directions, with no diagonals.
                case "Snow_Balanced":
                    return LoadComponentTypeEnum.SNOWLOAD;
                case "Snow_Overhang":
                    return LoadComponentTypeEnum.SNOW_OVERHANG;
                case "Snow_Unbalanced_PlanNorth":
                    return LoadComponentTypeEnum.SNOW_UNBALANCED_PLANNORTH;
                case "Snow_Unbalanced_PlanSouth":
                    return LoadComponentTypeEnum.SNOW_UNBALANCED_PLANSOUTH;
                case "Snow_Unbalanced_PlanEast":
                    return LoadComponentTypeEnum.SNOW_UNBALANCED_PLANEAST;
                case "Snow_Unbalanced_PlanWest":
                    return LoadComponentTypeEnum.SNOW_UNBALANCED_PLANWEST;
                // Primary wind codes cover eight plan directions, the four cardinal and four
                // diagonal ones, each with _Pos and _Neg variants, giving sixteen cases.
                case "Wind_Primary_PlanNorth_Pos":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTH_POS;
                case "Wind_Primary_PlanNorth_Neg":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTH_NEG;
                case "Wind_Primary_PlanSouth_Pos":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTH_POS;
                case "Wind_Primary_PlanSouth_Neg":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTH_NEG;
                case "Wind_Primary_PlanEast_Pos":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANEAST_POS;
                case "Wind_Primary_PlanEast_Neg":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANEAST_NEG;
                case "Wind_Primary_PlanWest_Pos":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANWEST_POS;
                case "Wind_Primary_PlanWest_Neg":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANWEST_NEG;
                case "Wind_Primary_PlanNorthEast_Pos":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTHEAST_POS;
                case "Wind_Primary_PlanNorthEast_Neg":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTHEAST_NEG;
                case "Wind_Primary_PlanNorthWest_Pos":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTHWEST_POS;
                case "Wind_Primary_PlanNorthWest_Neg":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTHWEST_NEG;
                case "Wind_Primary_PlanSouthEast_Pos":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTHEAST_POS;
                case "Wind_Primary_PlanSouthEast_Neg":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTHEAST_NEG;
                case "Wind_Primary_PlanSouthWest_Pos":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTHWEST_POS;
                case "Wind_Primary_PlanSouthWest_Neg":
                    return LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTHWEST_NEG;
                // Internal and secondary-envelope wind codes are interleaved here. The order of
                // cases has no effect, since each string matches exactly one case.
                case "Wind_Internal_PlanNorth_Neg":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTH_NEG;
                case "Wind_Secondary_Envelope_Pos":
                    return LoadComponentTypeEnum.WIND_SECONDARY_ENVELOPE_POS;
                case "Wind_Secondary_Envelope_Neg":
                    return LoadComponentTypeEnum.WIND_SECONDARY_ENVELOPE_NEG;
                case "Wind_Secondary_LT_Envelope_Pos":
                    return LoadComponentTypeEnum.WIND_SECONDARY_LT_ENVELOPE_POS;
                case "Wind_Secondary_LT_Envelope_Neg":
                    return LoadComponentTypeEnum.WIND_SECONDARY_LT_ENVELOPE_NEG;
                case "Wind_Internal_PlanNorth_Pos":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTH_POS;
                case "Wind_Internal_PlanSouth_Pos":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTH_POS;
                case "Wind_Internal_PlanSouth_Neg":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTH_NEG;
                case "Wind_Internal_PlanEast_Pos":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANEAST_POS;
                case "Wind_Internal_PlanEast_Neg":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANEAST_NEG;
                case "Wind_Internal_PlanWest_Pos":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANWEST_POS;
                case "Wind_Internal_PlanWest_Neg":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANWEST_NEG;
                case "Wind_Internal_PlanNorthEast_Pos":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTHEAST_POS;
                case "Wind_Internal_PlanNorthEast_Neg":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTHEAST_NEG;
                case "Wind_Internal_PlanNorthWest_Pos":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTHWEST_POS;
                case "Wind_Internal_PlanNorthWest_Neg":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTHWEST_NEG;
                case "Wind_Internal_PlanSouthEast_Pos":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTHEAST_POS;
                case "Wind_Internal_PlanSouthEast_Neg":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTHEAST_NEG;
                case "Wind_Internal_PlanSouthWest_Pos":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTHWEST_POS;
                case "Wind_Internal_PlanSouthWest_Neg":
                    return LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTHWEST_NEG;
                // Alternative primary wind codes repeat the sixteen direction and sign
                // combinations of the primary block with an Alternative_ infix.
                case "Wind_Alternative_Primary_PlanNorth_Pos":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTH_POS;
                case "Wind_Alternative_Primary_PlanNorth_Neg":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTH_NEG;
                case "Wind_Alternative_Primary_PlanSouth_Pos":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTH_POS;
                case "Wind_Alternative_Primary_PlanSouth_Neg":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTH_NEG;
                case "Wind_Alternative_Primary_PlanEast_Pos":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANEAST_POS;
                case "Wind_Alternative_Primary_PlanEast_Neg":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANEAST_NEG;
                case "Wind_Alternative_Primary_PlanWest_Pos":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANWEST_POS;
                case "Wind_Alternative_Primary_PlanWest_Neg":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANWEST_NEG;
                case "Wind_Alternative_Primary_PlanNorthEast_Pos":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTHEAST_POS;
                case "Wind_Alternative_Primary_PlanNorthEast_Neg":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTHEAST_NEG;
                case "Wind_Alternative_Primary_PlanNorthWest_Pos":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTHWEST_POS;
                case "Wind_Alternative_Primary_PlanNorthWest_Neg":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTHWEST_NEG;
                case "Wind_Alternative_Primary_PlanSouthEast_Pos":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_POS;
                case "Wind_Alternative_Primary_PlanSouthEast_Neg":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_NEG;
                case "Wind_Alternative_Primary_PlanSouthWest_Pos":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_POS;
                case "Wind_Alternative_Primary_PlanSouthWest_Neg":
                    return LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG;
                // The tornado block mirrors the wind block name for name, with the Tornado_ prefix
                // in the input and TORNADO_ in the result.
                case "Tornado_Primary_PlanNorth_Pos":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTH_POS;
                case "Tornado_Primary_PlanNorth_Neg":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTH_NEG;
                case "Tornado_Primary_PlanSouth_Pos":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTH_POS;
                case "Tornado_Primary_PlanSouth_Neg":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTH_NEG;
                case "Tornado_Primary_PlanEast_Pos":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANEAST_POS;
                case "Tornado_Primary_PlanEast_Neg":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANEAST_NEG;
                case "Tornado_Primary_PlanWest_Pos":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANWEST_POS;
                case "Tornado_Primary_PlanWest_Neg":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANWEST_NEG;
                case "Tornado_Primary_PlanNorthEast_Pos":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTHEAST_POS;
                case "Tornado_Primary_PlanNorthEast_Neg":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTHEAST_NEG;
                case "Tornado_Primary_PlanNorthWest_Pos":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTHWEST_POS;
                case "Tornado_Primary_PlanNorthWest_Neg":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTHWEST_NEG;
                case "Tornado_Primary_PlanSouthEast_Pos":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTHEAST_POS;
                case "Tornado_Primary_PlanSouthEast_Neg":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTHEAST_NEG;
                case "Tornado_Primary_PlanSouthWest_Pos":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTHWEST_POS;
                case "Tornado_Primary_PlanSouthWest_Neg":
                    return LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTHWEST_NEG;
                case "Tornado_Internal_PlanNorth_Neg":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTH_NEG;
                case "Tornado_Secondary_Envelope_Pos":
                    return LoadComponentTypeEnum.TORNADO_SECONDARY_ENVELOPE_POS;
                case "Tornado_Secondary_Envelope_Neg":
                    return LoadComponentTypeEnum.TORNADO_SECONDARY_ENVELOPE_NEG;
                case "Tornado_Secondary_LT_Envelope_Pos":
                    return LoadComponentTypeEnum.TORNADO_SECONDARY_LT_ENVELOPE_POS;
                case "Tornado_Secondary_LT_Envelope_Neg":
                    return LoadComponentTypeEnum.TORNADO_SECONDARY_LT_ENVELOPE_NEG;
                case "Tornado_Internal_PlanNorth_Pos":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTH_POS;
                case "Tornado_Internal_PlanSouth_Pos":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTH_POS;
                case "Tornado_Internal_PlanSouth_Neg":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTH_NEG;
                case "Tornado_Internal_PlanEast_Pos":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANEAST_POS;
                case "Tornado_Internal_PlanEast_Neg":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANEAST_NEG;
                case "Tornado_Internal_PlanWest_Pos":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANWEST_POS;
                case "Tornado_Internal_PlanWest_Neg":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANWEST_NEG;
                case "Tornado_Internal_PlanNorthEast_Pos":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTHEAST_POS;
                case "Tornado_Internal_PlanNorthEast_Neg":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTHEAST_NEG;
                case "Tornado_Internal_PlanNorthWest_Pos":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTHWEST_POS;
                case "Tornado_Internal_PlanNorthWest_Neg":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTHWEST_NEG;
                case "Tornado_Internal_PlanSouthEast_Pos":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTHEAST_POS;
                case "Tornado_Internal_PlanSouthEast_Neg":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTHEAST_NEG;
                case "Tornado_Internal_PlanSouthWest_Pos":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTHWEST_POS;
                case "Tornado_Internal_PlanSouthWest_Neg":
                    return LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTHWEST_NEG;
                case "Tornado_Alternative_Primary_PlanNorth_Pos":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTH_POS;
                case "Tornado_Alternative_Primary_PlanNorth_Neg":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTH_NEG;
                case "Tornado_Alternative_Primary_PlanSouth_Pos":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTH_POS;
                case "Tornado_Alternative_Primary_PlanSouth_Neg":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTH_NEG;
                case "Tornado_Alternative_Primary_PlanEast_Pos":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANEAST_POS;
                case "Tornado_Alternative_Primary_PlanEast_Neg":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANEAST_NEG;
                case "Tornado_Alternative_Primary_PlanWest_Pos":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANWEST_POS;
                case "Tornado_Alternative_Primary_PlanWest_Neg":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANWEST_NEG;
                case "Tornado_Alternative_Primary_PlanNorthEast_Pos":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHEAST_POS;
                case "Tornado_Alternative_Primary_PlanNorthEast_Neg":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHEAST_NEG;
                case "Tornado_Alternative_Primary_PlanNorthWest_Pos":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHWEST_POS;
                case "Tornado_Alternative_Primary_PlanNorthWest_Neg":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHWEST_NEG;
                case "Tornado_Alternative_Primary_PlanSouthEast_Pos":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_POS;
                case "Tornado_Alternative_Primary_PlanSouthEast_Neg":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_NEG;
                case "Tornado_Alternative_Primary_PlanSouthWest_Pos":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_POS;
                case "Tornado_Alternative_Primary_PlanSouthWest_Neg":
                    return LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG;
                // Any code outside this list throws, including a differently cased "dead" or a
                // plain "Live".
                default:
                    throw new System.NotImplementedException("type " + loadType + " is not implemented");
            }

        }

        /// <summary>
        /// Tells which face of the member a load is applied to. Short and long spellings are both
        /// accepted. Top, bottom and any other value, null included, give NONE, so this lookup
        /// never throws.
        /// </summary>
        public SideLoadTypeEnum GetSideLoadType(string memberLoadLocation)
        {
            switch (memberLoadLocation)
            {
                case "FrontSide":
                case "Front":
                    return SideLoadTypeEnum.FRONTSIDE;
                case "BackSide":
                case "Back":
                    return SideLoadTypeEnum.BACKSIDE;
                case "Bottom":
                case "Top":  
                    return SideLoadTypeEnum.NONE;
                default:
                    return SideLoadTypeEnum.NONE;
            }
        }

        /// <summary>
        /// Maps the support end-condition code. Beveled, Birdsmouth and Notch map one to one,
        /// Pocket and None share the CONNECTOR result of "Connector", and any other value throws.
        /// The position arguments are read only in the Connector case.
        /// </summary>
        public Support.ConditionEnum GetSupportCondition(string supportCondition, double startPos, double endPos)
        {
                switch (supportCondition)
                {
                    case "Beveled":
                        return Support.ConditionEnum.BEVELED;
                    case "Birdsmouth":
                        return Support.ConditionEnum.BIRDSMOUTH;
                    case "Connector":
                        if (Math.Abs(startPos - endPos) > _lenghtTol)
                        {
                            return Support.ConditionEnum.CONNECTOR;
                        }
                        else
                        {
                            return Support.ConditionEnum.CONNECTOR;
                        }
                    case "Notch":
                        return Support.ConditionEnum.NOTCH;
                    case "Pocket":
                    case "None": // if it is none we set ac pocket not ideal but should work
                        return Support.ConditionEnum.CONNECTOR;
                    default:
                        throw new System.NotImplementedException("type " + supportCondition + " is not implemented");
                }
            
        }

        /// <summary>
        /// Maps the four support configuration codes one to one; unlisted codes, null included,
        /// throw NotImplementedException.
        /// </summary>
        public Support.SupportConfigurationTypeEnum GetSupportConfiguration(string supportConfigurationType)
        {
            switch (supportConfigurationType)
            {

                case "Flush":
                    return Support.SupportConfigurationTypeEnum.FLUSH;
                case "Side":
                    return Support.SupportConfigurationTypeEnum.SIDE;
                case "Top":
                    return Support.SupportConfigurationTypeEnum.TOP;
                case "Bottom":
                    return Support.SupportConfigurationTypeEnum.BOTTOM;
                default:
                    throw new System.NotImplementedException("type " + supportConfigurationType + " is not implemented");
            }
        }

        /// <summary>
        /// Maps the support kind to wall, beam or post. The "Analog" suffix is required in the
        /// input, so "Wall" alone throws.
        /// </summary>
        public Support.SupportTypeEnum GetSupportType(string SupportType)
        {
            switch (SupportType)
            {
                case "WallAnalog":
                    return Support.SupportTypeEnum.WALL;
                case "BeamAnalog":
                    return Support.SupportTypeEnum.BEAM;
                case "PostAnalog":
                    return Support.SupportTypeEnum.POST;
                default:
                    throw new System.NotImplementedException("type " + SupportType + " is not implemented");
            }
        }

        /// <summary>
        /// Maps the bearing length condition. The three codes map one to one and anything else
        /// throws.
        /// </summary>
        public Support.BearingLengthCondition GetBearingLengthCondition(string BearingCondition)
        {
            switch (BearingCondition)
            {
                case "Expected":
                    return Support.BearingLengthCondition.BLC_Expected;
                case "UnexpectedLengthWithoutHangingPly":
                    return Support.BearingLengthCondition.BLC_UnexpectedLengthWithoutHangingPly;
                case "UnexpectedLengthWithHangingPly":
                    return Support.BearingLengthCondition.BLC_UnexpectedLengthWithHangingPly;
                default:
                    throw new System.NotImplementedException("type " + BearingCondition + " is not implemented");
            }
        }


        /// <summary>
        /// Maps the hanger manufacturer name. Unlike most lookups here, null and the empty string
        /// are handled explicitly and give the neutral manufacturer. A missing value is therefore
        /// accepted, while an unknown non-empty name throws. Each supported vendor accepts two
        /// spellings.
        /// </summary>
        public ConnectorInformation.HangerManufacturerEnum GetHangerManufacturer(string productManufacturer)
        {
            switch (productManufacturer)
            {
                case null:
                case "":
                    return ConnectorInformation.HangerManufacturerEnum.kHangerNeutral;
                case "Simpson":
                case "DALTATO":
                    return ConnectorInformation.HangerManufacturerEnum.kHangerSimpson;
                case "USP":
                case "LormeNix":
                    return ConnectorInformation.HangerManufacturerEnum.kHangerUSP;
                default:
                    throw new System.NotImplementedException("type " + productManufacturer + " is not implemented");
            }
        }

        /// <summary>
        /// Fills the bracing fields of a horizontal member payload, whose horizontalBracingDetails
        /// must already exist. Either both faces are marked fully braced, or both are marked fully
        /// unbraced and the given values are stored as unbraced lengths. Those lengths are capped
        /// at the member length.
        /// </summary>
        public void SetHorizontalMemberPayloadBracing(HorizontalMemberPayloadDTO horizontalMemberPayload, bool bIsNotJoist, bool customMemberBracingUsed, float bracingTop, float bracingBot)
        {
            // A false bIsNotJoist means a joist, which is fully braced whatever the bracing
            // arguments. Another member is fully braced too when neither value is positive and no
            // custom bracing is used. Example: a beam with top 0, bottom 0 and no custom bracing
            // takes this branch, while top 2.4 sends it to the else branch.
            if (!bIsNotJoist || !(bracingTop > 0 || bracingBot > 0 || customMemberBracingUsed))
            {//Member is a Joist or a Beam with top and bottom fully braced
                horizontalMemberPayload.horizontalBracingDetails.memberBracingTypeTop = HorizontalBracingDetails.MemberBracingType.FULLY_BRACED;
                horizontalMemberPayload.horizontalBracingDetails.memberBracingTypeBottom = HorizontalBracingDetails.MemberBracingType.FULLY_BRACED;
            }
            else
            {
                // Both faces are marked fully unbraced even when only one value is positive; the
                // per-face lengths below carry the difference. For example, top 2.4 and bottom 0
                // store 2.4 and 0.
                horizontalMemberPayload.horizontalBracingDetails.memberBracingTypeTop = HorizontalBracingDetails.MemberBracingType.FULLY_UNBRACED;
                horizontalMemberPayload.horizontalBracingDetails.memberBracingTypeBottom = HorizontalBracingDetails.MemberBracingType.FULLY_UNBRACED; //Custon withdifferent top or bottom bracing
                // Capping keeps each unbraced length within the member. With length 4.0 and
                // bracingTop 6.5, the stored top value is 4.0. Min does not raise negative values,
                // so those pass through unchanged.
                bracingTop = Math.Min(bracingTop, (float)horizontalMemberPayload.length);
                bracingBot = Math.Min(bracingBot, (float)horizontalMemberPayload.length);
                horizontalMemberPayload.horizontalBracingDetails.UnbracedLengthAtTop = bracingTop;
                horizontalMemberPayload.horizontalBracingDetails.UnbracedLengthAtBottom = bracingBot;
                if (customMemberBracingUsed)
                {
                    horizontalMemberPayload.horizontalBracingDetails.bracingSource = BracingSourceEnum.BRACING_SOURCE_USER;
                }
                else
                {
                    horizontalMemberPayload.horizontalBracingDetails.bracingSource = BracingSourceEnum.BRACING_SOURCE_USER;
                }
            }
        }

        /// <summary>
        /// Sets the end cut of a sloped member from its start end-cut condition; the payload's
        /// endCut must already exist. Only slopes above 1e-05 are handled. A flat or negative
        /// slope, or a condition other than "Square" or "Plumb", returns without touching endCut,
        /// which keeps its earlier value.
        /// </summary>
        public void SetHorizontalMemberPayloadEndCut(HorizontalMemberPayloadDTO horizontalMemberPayload, double memberslope, string startEndCutCondition)
        {
            if (memberslope > 1e-05)
            { //if we have a slope, there can be square or plumb (vertical) cut
                if (startEndCutCondition == "Square")
                {
                    horizontalMemberPayload.endCut.SquareCut = EndCut.SquareCutEnum.PLUMB_CUT;
                    return;
                }

                if (startEndCutCondition == "Plumb")
                {
                    horizontalMemberPayload.endCut.SquareCut = EndCut.SquareCutEnum.SQUARE_CUT;
                    return;
                }
            }
        }

        /// <summary>
        /// Maps the NBCC occupancy category to a part number. Only "Part4" and "Part9" are
        /// recognised, and anything else, null included, gives PN_None.
        /// </summary>
        public MemberPayload.PartNumberEnum GetPartNumber(string NbccOccupancyCategory)
        {
            switch (NbccOccupancyCategory)
            {
                case "Part4":
                    return MemberPayload.PartNumberEnum.PN_Part4;
                case "Part9":
                    return MemberPayload.PartNumberEnum.PN_Part9;
                default:
                    return MemberPayload.PartNumberEnum.PN_None;
            }
        }

        /// <summary>
        /// Picks the importance factor. The missing-payload check runs first, so Part9 is not
        /// forced to IF_Normal in that case. In every path but Part9, the integer is cast straight
        /// to the enum. The cast is unchecked in C#, so an out-of-range integer yields an unnamed
        /// enum value rather than an error.
        /// </summary>
        public MemberPayload.ImportanceFactorEnum GetImportanceFactor(string NbccOccupancyCategory, int buildingImportance, bool regionalPayloadIsNull)
        {
            if (regionalPayloadIsNull)
            {
                // the raltional payload can be null when a user load an older analysis
                return (MemberPayload.ImportanceFactorEnum)buildingImportance;
            }

            if (NbccOccupancyCategory == "Part9")
            { //NBCC-SCI
                return MemberPayload.ImportanceFactorEnum.IF_Normal;
            }

            return (MemberPayload.ImportanceFactorEnum)buildingImportance;
        }

        /// <summary>
        /// Chooses the hole shape sent to the engine. A "Circular" hole keeps CIRCULAR only when
        /// width and height are approximately equal within 0.0001 by CSUtil's ApproxEquals.
        /// "Ellipse" and "Rectangular" both become ExactHemiElps, obround and rounded rectangular
        /// keep their own values, and anything else throws.
        /// </summary>
        public HorizontalMemberPayloadDTO.Hole.HoleShapeEnum GetHoleShape(string holeShape, double width, double height)
        {
            switch (holeShape)
            {
                case "Circular":
                    // Example: width 0.05 and height 0.05 returns CIRCULAR, while width 0.06 and
                    // height 0.04 returns ExactHemiElps.
                    if (!CSUtil.MathFunctions.ApproxEquals(width, height, 0.0001)) // if not a circle: ellipse
                    {
                        return HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.ExactHemiElps;
                    }
                    else
                    {
                        return HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.CIRCULAR;
                    }
                case "Ellipse":
                case "Rectangular":
                    return HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.ExactHemiElps;
                case "Obround":
                    return HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.OBROUND;
                case "RoundedRectangular":
                    return HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.ROUNDED_RECTANGULAR;
                default:
                    throw new System.NotImplementedException("type " + holeShape + " is not implemented");
            }

        }


        /// <summary>
        /// Convert BC product to correct ID
        /// </summary>
        /// <param name="materialName"></param>
        /// <param name="materialWidth"></param>
        /// <param name="materialDepth"></param>
        /// <param name="plies"></param>
        /// <returns></returns>
        public int GetProductIDByDimension(string materialName, float materialWidth, float materialDepth, int plies)
        {
            // Names starting with one of the listed structural-shape prefixes followed by a space
            // skip the table and return the fixed ID 604. "W 12x26" matches, but "W12x26" and
            // "WOOD" do not. A null materialName makes Regex.Match throw ArgumentNullException.
            if (System.Text.RegularExpressions.Regex.Match(materialName, @"^(2L|C|HP|HSS|L|M|MC|MT|PIPE|S|ST|W|WT) ").Success)
            {
                return 604;
            }

            // Total width is ply width times ply count, and width and depth are raised to at least
            // the smallest row, 1.5 by 5.5. That first row then fits any finite input, including
            // zero or negative plies, so -1 can only come from a NaN dimension, which makes every
            // comparison false. Example: width 1.75 with 2 plies gives 3.5, and depth 3.0 becomes
            // 5.5.
            double width = Math.Max(materialWidth * plies, 1.5);
            double depth = Math.Max(materialDepth, 5.5);
            // LastOrDefault returns the last row no wider and no deeper than the request. Given
            // the table order, that is the widest width group with a fitting depth and, within it,
            // the deepest fitting row. Trace: width 3.5, depth 9.5 skips the 5.25 rows and the
            // deeper 3.5 rows, giving 2976. Width 6.0, depth 7.1 gives 2987, the 5.25 by 7.0 row.
            var product = products.LastOrDefault(x => x.productDepth <= depth && x.productWidth <= width);
            return product != null ? product.materialID : -1;
        }

        /// <summary>
        /// Fills a support's bearing material, custom description and strength from the supporting
        /// member's material. The material is reset to kMaterialNone first, so an early return or
        /// an unrecognised description leaves None rather than a value from an earlier call.
        /// Detection uses substrings of materialDesc, and several branches depend on isUS. A null
        /// materialDesc throws in the LVL_Glulam and Dimensional branches, where IndexOf is called
        /// on it.
        /// </summary>
        public void SetSupportMaterial(ref Support outSupport, bool designOnSupporting, bool isUS,
    bool supportStrengthFromMaterial, string materialType, string materialDesc, float strength)
        {
            // Records whether the description was recognised as a known material family. At the
            // end it decides whether the strength is zeroed or taken from the strength argument.
            bool useMaterial = true;
            //Default Material
            outSupport.material = Support.BearingMaterialTypeEnum.kMaterialNone;

            // When the support is not designed, only the material reset above takes effect;
            // customDescription and strength keep their earlier values.
            if (!designOnSupporting)
            {
                return;
            }

            if (materialType == "LVL_Glulam")
            {
                // A description containing "Glulam 24F" must then match one of two exact grades.
                // Any other 24F grade, or an LVL_Glulam description that enters neither branch,
                // leaves the material at None while useMaterial stays true. The strength is then
                // still zeroed when supportStrengthFromMaterial is false.
                if (materialDesc.IndexOf("Glulam 24F") >= 0)
                {
                    if (materialDesc == "Glulam 24F-V4/DF")
                    {
                        outSupport.material = Support.BearingMaterialTypeEnum.kGluLam24FV4;
                    }
                    else if (materialDesc == "Glulam 24F-V8/DF")
                    {
                        outSupport.material = Support.BearingMaterialTypeEnum.kGluLam24FV8;
                    }
                }
                else if (materialDesc.IndexOf("VL") >= 0 || materialDesc.IndexOf("Versa-Strand") >= 0)
                {
                    // These tests run in order, and "LVL" itself contains "VL", so any LVL
                    // description reaches them. "VL 1.4" and "VL 1.7" both map to kVL19. "VL 1.8"
                    // gives kVL20 only in the US; elsewhere it falls through every later test and
                    // ends unrecognised. An unmatched description in this branch gets kVL19 in the
                    // US and is unrecognised elsewhere.
                    if (materialDesc.IndexOf("VL 1.4") >= 0)
                    {
                        outSupport.material = Support.BearingMaterialTypeEnum.kVL19;
                    }
                    else if (materialDesc.IndexOf("VL 1.7") >= 0)
                    {
                        outSupport.material = Support.BearingMaterialTypeEnum.kVL19;
                    }
                    else if (materialDesc.IndexOf("VL 1.8") >= 0 && isUS)
                    {
                        outSupport.material = Support.BearingMaterialTypeEnum.kVL20;
                    }
                    else if (materialDesc.IndexOf("VL 2.") >= 0)
                    {
                        outSupport.material = Support.BearingMaterialTypeEnum.kVL20;
                    }
                    else if (materialDesc.IndexOf("Versa-Strand") >= 0 && isUS)
                    {
                        outSupport.material = Support.BearingMaterialTypeEnum.PSL2640Fb_1_7E;
                    }
                    else if (isUS)
                    {
                        outSupport.material = Support.BearingMaterialTypeEnum.kVL19;
                    }
                    else
                    {
                        useMaterial = false;
                    }
                }
            }
            else if (materialType == "Dimensional")
            {
                // Dimensional descriptions are tested in a fixed order. The exact "HFSPF" check
                // must come before the "SPF" substring test, which in turn comes before "SP",
                // because "SPF" also contains "SP". For example, "SPF No.2" becomes
                // kSprucePineFir. "SYP" gives kSoPine in the US but is unrecognised elsewhere,
                // because no later test matches it.
                if (materialDesc == "HFSPF")
                {
                    outSupport.material = Support.BearingMaterialTypeEnum.kHemFir;
                }
                else if (materialDesc.IndexOf("SPF") >= 0)
                {
                    outSupport.material = Support.BearingMaterialTypeEnum.kSprucePineFir;
                }
                else if (isUS &&
                        (materialDesc.IndexOf("SP") >= 0 || materialDesc.IndexOf("SYP") >= 0))
                {
                    outSupport.material = Support.BearingMaterialTypeEnum.kSoPine;
                }
                else if (materialDesc.IndexOf("DF") >= 0)
                {
                    // Any description containing "DF", such as "DF-L", gives Douglas fir. A
                    // description containing both "DF" and "HF" takes this earlier branch.
                    outSupport.material = Support.BearingMaterialTypeEnum.kDougFir;
                }
                else if (materialDesc.IndexOf("HF") >= 0 || materialDesc == "FJ")
                {
                    outSupport.material = Support.BearingMaterialTypeEnum.kHemFir;
                }
                else if (materialDesc.IndexOf("NS") >= 0 && !isUS)
                {
                    // "NS" is recognised only outside the US. A US description containing it falls
                    // through to the "WRC" test and then to unrecognised.
                    outSupport.material = Support.BearingMaterialTypeEnum.kNorthern;
                }
                else if (materialDesc == "WRC")
                {
                    outSupport.material = Support.BearingMaterialTypeEnum.kDougFir;
                }
                else
                {
                    // Dimensional descriptions that match none of the tests are unrecognised, so
                    // the strength argument is used for them.
                    useMaterial = false;
                }
            }
            else
            {
                // Material types other than LVL_Glulam and Dimensional are never recognised, so
                // the strength argument is always used for them.
                useMaterial = false;
            }

            // A custom description is stored only for a non-empty description whose type is
            // outside the five excluded ones. Since Dimensional is excluded, it is set for
            // LVL_Glulam and any other type string. Otherwise customDescription keeps its earlier
            // value.
            if (!string.IsNullOrEmpty(materialDesc) &&
                materialType != "Unknown" && materialType != "UDM" && materialType != "Generic" && materialType != "Dimensional" && materialType != "IJoist")
            {
                outSupport.customDescription = materialDesc;
            }
            // Recognised materials get a zero strength unless supportStrengthFromMaterial asks for
            // the given value, and unrecognised ones always use the argument. Positive or negative
            // infinity is replaced by 5e7 pascals converted to the base unit by BCUnitTool, so an
            // infinite value never reaches the support.
            if (useMaterial && !supportStrengthFromMaterial)
            {
                outSupport.strength = 0f;
            }
            else
            {
                if (float.IsInfinity(strength))
                {
                    outSupport.strength = (float)BCUnits.BCUnitTool.ConvertToBase(5e7, BCUnitTool.UnitsType.kPascalsFmt);
                }
                else
                {
                    outSupport.strength = strength;
                }
            }
        }

        /// <summary>
        /// Maps masonry wall strength codes to bearing materials. Anything else, null included,
        /// gives kMaterialNone rather than throwing.
        /// </summary>
        public Support.BearingMaterialTypeEnum GetCompressiveStrength(string compressiveStrengthType)
        {
            switch (compressiveStrengthType)
            {
                case "MasonryWall29":
                    return AlveRen.Support.BearingMaterialTypeEnum.kMasonry29LTE150;
                case "MasonryWall36":
                    return AlveRen.Support.BearingMaterialTypeEnum.kMasonry36LTE150;
                case "MasonryWall73":
                    return AlveRen.Support.BearingMaterialTypeEnum.kMasonry73LTE150;
                default:
                    return AlveRen.Support.BearingMaterialTypeEnum.kMaterialNone;
            }

        }
        /// <summary>
        /// Sets the squash-block kind from the number of blocks. The three independent ifs cover
        /// disjoint ranges, so exactly one applies for a non-negative count. A count of 3 or more
        /// is treated as two sides, and a negative count matches none and leaves squashBlock
        /// unchanged.
        /// </summary>
        public void SetSquashBlockSides(ref Support support, int nSquash)
        {
            if (nSquash == 0)
            {
                support.squashBlock = Support.SquashBlockType.SBT_NONE;
            }
            if (nSquash == 1)
            {
                support.squashBlock = Support.SquashBlockType.SBT_ONESIDE;
            }
            if (nSquash >= 2) // In FL if there is two squash block we take back
            {
                support.squashBlock = Support.SquashBlockType.SBT_TWOSIDES;
            }
        }

        /// <summary>
        /// Sets a support's notch or bevel kind from the end-cut condition and, when detail values
        /// exist, copies the notch geometry and derives the bevel slope. "Notch" and "Taper" are
        /// the only recognised conditions. Anything else gives NB_NONE and skips the geometry step,
        /// so the length, heel, height, location and slope fields keep their earlier values.
        /// </summary>
        public void SetNotchBevelAndSupportConfiguration(ref Support newSupport, string endCutCondition, bool isEndCutDetailNull, float NotchLength, float HeelHeight, float NotchHeight)
        {
            if (endCutCondition == "Notch")
            {
                newSupport.notchBevel = Support.NotchBevelEnum.NB_NOTCH;
            }
            else if (endCutCondition == "Taper")
            {
                newSupport.notchBevel = Support.NotchBevelEnum.NB_BEVEL;
                newSupport.notchLocation = Support.SupportConfigurationTypeEnum.TOP; // Beveled support is always top mounted.
            }
            else
            {
                newSupport.notchBevel = Support.NotchBevelEnum.NB_NONE;
            }

            // Geometry is copied only when detail data exists and a notch or bevel was chosen.
            // With isEndCutDetailNull true, a taper still gets its bevel kind and TOP location but
            // no dimensions.
            if (!isEndCutDetailNull && newSupport.notchBevel != Support.NotchBevelEnum.NB_NONE)
            {
                newSupport.notchLength = NotchLength;
                newSupport.heelDepth = HeelHeight;
                newSupport.notchingHeight = NotchHeight;

                // A zero notch height is replaced by the heel depth, so the slope below is
                // computed from the heel when no separate height is given.
                if (newSupport.notchingHeight == 0)
                {
                    newSupport.notchingHeight = newSupport.heelDepth;
                }

                if (newSupport.notchBevel == Support.NotchBevelEnum.NB_NOTCH)
                {
                    // For a notch, the location follows the heel depth: a zero heel puts the notch
                    // at the bottom and any non-zero heel puts it at the top. Tapers keep the TOP
                    // location set earlier.
                    newSupport.notchLocation = newSupport.heelDepth == 0.0f ? Support.SupportConfigurationTypeEnum.BOTTOM : Support.SupportConfigurationTypeEnum.TOP;
                }

                // Slope angle in radians from height over length. Example: height 0, heel 0.05 and
                // length 0.1 give notchingHeight 0.05 and atan(0.5) ≈ 0.4636 rad. A zero
                // notchLength with a positive height gives float infinity and an angle of π/2, and
                // zero over zero gives NaN.
                newSupport.bevelSlope = (float)Math.Atan(newSupport.notchingHeight / newSupport.notchLength);
            }
        }

    }
}
