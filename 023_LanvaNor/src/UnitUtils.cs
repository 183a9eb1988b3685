/*
 * Turns loads, lengths, slopes, durations, reactions and compliance control results into display
 * strings, picking a metric or imperial unit type from a flag. The number formatting itself is
 * done by BCUnitTool.GetString; GetHeigthValue runs the other way and reads a height back through
 * BCUnitTool.GetValue. The class holds no state beyond its string constants, so its methods can be
 * called in any order. GetControlValue and GetControlDuration choose a format from the control's
 * complianceType, using private predicates that group related compliance types. GetLoadComponent
 * and GetLoadTypeAndUnit map the same load types to matching unit families, so a value and its
 * label agree.
 */
using System;
using System.Linq;
using QualaRio;
using BCUnits;
using CSUtil;
using Resources;
using static RenteVio.ControlValueDO;

namespace LanvaNor
{
    public static class UnitUtils
    {
        /// <summary>
        /// Load unit labels in metric and imperial pairs; GetPointLoadUnit, GetLinearLoadUnit and
        /// GetAreaLoadUnit return one of each pair based on isMetric.
        /// </summary>
        public const string POINTLOAD_UNIT_METRIC = "kN";
        public const string POINTLOAD_UNIT_IMP = "lbs";
        public const string LINEARLOAD_UNIT_METRIC = "kN/m";
        public const string LINEARLOAD_UNIT_IMP = "lb/ft";
        public const string AREALOAD_UNIT_METRIC = "kPa";
        public const string AREALOAD_UNIT_IMP = "lb/ft²";
        public const string FEETPOUNDSUFFIX = "ft-lbs";
        public const string INCHSUFFIX = "in";
        public const string POUNDSUFFIX = "lbs";
        public const string PSISUFFIX = "psi";
        public const string NEWTONMETER_SUFFIX = "Nm";
        public const string CM_SUFFIX = "cm";
        public const string KN_SUFFIX = "kN";
        public const string PASCAL_SUFFIX = "pascal";
        public const string OCS_UNIT_METRIC = "mm";

        public static string GetPointLoadUnit(bool isMetric)
        {
            return isMetric ? POINTLOAD_UNIT_METRIC : POINTLOAD_UNIT_IMP;
        }

        public static string GetLinearLoadUnit(bool isMetric)
        {
            return isMetric ? LINEARLOAD_UNIT_METRIC : LINEARLOAD_UNIT_IMP;
        }

        public static string GetAreaLoadUnit(bool isMetric)
        {
            return isMetric ? AREALOAD_UNIT_METRIC : AREALOAD_UNIT_IMP;
        }

        /// <summary>
        /// Imperial slopes are formatted as rise over 12 with two decimals and the caller's suffix
        /// flag. Metric slopes are formatted as rise over 10 with one decimal, and that branch
        /// passes true for the suffix whatever suffix is.
        /// </summary>
        public static string GetSlope(bool isMetric, bool returnAbsoluteValue, float value, bool suffix)
        {
            if (returnAbsoluteValue)
            {
                // Snow ramp slope is expected to be positive, so NOT negative as it could be in XML setting file
                value = Math.Abs(value);
            }

            string sValue = "";
            if (!isMetric)
                sValue = BCUnitTool.GetString(value, BCUnitTool.UnitsType.kRiseOver12, 2, suffix, true);
            else
                sValue = BCUnitTool.GetString(value, BCUnitTool.UnitsType.kRiseOver10, 1, true, true);
            return sValue;
        }

        /// <summary>
        /// Floor joist and floor truss controls get an empty location string. Every other
        /// compliance type is formatted through GetLocation with its default precision.
        /// </summary>
        public static string GetControlLocation(RenteVio.ControlValueDO control, bool isMetric)
        {
            if (control.complianceType == ComplianceTypeEnum.FLOORJOIST
                || control.complianceType == ComplianceTypeEnum.FLOORTRUSS)
                return "";

            return GetLocation(control.location, isMetric);
        }

        /// <summary>
        /// Metric locations get two decimals and imperial locations get none. The three-argument
        /// overload then picks millimetres or feet-and-inches.
        /// </summary>
        public static string GetLocation(double location, bool isMetric)
        {
            int iPrecision = isMetric ? 2 : 0;
            return GetLocation(location, isMetric, iPrecision);
        }

