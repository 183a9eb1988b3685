/*
 * Builds the bearing-related notes and cautions for one member and hands them to a shared
 * NotesCautions helper. Execute runs five independent checks in a fixed order: post width,
 * cantilever blocking, partial or in-compression bearing, end hangers, and column caps. Each check
 * reads the helper's member, product and solution data. Each check returns early when the data it
 * needs is missing, and otherwise adds text built from Resources templates through the helper's
 * AddNote or AddCaution. No state is kept between checks apart from the helper itself, which is
 * given to the constructor and must be fully set up before Execute is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlveRen;
using QualaRio.Utils;
using BCUnits;
using QualaRio.Models;
using QualaRio.Product;

namespace QualaRio.Notes
{
    class Bearings
    {
        /// <summary>
        /// Source of the member, product width and class, solution and analysis header, and the
        /// sink for every note and caution this class produces.
        /// </summary>
        NotesCautions helper;
        internal Bearings(NotesCautions h)
        {
            helper = h;
        }
        /// <summary>
        /// The calls run in this sequence, so the helper receives post cautions first and
        /// column-cap messages last. Each check guards its own inputs, so one that returns early
        /// does not stop the others.
        /// </summary>
        internal void Execute()
        {
            ColumnWidth();
            CantileverReinforcement();
            BearingLengthCondition();
            Hangers();
            ColumnCaps();
        }

        /// <summary>
        /// Adds the cantilever blocking note once when the member overhangs at either end and its
        /// product class is I-joist or VL. Nothing is added when the horizontal payload, the
        /// solution or its horizontal spanning solution is null.
        /// </summary>
        private void CantileverReinforcement()
        {

            if (helper.member.horizontalMemberPayload == null)
            {
                return;
            }

            Solution s = helper.GetSolution();

            if (s == null)
            {
                return;
            }

            if (s.horizontalSpanningSolution == null)
            {
                return;
            }

            Double cantileverLength;
            // Both calls write to the same out variable, so only the boolean results are used
            // here.
            bool hasleft = SupportUtils.HasCantileverLeft(helper.member, out cantileverLength);
            bool hasright = SupportUtils.HasCantileverRight(helper.member, out cantileverLength);

            if (hasleft || hasright)
            {
                // Other product classes get no cantilever note even when a cantilever exists.
                if (helper.productClass == QualaRio.Product.ProductDataUtils.ProductClassID.kIJoist ||
                    helper.productClass == QualaRio.Product.ProductDataUtils.ProductClassID.kVL)
                {
                    helper.AddNote(QualaRio.Resources.Web.CantileversRequireSheathedBottomEdgesBlockingAtCantileverSupportAndClosureAtEnds);
                }

            }

        }
        /// <summary>
        /// Collects support names into two comma-separated lists by bearing-length condition, then
        /// formats each non-empty list into its own note. Fully supported members and empty support
        /// collections produce nothing.
        /// </summary>
        private void BearingLengthCondition()
        {
            if (helper.member.horizontalMemberPayload == null)
            {
                return;
            }

            if (helper.member.horizontalMemberPayload.fullySupported == true)
            {
                return;
            }

            if (helper.member.horizontalMemberPayload.supportColl.Count == 0)
            {
                return;
            }

            String bearingsPartial = "";
            String bearingsInCompression = "";

            // Supports in any condition other than the two handled below are skipped by the
            // default branch.
            foreach (Support s in helper.member.horizontalMemberPayload.supportColl)
            {
                switch (s.bearingLengthCondition)
                {
                    case Support.BearingLengthCondition.PartialIntermediate:
                        {

                            // The separator goes in only after the first name, so supports A and B
                            // give "A, B" with no leading or trailing comma.
                            if (bearingsPartial.Length > 0)
                            {
                                bearingsPartial += ", ";
                            }

                            bearingsPartial += s.name;

                            break;
                        }

                    // An in-compression support is added to both lists, so it also appears in the
                    // partial-bearing note as well as the plies note.
                    case Support.BearingLengthCondition.InCompression:
                        {

                            if (bearingsPartial.Length > 0)
                            {
                                bearingsPartial += ", ";
                            }

                            bearingsPartial += s.name;

                            if (bearingsInCompression.Length > 0)
                            {
                                bearingsInCompression += ", ";
                            }

                            bearingsInCompression += s.name;

                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }

            if (bearingsPartial.Length > 0)
            {
                // The template's {0} receives the comma-separated list of support names.
                string note = Resources.Web.BearingLengthAtBearingWaCalculatedBasedOnTheActualBearingAreaDividedByTheSupportedMemberWidtAndMayNotMatchExpectedValuerectangular;
                helper.AddNote(string.Format(note, bearingsPartial));
            }

            if (bearingsInCompression.Length > 0)
            {
                string note =
                    Resources.Web.OneOrMorePliesAreNotProperlySupportedAtBearingVerifyWithStructuralEngineerOrEWPManufacturer;
                helper.AddNote(string.Format(note, bearingsInCompression));
            }         
        }

        /// <summary>
        /// Adds a caution for each post support narrower than the member. The member width is the
        /// product width times the ply count.
        /// </summary>
        private void ColumnWidth()
        {
            if (helper.member.horizontalMemberPayload == null)
            {
                return;
            }

            if (helper.member.horizontalMemberPayload.fullySupported == true)
            {
                return;
            }

            if (helper.member.horizontalMemberPayload.supportColl.Count == 0)
            {
                return;
            }


            // Only supports typed as POST are examined. Other support types never produce this
            // caution.
            var postIntermediates = helper.member.horizontalMemberPayload.supportColl.Where(x => x.supportType == Support.SupportTypeEnum.POST);

            foreach (Support s in postIntermediates)
            {

                // Example: product width 1.75 with 3 plies gives a member width of 5.25. A post of
                // width 3.5 leaves a gap of 1.75, which is above the tolerance, so a caution
                // naming that post is added.
                double memberWidth = helper.productWidth * helper.member.product.plies;
                // A width of zero or less is treated as unknown and skipped. The 0.0005 margin
                // keeps floating-point noise from flagging a post that matches the member width.
                if (s.width > 0 && (memberWidth - s.width) > .0005)
                {
                    string note = Resources.Web.MemberIsNotFullySupportedAtPostAConnectorIsRequiredAtThisBearing;
                    helper.AddCaution(String.Format(note, s.name));
                }
            }
        }

        /// <summary>
        /// Examines only the first and last supports in the collection, the member's ends. A
        /// caution is generated only where that support is a hanger with both hanger information
        /// and a hanger filter present.
        /// </summary>
        private void Hangers()
        {

            if (helper.member.horizontalMemberPayload == null)
            {
                return;
            }

            if (helper.member.horizontalMemberPayload.fullySupported == true)
            {
                return;
            }

            if (helper.member.horizontalMemberPayload.supportColl.Count == 0)
            {
                return;
            }

            Support startSupport = helper.member.horizontalMemberPayload.supportColl.First();
            if (startSupport.supportType == Support.SupportTypeEnum.HANGER)
            {
                if (startSupport.hangerInformation != null && startSupport.hangerFilter != null)
                {
                    GenerateHangerCautionFromInfo(startSupport);
                }
            }

            Support endSupport = helper.member.horizontalMemberPayload.supportColl.Last();
            if (endSupport.supportType == Support.SupportTypeEnum.HANGER)
            {
                if (endSupport.hangerInformation != null && endSupport.hangerFilter != null)
                {
                    GenerateHangerCautionFromInfo(endSupport);
                }
            }

        }

        /// <summary>
        /// A model that is the empty string or the literal "Hanger" gets the not-found caution. Any
        /// other model gets the header, nailing and skew/slope cautions, in that order.
        /// </summary>
        private void GenerateHangerCautionFromInfo(Support support)
        {
            if (support.hangerInformation.model == "" || support.hangerInformation.model == "Hanger")
            {
                GenerateHangerNotFoundNote(support.hangerInformation.model);
            }
            else
            {
                GenerateHangerHeaderNote(support.hangerInformation);
                AddNailingCautions(support.hangerInformation, support.hangerFilter);
                AddLormenixSkewSlope(support);
            }
        }

        /// <summary>
        /// The two resource lines are joined into one caution. Only the first is formatted, and it
        /// receives the model text.
        /// </summary>
        private void GenerateHangerNotFoundNote(string name)
        {
            string noteline1 = Resources.Web.HANGERMODELNOTFOUND;
            string noteline2 = Resources.Web.HANGERNOTANALYZEDFORCAP;
            helper.AddCaution(String.Format(noteline1, name) + noteline2);
        }

        /// <summary>
        /// Assembles the hanger header caution. The supporting material and species choose a
        /// resource template, the supporting width and depth become a "width x depth" string, and
        /// the supporting ply count is turned into a word.
        /// </summary>
        private void GenerateHangerHeaderNote(ConnectorInformation info)
        {
            string hangerName = info.model;
            string plyCount = "";
            // Both dimensions are formatted as fractional inches with the same precision settings,
            // so they read consistently in the caution.
            string width = BCUnitTool.GetString(info.supportingWidth, BCUnitTool.UnitsType.kInchesFractionFmt, 4, true, true, BCUnitTool.Tens.Zero);
            string depth = BCUnitTool.GetString(info.supportingDepth, BCUnitTool.UnitsType.kInchesFractionFmt, 4, true, true, BCUnitTool.Tens.Zero);
            string dimensions = width + " x " + depth;
            string tableString = "";

            // A material type not listed here leaves tableString empty, and the caution is still
            // added with that part blank.
            switch (info.supportingMaterialType)
            {
                case "LVL":
                    {
                        tableString = Resources.Web.HANGERHEADERLVLBEAM;
                        break;
                    }
                case "LSL":
                    {
                        tableString = Resources.Web.HANGERHEADERLSLBEAM;
                        break;
                    }
                case "GLULAM":
                    {
                        tableString = Resources.Web.HANGERHEADERGLULAMBEAM;
                        break;
                    }
                case "DIMENSION_LUMBER_DF":
                    {
                        tableString = Resources.Web.HANGERHEADERDFBEAM;
                        break;
                    }
                case "DIMENSION_LUMBER_HF":
                    {
                        tableString = Resources.Web.HANGERHEADERHFBEAM;
                        break;
                    }
                case "DIMENSION_LUMBER_SP":
                    {
                        tableString = Resources.Web.HANGERHEADERSPBEAM;
                        break;
                    }
                case "DIMENSION_LUMBER_SPF":
                    {
                        tableString = Resources.Web.HANGERHEADERSPFBEAM;
                        break;
                    }
                // Both spellings of the I-joist type map to the same template, and only the depth
                // is shown for this supporting member.
                case "IJoist":
                case "IJOIST":
                    {
                        tableString = Resources.Web.HANGERHEADERIJOIST;
                        dimensions = depth;
                        break;
                    }
                // Steel supports show only the width.
                case "STRUCTURALSTEEL":
                    {
                        dimensions = width;
                        tableString = Resources.Web.HANGERHEADERSTRUCTURALSTEEL;
                        break;
                    }
                // Solid sawn lumber reuses the dimension-lumber templates, chosen by species
                // instead of by material type. An unlisted species leaves tableString empty.
                case "SOLID_SAWN":
                    {

                        switch (info.supportingMaterialSpecies)
                        {
                            case "SpeciesDF":
                                tableString = Resources.Web.HANGERHEADERDFBEAM;
                                break;
                            case "SpeciesHF":
                                tableString = Resources.Web.HANGERHEADERHFBEAM;
                                break;
                            case "SpeciesSP":
                                tableString = Resources.Web.HANGERHEADERSPBEAM;
                                break;
                            case "SpeciesSPF":
                                tableString = Resources.Web.HANGERHEADERSPFBEAM;
                                break;
                        }

                        break;
                    }
                case "NAILER":
                    {

                        switch (info.supportingMaterialSpecies)
                        {
                            case "SpeciesDF":
                                tableString = Resources.Web.HANGERHEADERDFNAILER;
                                break;
                            case "SpeciesHF":
                                tableString = Resources.Web.HANGERHEADERHFNAILER;
                                break;
                            case "SpeciesSP":
                                tableString = Resources.Web.HANGERHEADERSPNAILER;
                                break;
                            case "SpeciesSPF":
                                tableString = Resources.Web.HANGERHEADERSPFNAILER;
                                break;
                            case "SpeciesLVL":
                                tableString = Resources.Web.HANGERHEADERLVLNAILER;
                                break;
                        }

                        break;
                    }
                case "LEDGER":
                    {

                        switch (info.supportingMaterialSpecies)
                        {
                            case "SpeciesDF":
                                tableString = Resources.Web.HANGERHEADERDFLEDGER;
                                break;
                            case "SpeciesHF":
                                tableString = Resources.Web.HANGERHEADERHFLEDGER;
                                break;
                            case "SpeciesSP":
                                tableString = Resources.Web.HANGERHEADERSPLEDGER;
                                break;
                            case "SpeciesSPF":
                                tableString = Resources.Web.HANGERHEADERSPFLEDGER;
                                break;
                            case "SpeciesLVL":
                                tableString = Resources.Web.HANGERHEADERLVLLEDGER;
                                break;
                        }

                        break;
                    }
                // All wall types below blank the dimensions and pick a species-specific template
                // for the flush or gap and drywall or sheathed variant.
                case "WALL_DRY_WALL_FLUSH":
                    {

                        dimensions = "";

                        switch (info.supportingMaterialSpecies)
                        {
                            case "SpeciesDF":
                                tableString = Resources.Web.HANGERHEADERDFWALLDRYWALLFLUSH;
                                break;
                            case "SpeciesSPF":
                                tableString = Resources.Web.HANGERHEADERSPFWALLDRYWALLFLUSH;
                                break;
                            case "SpeciesHF":
                                tableString = Resources.Web.HANGERHEADERHFWALLDRYWALLFLUSH;
                                break;
                            case "SpeciesSP":
                                tableString = Resources.Web.HANGERHEADERSPWALLDRYWALLFLUSH;
                                break;
                            case "SpeciesLVL":
                                tableString = Resources.Web.HANGERHEADERLVLWALLDRYWALLFLUSH;
                                break;
                        }

                        break;
                    }
                case "WALL_DRY_WALL_GAP":
                    {
                        dimensions = "";

                        switch (info.supportingMaterialSpecies)
                        {
                            case "SpeciesDF":
                                tableString = Resources.Web.HANGERHEADERDFWALLDRYWALLGAP;
                                break;
                            case "SpeciesSPF":
                                tableString = Resources.Web.HANGERHEADERSPFWALLDRYWALLGAP;
                                break;
                            case "SpeciesHF":
                                tableString = Resources.Web.HANGERHEADERHFWALLDRYWALLGAP;
                                break;
                            case "SpeciesSP":
                                tableString = Resources.Web.HANGERHEADERSPWALLDRYWALLGAP;
                                break;
                            case "SpeciesLVL":
                                tableString = Resources.Web.HANGERHEADERLVLWALLDRYWALLGAP;
                                break;
                        }
                        break;
                    }
                case "WALL_SHEATED_FLUSH":
                    {

                        dimensions = "";

                        switch (info.supportingMaterialSpecies)
                        {
                            case "SpeciesDF":
                                tableString = Resources.Web.HANGERHEADERDFWALLSHEATEDFLUSH;
                                break;
                            case "SpeciesSPF":
                                tableString = Resources.Web.HANGERHEADERSPFWALLSHEATEDFLUSH;
                                break;
                            case "SpeciesHF":
                                tableString = Resources.Web.HANGERHEADERHFWALLSHEATEDFLUSH;
                                break;
                            case "SpeciesSP":
                                tableString = Resources.Web.HANGERHEADERSPWALLSHEATEDFLUSH;
                                break;
                            case "SpeciesLVL":
                                tableString = Resources.Web.HANGERHEADERLVLWALLSHEATEDFLUSH;
                                break;
                        }

                        break;
                    }

                case "WALL_SHEATED_GAP":
                    {

                        dimensions = "";

                        switch (info.supportingMaterialSpecies)
                        {
                            case "SpeciesDF":
                                tableString = Resources.Web.HANGERHEADERDFWALLSHEATEDGAP;
                                break;
                            case "SpeciesSPF":
                                tableString = Resources.Web.HANGERHEADERSPFWALLSHEATEDGAP;
                                break;
                            case "SpeciesHF":
                                tableString = Resources.Web.HANGERHEADERHFWALLSHEATEDGAP;
                                break;
                            case "SpeciesSP":
                                tableString = Resources.Web.HANGERHEADERSPWALLSHEATEDGAP;
                                break;
                            case "SpeciesLVL":
                                tableString = Resources.Web.HANGERHEADERLVLWALLSHEATEDGAP;
                                break;
                        }
                        break;
                    }
            }


            // The stored ply value is cast to the enum. Values outside one to five leave plyCount
            // empty.
            switch ((ConnectorInformation.SupportingPliesEnum)info.supportingPlies)
            {
                case ConnectorInformation.SupportingPliesEnum.kOnePly:
                    {
                        plyCount = Resources.Web.SINGLE;
                        break;
                    }
                case ConnectorInformation.SupportingPliesEnum.kTwoPly:
                    {
                        plyCount = Resources.Web.DOUBLE;
                        break;
                    }
                case ConnectorInformation.SupportingPliesEnum.kThreePly:
                    {
                        plyCount = Resources.Web.TRIPLE;
                        break;
                    }
                case ConnectorInformation.SupportingPliesEnum.kFourPly:
                    {
                        plyCount = Resources.Web.QUADRUPLE;
                        break;
                    }
                case ConnectorInformation.SupportingPliesEnum.kFivePly:
                    {
                        plyCount = Resources.Web.QUINTUPLE;
                        break;
                    }
            }

            string hangerNote = Resources.Web.HANGERHEADERNOTE;
            // Template arguments in order: {0} hanger model, {1} ply word, {2} dimensions, {3}
            // supporting-member template text.
            helper.AddCaution(string.Format(hangerNote, hangerName, plyCount, dimensions, tableString));

        }

        /// <summary>
        /// Builds one caution listing the face, member and top-flange nailing the hanger requires.
        /// The hanger name can carry skew and slope codes, depending on the manufacturer.
        /// </summary>
        private void AddNailingCautions(ConnectorInformation info, HangerFilter filter)
        {
            // Nothing is added when all three quantities are below one and all three descriptions
            // are empty.
            if (info.faceNailQty < 1 && info.topNailQty < 1 && info.memberNailQty < 1 
                    && info.faceNailDesc.Length == 0 && info.topNailDesc.Length == 0 && info.memberNailDesc.Length == 0) 
                return;

            string hanger = info.model;

            // Skew and slope codes are appended to the model name for Strong-Tie hangers only.
            // Lormenix hangers report skew and slope in a separate caution instead, in
            // AddLormenixSkewSlope.
            if (info.manufacturer == AlveRen.ConnectorInformation.HangerManufacturerEnum.kHangerSimpson)
            {
                // Example: model "M", left skew type and skew text "45" give "M SKL45". A skew
                // that is zero, not numeric, or of type NONE_SK adds no code.
                double skew;
                if (filter.skewType != AlveRen.HangerFilter.SkewTypeEnum.NONE_SK &&
                    Double.TryParse(filter.skew, out skew) && skew != 0)
                {
                    hanger += " ";
                    if (filter.skewType == AlveRen.HangerFilter.SkewTypeEnum.LEFT)
                        hanger += "SKL";
                    else
                        hanger += "SKR";
                    hanger += filter.skew;
                }

                // Slope works the same way. Model "M" with a down slope of "2" becomes "M SLD2",
                // and with a skew already appended it becomes "M SKL45 SLD2". The original strings
                // are appended, not the parsed numbers.
                double slope;
                if (filter.slopeType != AlveRen.HangerFilter.SlopeTypeEnum.NONE_S &&
                    Double.TryParse(filter.slope, out slope) && slope != 0)
                {
                    hanger += " ";
                    if (filter.slopeType == AlveRen.HangerFilter.SlopeTypeEnum.DOWN)
                        hanger += "SLD";
                    else
                        hanger += "SLU";
                    hanger += filter.slope;
                }
            }

            // A zero quantity makes a part empty so it drops out of the list below. Other
            // quantities give "(n) description".
            string faceNail = GetNailing(info.faceNailDesc, info.faceNailQty);
            string memberNail = GetNailing(info.memberNailDesc, info.memberNailQty);
            string topNail = GetNailing(info.topNailDesc, info.topNailQty);

            // Each nailing template is followed by ", ", so every part that is present ends with a
            // comma and a space.
            string faceString = Resources.Web.FaceNails + ", ";
            string memberString = Resources.Web.JoistNails + ", ";
            string topString = Resources.Web.TopFlangeNails + ", ";

            string requires = faceNail.Length > 0 ? String.Format(faceString, faceNail) : "";
            requires += memberNail.Length > 0 ? String.Format(memberString, memberNail) : "";
            requires += topNail.Length > 0 ? String.Format(topString, topNail) : "";

            // Trim removes the final space and TrimEnd removes the final comma. The parts present
            // are left comma-separated with nothing trailing, and if none are present the result
            // is empty.
            requires = requires.Trim();
            requires = requires.TrimEnd(new char[] { ',' });

            string hangerNailingCaution = Resources.Web.HangerRequires;
            helper.AddCaution(string.Format(hangerNailingCaution, hanger, requires));

        }

        /// <summary>
        /// Formats a nail count and description as "(4) desc", for example. A quantity of zero
        /// returns an empty string so the caller can skip that nailing part.
        /// </summary>
        private string GetNailing(string desc, int quantity)
        {
            if (quantity == 0)
                return "";

            return "(" + quantity.ToString() + ") " + desc;
        }

        /// <summary>
        /// Adds a separate slope and skew caution, but only for hangers from the manufacturer this
        /// method tests for. The other manufacturer's skew and slope go into the hanger name in
        /// AddNailingCautions instead.
        /// </summary>
        private void AddLormenixSkewSlope(Support support)
        {
            if (support.hangerInformation.manufacturer != ConnectorInformation.HangerManufacturerEnum.kHangerUSP)
                return;

            bool hasSlope = support.hangerFilter.slopeType != AlveRen.HangerFilter.SlopeTypeEnum.NONE_S;
            bool hasSkew = support.hangerFilter.skewType != AlveRen.HangerFilter.SkewTypeEnum.NONE_SK;

            if (!hasSlope && !hasSkew)
                return;

            string slopeAmt = "";
            if (hasSlope)
            {
                // The filter text is parsed, converted from rise-over-12 into base units, and
                // formatted back as rise-over-12 with one decimal place, so the caution uses the
                // tool's standard formatting. Parsing requires the text to be numeric.
                string slope = BCUnitTool.GetString(
                        BCUnitTool.ConvertToBase(double.Parse(support.hangerFilter.slope), BCUnitTool.UnitsType.kRiseOver12),
                        BCUnitTool.UnitsType.kRiseOver12, 1, true, true, BCUnitTool.Tens.Zero);

                // Any slope type other than UP uses the slope-down wording.
                slopeAmt = String.Format(
                    support.hangerFilter.slopeType == AlveRen.HangerFilter.SlopeTypeEnum.UP ? 
                        Resources.Web.ASlopeUpOf : Resources.Web.ASlopeDownOf, slope );

            }

            string skewAmt = "";
            if (hasSkew)
            {
                string skew = BCUnitTool.GetString(
                        BCUnitTool.ConvertToBase(double.Parse(support.hangerFilter.skew), BCUnitTool.UnitsType.kRiseOver12),
                        BCUnitTool.UnitsType.kRiseOver12, 1, true, true, BCUnitTool.Tens.Zero);

                // Any skew type other than LEFT uses the right-skew wording.
                skewAmt = String.Format(
                    support.hangerFilter.skewType == AlveRen.HangerFilter.SkewTypeEnum.LEFT ?
                        Resources.Web.ALeftSkewOf : Resources.Web.ARightSkewOf, skew);
            }

            // With both values present, one combined template takes model, support name, slope
            // text and skew text. Otherwise the single-value template takes whichever text was
            // built.
            if (hasSlope && hasSkew)
            {
                string label = Resources.Web.HangerAtHasAnd;
                helper.AddCaution(String.Format(label, 
                    support.hangerInformation.model, support.name, slopeAmt, skewAmt));
            }
            else if (hasSlope)
            {
                string label = Resources.Web.HangerAtHas;
                helper.AddCaution(String.Format(label,
                    support.hangerInformation.model, support.name, slopeAmt));
            }
            else if (hasSkew)
            {
                string label = Resources.Web.HangerAtHas;
                helper.AddCaution(String.Format(label,
                    support.hangerInformation.model, support.name, skewAmt));
            }

        }


        /// <summary>
        /// A member can have both a horizontal and a vertical payload, and then both the beam and
        /// column paths run.
        /// </summary>
        private void ColumnCaps()
        {
            if (helper.member.horizontalMemberPayload != null)
            {
                ColumnCapsBeam();
            }

            if (helper.member.verticalMemberPayload != null)
            {
                ColumnCapColumn();
            }
        }


        /// <summary>
        /// Proceeds only when the beam is not fully supported and at least one support is a column
        /// cap. It then adds the manufacturer note before the per-cap cautions.
        /// </summary>
        private void ColumnCapsBeam()
        {
            if (helper.member.horizontalMemberPayload == null)
            {
                return;
            }

            if (helper.member.horizontalMemberPayload.fullySupported == true)
            {
                return;
            }

            if (helper.member.horizontalMemberPayload.supportColl.Count == 0)
            {
                return;
            }

            int columnCapCount = helper.member.horizontalMemberPayload.supportColl.Count(x => x.supportType == Support.SupportTypeEnum.COLUMN_CAP);

            if (columnCapCount == 0)
            {
                return;
            }

            ColumnCapManufacturers();

            ColumnCapsMaterialFastener();

        }

        private void ColumnCapManufacturers()
        {

            // The whole support collection is scanned, not only the column caps, so filters of
            // other support types can also satisfy the manufacturer test below.
            List<Support> colCaps = helper.member.horizontalMemberPayload.supportColl;

            //Might have more than 1... 
            IEnumerable<ColumnCapFilter> columncapfilters = colCaps.Select(x => x.columnCapFilter);
            if (columncapfilters.Count() == 0)
            {
                return;
            }

            // At most one not-found caution is added, however many column-cap supports lack a
            // filter.
            Support s = colCaps.FirstOrDefault(x =>  x.columnCapFilter == null && x.supportType == Support.SupportTypeEnum.COLUMN_CAP);
            if (s !=null)
            {
                GenerateColumnCapNotFoundNote();
            }

            string manufactureString = "";

            // Null filters are skipped. Only the one manufacturer value tested here produces a
            // manufacturer name, and any other value leaves the string empty so no note is added.
            if (columncapfilters.Any(x => x != null && x.manufacturer == AlveRen.HangerFilter.FilterManufacturerEnum.SIMPSON))
            {
                manufactureString += "Simpson Strong-Tie, Inc.";
            }

            if (manufactureString == "")
            {
                return;
            }
            string note = global::Resources.Language.ColumnCapManufacturer;
            helper.AddNote(string.Format(note, manufactureString));
        }

        /// <summary>
        /// The generic column-cap label is passed into the not-found template.
        /// </summary>
        private void GenerateColumnCapNotFoundNote()
        {
            helper.AddCaution(string.Format(Resources.Web.ColumnCapModelWasNotFound, global::Resources.Language.COLUMNCAP));
        }

        /// <summary>
        /// Adds one caution per column-cap support that has both a filter and a model. The caution
        /// describes the members the cap was sized for and its fastening method.
        /// </summary>
        private void ColumnCapsMaterialFastener()
        {
            IEnumerable<Support> caps = helper.member.horizontalMemberPayload.supportColl.Where(x => x.supportType == AlveRen.Support.SupportTypeEnum.COLUMN_CAP);

            foreach (Support s in caps)
            {
                if (s.columnCapFilter != null && s.columnCapModel != null)
                {
                    // Every cap type that gets a caution starts with the column member.
                    string memberString = String.Format(global::Resources.Language.COLUMN + " - {0}", ColumnCapMember(s, AlveRen.ColumnCapFilter.ConnectingMember.MemberPosition.Column));
                    // Straddle caps list four members, and triple and four-member caps list three.
                    // Each ends with a comma, so the label reads "..., Side Member A - ..., and
                    // requires ...".
                    if (s.columnCapFilter.columnCapType == AlveRen.ColumnCapFilter.CapTypeEnum.StraddleCap)
                    {
                        string side2 = String.Format("Main Member - {0}", ColumnCapMember(s, AlveRen.ColumnCapFilter.ConnectingMember.MemberPosition.Main_Beam));
                        memberString += ", " + side2;
                        string side3 = String.Format("Side Member A - {0}", ColumnCapMember(s, AlveRen.ColumnCapFilter.ConnectingMember.MemberPosition.Side_Beam_A));
                        memberString += ", " + side3;
                        string side4 = String.Format("Side Member B - {0}", ColumnCapMember(s, AlveRen.ColumnCapFilter.ConnectingMember.MemberPosition.Side_Beam_B));
                        memberString += ", " + side4;
                        memberString += ",";
                    }
                    else if (s.columnCapFilter.columnCapType == AlveRen.ColumnCapFilter.CapTypeEnum.TripleCap || s.columnCapFilter.columnCapType == AlveRen.ColumnCapFilter.CapTypeEnum.FourMemberCap)
                    {
                        string side2 = String.Format("Main Member - {0}", ColumnCapMember(s, AlveRen.ColumnCapFilter.ConnectingMember.MemberPosition.Main_Beam));
                        memberString += ", " + side2;
                        string side3 = String.Format("Side Member A - {0}", ColumnCapMember(s, AlveRen.ColumnCapFilter.ConnectingMember.MemberPosition.Side_Beam_A));
                        memberString += ", " + side3;
                        memberString += ",";
                    }
                    else if (s.columnCapFilter.columnCapType != AlveRen.ColumnCapFilter.CapTypeEnum.StandardCap && s.columnCapFilter.columnCapType != AlveRen.ColumnCapFilter.CapTypeEnum.End_Cap)
                    {
                        continue;
                    }

                    string label = String.Format("Column cap {0} at bearing {1} based on: {2} and requires {3} connectors.", s.columnCapModel.name, s.name, memberString, s.columnCapModel.fasteningMethod);
                    helper.AddCaution(label);
                }
            }
        }

        /// <summary>
        /// Describes the first connecting member at the given position as "plies size material". A
        /// missing member returns an empty string, so its label in the caller is followed by
        /// nothing.
        /// </summary>
        private string ColumnCapMember(Support support, AlveRen.ColumnCapFilter.ConnectingMember.MemberPosition position)
        {

            ColumnCapFilter.ConnectingMember m = support.columnCapFilter.member.FirstOrDefault(x => x.position == position);
            if (m == null)
            {
                return "";
            }

            string count = "";
            // Width and depth use the same fractional-inch formatting as the hanger header.
            string pieceOfLumberSize = BCUnitTool.GetString(m.width, BCUnitTool.UnitsType.kInchesFractionFmt, 4, true, true, BCUnitTool.Tens.Zero)
                + " x "
                + BCUnitTool.GetString(m.depth, BCUnitTool.UnitsType.kInchesFractionFmt, 4, true, true, BCUnitTool.Tens.Zero);

            string material = "";
            // Each rotated variant shares the label of its unrotated material. A material not
            // listed leaves the material text empty.
            switch (m.productClass)
            {
                case AlveRen.ColumnCapFilter.ConnectingMember.MemberMaterial.LVL:
                case AlveRen.ColumnCapFilter.ConnectingMember.MemberMaterial.LVLRotated:
                    {
                        material = global::Resources.Language.LVL;
                        break;
                    }
                case AlveRen.ColumnCapFilter.ConnectingMember.MemberMaterial.Glulam:
                case AlveRen.ColumnCapFilter.ConnectingMember.MemberMaterial.GlulamRotated:
                    {
                        material = global::Resources.Language.GLULAM;
                        break;
                    }
                case AlveRen.ColumnCapFilter.ConnectingMember.MemberMaterial.DForSP:
                case AlveRen.ColumnCapFilter.ConnectingMember.MemberMaterial.DForSPRotated:
                    {
                        material = global::Resources.Language.DF + "/" + global::Resources.Language.SP;
                        break;
                    }
                case AlveRen.ColumnCapFilter.ConnectingMember.MemberMaterial.Steel:
                    {
                        material = global::Resources.Language.STEEL;
                        break;
                    }
                case AlveRen.ColumnCapFilter.ConnectingMember.MemberMaterial.Masonry:
                    {
                        material = global::Resources.Language.MASONRY;
                        break;
                    }
            }

            // Ply counts outside one to five leave the count word empty.
            switch (m.plies)
            {
                case 1: count = Resources.Web.SINGLE;
                    break;
                case 2: count = Resources.Web.DOUBLE;
                    break;
                case 3: count = Resources.Web.TRIPLE;
                    break;
                case 4: count = Resources.Web.QUADRUPLE;
                    break;
                case 5: count = Resources.Web.QUINTUPLE;
                    break;
            }

            // The spaces are kept even when a part is empty, so a missing ply word gives a leading
            // space.
            string result = String.Format("{0} {1} {2}", count, pieceOfLumberSize, material);

            return result;
        }

        /// <summary>
        /// Used for a vertical member. The payload utility looks through the analysis problem's
        /// folders for a column cap tied to this member and returns its filter and model. Nothing
        /// is added when no cap is found.
        /// </summary>
        private void ColumnCapColumn()
        {
            ColumnCapFilter ccFilter;
            ColumnCapModel capModel;
            List<MemberModel> memberList;
            bool present = PayloadUtils.ColumnCapPresent(helper.rgh.analysisHeader.payloadHeader.analysisProblem.folderColl, helper.member, out ccFilter, out capModel, out memberList);
            if (!present)
                return;

            // A missing model or an empty model name gives the generic column-cap note. Otherwise
            // the note names the model and its fastening method, followed by the manufacturer
            // footer.
            if (capModel == null || capModel.name == "")
            {
                string note = global::Resources.Language.GENERICCOLUMNCAP;
                helper.AddNote(note);
            }
            else
            {
                string body = String.Format(global::Resources.Language.ColumnCapRequiresConnectors, capModel.name, capModel.fasteningMethod);
                string footer = String.Format(global::Resources.Language.ColumnCapManufacturer, "Simpson Strong-Tie, Inc.");
                helper.AddNote(body + " " + footer);

            }

        }

    }
}
