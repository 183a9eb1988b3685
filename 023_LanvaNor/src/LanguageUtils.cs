/*
 * Turns design-engine values into display text for reports: enums for service condition,
 * materials, compliance checks, members, factors and loads become localized resource strings or
 * fixed English labels. Control labels come from GetControlName, which pulls digits from a hole
 * control's description with getHoleTag and passes them to GetControlNameByComplianceType, where
 * column and rotation flags choose the left/right or front/back wording. It also includes
 * byte/string conversion helpers for code page 1252 and UTF-8. Text-fitting helpers measure
 * strings with PdfSharpCore for a MigraDoc font, via GetTextSize and GetFont, and shorten them
 * with an ellipsis until they fit a given width. No state is shared beyond the ellipsis constant.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LanvaNor.Resources;
using AlveRen;
using RenteVio;
using BCUnits;
using Font = MigraDocCore.DocumentObjectModel.Font;

namespace LanvaNor
{
    public static class LanguageUtils
    {
        /// <summary>
        /// Only MOIST and WET have their own text; any other enum value, including ones added
        /// later, falls through to the DRY text assigned first.
        /// </summary>
        public static string ServiceCondition(MemberPayload.ServiceLevelEnum condition)
        {
            String conditionText = Resources.Language.DRY;
            if (condition == MemberPayload.ServiceLevelEnum.MOIST)
                conditionText = Resources.Language.MOIST;
            else if (condition == MemberPayload.ServiceLevelEnum.WET)
                conditionText = Resources.Language.WET;

            return conditionText;
        }
        /// <summary>
        /// Appends a literal English "s" only when the count is above 1, so 3 gives "3 " + SPAN +
        /// "s", while 1, 0 and negative counts all keep the singular resource text.
        /// </summary>
        public static string SpanCount(int spanCount)
        {
            return spanCount.ToString() + " " + Resources.Language.SPAN + (spanCount > 1 ? "s" : "");
        }
        /// <summary>
        /// Picks one of four resource labels from the two flags; both true wins over either alone,
        /// and neither gives the no-cantilever label. The single &amp; on bools gives the same
        /// result as &amp;&amp; here.
        /// </summary>
        public static string LeftRightCantilever(bool hasLeft, bool hasRight)
        {
            if (hasLeft & hasRight)
            {
                return Resources.Web.LRCANT;
            }
            else if (hasLeft)
            {
                return Resources.Web.LCANT;
            }
            else if (hasRight)
            {
                return Resources.Web.RCANT;
            }
            else
            {
                return Resources.Web.NOCANT;
            }
        }
        /// <summary>
        /// The unit format and the template are chosen separately: isMetric picks millimetre or
        /// rise-over-12 formatting of the number, while isUS picks which slope template wraps it.
        /// Callers must set both flags consistently themselves.
        /// </summary>
        public static string Slope(float slope, bool isMetric, bool isUS, bool addSlopeText = true)
        {
            BCUnitTool.UnitsType unitType = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kRiseOver12;
            string displayString = BCUnitTool.GetString(slope, unitType);
            // With addSlopeText false the bare formatted number is returned, with no template
            // around it.
            if (addSlopeText)
                return string.Format(isUS ? Resources.Web.SSLOPE : Resources.Web.SSLOPEDEG, displayString);
            return displayString;
        }
        /// <summary>
        /// Returns fixed English names, not resource strings, so these labels are not localized.
        /// Any enum value without a case, including new ones, yields "Unspecified".
        /// </summary>
        public static string GetStringFromMaterialType(Support.BearingMaterialTypeEnum material)
        {
            switch (material)
            {
                case Support.BearingMaterialTypeEnum.Structural_Steel:
                    return "Steel";
                case Support.BearingMaterialTypeEnum.DF_Sel_Struct:
                    return "Douglas Fir";
                case Support.BearingMaterialTypeEnum.SP_No1:
                    return "Southern Pine";
                case Support.BearingMaterialTypeEnum.SPF_Stud:
                    return "Spruce-Pine-Fir";
                case Support.BearingMaterialTypeEnum.RW_Sel_SG_Clr:
                    return "Redwood";
                case Support.BearingMaterialTypeEnum.Versa_Lam_1_4:
                    return "Versa-Lam 1.4";
                case Support.BearingMaterialTypeEnum.Versa_Lam_1_6:
                    return "Versa-Lam 1.6";
                case Support.BearingMaterialTypeEnum.Versa_Lam_1_7:
                    return "Versa-Lam 1.7";
                case Support.BearingMaterialTypeEnum.Versa_Lam_1_8:
                    return "Versa-Lam 1.8";
                case Support.BearingMaterialTypeEnum.Versa_Lam_1_9:
                    return "Versa-Lam 1.9";
                case Support.BearingMaterialTypeEnum.Versa_Lam_2_0:
                    return "Versa-Lam 2.0";
                case Support.BearingMaterialTypeEnum.Glulam_24F_V4:
                    return "Glulam 24F-V4";
                case Support.BearingMaterialTypeEnum.Glulam_24F_V8:
                    return "Glulam 24F-V8";
                case Support.BearingMaterialTypeEnum.VersaStud:
                    return "Versa Stud";
                case Support.BearingMaterialTypeEnum.VersaStrand:
                    return "Versa-Strand";
                case Support.BearingMaterialTypeEnum.Hem_Fir_No1:
                    return "Hem-Fir";
                case Support.BearingMaterialTypeEnum.Northern_No1:
                    return "Northern";
                case Support.BearingMaterialTypeEnum.VS_LSL_1_35E:
                    return "VS LSL 1.35E";
                case Support.BearingMaterialTypeEnum.VS_LSL_1_35E_ZB:
                    return "VS LSL 1.35E ZB";
                case Support.BearingMaterialTypeEnum.VS_LSL_1_55E:
                    return "VS LSL 1.55E";
                case Support.BearingMaterialTypeEnum.VS_LSL_1_75E:
                    return "VS LSL 1.75E";
                case Support.BearingMaterialTypeEnum.VL_1_5E_to_1_7E:
                    return "VL LVL 1.5E-1.7E";
                case Support.BearingMaterialTypeEnum.VL_1_8E_to_2_3E:
                    return "VL LVL 1.8E-2.3E";
                default:
                    return "Unspecified";
            }
        }
        /// <summary>
        /// Takes a percentage (for example 85.27 meaning 85.27%) and returns text such as "85.3%".
        /// Values of 0.1 or less, infinities and NaN all return the NA resource text; NaN fails the
        /// &gt; 0.1 test.
        /// </summary>
        public static string GetPercentAllowable(double percentAllowable)
        {
            string percentageControl = Language.NA;
            if (!double.IsInfinity(percentAllowable) && percentAllowable > 0.1)
            {
                // The value is scaled to a fraction because the P format multiplies by 100 again.
                // Example: 85.27 / 100 = 0.8527, rounded to 0.853, printed as 85.3%.
                double controlPercent = Math.Round(percentAllowable / 100, 3);
                // A fresh NumberFormatInfo uses invariant-style symbols ("." decimal, "%" sign)
                // whatever the thread culture. Pattern 1 puts the sign right after the number with
                // no space, and a group size of 9 keeps ordinary large percentages free of
                // thousands separators.
                System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo { PercentGroupSizes = new int[] { 9 }, PercentPositivePattern = 1 };
                percentageControl = controlPercent.ToString("P1", nfi);
            }
            return percentageControl;
        }
        /// <summary>
        /// Collects every single character of the control's description name that parses as an
        /// integer, in order, so "Hole 12b" gives "12". A name with no digits gives an empty
        /// string, and a missing control, description or name gives null.
        /// </summary>
        public static string getHoleTag(RenteVio.ControlValueDO control)
        {
            if (control == null || control.controlDesc == null || control.controlDesc.strName == null)
            {
                return null;
            }
            else
            {
                var strName = control.controlDesc.strName;
                var index = "";
                for (int i = 0; i < strName.Length; i++)
                {
                    string s = strName.Substring(i, 1);
                    // Each one-character string is tested alone, so a sign character such as "-"
                    // or a space does not parse and is skipped; only the digits themselves end up
                    // in the tag.
                    if (int.TryParse(s, out int number))
                        index += s;
                }
                return index;
            }
        }
        /// <summary>
        /// The control must be non-null because complianceType is read before any check. A hole tag
        /// is extracted only for the two hole-induced stress types and hole repair bearing; every
        /// other type passes an empty tag. A null tag from getHoleTag concatenates as empty, giving
        /// labels like "Hole # ...".
        /// </summary>
        public static string GetControlName(RenteVio.ControlValueDO control, bool isRotated, bool isColumn, int index = 0)
        {
            string holeTag="";
            if(control.complianceType == ControlValueDO.ComplianceTypeEnum.Hole_Induced_ActualBendingStress||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.Hole_Induced_ActualShearStress||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.HoleRepairBearing)
            {
                holeTag = getHoleTag(control);
            }

            return GetControlNameByComplianceType(control.complianceType, isRotated, isColumn, index, holeTag);
        }
        /// <summary>
        /// Maps a compliance type to its label. Any type without a case returns an empty string.
        /// The index is used only by the non-column bearing cases, uplift bearing and notch repair;
        /// holeTag is used only by the hole cases.
        /// </summary>
        public static string GetControlNameByComplianceType(RenteVio.ControlValueDO.ComplianceTypeEnum complianceType, bool isRotated, bool isColumn, int index = 0, string holeTag="")
        {
            string controlName = string.Empty;
            switch (complianceType)
            {
                case ControlValueDO.ComplianceTypeEnum.MemberBearingLength_Total:
                    // Columns show the bare bearing label; beams append the support index in
                    // parentheses. For example, index 2 gives "<MEMBERBEARING> (2)". The
                    // on-support variant below follows the same rule.
                    if (isColumn)
                    {
                        controlName = Resources.Web.MEMBERBEARING;
                    }
                    else
                    {
                        controlName = string.Format("{0} ({1})", Resources.Web.MEMBERBEARING, index.ToString());
                    }
                    break;
                case ControlValueDO.ComplianceTypeEnum.MemberBearingLength_OnSUpport:
                    if (isColumn)
                    {
                        controlName = Resources.Web.MEMBERBEARING;
                    }
                    else
                    {
                        controlName = string.Format("{0} ({1})", Resources.Web.MEMBERBEARING, index.ToString());
                    }
                    break;
                case ControlValueDO.ComplianceTypeEnum.SupportBearingLength:
                    if (isColumn)
                    {
                        controlName = Language.SUPPORTBEARING_CONTROLS;
                    }
                    else
                    {
                        controlName = string.Format("{0} ({1})", Language.SUPPORTBEARING_CONTROLS, index.ToString());
                    }
                    break;
                // Uplift bearing always carries the index, even for columns, unlike the other
                // bearing types above.
                case ControlValueDO.ComplianceTypeEnum.UpliftBearingLength:
                    controlName = string.Format("{0} ({1})", Resources.Web.UpliftBearing, index.ToString());
                    break;
                case ControlValueDO.ComplianceTypeEnum.LOVERD:
                    controlName = Resources.Web.LOVERD_CONTROL;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.PositiveActualBendingStress:
                    // For columns, rotation swaps the bending plane: rotated means left/right,
                    // unrotated means front/back. Beams always use the positive-moment label.
                    if (isColumn)
                    {
                        if (isRotated)
                        {
                            controlName = Language.LEFTRIGHTBENDING;
                        }
                        else
                        {
                            controlName = Language.FRONTBACKBENDING;
                        }
                    }
                    else
                    {
                        controlName = Language.POSMOMENT_CONTROLS;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.BiAxialBendingStress:
                    // The column mapping here is the reverse of positive bending above, with
                    // rotated meaning front/back. The pair stays consistent only if both cases are
                    // changed together.
                    if (isColumn)
                    {
                        if (isRotated)
                        {
                            controlName = Language.FRONTBACKBENDING;
                        }
                        else
                        {
                            controlName = Language.LEFTRIGHTBENDING;
                        }
                    }
                    else
                    {
                        controlName = Language.FRONTBACKMOMENT;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.BiAxialBendingAndTension:
                    controlName = Language.BIAXIALMOMENT;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.ActualShearStress:
                    controlName = Language.ENDSHEAR;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.ContinuousSpanActualShearStress:
                    controlName = Language.CONTSHEAR;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.ShearWall:
                    // Only columns distinguish planes for shear wall checks; beams always get the
                    // front/back shear label, whatever the rotation flag says.
                    if (isColumn)
                    {
                        if (isRotated)
                        {
                            controlName = Web.FBSHEAR;
                        }
                        else
                        {
                            controlName = Web.LRSHEAR;
                        }
                    }
                    else
                    {
                        controlName = Web.FBSHEAR;
                    }
                    break;
                // Unlike ShearWall, this check looks only at rotation, not at isColumn, so a
                // rotated beam would also get the left/right label.
                case RenteVio.ControlValueDO.ComplianceTypeEnum.ShearWallPlaneShear:
                    if (isRotated)
                    {
                        controlName = Language.LEFTRIGHTSHEAR;
                    }
                    else
                    {
                        controlName = Language.FRONTBACKSHEAR;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.ActualAxialCompressiveStress:
                    controlName = Language.AXIALCOMPRESSION_CONTROLS;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.AxialCompressiveBending:
                    controlName = Language.AXIALCOMPRESSIONANDBENDING;
                    break;
                // Rotation selects the opposite plane label for the FrontBack variant below. Each
                // pair of left/right and front/back cases mirrors the other, for both compression
                // and tension.
                case RenteVio.ControlValueDO.ComplianceTypeEnum.AxialCompressiveBendingLeftRight:
                    if (isRotated)
                    {
                        controlName = Language.AXIALCOMPRESSIONANDBENDINGLEFTRIGHT;
                    }
                    else
                    {
                        controlName = Language.AXIALCOMPRESSIONANDBENDINGFRONTBACK;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.AxialCompressiveBendingFrontBack:
                    if (isRotated)
                    {
                        controlName = Language.AXIALCOMPRESSIONANDBENDINGFRONTBACK;
                    }
                    else
                    {
                        controlName = Language.AXIALCOMPRESSIONANDBENDINGLEFTRIGHT;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.SlendernessRatio:
                    controlName = Language.SLENDERNESSRATIO_CONTROLS;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.AxialTension:
                    controlName = Language.AXIALTENSION;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.AxialTensionTotal:
                    controlName = Language.AXIALTENSIONANDBENDING;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.AxialTensionBendingLeftRight:
                    if (isRotated)
                    {
                        controlName = Language.AXIALTENSIONANDBENDINGLEFTRIGHT;
                    }
                    else
                    {
                        controlName = Language.AXIALTENSIONANDBENDINGFRONTBACK;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.AxialTensionBendingFrontBack:
                    if (isRotated)
                    {
                        controlName = Language.AXIALTENSIONANDBENDINGFRONTBACK;
                    }
                    else
                    {
                        controlName = Language.AXIALTENSIONANDBENDINGLEFTRIGHT;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.LiveLoaddeflection:
                    controlName = Web.LiveLoadDeflection;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.CantileverNetDeflection:
                    controlName = Language.TOTALNEGDEFL_CONTROLS;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.Loaddeflection:
                    // Column deflection is split by plane depending on rotation; beams use the
                    // total load deflection label. The LeftRight variant below uses the reverse
                    // column mapping.
                    if (isColumn)
                    {
                        if (isRotated)
                        {
                            controlName = Language.LEFTRIGHTDEFL;
                        }
                        else
                        {
                            controlName = Language.FRONTBACKDEFL;
                        }
                    }
                    else
                    {
                        controlName = Web.TotalLoadDeflection;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.LoaddeflectionLeftRight:
                    if (isColumn)
                    {
                        if (isRotated)
                        {
                            controlName = Language.FRONTBACKDEFL;
                        }
                        else
                        {
                            controlName = Language.LEFTRIGHTDEFL;
                        }
                    }
                    else
                    {
                        controlName = Language.FRONTBACKDEFL;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.MAXDEFLECTION:
                    // Only an unrotated column gets the second-plane label; rotated columns and
                    // all beams use the general maximum deflection label.
                    if (isColumn&&!isRotated)
                    {
                        controlName = Web.MAXDEFL2NDPLANE;
                    }
                    else
                    {
                        controlName = Language.MAXDEFL_CONTROLS;
                    }
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.NegativeActualBendingStress:
                    controlName = Language.NEGMOMENT_CONTROLS;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.HoleLocation:
                    controlName = Language.HOLELOCATION;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.MaxDeflectionFrontBack:
                    controlName = Web.MAXDEFL2NDPLANE;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.Cantilever_Max_Delfection:
                    controlName = Language.CANTMAXDEFL_CONTROLS;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.Hole_Induced_ActualBendingStress:
                    // Built from resource words plus the digit tag, for example tag "3" gives HOLE
                    // + " #3 " + MOMENT.
                    controlName = Language.HOLE + " #" + holeTag + " " + Language.MOMENT;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.Hole_Induced_ActualShearStress:
                    controlName = Language.HOLE + " #" + holeTag + " " + Language.SHEAR;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.ENDREACTION:
                    controlName = Language.ENDREACTION;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.IntermediateReaction:
                    controlName = Language.INTREACTION_CONTROLS;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.DistributedLoad:
                    controlName = Web.DISTLOAD;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.ConcentratedLoad:
                    controlName = Web.CONCLOAD;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.ExcessiveCantileverLength:
                    controlName = Web.CANTILEVERLENGTH;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.NBCCVibration:
                    controlName = Web.NBCCVibration;
                    break;
                case RenteVio.ControlValueDO.ComplianceTypeEnum.SquashBlockSpacing:
                    controlName = Web.SquashBlocks;
                    break;
                case ControlValueDO.ComplianceTypeEnum.NotchRepairBearingStress:
                    // Notch repair is numbered by the caller's index, while hole repair below is
                    // numbered by the digits taken from the control name.
                    controlName = Web.NOTCHREPAIR + " #" + index.ToString();
                    break;
                case ControlValueDO.ComplianceTypeEnum.HoleRepairBearing:
                    controlName = Web.HOLEREPAIR + " #" + holeTag;
                    break;
                default:
                    break;
            }
            return controlName;
        }
        /// <summary>
        /// Decodes bytes with code page 1252. A null array gives an empty string rather than an
        /// exception, matching the UTF-8 variant below.
        /// </summary>
        public static string GetAPIEncodedString(byte[] encodedString)
        {
            if (encodedString != null)
            {
                return Encoding.GetEncoding(1252).GetString(encodedString);
            }
            else
            {
                return "";
            }
        }
        public static string GetAPIEncodedStringUTF8(byte[] encodedString)
        {
            if (encodedString != null)
            {
                return Encoding.UTF8.GetString(encodedString);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Encodes with code page 1252, the same one GetAPIEncodedString decodes. Characters that
        /// code page cannot represent are replaced by the encoding's fallback, so a round trip can
        /// change them. Unlike the decoders, there is no null check, so a null string throws from
        /// GetBytes.
        /// </summary>
        public static Byte[] GetByteArray(string stringToEncode)
        {
            return Encoding.GetEncoding(1252).GetBytes(stringToEncode);
        }
        /// <summary>
        /// Only the MigraDoc font's name and point size are passed to the XFont constructor; other
        /// font properties of the MigraDoc Font are not passed.
        /// </summary>
        public static PdfSharpCore.Drawing.XFont GetFont(Font font)
        {
            return new PdfSharpCore.Drawing.XFont(font.Name, font.Size.Point);
        }
        /// <summary>
        /// The ellipsis text is measured with the caller's font in each truncation, so its width is
        /// counted when deciding how much to cut.
        /// </summary>
        private static string _ellipsis = "...";
        /// <summary>
        /// Shortens the string near its right end while keeping the last nbRightHandChar
        /// characters. Characters are removed one at a time, moving left, until text plus ellipsis
        /// fits within size. Example: "ABCDEFGH" with 2 kept removes F, then E, and gives
        /// "ABCD...GH". The entry test ignores the ellipsis width, so a string exactly as wide as
        /// size is returned unchanged.
        /// </summary>
        public static string TruncateWithEllipsis(this string toTruncate, double size, int nbRightHandChar, Font font)
        {
            double toTruncateSize = GetTextSize(toTruncate, font);
            double ellipsisLength = GetTextSize(_ellipsis, font);

            string result = toTruncate;
            if (toTruncateSize > size)
            {
                // Starts at the character just left of the kept tail. nbRightHandChar must be
                // smaller than the length, and size must leave room for the ellipsis plus the
                // tail; otherwise the index goes below zero and Remove throws.
                int truncateLocation = result.Length - (nbRightHandChar + 1);
                while (toTruncateSize + ellipsisLength > size)
                {
                    result = result.Remove(truncateLocation, 1);
                    toTruncateSize = GetTextSize(result, font);
                    truncateLocation--;
                }
                // After the loop, the location has moved one past the last removal, so +1 puts the
                // ellipsis exactly where the characters were cut.
                result = result.Insert(truncateLocation + 1, _ellipsis);
            }
            return result;
        }
        /// <summary>
        /// Middle-truncating overload: it removes the character at Length/2 each pass and puts the
        /// ellipsis where the last one was cut. Example: "ABCDEFGH" loses E, then D, and gives
        /// "ABC...FGH". Each pass re-measures the whole string, so cost grows with how much must be
        /// cut.
        /// </summary>
        public static string TruncateWithEllipsis(this string toTruncate, double size, Font font)
        {
            double toTruncateSize = GetTextSize(toTruncate, font);
            double ellipsisLength = GetTextSize(_ellipsis, font);

            string result = toTruncate;
            if (toTruncateSize > size)
            {
                int truncateLocation = 0;
                while (toTruncateSize + ellipsisLength > size)
                {
                    truncateLocation = result.Length / 2;
                    result = result.Remove(truncateLocation, 1);
                    toTruncateSize = GetTextSize(result, font);
                }

                return result.Insert(truncateLocation, _ellipsis);
            }
            return result;
        }
        /// <summary>
        /// Each call builds a new XFont and a fresh measure context, and only the width is
        /// returned. The two truncation methods compare this width with their size argument, so
        /// size must be given in the same unit this measurement uses.
        /// </summary>
        public static double GetTextSize(string toMeasure, Font font)
        {
            PdfSharpCore.Drawing.XFont convertedFont = GetFont(font);
            PdfSharpCore.Drawing.XGraphics graphics = PdfSharpCore.Drawing.XGraphics.CreateMeasureContext(new PdfSharpCore.Drawing.XSize(MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(22), 1000), PdfSharpCore.Drawing.XGraphicsUnit.Centimeter, PdfSharpCore.Drawing.XPageDirection.Downwards);
            return graphics.MeasureString(toMeasure, convertedFont).Width;
        }
        /// <summary>
        /// Only six member types have a label. The other listed types and any unlisted value return
        /// an empty string, so callers must allow for a blank name.
        /// </summary>
        public static string GetMemberName(MemberPayload.DesignEngineMemberTypeEnum memberType)
        {
            string memberName = string.Empty;
            switch (memberType)
            {
                case MemberPayload.DesignEngineMemberTypeEnum.TruTrus:
                    memberName = Language.COLUMN;
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.FloorBeam:
                    memberName = Language.FLOORBEAM;
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.MT_JOIST:
                    memberName = Language.JOIST;
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.MT_RAFTER:
                    memberName = Language.RAFTER;
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.MT_ROOFBEAM:
                    memberName = Language.ROOFBEAM;
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.MT_SIMPLEHIP:
                    memberName = Language.SIMPLEHIP;
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.Girder:
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.ShearWall:
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.JackTruss:
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.KingTruss:
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.CompoundHip:
                    break;
                case MemberPayload.DesignEngineMemberTypeEnum.VaultedHip:
                    break;
            }
        
            return memberName;
        }
        /// <summary>
        /// Most factors map to resource text; UNBRACED_LENGTH uses a fixed English label.
        /// FormTypeados, ConversionType and any unlisted value return an empty string.
        /// </summary>
        public static string GetFactorName(FactorDO.FactorNameEnum factorType)
        {
            string factorName = string.Empty;
            switch (factorType)
            {
                case FactorDO.FactorNameEnum.BearingArea:
                    factorName = Resources.Language.BEARINGAREA;
                    break;
                case FactorDO.FactorNameEnum.ColumnStability:
                    factorName = Resources.Language.COLUMNSTABILITY;
                    break;
                case FactorDO.FactorNameEnum.Curvature:
                    factorName = Resources.Language.CURVATURE;
                    break;
                case FactorDO.FactorNameEnum.FlatUse:
                    factorName = Resources.Language.FLATUSE;
                    break;
                case FactorDO.FactorNameEnum.Incising:
                    factorName = Resources.Language.INCISING;
                    break;
                case FactorDO.FactorNameEnum.LIve:
                    factorName = Resources.Language.LOADDURATION;
                    break;
                case FactorDO.FactorNameEnum.NotchBevel:
                    factorName = Resources.Language.NOTCHBEVEL;
                    break;
                case FactorDO.FactorNameEnum.Repetitive:
                    factorName = Resources.Language.REPETITIVEMEMBER;
                    break;
                case FactorDO.FactorNameEnum.Size:
                    factorName = Resources.Language.SIZE;
                    break;
                case FactorDO.FactorNameEnum.Stabilizingy:
                    factorName = Resources.Language.LATERALSTABILITY;
                    break;
                case FactorDO.FactorNameEnum.Temperature:
                    factorName = Resources.Language.TEMPERATURE;
                    break;
                case FactorDO.FactorNameEnum.UNBRACED_LENGTH:
                    factorName = "Unbraced Length";
                    break;
                case FactorDO.FactorNameEnum.Volume:
                    factorName = Resources.Language.VOLUME;
                    break;
                case FactorDO.FactorNameEnum.Wet:
                    factorName = Resources.Language.MOISTURECONTENT;
                    break;
                case FactorDO.FactorNameEnum.FormTypeados:
                    break;
                case FactorDO.FactorNameEnum.ConversionType:
                    break;

            }        
            return factorName;
        }
        /// <summary>
        /// Known load components map to resource names. Any unlisted value falls to the default and
        /// shows its raw enum name.
        /// </summary>
        public static string GetLoadComponentTypeName(LoadComponentTypeEnum loadComponentType, FloorPerformance pFloorPerformance)
        {
            string loadComponentName = string.Empty;
            switch (loadComponentType)
            {
                case LoadComponentTypeEnum.DEADLOAD:
                    loadComponentName = Language.DEADLOAD;
                    break;
                case LoadComponentTypeEnum.LIVELOAD:
                    loadComponentName = Language.LIVELOAD;
                    break;
                case LoadComponentTypeEnum.PARTITIONLOAD:
                    loadComponentName = Language.PARTITIONLOAD;
                    break;               
                case LoadComponentTypeEnum.ROOFLIVELOAD:
                    loadComponentName = Language.ROOFLIVELOAD;
                    break;
                case LoadComponentTypeEnum.SNOWLOAD:
                    loadComponentName = Language.SNOWLOAD;
                    break;
                case LoadComponentTypeEnum.WINDLOAD:
                    loadComponentName = Language.WINDLOAD;
                    break;
                case LoadComponentTypeEnum.CONSTRUCTIONLOAD:
                    loadComponentName = Language.CONSTRUCTIONLOAD;
                    break;
                // The horizontal slot is labeled by the floor settings: both garage and safe-load
                // flags give the special load name, one flag gives its own name, and a null
                // settings object or neither flag leaves an empty string.
                case LoadComponentTypeEnum.HorizontalLoad: //special load
                    if (pFloorPerformance != null && pFloorPerformance.applyGarageFloorLoad && pFloorPerformance.applyOfficeSafeLoad)
                    {
                        loadComponentName = Language.SPECIALLOAD;
                    }
                    else if (pFloorPerformance != null && pFloorPerformance.applyOfficeSafeLoad)
                    {
                        loadComponentName = Language.SAFELOAD;
                    }
                    else if (pFloorPerformance != null && pFloorPerformance.applyGarageFloorLoad)
                    {
                        loadComponentName = Language.GARAGELOAD;
                    }
                    break;
                default:
                    loadComponentName = loadComponentType.ToString();
                    break;
            }
            return loadComponentName;
        }
        /// <summary>
        /// Returns the display name and the unit format for a load type through out parameters.
        /// Point loads use force units, linear loads force per length, and area loads force per
        /// area. An unlisted type gets its enum name and keeps the force unit set before the
        /// switch.
        /// </summary>
        public static void GetLoadTypeNameAndUnit(LoadTypeEnum loadType, out string loadTypeName, out BCUnitTool.UnitsType loadTypeUnit, bool isMetric)
        {
            loadTypeName = string.Empty;
            loadTypeUnit = isMetric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
            switch (loadType)
            {
                case LoadTypeEnum.Concentrated:
                    loadTypeName = Resources.Language.POINTLOAD;
                    loadTypeUnit = isMetric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
                    break;
                case LoadTypeEnum.TrapezoidalLinear:
                    loadTypeName = Resources.Language.TRAPEZOIDALLINEARLOAD;
                    loadTypeUnit = isMetric ? BCUnitTool.UnitsType.kkNpermFmt : BCUnitTool.UnitsType.kPLFFmt;
                    break;
                case LoadTypeEnum.UniformLinear:
                    loadTypeName = Resources.Language.UNIFORMLINEARLOAD;
                    loadTypeUnit = isMetric ? BCUnitTool.UnitsType.kkNpermFmt : BCUnitTool.UnitsType.kPLFFmt;
                    break;
                case LoadTypeEnum.UniformPsf:
                    loadTypeName = Resources.Language.UNIFORMAREALOAD;
                    loadTypeUnit = isMetric ? BCUnitTool.UnitsType.kkNpM2Fmt : BCUnitTool.UnitsType.kPSFFmt;
                    break;
                default:
                    loadTypeName = loadType.ToString();
                    break;
            }
        }
    }
}