        public static string GetLocation(double location, bool isMetric, int precision)
        {
            BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kImpFtWInchesFmt;
            return BCUnitTool.GetString(location, unitType, precision, true, true);
        }

        /// <summary>
        /// Reduces to startValue * run / 2, signed by the reference side. Example: start 0, end 10,
        /// startValue 3 gives hypotenuse 7.071, area 25, proj 75 and a result of 2 * 75 / 10 = 15,
        /// or -15 when bReferenceRight is set.
        /// </summary>
        private static float GetSimpleHipLoadComponent(AlveRen.Load load, AlveRen.LoadComponent component)
        {
            double direction = load.bReferenceRight ? -1.0 : 1.0;
            double runOverRise = load.end - load.start;
            // ASSUME FOR HIP MEMBERS!!!
            double hypotenuse = runOverRise / Math.Sqrt(2.0);
            double area = hypotenuse * hypotenuse / 2.0;
            double proj = component.startValue * area;

            // The sign flips to negative when the load is referenced from the right.
            return (float)(direction * (2 * proj / runOverRise));
        }

        /// <summary>
        /// Returns an empty string when the load has no component of the requested type. In that
        /// case loadType is never checked, so an unsupported load type throws only if a matching
        /// component exists.
        /// </summary>
        public static string GetLoadComponent(AlveRen.Load load, AlveRen.LoadComponentTypeEnum type, AlveRen.GenericLoadType loadType, bool isMetric, bool bIsEndValue = false)
        {
            string res = "";
            // When several components share the type, only the first one in the collection is
            // used.
            AlveRen.LoadComponent comp = load.loadComponentColl.FirstOrDefault(x => x.loadComponentTypeEnum == type);
            if (comp != null)
            {
                int iPrecision = isMetric ? 2 : 0;
                BCUnitTool.UnitsType unitType;
                // Point loads use force units, line and hip loads use force per length, and area
                // loads use pressure. The same grouping gives the labels in GetLoadTypeAndUnit.
                switch (loadType)
                {
                    case AlveRen.GenericLoadType.LT_PointLoad:
                    case AlveRen.GenericLoadType.POINT_DEAD:
                    case AlveRen.GenericLoadType.POINT_LIVE:
                    case AlveRen.GenericLoadType.POINT_WIND:
                        unitType = isMetric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
                        break;
                    case AlveRen.GenericLoadType.CANTILEVERED_LINEAR:
                    case AlveRen.GenericLoadType.LT_LinearLoad:
                    case AlveRen.GenericLoadType.DISTRIBUTED_DEAD:
                    case AlveRen.GenericLoadType.DISTRIBUTED_LIVE:
                    case AlveRen.GenericLoadType.LT_TrapezoidalLinearLoad:
                    case AlveRen.GenericLoadType.LINE_FLOORLIVE:
                    case AlveRen.GenericLoadType.DISTRIBUTED_WIND:
                    case AlveRen.GenericLoadType.HIP_HVL:
                        unitType = isMetric ? BCUnitTool.UnitsType.kkNpermFmt : BCUnitTool.UnitsType.kPLFFmt;
                        break;
                    case AlveRen.GenericLoadType.LT_AreaLoad:
                    case AlveRen.GenericLoadType.AREA_TERMINAL:
                    case AlveRen.GenericLoadType.AREA_FLOOR:
                    case AlveRen.GenericLoadType.AREA_WIND:
                        unitType = isMetric ? BCUnitTool.UnitsType.kkPaFmt : BCUnitTool.UnitsType.kPSFFmt;
                        break;
                    default:
                        throw new NotImplementedException("Unkown load dimension.");
                }

                float fValue = 0;
                // Ordinary loads show their stored start or end value. HIP_HVL is handled apart
                // from them.
                if (loadType != AlveRen.GenericLoadType.HIP_HVL)
                {
                    fValue = bIsEndValue ? comp.endValue : comp.startValue;
                }
                else
                {
                    // For HIP_HVL the start value stays 0 and the end value is derived by
                    // GetSimpleHipLoadComponent. Example: run 10 and startValue 3 give a start of
                    // 0 and an end of 15.
                    if (bIsEndValue == true)
                    {
                        fValue = GetSimpleHipLoadComponent(load, comp);
                    }
                }

                // Units are left off here; callers get the matching label from GetLoadTypeAndUnit.
                res = BCUnitTool.GetString(fValue, unitType, iPrecision, false);
            }

            return res;
        }

        public static string GetLinearLoad(double load, bool isMetric, int precision, bool showUnits)
        {
            BCUnitTool.UnitsType loadUnitType = isMetric ? BCUnitTool.UnitsType.kkNpermFmt : BCUnitTool.UnitsType.kPLFFmt;
            string lin = BCUnitTool.GetString(load, loadUnitType, precision, showUnits, false);
            return lin;
        }

        /// <summary>
        /// Both out values are set to empty before the switch so they have a value on every path.
        /// Any type not listed throws, as GetLoadComponent does.
        /// </summary>
        public static void GetLoadTypeAndUnit(AlveRen.GenericLoadType type, out string sLoadType, out string sLoadUnit, bool isMetric, bool isStud = true, bool isWall = false)
        {
            sLoadType = "";
            sLoadUnit = "";
            switch (type)
            {
                case AlveRen.GenericLoadType.LT_PointLoad:
				case AlveRen.GenericLoadType.POINT_DEAD:
                case AlveRen.GenericLoadType.POINT_LIVE:
                case AlveRen.GenericLoadType.POINT_WIND:
                    sLoadType = Language.CONCPT;
                    sLoadUnit = GetPointLoadUnit(isMetric);
                    break;
                case AlveRen.GenericLoadType.LT_TrapezoidalLinearLoad:
                case AlveRen.GenericLoadType.DISTRIBUTED_WIND:
                    sLoadType = Language.TRAPEZOIDAL;
                    sLoadUnit = GetLinearLoadUnit(isMetric);
                    break;
                case AlveRen.GenericLoadType.CANTILEVERED_LINEAR:
                    sLoadType = Language.CONCLIN;
                    sLoadUnit = GetLinearLoadUnit(isMetric);
                    break;
                case AlveRen.GenericLoadType.LT_LinearLoad:
                case AlveRen.GenericLoadType.DISTRIBUTED_DEAD:
                case AlveRen.GenericLoadType.DISTRIBUTED_LIVE:
                    sLoadType = Language.UNFLIN;
                    sLoadUnit = GetLinearLoadUnit(isMetric);
                    break;
                case AlveRen.GenericLoadType.LINE_FLOORLIVE:
                    sLoadType = Web.LINFB;
                    sLoadUnit = GetLinearLoadUnit(isMetric);
                    break;
                // The same AREA_FLOOR type gets the uniform area label on walls and the floor area
                // label elsewhere.
                case AlveRen.GenericLoadType.AREA_FLOOR:
                    sLoadType = isWall ? Language.UNFAREA : Web.AREAFB;
                    sLoadUnit = GetAreaLoadUnit(isMetric);
                    break;
                case AlveRen.GenericLoadType.LT_AreaLoad:
                case AlveRen.GenericLoadType.AREA_WIND:
                    sLoadType = Language.UNFAREA;
                    sLoadUnit = GetAreaLoadUnit(isMetric);
                    break;
                // HIP_HVL is labelled as trapezoidal with a linear unit, which matches the
                // force-per-length formatting GetLoadComponent uses for it.
                case AlveRen.GenericLoadType.HIP_HVL:
                    sLoadType = Language.TRAPEZOIDAL;
                    sLoadUnit = GetLinearLoadUnit(isMetric);
                    break;
                default:
                    throw new NotImplementedException("Unkown load dimension.");
            }
        }

        /// <summary>
        /// Uses millimetres or inches at the caller's precision. GetLengthDecimal differs only in
        /// its defaults (two decimals) and in letting the caller drop the suffix.
        /// </summary>
        public static string GetLength(double length, bool isMetric, int precision)
        {
            BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFmt;
            return BCUnitTool.GetString(length, unitType, precision, true, true);
        }

        public static string GetLengthDecimal(double length, bool isMetric, int precision = 2, bool withSuffix = true)
        {
            BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFmt;
            return BCUnitTool.GetString(length, unitType, precision, withSuffix, true);
        }
        
        /// <summary>
        /// Without a precision, metric lengths get three decimals and imperial lengths get none.
        /// </summary>
        public static string GetLength(double length, bool isMetric)
        {
            BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFmt;
            return BCUnitTool.GetString(length, unitType, isMetric ? 3 : 0, true, true);
        }

        public static string GetDuration(float duration, bool isUS)
        {
            if (duration >= 65) //these durations appear to have already been scaled
            {
                // Example: a stored 115 becomes 1.15 before formatting, while 64.9 is passed
                // through unchanged.
                duration = duration / 100;
            }

            return GetLocalizedDuration(duration, isUS);
        }

        /// <summary>
        /// US durations are formatted with no decimals and Canadian ones with two.
        /// </summary>
        public static string GetLocalizedDuration(float duration, bool isUS)
        {
            BCUnitTool.UnitsType eUnit = isUS ? BCUnitTool.UnitsType.kDurationUSFmt : BCUnitTool.UnitsType.kDurationCAFmt;
            int iPrecision = isUS ? 0 : 2;

            return BCUnitTool.GetString(duration, eUnit, iPrecision);
        }

        /// <summary>
        /// Shows the downward and uplift values separated by a slash.
        /// </summary>
        public static string GetDownUpliftText(AlveRen.MaxReactionByLoad reaction, bool isMetric, AlveRen.MemberPayload.DesignEngineMemberTypeEnum memberType, double productOCS, bool showReactionsInLineal)
        {
            if (showReactionsInLineal)
            {
                // The per-length form applies only to beams and cantilevers. Other member types
                // fall through to point reactions even when showReactionsInLineal is set.
                if (memberType == AlveRen.MemberPayload.DesignEngineMemberTypeEnum.Beam ||
                    memberType == AlveRen.MemberPayload.DesignEngineMemberTypeEnum.CANTILIVER)
                {
                    // Each reaction is divided by productOCS to give a load per unit length, with
                    // no decimals and no units. Example: a downward value of 1200 with productOCS
                    // 0.4 passes 3000.
                    return $"{GetLinearLoad(reaction.downwardValue / productOCS, isMetric, 0, false)} / {GetLinearLoad(reaction.upliftValue / productOCS, isMetric, 0, false)}";
                }
            }

            // Point reactions are shown without units, in force with two decimals for metric and
            // none for imperial.
            return $"{GetReactionValue(reaction, isMetric, true)} / {GetReactionValue(reaction, isMetric, false)}";
        }

        public static string GetReactionValue(AlveRen.MaxReactionByLoad reaction, bool isMetric, bool bIsDownwardValue)
        {
            BCUnitTool.UnitsType reactionUnitType = isMetric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
            int iPrecision = isMetric ? 2 : 0;
            string sValue = BCUnitTool.GetString(bIsDownwardValue ? reaction.downwardValue : reaction.upliftValue, reactionUnitType, iPrecision, false);

            return sValue;
        }

        /// <summary>
        /// Shows a force with units and no decimals in either system.
        /// </summary>
        public static string GetBearingDemand(double value, bool isMetric)
        {
            BCUnitTool.UnitsType type;
            if (isMetric)
            {
                type = BCUnitTool.UnitsType.kkNFmt;
            }
            else
            {
                type = BCUnitTool.UnitsType.kLBSFmt;
            }

            return BCUnitTool.GetString(value, type, 0, true);
        }

        /// <summary>
        /// The checks run in order and the first match returns, so moving a block can change which
        /// format a compliance type gets. useAllowableValue picks allowableValueSI instead of
        /// valueSI where value is used.
        /// </summary>
        public static string GetControlValue(RenteVio.ControlValueDO control, bool isMetric, bool useAllowableValue = false)
        {
            double value;
            if (!useAllowableValue)
            {
                value = control.valueSI;
            }
            else
            {
                value = control.allowableValueSI;
            }

            // Returns NA in three cases: any vertical combined control, a deflection control when
            // the allowable value is asked for, and CMB_ULTIMATE_BENDING every time. Because of
            // the last case, the bending block below never formats CMB_ULTIMATE_BENDING.
            if (IsVerticalCombinedControl(control.complianceType) || ((useAllowableValue) && IsDeflectionControl(control.complianceType) || (control.complianceType == ComplianceTypeEnum.CMB_ULTIMATE_BENDING)))
            {
                return Language.NA;
            }

            // Always shows valueSI as a plain two-decimal number, even when the allowable value
            // was requested.
            if (control.complianceType == ComplianceTypeEnum.COMBINED_VERT_DIFFERENTIAL)
            {
                return control.valueSI.ToString("N2");
            }

            // Force controls use kN with two decimals for metric and lbs with no decimals for
            // imperial. Compression and tension below are formatted the same way.
            if ((control.complianceType == ComplianceTypeEnum.REACTION)
                || (control.complianceType == ComplianceTypeEnum.ULTIMATE_BEARING_PERP)
                || (control.complianceType == ComplianceTypeEnum.ULTIMATE_BEARING_REINFORCED)
                || (control.complianceType == ComplianceTypeEnum.BEARING)
                || (control.complianceType == ComplianceTypeEnum.CMB_REACTION)
                || (control.complianceType == ComplianceTypeEnum.FLOORJOIST))
            {
                BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
                int iPrecision = isMetric ? 2 : 0;
                return BCUnitTool.GetString(value, unitType, iPrecision, true, true);
            }

            // Floor trusses use a fixed two decimals in both unit systems.
            if (control.complianceType == ComplianceTypeEnum.FLOORTRUSS)
            {
                BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kNmFmt : BCUnitTool.UnitsType.kPLFFmt;
                int iPrecision = 2;
                return BCUnitTool.GetString(value, unitType, iPrecision, true, true);
            }

            // Moments use kN·m or ft-lbs, with no decimals.
            if ((control.complianceType == ComplianceTypeEnum.BEND)
                || (control.complianceType == ComplianceTypeEnum.ULTIMATE_BENDING)
                || (control.complianceType == ComplianceTypeEnum.CMB_ULTIMATE_BENDING)
                || (control.complianceType == ComplianceTypeEnum.BEND_POS)
                || (control.complianceType == ComplianceTypeEnum.BEND_NEG)
                || (control.complianceType == ComplianceTypeEnum.CMB_BENDING))
            {
                BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kkNmFmt : BCUnitTool.UnitsType.kFtLbsFmt;
                return BCUnitTool.GetString(value, unitType, 0, true, true);
            }

            // Differential deflection is not one of the deflection controls, so it can still show
            // the allowable value, with three decimals.
            if (control.complianceType == ComplianceTypeEnum.DEFL_DIFFERENTIAL)
            {
                BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesWSuffixFmt;
                return BCUnitTool.GetString(value, unitType, 3, true, true);
            }

            if ((control.complianceType == ComplianceTypeEnum.CMB_COMPRESSION)
                || (control.complianceType == ComplianceTypeEnum.CMB_TENSION))
            {
                BCUnitTool.UnitsType unitType =
                    isMetric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
                int iPrecision = isMetric ? 2 : 0;
                return BCUnitTool.GetString(value, unitType, iPrecision, true, true);
            }

            // These factor controls show a pass or fail word instead of a number. Exactly 100
            // percent still counts as valid.
            if ((control.complianceType == ComplianceTypeEnum.FACTOR)
                || (control.complianceType == ComplianceTypeEnum.FWALL_SDS_SHEAR_FACTOR_AT_END_OF_WALL_SECTION)
                || (control.complianceType == ComplianceTypeEnum.FWALL_SDS_SHEAR_FACTOR_ADJACENT_TO_WALL_SECTION))
            {
                if (!useAllowableValue)
                {
                    if (control.percentAllowable > 100.0)
                    {
                        return Language.FAILEDSEECAUTIONS;
                    }
                    else
                    {
                        return Web.VALID;
                    }
                }

                return Language.NA;
            }
            
            // Example: 5 percent gives no repair required, 55 or exactly 100 gives reinforcement
            // required, and 100.5 gives failed.
            if (control.complianceType == ComplianceTypeEnum.BUCKLING)
            {
                if (!useAllowableValue)
                {
                    if (control.percentAllowable < 10.0)
                    {
                        return Web.NOREPAIRREQUIRED;
                    }
                    else if (control.percentAllowable > 100.0)
                    {
                        return Language.FAILEDSEECAUTIONS;
                    }
                    else
                    {
                        return Web.REINFORCEMENTREQUIRED;
                    }
                }

                return Language.NA;
            }

            if (control.complianceType == ComplianceTypeEnum.SHEAR)
            {
                // SHEAR returns a word only for the actual value. With useAllowableValue it
                // matches none of the later checks and ends at the final NA.
                if (!useAllowableValue)
                {
                    if (control.percentAllowable < 10.0)
                    {
                        return Web.NOREPAIRREQUIRED;
                    }
                    else if (control.percentAllowable > 100.0)
                    {
                        return Language.FAILEDSEECAUTIONS;
                    }
                    else
                    {
                        return Web.REINFORCEMENTREQUIRED;
                    }
                }
            }

            // Shows the percentage with one decimal; the allowable side is always NA.
            if (control.complianceType == ComplianceTypeEnum.ROOF_CEILING_BREAK_PERCENT)
            {
                if (useAllowableValue == true)
                {
                    return Language.NA;
                }
                else
                {
                    return control.valueSI.ToString("N1");
                }
            }

            if (control.complianceType == ComplianceTypeEnum.COMPRESSION ||
                control.complianceType == ComplianceTypeEnum.TENSION)
            {
                BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
                int iPrecision = isMetric ? 2 : 0;
                return BCUnitTool.GetString(value, unitType, iPrecision, true, true);
            }

            // Uses valueSI directly. These types only get here when useAllowableValue is false,
            // since the first check returns NA for deflection controls on the allowable side.
            if (control.complianceType == ComplianceTypeEnum.DEFL_ABSOLUTE
                || control.complianceType == ComplianceTypeEnum.CMB_ULTIMATE_DEFLECTION
                || control.complianceType == ComplianceTypeEnum.ULTIMATE_DEFLECTION)
            {
                BCUnitTool.UnitsType unitType;
                int iPrecision = 0;

                if (isMetric)
                {
                    unitType = BCUnitTool.UnitsType.kMmFmt;
                    iPrecision = 1;
                }
                else
                {
                    unitType = BCUnitTool.UnitsType.kInchesFmt;
                    iPrecision = 3;
                }

                return BCUnitTool.GetString(control.valueSI, unitType, iPrecision, true, true);
            }

            if (control.complianceType == ComplianceTypeEnum.DEFL_LIVE
                || control.complianceType == ComplianceTypeEnum.CMB_DEFLECTION
                || control.complianceType == ComplianceTypeEnum.DEFLECTION
                || control.complianceType == ComplianceTypeEnum.DEFL_TOTAL)
            {
                string sLOverD = "";
                double lOverD = control.lOverD;
                // When iSpanLocation is 4, the span ratio is doubled and marked with a "2x"
                // prefix. Example: an lOverD of 360 is shown as "2x" followed by 720.
                if (control.iSpanLocation == 4)
                {
                    sLOverD = "2x";
                    lOverD *= 2;
                }

                // The span ratio has no decimals and is joined to the deflection amount, which is
                // placed in parentheses after it.
                sLOverD += BCUnitTool.GetString(lOverD, BCUnitTool.UnitsType.kUnitaryFmt, 0, true, false);

                BCUnitTool.UnitsType unitType;
                int iPrecision = 0;

                if (isMetric)
                {
                    unitType = BCUnitTool.UnitsType.kMmFmt;
                    iPrecision = 1;
                }
                else
                {
                    unitType = BCUnitTool.UnitsType.kInchesFmt;
                    iPrecision = 3;
                }

                string sDeflection = BCUnitTool.GetString(control.valueSI, unitType, iPrecision, true, true);
                return string.Format("{0} ({1})", sLOverD, sDeflection);
            }

            // Any compliance type not handled above, including FLEXURE_SERVICE and BUCKLING or
            // FACTOR on the allowable side, gives NA.
            return Language.NA;
        }

        /// <summary>
        /// Lists the deflection compliance types whose allowable value GetControlValue hides.
        /// </summary>
        private static bool IsDeflectionControl(ComplianceTypeEnum type)
        {
            return type == ComplianceTypeEnum.DEFLECTION
                       || type == ComplianceTypeEnum.FLEXURE_SERVICE
                       || type == ComplianceTypeEnum.DEFL_ABSOLUTE
                       || type == ComplianceTypeEnum.ULTIMATE_DEFLECTION
                       || type == ComplianceTypeEnum.DEFL_LIVE
                       || type == ComplianceTypeEnum.CMB_DEFLECTION
                       || type == ComplianceTypeEnum.DEFL_TOTAL
                       || type == ComplianceTypeEnum.CMB_ULTIMATE_DEFLECTION;
        }

        /// <summary>
        /// Controls outside the duration set return NA. For the others, the stored duration goes to
        /// GetLocalizedDuration without the scaling step that GetDuration applies.
        /// </summary>
        public static string GetControlDuration(RenteVio.ControlValueDO control, bool isColumn,
            bool isUS)
        {
            string res = Language.NA;
            if (IsControlWithDuration(control.complianceType))
            {
                res = GetLocalizedDuration(control.duration, isUS);
            }

            return res;
        }

        /// <summary>
        /// Holds bearing, reaction, bending, floor and tension or compression types. Through
        /// IsCompressionTensionControl it also takes in the combined compression and tension types
        /// and every vertical combined type.
        /// </summary>
        private static bool IsControlWithDuration(RenteVio.ControlValueDO.ComplianceTypeEnum type)
        {
            return type == RenteVio.ControlValueDO.ComplianceTypeEnum.BEARING
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.REACTION
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.CMB_BENDING
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.CMB_REACTION
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.BEND
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.ULTIMATE_BENDING
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.CMB_ULTIMATE_BENDING
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.BEND_POS
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.BEND_NEG
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.ULTIMATE_BEARING_REINFORCED
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.TENSION
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.COMPRESSION
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.LATERAL_TENSION
                   || type == ComplianceTypeEnum.FLOORJOIST
                   || type == ComplianceTypeEnum.FLOORTRUSS
                   || IsCompressionTensionControl(type);
        }

        /// <summary>
        /// Widens the vertical combined set with the combined compression and tension types.
        /// </summary>
        private static bool IsCompressionTensionControl (RenteVio.ControlValueDO.ComplianceTypeEnum type)
        {
            return IsVerticalCombinedControl(type)
                || type == ComplianceTypeEnum.CMB_COMPRESSION
                || type == ComplianceTypeEnum.CMB_TENSION;
        }

        /// <summary>
        /// GetControlValue shows NA for every type in this set, whether the actual or the allowable
        /// value is asked for.
        /// </summary>
        private static bool IsVerticalCombinedControl(RenteVio.ControlValueDO.ComplianceTypeEnum type)
        {
            return type == RenteVio.ControlValueDO.ComplianceTypeEnum.CMB_COMP_BEND_STIFFNESS
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.CMB_COMP_BEND_LATBUCKLING
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.CMB_COMP_BEND_BEARING
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.CMB_TENS_BEND
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.COMBINED_BENDING_COMPRESSION
                   || type == RenteVio.ControlValueDO.ComplianceTypeEnum.CMB_LOAD_RATIO;
        }

        /// <summary>
        /// Heights use metres or feet-and-inches with three decimals. isMetric is also passed as
        /// the last formatting flag, so that flag differs between the two systems.
        /// </summary>
        public static string GetHeigthString(double value, bool isMetric)
        {
            BCUnitTool.UnitsType lengthHeight = isMetric ? BCUnitTool.UnitsType.kMetersFmt : BCUnitTool.UnitsType.kImpFtWInchesFmt;
            return BCUnitTool.GetString(value, lengthHeight, 3, true, isMetric);
        }

        /// <summary>
        /// Reads a height string back using the same unit types GetHeigthString writes, so the two
        /// stay paired.
        /// </summary>
        public static double GetHeigthValue(string value, bool isMetric)
        {
            BCUnitTool.UnitsType lengthHeight = isMetric ? BCUnitTool.UnitsType.kMetersFmt : BCUnitTool.UnitsType.kImpFtWInchesFmt;
            return BCUnitTool.GetValue(value, lengthHeight);
        }

        /// <summary>
        /// Metric spacing has no decimals and imperial spacing has two. With formatText the
        /// formatted value is put into the Web.SOCS format string; without it the bare value is
        /// returned.
        /// </summary>
        public static string GetReportOCS(double ocs, bool isMetric, bool formatText = true)
        {
            BCUnitTool.UnitsType units = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFmt;
            int precision = isMetric ? 0 : 2;
            if (formatText == true)
            {
                return string.Format(Web.SOCS, BCUnitTool.GetString(ocs, units, precision, true, true));
            }
            else
            {
                return BCUnitTool.GetString(ocs, units, precision, true, true);
            }
        }

        /// <summary>
        /// The ratio has no decimals and uses the unitary format, the same one GetControlValue uses
        /// for deflection ratios.
        /// </summary>
        public static string GetLOverD(double lOverD)
        {
            BCUnitTool.UnitsType displayType = BCUnitTool.UnitsType.kUnitaryFmt;
            return BCUnitTool.GetString(lOverD, displayType, 0);
        }

        public static string ConvertFromNewtonsMetersToFeetPound(double value, bool isMetric, int precision = 0, bool suffix = false)
        {
            BCUnitTool.UnitsType type = isMetric ? BCUnitTool.UnitsType.kNmFmt : BCUnitTool.UnitsType.kFtLbsFmt;
            return BCUnitTool.GetString(value, type, precision, suffix);
        }

        /// <summary>
        /// The multiplier is passed through to the formatter unchanged, and precision defaults to
        /// no decimals and no suffix.
        /// </summary>
        public static string ConvertFromNewtonsToPound(double value, bool isMetric, int precision = 0, bool suffix = false, BCUnitTool.Tens multiplier = BCUnitTool.Tens.Zero)
        {
            BCUnitTool.UnitsType type = isMetric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
            return BCUnitTool.GetString(value, type, precision, suffix, false, multiplier);
        }

        public static string ConvertFromPascalToPSI(double value, bool isMetric, int precision = 2, bool suffix = true, BCUnitTool.Tens multiplier = BCUnitTool.Tens.Zero)
        {
            BCUnitTool.UnitsType type = isMetric ? BCUnitTool.UnitsType.kNpmm2Fmt : BCUnitTool.UnitsType.kPSIFmt;
            // In metric, a Mega multiplier is moved into the unit type by switching to MPa and
            // resetting the multiplier to Zero. Any other multiplier, and every imperial call,
            // keeps the type and multiplier as given.
            if ((type == BCUnitTool.UnitsType.kNpmm2Fmt) && (multiplier == BCUnitTool.Tens.Mega))
            {
                type = BCUnitTool.UnitsType.kMPaFmt;
                multiplier = BCUnitTool.Tens.Zero;
            }    
            return BCUnitTool.GetString(value, type, precision, suffix, false, multiplier);
        }

        /// <summary>
        /// Imperial values are formatted with a Mega multiplier and metric values with none, always
        /// with two decimals and a suffix.
        /// </summary>
        public static string ConvertFromNewtonMeterSquaredToPoundInchSquared(double value, bool isMetric)
        {
            BCUnitTool.UnitsType type = isMetric ? BCUnitTool.UnitsType.kkNmm2Fmt : BCUnitTool.UnitsType.kLbsIn2Fmt;
            return BCUnitTool.GetString(value, type, 2, true, false, isMetric ? BCUnitTool.Tens.Zero : BCUnitTool.Tens.Mega);
        }

        /// <summary>
        /// Metric values use mm⁴ with a Mega multiplier. Imperial values use the same lb·in² unit
        /// type as the method above, without a multiplier.
        /// </summary>
        public static string ConvertFromNewtonMeterForthToPoundInchForth(double value, bool isMetric)
        {
            BCUnitTool.UnitsType type = isMetric ? BCUnitTool.UnitsType.kMm4Fmt : BCUnitTool.UnitsType.kLbsIn2Fmt;
            return BCUnitTool.GetString(value, type, 2, true, false, isMetric ? BCUnitTool.Tens.Mega : BCUnitTool.Tens.Zero);
        }

        /// <summary>
        /// Metric values are shown as whole millimetres and imperial values as inches with four
        /// decimals.
        /// </summary>
        public static string ConvertSmallLength(double length, bool isMetric)
        {
            BCUnitTool.UnitsType type = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFmt;
            int precision = isMetric ? 0 : 4;

            return BCUnitTool.GetString(length, type, precision, true, true);
        }
    }
}
