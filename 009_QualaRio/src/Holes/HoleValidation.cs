/*
 * Checks the holes cut into a horizontal member against geometry and load rules and records every
 * rule that is broken. A constructor gathers the member, its product data (class, depth, flange,
 * AJS flag), the ply count, unit and locale flags and the hole-validation control value. These
 * come either from a looked-up solution or from values the caller supplies. Validate then runs a
 * fixed sequence of checks chosen by ply count and product class. Each check reports a breach
 * through FailHoleValidation, which appends a caution to the control value and, when a solution
 * exists, fails the solution, adds an error note and flags the nearest hole solution. Hole
 * positions are measured from the left end through GetCenter, rounded rectangular holes are
 * narrowed by GetValidationWidth before edge tests, and inch and pound limits are converted to
 * metres and newtons through the local constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QualaRio.Connections;
using QualaRio.Interfaces;
using QualaRio.Models;
using QualaRio.Product;
using QualaRio.Resources;
using QualaRio.Utils;
using BCCalcProductBasicProto;
using AlveRen;
using static AlveRen.AnalysisProblems;
using RenteVio;
using CSUtil;
using Hole = AlveRen.HorizontalMemberPayloadDTO.Hole;

namespace QualaRio.Holes {
    public class HoleValidation {
        /// <summary>
        /// Twelve inches in metres (12 × 0.0254 = 0.3048 m). It is the minimum clearance between a
        /// hole and a side-load connection's fastener zone, and between the end holes and a notch
        /// or bevel, and DimensionString formats it into those failure messages.
        /// </summary>
        public const double HOLE_SIDE_MARGIN = 12.0 * TD_INCHES2METERS;

        // local constants, used for clarity
        private const double TD_INCHES2METERS = 0.0254;
        /// <summary>
        /// Pound-force to newton factor: multiplying a pound limit by it gives newtons, e.g. 200 ×
        /// 4.44822 ≈ 889.6 N for the US I-joist load limit in ValidateLoads.
        /// </summary>
        private const double TD_POUNDS = 4.4482216152605;

        // internal values
        private bool metric, canada;
        /// <summary>
        /// Design methodology from the analysis problem; its only use is to initialise the
        /// FactoredDOLCalculator in ValidateLoads.
        /// </summary>
        private DesignMethodologyEnum code;
        /// <summary>
        /// Control value whose compliance type is HOLEVALIDATION. FailHoleValidation writes
        /// cautions and percentAllowable into it, so Validate returns early when it is null, before
        /// any check can dereference it.
        /// </summary>
        private ControlValueDO controlHoleValidation;
        /// <summary>
        /// Null when built with the second constructor or when no solution is found.
        /// FailHoleValidation then records only the caution and leaves pass, notes and hole
        /// solutions untouched, and ValidateSideLoadConnection skips entirely.
        /// </summary>
        private Solution solution;
        private MemberModel membermodel;
        /// <summary>
        /// Reads through membermodel on each access, so it reflects the model's current payload.
        /// </summary>
        private MemberPayload member { get { return membermodel.Payload; } }
        /// <summary>
        /// Ply count; a value above 1 enables the multi-ply checks (no vertical holes, side-load
        /// connection clearance).
        /// </summary>
        private int plies;

        /// <summary>
        /// These product fields keep their default values when the first constructor cannot find
        /// the product; Validate exits early when the class is k_UNDEFINED.
        /// </summary>
        private ProductDataUtils.ProductClassID productClass;
        private bool productAJS;
        /// <summary>
        /// Depth sets the large-hole threshold (one third of depth), positions CENTER and BOTTOM
        /// referenced holes vertically and feeds notch lengths; the flange depth is subtracted in
        /// the I-joist bearing clearance check.
        /// </summary>
        private double productDepth;
        private double productFlange;

        /// <summary>
        /// Implementation for use with a solution.
        /// </summary>
        public HoleValidation(ReportGeneratedHeader rgh, MemberModel membermodel) {
            // Plies come from the member's product and the solution from SolutionUtil. metric
            // selects millimetre/newton versus inch/pound message formatting, and canada raises
            // the I-joist concentrated load limit in ValidateLoads.
            this.membermodel = membermodel;
            plies = membermodel.Payload.product.plies;
            metric = rgh.analysisHeader.printMetricReport;
            canada = LocaleUtils.IsCA(rgh.analysisHeader);
            code = rgh.analysisHeader.payloadHeader.analysisProblem.designMethodEnum;
            solution = GetSolution(rgh);

            // The solution and its raw control value collection may each be absent; in either case
            // controlHoleValidation stays null and Validate does nothing.
            if (solution != null && solution.rawControlValuesColl != null) {
                // Only the first HOLEVALIDATION entry is used; FirstOrDefault yields null when
                // none exists.
                controlHoleValidation = solution.rawControlValuesColl.FirstOrDefault(x =>
                    x.complianceType == ControlValueDO.ComplianceTypeEnum.HOLEVALIDATION);
            }

            // The product is looked up by material id; a null result leaves the product fields
            // unset rather than throwing.
            BCProductData product = ProductDataUtils.GetProduct(member.product.materialID);
            if (product != null) {
                productClass = (ProductDataUtils.ProductClassID)product.universalData.classId;
                productDepth = product.engineeringUniversalData.depth;
                productFlange = product.engineeringUniversalData.flangeDepth;
                productAJS = ProductDataUtils.IsIJoistAJS(product);
            }
        }

        /// <summary>
        /// Implementation for use without a solution.
        /// </summary>
        public HoleValidation(ReportGeneratedHeader rgh, MemberModel membermodel, ControlValueDO controlHoleValidation, BCProductData product, int plies) {
            // Here the caller supplies plies, control value and product directly. The product must
            // not be null, since its data is read without a check. With solution set to null,
            // failures reach only the control value.
            this.membermodel = membermodel;
            this.plies = plies;
            metric = rgh.analysisHeader.printMetricReport;
            canada = LocaleUtils.IsCA(rgh.analysisHeader);
            code = rgh.analysisHeader.payloadHeader.analysisProblem.designMethodEnum;
            solution = null;
            this.controlHoleValidation = controlHoleValidation;

            productClass = (ProductDataUtils.ProductClassID)product.universalData.classId;
            productDepth = product.engineeringUniversalData.depth;
            productFlange = product.engineeringUniversalData.flangeDepth;
            productAJS = ProductDataUtils.IsIJoistAJS(product);
        }

        public void Validate() {
            // The early exits come first: an undefined product class, no holes, or no control
            // value means nothing is checked. This also keeps FailHoleValidation from
            // dereferencing a null control value.
            if (productClass == ProductDataUtils.ProductClassID.k_UNDEFINED) {
                return;
            }

            if (member.horizontalMemberPayload == null || member.horizontalMemberPayload.holeColl.Count == 0) {
                // no holes exist to test against
                return;
            }

            if (controlHoleValidation == null) {
                // user option
                return;
            }

            // Records whether any load or bearing check failed. Those checks return true on
            // failure and are OR-ed in, so a later passing check cannot clear an earlier failure.
            bool failedLoadsTests = false;

            if (plies > 1) {
                ValidateNumPlies();
                ValidateSideLoadConnection();
            }

            // kVL and kGlulam products get the shape, per-span count, notch/bevel, bearing and
            // long-bearing checks; the last two feed failedLoadsTests.
            if (productClass == ProductDataUtils.ProductClassID.kVL || productClass == ProductDataUtils.ProductClassID.kGlulam) {
                ValidateShapeVLGL();
                ValidateSpanVLGL();
                ValidateBevelNotchVLGL();
                failedLoadsTests |= ValidateBearingVLGL();
                failedLoadsTests |= ValidateLongBearingVL();
            }

            // I-joist checks cover the AJS shape restrictions, rounded rectangular size limits and
            // bearing clearance; only the bearing check feeds failedLoadsTests.
            if (productClass == ProductDataUtils.ProductClassID.kIJoist) {
                ValidateObroundAJS();
                ValidateRoundedBCI();
                ValidateRoundedRectangular();
                failedLoadsTests |= ValidateSupportsBCI();
            }

            // These four run for every product class that passed the early exits.
            ValidateProximity();
            ValidateHolesCantilever();
            failedLoadsTests |= ValidateLoads();
            ValidateBothVerticalHorizontal();

            // notify of the errors for the loads portion
            if (failedLoadsTests) {
                // One summary note is added on top of the individual failures whenever any
                // load-related check failed. Passing NaN makes FailHoleValidation skip flagging a
                // hole solution.
                string note = string.Format(Resources.Web.HolesInTheNoHoleZoneRequireEvaluationByATechnicalRepresentativeOrProfessionalOfRecord);
                FailHoleValidation(note, double.NaN);
            }
        }

        private void ValidateSideLoadConnection() {
            // For each horizontal hole, checks that the loads behind every side-load connection
            // stay at least HOLE_SIDE_MARGIN plus the connection's d value away from the hole's
            // edges. Returns early when any collection or the solution is missing.
            if (member.horizontalMemberPayload == null ||
                member.horizontalMemberPayload.holeColl == null ||
                member.horizontalMemberPayload.sideLoadConnectionColl == null ||
                solution == null)
                return;

            foreach (Hole hole in member.horizontalMemberPayload.holeColl.Where(x => x.orientation == Hole.HoleOrientationEnum.HORIZONTAL)) {
                // left is the center plus half the width and right is the center minus half the
                // width, so a 0.2 m wide hole centred at 1.0 m gives left 1.1 and right 0.9. The
                // test below compares first against left and last against right.
                double left = GetCenter(hole) + (hole.width / 2);
                double right = GetCenter(hole) - (hole.width / 2);

                // IterConnections
                foreach (SideLoadConnection conn in member.horizontalMemberPayload.sideLoadConnectionColl.Where(x => x.loadTag != "")) {
                    // A d above 1.0 is divided by 1000 before it is added, so d = 16 adds 0.016 m
                    // while d = 0.016 is used as is; either way the spacing becomes 0.3208 m.
                    double spacing = HOLE_SIDE_MARGIN + (conn.d > 1.0 ? conn.d / 1000.0 : conn.d);

                    // IterLoads
                    foreach (string block in conn.loadTag.Split(',')) {
                        // we have to find the boundaries of the full connection to understand if the hole is in the forbidden zone.
                        double first = double.MaxValue;
                        double last = 0;
                        // A block of tags joined by '+' describes one connection over several
                        // loads, and first and last become the smallest and largest of their
                        // positions. Splitting loadTag on commas yields one block per group.
                        if (block.Contains('+')) {
                            foreach (string tag in block.Split('+')) {
                                // Each tag must match a load id in loadColl, or First throws.
                                // Positions measured from the right end are turned into distances
                                // from the left end.
                                GenericLoad load = member.loadColl.First(x => x.load.loadID.ToString() == tag);
                                double location = load.load.bReferenceRight ? member.horizontalMemberPayload.length - load.load.start : load.load.start;
                                first = Math.Min(first, location);
                                last = Math.Max(last, location);
                            }
                        } else {
                            // Empty blocks, such as from a trailing comma, leave first at
                            // double.MaxValue and are skipped below.
                            if (!string.IsNullOrEmpty(block)) {
                                GenericLoad load = member.loadColl.First(x => x.load.loadID.ToString() == block);
                                double location = load.load.bReferenceRight ? member.horizontalMemberPayload.length - load.load.start : load.load.start;
                                last = location;
                                first = location;
                            }
                        }

                        if (first != double.MaxValue) {
                            // Fails when the first position is within spacing of left, or the last
                            // is within spacing of right. With spacing 0.3208 and left 1.1, a
                            // first position at 1.3 fails, since |1.3 − 1.1| = 0.2.
                            if (Math.Abs(first - left) < spacing || Math.Abs(last - right) < spacing) {

                                string note = string.Format(Resources.Web.Holeiscloserthan12fromcenterlineofclosestfastenerofconnection, hole.id, conn.sideloadconnectionTag);
                                FailHoleValidation(note, GetCenter(hole));
                            }
                        }
                    }
                }
            }
        }

        private void ValidateNumPlies() {
            // Multi-ply members may have no vertical holes; a single failure is reported at the
            // first such hole, however many there are.
            IEnumerable<Hole> verticalHoles = member.horizontalMemberPayload.holeColl.Where(x =>
                x.orientation == Hole.HoleOrientationEnum.VERTICAL);

            if (verticalHoles.Any()) {
                string note = string.Format(Resources.Web.VerticalHolesAreNotAllowedInMultyPlyBeams);
                FailHoleValidation(note, GetCenter(verticalHoles.First()));
            }
        }

        private void ValidateShapeVLGL() {
            // kVL and kGlulam members accept only circular holes; a single failure is reported at
            // the first non-circular hole.
            IEnumerable<Hole> holes = member.horizontalMemberPayload.holeColl.Where(x => x.shape != Hole.HoleShapeEnum.CIRCULAR);

            if (holes.Any()) {
                string note = Resources.Web.OnlyCircularHolesAreAllowedInThisProduct;
                FailHoleValidation(note, GetCenter(holes.First()));
            }
        }

        // max of 8 holes per span and only 3 will be large
        private void ValidateSpanVLGL() {
            // Counts are made per clear span from SupportUtils.FindClearSpans, each span being a
            // (start, end) tuple. Holes that belong to a group are left out of the counts.
            List<Tuple<double, double>> spans;
            SupportUtils.FindClearSpans(member, out spans);
            // A hole wider than a third of the depth counts as large; for a 0.3 m deep product
            // that threshold is 0.1 m.
            double largeLimit = productDepth / 3.0;
            double positionTolerance = 0.001;
            List<Hole> holes = member.horizontalMemberPayload.holeColl.Where(x => x.holeGrpColl == null || x.holeGrpColl.Count == 0).ToList();

            foreach (Tuple<double, double> span in spans) {
                // The 0.001 m tolerance at both ends lets a hole centred on a span boundary count
                // in both adjacent spans.
                IEnumerable<Hole> activeHoles = holes.Where(x => GetCenter(x) > span.Item1 - positionTolerance && GetCenter(x) < span.Item2 + positionTolerance);

                // A span fails with more than three large holes or more than eight holes in total,
                // e.g. four large holes or nine small ones.
                if (activeHoles.Count(x => x.width > largeLimit) > 3 || activeHoles.Count() > 8) {
                    string note = string.Format(Resources.Web.TheMaximumAllowedHolesPerSpanAreExceeded);
                    // double.MaxValue is not NaN, so FailHoleValidation still searches for the
                    // nearest hole solution. Subtracting ordinary locations from MaxValue rounds
                    // to the same value, so the stable ordering picks the first hole solution in
                    // the collection.
                    FailHoleValidation(note, double.MaxValue);
                }
            }
        }

        // notch and bevel hole rule checks
        private void ValidateBevelNotchVLGL() {
            // Supports are sorted by start so First and Last are the leftmost and rightmost, and
            // at least one support is expected. Only those two end supports are checked for a
            // notch or bevel.
            List<Support> supports = member.horizontalMemberPayload.supportColl.ToList();
            supports.Sort(delegate (Support s1, Support s2) {
                return s1.start.CompareTo(s2.start);
            });

            if (supports.First().notchBevel == Support.NotchBevelEnum.NB_NONE && supports.Last().notchBevel == Support.NotchBevelEnum.NB_NONE) {
                return;
            }

            double memberLength = member.horizontalMemberPayload.length;
            double l = HOLE_SIDE_MARGIN;

            // Holes are sorted by their left-referenced center, so only the hole nearest each end
            // is compared against that end's notch.
            List<Hole> holes = member.horizontalMemberPayload.holeColl.ToList();
            holes.Sort(delegate (Hole s1, Hole s2) {
                return GetCenter(s1).CompareTo(GetCenter(s2));
            });

            // check start of member
            if (supports.First().notchBevel != Support.NotchBevelEnum.NB_NONE) {
                Notch myPlumb = NotchBevelUtils.ConvertFromSupport(supports.First());
                // NotchBevelUtils gives the notch length for the left position, which is treated
                // as a distance from the member start.
                double notchLength = NotchBevelUtils.GetNotchLength(myPlumb, member, productDepth, Notch.EnumNotchPosition.LEFT);
                Hole checkHole = holes.First();
                double width = GetValidationWidth(checkHole);
                // Fails if the gap from the notch to the hole's left edge is under 0.3048 m. A 0.2
                // m notch and a 0.1 m hole centred at 0.5 m leave 0.5 − 0.05 − 0.2 = 0.25 m, so
                // the check fails.
                if (GetCenter(checkHole) - (width / 2) - notchLength < l) {
                    string SideMargin = DimensionString(HOLE_SIDE_MARGIN);
                    string note = string.Format(Resources.Web.HoleIsWithinOrTooCloseToATaperOrNotch, checkHole.id, SideMargin);
                    FailHoleValidation(note, GetCenter(checkHole));
                }
            }

            // check end of member
            if (supports.Last().notchBevel != Support.NotchBevelEnum.NB_NONE) {
                Notch myPlumb = NotchBevelUtils.ConvertFromSupport(supports.Last());
                double notchLength = NotchBevelUtils.GetNotchLength(myPlumb, member, productDepth, Notch.EnumNotchPosition.RIGHT);
                Hole checkHole = holes.Last();
                double width = GetValidationWidth(checkHole);
                // Mirror test at the right end: the hole's right edge must stay 0.3048 m clear of
                // the member length minus the notch length.
                if (GetCenter(checkHole) + (width / 2) > memberLength - notchLength - l) {
                    string SideMargin = DimensionString(HOLE_SIDE_MARGIN);
                    string note = string.Format(Resources.Web.HoleIsWithinOrTooCloseToATaperOrNotch, checkHole.id, SideMargin);
                    FailHoleValidation(note, GetCenter(checkHole));
                }
            }
        }

        /// <summary>
        /// Process loads for validation: Fails if any load exceeds the load limits in the code.
        /// </summary>
        private bool ValidateLoads() {
            // Only concentrated loads and moments are considered. Loads sharing a tag are treated
            // as one combined load whose factored values are summed.
            IEnumerable<IConnectionLoad> loads = membermodel.GetLoads().Where(x => x.GetLoadType() == GenericLoadType.LT_ConcentratedLoad || x.GetLoadType() == GenericLoadType.MOMENT);
            List<int> tags = loads.Select(x => x.Tag()).Distinct().ToList();

            if (tags.Count() == 0) {
                return false;
            }

            bool isIJoist = ProductDataUtils.ProductClassID.kIJoist == productClass;
            // I-joists use zero search distances, so only loads starting over the hole span count.
            // Other products look 10 in (0.254 m) out for the single-load limit and 6 in (0.1524
            // m) out for the summed limit.
            double totalForDistance = isIJoist ? 0.0 : 10.0 * TD_INCHES2METERS;
            // The single-load limit is 200 lb (about 889.6 N) for I-joists, 300 lb (about 1334.5
            // N) for I-joists in Canada, and 2000 lb (about 8896.4 N) otherwise.
            double limitLoad = (isIJoist ? (canada ? 300 : 200) : 2000) * TD_POUNDS;
            double limitForDistance = isIJoist ? 0.0 : 6.0 * TD_INCHES2METERS;
            // For I-joists limitLive is double.MaxValue, so the summed-load branch can never fail
            // for them.
            double limitLive = isIJoist ? double.MaxValue : 2000 * TD_POUNDS;

            // The calculator is initialised once with the design code and the member's load
            // duration settings; GetFactoredLoad then factors each load.
            FactoredDOLCalculator calc = new FactoredDOLCalculator();
            int loadDurationDeadLoadment = (int)member.loadDurationFactorsInput.DeadLoadDuration;
            int loadDurationLiveLoadment = (int)member.loadDurationFactorsInput.LiveLoadDuration;
            int loadDurationSnowLoadment = (int)member.loadDurationFactorsInput.SnowLoadDuration;
            int loadDurationWindLoadment = (int)member.loadDurationFactorsInput.WindLoadDuration;
            int roofLiveLoadmentDOL = (int)member.loadDurationFactorsInput.RoofLiveLoadDuration;

            calc.Init(code, loadDurationDeadLoadment, loadDurationLiveLoadment,
                loadDurationSnowLoadment, loadDurationWindLoadment, roofLiveLoadmentDOL);
            bool didTest = false;
            foreach (Hole hole in member.horizontalMemberPayload.holeColl) {
                // Skip if a small round hole
                double width = GetValidationWidth(hole);
                // Round I-joist holes up to 1.53125 in (about 0.0389 m) wide are exempt from the
                // load checks.
                if (isIJoist && hole.shape == Hole.HoleShapeEnum.CIRCULAR && width <= 1.53125 * TD_INCHES2METERS) {
                    continue;
                }
                double holeEnd = GetCenter(hole) + (width / 2);
                double holeStart = GetCenter(hole) - (width / 2);
                double total = 0;
                foreach (int tag in tags) {
                    // The tag's position is taken from its first load, while all loads with that
                    // tag are factored and summed.
                    IConnectionLoad load1 = loads.First(x => x.Tag() == tag);
                    double totalTaggedLoads = loads.Where(x => x.Tag() == tag).Sum(y => calc.GetFactoredLoad(y, false).value);
                    double start = load1.Start(member.horizontalMemberPayload.length);

                    // Both windows are widened by 0.00079375 m on each side. For a non-I-joist
                    // hole spanning 1.0 to 1.2 m, a 9000 N tagged load starting at 1.3 m lies
                    // within 1.2 + 0.254 and exceeds 8896.4 + 2.2 N, so it fails.
                    if (totalTaggedLoads > limitLoad + (0.5 * TD_POUNDS) && start > holeStart - totalForDistance - 0.00079375 &&
                        start < holeEnd + totalForDistance + 0.00079375) {
                        string note;
                        if (isIJoist) {
                            note = string.Format(Resources.Web.HoleOverlapsLoad, hole.id, load1.Tag());
                        } else {
                            string dim2 = DimensionString(totalForDistance);
                            note = string.Format(Resources.Web.LoadOfExceedsAllowableLoadOfWithinFromThefaceOfHole,
                                BCUnits.BCUnitTool.GetString(totalTaggedLoads, metric ? BCUnits.BCUnitTool.UnitsType.kNFmt : BCUnits.BCUnitTool.UnitsType.kLBSWSuffixFmt, 0, true, true),
                                BCUnits.BCUnitTool.GetString(limitLoad, metric ? BCUnits.BCUnitTool.UnitsType.kNFmt : BCUnits.BCUnitTool.UnitsType.kLBSWSuffixFmt, 0, true, true),
                                dim2, hole.id);
                        }
                        FailHoleValidation(note, GetCenter(hole));

                        // A failure ends this hole's tag loop; the remaining holes are still
                        // checked and the method returns true.
                        didTest = true;
                        // no need to do the next test, as we've already found a fail
                        break;
                    } else if (start > holeStart - limitForDistance - 0.00079375 &&
                        start < holeEnd + limitForDistance + 0.00079375) {
                        // Loads in the narrower window that did not fail alone are added up across
                        // tags. The hole fails once this running total exceeds the limit plus half
                        // a pound.
                        total += totalTaggedLoads;
                        if (total > limitLive + (0.5 * TD_POUNDS)) {
                            string dim2 = DimensionString(limitForDistance);
                            string note = string.Format(Resources.Web.TheSumOfTheLoadsWithinOfTheFaceToEitherSideOfTheHoleExceeds,
                                dim2, hole.id, BCUnits.BCUnitTool.GetString(limitLive, metric ? BCUnits.BCUnitTool.UnitsType.kNFmt : BCUnits.BCUnitTool.UnitsType.kLBSWSuffixFmt, 0, true, true));
                            FailHoleValidation(note, GetCenter(hole));

                            didTest = true;
                            // no need to do the next test, as we've already found a fail
                            break;
                        }
                    }
                }
            }

            return didTest;
        }

        private bool ValidateBearingVLGL() {
            // Supports are sorted by start. Each hole reports at most one failure, because the
            // inner loop breaks on the first hit.
            List<Support> supports = member.horizontalMemberPayload.supportColl.ToList();
            supports.Sort(delegate (Support s1, Support s2) {
                return s1.start.CompareTo(s2.start);
            });

            double dimLimit2 = 6.0 * TD_INCHES2METERS;
            List<Hole> holes = member.horizontalMemberPayload.holeColl.ToList();
            bool didTest = false;

            foreach (Hole hole in holes) {
                double width = GetValidationWidth(hole);

                double holeEnd = GetCenter(hole) + (width / 2);
                double holeStart = GetCenter(hole) - (width / 2);

                foreach (Support bearing in supports) {
                    // bearingEnd holds the support's start and bearingStart its end. The first
                    // test treats it as an overlap when either hole edge lies strictly inside that
                    // range.
                    double bearingEnd = bearing.start;
                    double bearingStart = bearing.end;

                    // hole edge must be greater than a bearing's edge and its edge must be greater than the limit
                    if ((((holeStart > bearingEnd && holeStart < bearingStart) || (holeEnd > bearingEnd && holeEnd < bearingStart)))) {
                        string dim = DimensionString(6.0 * TD_INCHES2METERS);
                        string note = string.Format(Resources.Web.Hole0AndBearing1OverlapTheEdgeOfHoleMustBeAtLeast2Away, hole.id, bearing.name, dim);
                        FailHoleValidation(note, GetCenter(hole));

                        didTest = true;
                        break;
                    } else if ((((0.0 < bearingEnd - holeEnd && bearingEnd - holeEnd < dimLimit2) || (0.0 < holeStart - bearingStart && holeStart - bearingStart < dimLimit2)))) {
                        // Reached when the hole is clear of the support but the gap is positive
                        // and under 6 in (0.1524 m). A support ending at 2.0 m and a hole starting
                        // at 2.1 m leave 0.1 m, so the check fails.
                        string dim = DimensionString(6.0 * TD_INCHES2METERS);
                        string note = string.Format(Resources.Web.Hole0IsTooCloseToBearing1TheEdgeOfHoleMustBeAtLeast2Away, hole.id, bearing.name, dim);
                        FailHoleValidation(note, GetCenter(hole));

                        didTest = true;
                        break;
                    }
                }
            }

            return didTest;
        }

        // holes must keep a min distance from each other.
        private void ValidateProximity() {
            // 1.5 in (0.0381 m) marks a small round hole, 0.00079375 m is the tolerance for that
            // width test, and 3 in (0.0762 m) caps the extra gap when such a hole is on an
            // I-joist.
            double limit4 = 1.5 * TD_INCHES2METERS;
            double dimLimit2 = 0.00079375;
            double dimLimit3 = 3.0 * TD_INCHES2METERS;

            // Only horizontal holes fail proximity distance
            List<Hole> holes = member.horizontalMemberPayload.holeColl.Where(x => x.orientation == Hole.HoleOrientationEnum.HORIZONTAL).ToList();

            // Each unordered pair is visited once, because the inner loop takes only holes at a
            // later index; pairs in the same hole group are skipped.
            foreach (Hole thisHole in holes) {
                // iterates through all combinations of holes ignoring sequence - 'efficient'
                foreach (Hole hole in holes.Where(x => holes.IndexOf(x) > holes.IndexOf(thisHole))) {
                    // hole can not be self.  Holes can also not be in same collection (combined hole group).
                    if (thisHole.id != hole.id && !thisHole.holeGrpColl.Contains(hole) && !hole.holeGrpColl.Contains(thisHole)) {
                        double thisHoleWidth = GetValidationWidth(thisHole);
                        double holeWidth = GetValidationWidth(hole);
                        // The required center spacing starts at the two half-widths and adds twice
                        // the largest width or height of the pair. Widths and heights of 0.1 and
                        // 0.05 m give 0.075 + 0.2 = 0.275 m.
                        double dist = (thisHoleWidth / 2.0) + (holeWidth / 2.0);

                        double maxW = Math.Max(thisHoleWidth, holeWidth);
                        double maxH = Math.Max(thisHole.Height, hole.Height);
                        double maxValue = Math.Max(maxW, maxH);

                        // if one of the holes is a 1 1/2" round, on an I-joist, then use a different dist., otherwise use dist * 2
                        if (productClass == ProductDataUtils.ProductClassID.kIJoist &&
                            ((thisHole.shape == Hole.HoleShapeEnum.CIRCULAR && thisHoleWidth <= limit4 + dimLimit2) || (hole.shape == Hole.HoleShapeEnum.CIRCULAR && holeWidth <= limit4 + dimLimit2))) {
                            // For a small round hole on an I-joist, the added gap is the smaller
                            // of 0.0762 m and twice the largest dimension. Two 0.0381 m holes need
                            // 0.0381 + 0.0762 = 0.1143 m.
                            dist += Math.Min(dimLimit3, 2.0 * maxValue);
                        } else {
                            dist += 2.0 * maxValue;
                        }

                        // Fails when the centers are closer than the required distance less
                        // 0.000762 m; the failure is located at the first hole of the pair.
                        double diff = Math.Abs(GetCenter(thisHole) - GetCenter(hole));
                        // truncate the dist to make up for message errors - floats are NEVER exact
                        if (diff < dist - 0.000762) {
                            string dim = DimensionString(dist);
                            string note = string.Format(Resources.Web.HoleIsTooCloseToHoleTheyMustBeAtLeastApart, thisHole.id, hole.id, dim);
                            FailHoleValidation(note, GetCenter(thisHole));
                        }
                    }
                }
            }
        }

        private void ValidateObroundAJS() {
            // AJS joists may not have obround holes; one failure is reported at the first such
            // hole.
            IEnumerable<Hole> holes = member.horizontalMemberPayload.holeColl.Where(x => x.shape == Hole.HoleShapeEnum.OBROUND);

            if (productAJS && holes.Any()) {
                string note = Resources.Web.ObroundHolesAreNotAllowedInAJSSeriesJoists;
                FailHoleValidation(note, GetCenter(holes.First()));
            }
        }

        private void ValidateRoundedBCI() {
            // Rounded rectangular holes are rejected in AJS joists; one failure is reported at the
            // first such hole.
            IEnumerable<Hole> holes = member.horizontalMemberPayload.holeColl.Where(x => x.shape == Hole.HoleShapeEnum.ROUNDED_RECTANGULAR);

            if (productAJS && holes.Any()) {
                string note = Resources.Web.RoundedRectangularHolesAreOnlyAllowedInBCISeriesJoists;
                FailHoleValidation(note, GetCenter(holes.First()));
            }
        }

        private void ValidateRoundedRectangular() {
            // Each rounded rectangular hole is checked for a width of 4–22 in (0.1016–0.5588 m)
            // and a height of at least 4 in. These checks use its full width, not the narrowed
            // validation width, so one hole can add up to two failures.
            double widthMin = 4.0 * TD_INCHES2METERS;
            double widthMax = 22.0 * TD_INCHES2METERS;
            double heightMin = 4.0 * TD_INCHES2METERS;

            List<Hole> holes = member.horizontalMemberPayload.holeColl.Where(x => x.shape == Hole.HoleShapeEnum.ROUNDED_RECTANGULAR).ToList();

            foreach (Hole hole in holes) {
                if (hole.width < widthMin) {
                    string dim = DimensionString(4.0 * TD_INCHES2METERS);
                    string note = string.Format(Resources.Web.TheWidthOfTheRoundedRectangularHoleMustBeOrMore, hole.id, dim);
                    FailHoleValidation(note, GetCenter(hole));
                }

                if (hole.width > widthMax) {
                    string dim = DimensionString(22.0 * TD_INCHES2METERS);
                    string note = string.Format(Resources.Web.TheWidthOfTheRoundedRectangularHoleMustNotExceed, hole.id, dim);
                    FailHoleValidation(note, GetCenter(hole));
                }

                if (hole.Height < heightMin) {
                    string dim = DimensionString(4.0 * TD_INCHES2METERS);
                    string note = string.Format(Resources.Web.TheHeightOfTheRoundedRectangularHoleMustBeOrMore, hole.id, dim);
                    FailHoleValidation(note, GetCenter(hole));
                }
            }
        }

        private bool ValidateSupportsBCI() {
            // Only visible supports are considered, ordered by start.
            List<Support> supports = member.horizontalMemberPayload.supportColl.Where(s => s.bVisible).OrderBy(s => s.start).ToList();
            bool didTest = false;

            #region local constants
            double minLimit = 6.0 * TD_INCHES2METERS;
            double longBearingMinLimit = 3.0 * TD_INCHES2METERS;
            // distThreshold (0.000762 m) lets an edge distance that falls short of 6 in by less
            // than this amount pass.
            double distThreshold = 0.000762;
            #endregion

            foreach (Hole hole in member.horizontalMemberPayload.holeColl) {
                double holeWidth = GetValidationWidth(hole);
                double holeEnd = GetCenter(hole) + (holeWidth / 2);
                double holeStart = GetCenter(hole) - (holeWidth / 2);

                foreach (Support support in supports) {
                    // supportEnd is the support's start and supportStart its end. dist is the
                    // smaller of |end − holeStart| and |start − holeEnd|.
                    double supportEnd = support.start;
                    double supportStart = support.end;
                    double thisDist = Math.Abs(supportStart - holeStart);
                    double thatDist = Math.Abs(supportEnd - holeEnd);
                    double dist = Math.Min(thisDist, thatDist);

                    // Any partial or full overlap of the hole's span with the support counts,
                    // including a support lying wholly inside the hole.
                    bool overlaps = (holeStart >= supportEnd && holeStart < supportStart) ||
                        (holeEnd <= supportStart && holeEnd > supportEnd) ||
                        (supportEnd > holeStart && supportEnd < holeEnd) ||
                        (supportStart < holeEnd && supportStart > holeStart);

                    bool longBearing = false;

                    // A long bearing exempts a hole that sits fully inside it with at least 3 in
                    // (0.0762 m) of support on each side.
                    if (SupportUtils.IsLongBearing(support) && (holeEnd > supportEnd && holeEnd < supportStart) && (holeStart > supportEnd && holeStart < supportStart) && (holeStart - supportEnd >= longBearingMinLimit) && (supportStart - holeEnd >= longBearingMinLimit)) {
                        longBearing = true;
                    }

                    // Circular holes use their width as height. topOfHole is the vertical center
                    // from GetVerticalCenter, less half the height and the flange depth. When it
                    // exceeds 6 in, both checks are skipped for this support.
                    double holeHeight = hole.shape == Hole.HoleShapeEnum.CIRCULAR ? holeWidth : hole.Height;
                    double topOfHole = GetVerticalCenter(hole) - (holeHeight / 2.0) - productFlange;
                    double joistClearance = 6.0 * TD_INCHES2METERS;
                    bool aboveJoist = topOfHole > joistClearance;

                    // There is no break here, so one hole can fail against several supports.
                    if (!longBearing && overlaps && !aboveJoist) {
                        string note = string.Format(Resources.Web.HoleAndBearingOverlap, hole.id, support.name);
                        FailHoleValidation(note, GetCenter(hole));

                        didTest = true;
                    } else if (!longBearing && dist + distThreshold < minLimit /*not equal*/ && !aboveJoist) {
                        // Reached when the nearest edge distance plus 0.000762 m is below 0.1524
                        // m, e.g. at a dist of 0.1 m; the message reports the actual distance.
                        string dim = DimensionString(dist);
                        string dim2 = DimensionString(minLimit);
                        string note = string.Format(Resources.Web.EdgeOfHoleIsAwayFromTheEdgeOfBearingItMustBeAtLeastAway, hole.id, dim, support.name, dim2);
                        FailHoleValidation(note, GetCenter(hole));

                        didTest = true;
                    }
                }
            }

            return didTest;
        }

        private void ValidateHolesCantilever() {
            double dim = 0.00079375;
            double limit1_5 = 1.5 * TD_INCHES2METERS;
            double limit6 = 6.0 * TD_INCHES2METERS;

            foreach (Hole hole in member.horizontalMemberPayload.holeColl) {
                // Non-I-joist products skip round holes up to 1.5 in plus the tolerance. On
                // I-joists such holes are checked against a 1 in (0.0254 m) limit, and all other
                // holes against 6 in.
                bool checkHole = (productClass != ProductDataUtils.ProductClassID.kIJoist);
                double centerLine = GetCenter(hole);
                double width = GetValidationWidth(hole);

                // check if the width is a small round hole
                if (checkHole && width <= limit1_5 + dim && hole.shape == Hole.HoleShapeEnum.CIRCULAR)
                    continue;

                bool isPassed = true;
                double limit = hole.shape == Hole.HoleShapeEnum.CIRCULAR && width <= limit1_5 + dim ? TD_INCHES2METERS : limit6;

                // The cantilever lengths are looked up for each hole; left and right are the
                // overhang lengths at each member end.
                bool hasLeft = SupportUtils.HasCantileverLeft(member, out double left);
                bool hasRight = SupportUtils.HasCantileverRight(member, out double right);

                // A hole over the left overhang fails if its left edge is within limit of the
                // member start. A center of 0.1 m and width of 0.1 m give an edge at 0.05 m, which
                // is under 0.1524 m.
                if (hasLeft && centerLine < left) {
                    if (centerLine - width / 2.0 < limit) {
                        isPassed = false;
                    }
                }
                if (hasRight) {
                    double memberLength = member.horizontalMemberPayload.length;
                    // Mirror test on the right. Because of >=, a right edge exactly at length −
                    // limit fails, while the left test uses a strict <.
                    if (centerLine > (memberLength - right) && centerLine + width / 2.0 >= (memberLength - limit)) {
                        isPassed = false;
                    }
                }

                if (!isPassed) {
                    string dimString = DimensionString(limit);
                    string note = string.Format(Resources.Web.HoleIsTooCloseToTheEndOfTheCantileverIsRequired, hole.id, dimString);
                    FailHoleValidation(note, GetCenter(hole));
                }
            }
        }

        private bool ValidateLongBearingVL() {
            // For long bearings whose span contains the hole center (inclusive), both hole edges
            // must sit at least 3 in (0.0762 m) inside the support's start and end.
            double limit = 3.0 * TD_INCHES2METERS;
            List<Support> supports = member.horizontalMemberPayload.supportColl.ToList();
            supports.Sort(delegate (Support s1, Support s2) {
                return s1.start.CompareTo(s2.start);
            });

            bool didTest = false;

            foreach (Hole hole in member.horizontalMemberPayload.holeColl) {
                double holeWidth = GetValidationWidth(hole);
                double holeEnd = GetCenter(hole) + (holeWidth / 2);
                double holeStart = GetCenter(hole) - (holeWidth / 2);

                foreach (Support support in supports) {
                    if (SupportUtils.IsLongBearing(support) && RangeUtils.IsBetweenInclusive(GetCenter(hole), support.start, support.end)) {
                        if (holeStart - support.start < limit || support.end - holeEnd < limit) {
                            string dim = DimensionString(limit);
                            string note = string.Format(Resources.Web.HoleIsTooCloseToTheEdgeOfTheSupportHolesOverLongBearingsMustBeAtLeastAwayFromTheEdge, hole.id, dim);
                            FailHoleValidation(note, GetCenter(hole));

                            didTest = true;
                        }

                        // Holes over a long bearing taller than a third of the depth also fail;
                        // only the edge failure above sets the return value.
                        if (hole.Height > productDepth / 3.0) {
                            string dim = DimensionString(productDepth / 3.0);
                            string note = string.Format(Resources.Web.HoleIsLargerThanTheMaximumOfHolesOverLongBearingsAreLimited, hole.id, dim);
                            FailHoleValidation(note, GetCenter(hole));
                        }
                    }
                }
            }

            return didTest;
        }

        private void ValidateBothVerticalHorizontal() {
            // Vertical and horizontal holes may not coexist in one member; one failure is reported
            // at the first vertical hole.
            IEnumerable<Hole> verticalHoles = member.horizontalMemberPayload.holeColl.Where(x => x.orientation == Hole.HoleOrientationEnum.VERTICAL);
            if (verticalHoles.Any()) {
                bool bothVerticalHorizontalHoles = member.horizontalMemberPayload.holeColl.Any(x =>
                    x.orientation == Hole.HoleOrientationEnum.HORIZONTAL);

                if (bothVerticalHorizontalHoles) {
                    string note = Resources.Web.NoMemberMayHaveBothAVerticalAndHorizontalHole;
                    FailHoleValidation(note, GetCenter(verticalHoles.First()));
                }
            }
        }

        private Solution GetSolution(ReportGeneratedHeader rgh) {
            return SolutionUtil.GetSolution(rgh, member);
        }

        private void FailHoleValidation(string note, double location) {
            // Any failure sets percentAllowable to 150 and adds the note, stripped of backslashes,
            // as bytes to the cautions. Repeated failures add more cautions but keep the value at
            // 150.
            controlHoleValidation.percentAllowable = 150;
            note = note.Replace("\\", "");
            controlHoleValidation.cautionColl.Add(StringUtil.GetByteArrayFromString(note));

            if (solution == null)
                return; // PASSES is default

            // With a solution, the member is failed and the same text is added as an error-level
            // note included in the design notes.
            solution.pass = false;
            solution.noteColl.Add(new Note() {
                includeInMemberReportDesignNotes = true,
                messageType = Note.DesignNoteMessageTypeEnum.ERROR_LEVEL,
                strText = StringUtil.GetByteArrayFromString(note)
            });

            if (!double.IsNaN(location)) {
                // The hole solution whose location is nearest the given position is flagged. An
                // empty collection yields null, which is ignored.
                RenteVio.HoleSolution myHoleSol = solution.horizontalSpanningSolution.holeSolutionColl.OrderBy(x => Math.Abs(x.location - location)).FirstOrDefault();
                if (myHoleSol != null)
                    myHoleSol.passedGeometryValidation = false;
            }
        }

        private double GetValidationWidth(Hole hole) {
            // Rounded rectangular holes are measured 4 in (0.1016 m) narrower for edge and spacing
            // checks, so a 0.3 m hole tests as 0.1984 m; other shapes use their full width.
            return hole.shape == Hole.HoleShapeEnum.ROUNDED_RECTANGULAR ? hole.width - (4 * TD_INCHES2METERS) : hole.width;
        }

        internal double GetCenter(Hole hole) {
            // Right-referenced centers are converted to a distance from the left end, so a center
            // of 0.5 m on a 4 m member becomes 3.5 m.
            return hole.rightReference ? member.horizontalMemberPayload.length - hole.center : hole.center;
        }

        private double GetVerticalCenter(Hole hole) {
            // TOP references use the elevation directly, CENTER adds the elevation to half the
            // depth and BOTTOM subtracts it from the depth; any other reference falls back to the
            // elevation. With a depth of 0.3 m, a CENTER elevation of 0 gives 0.15 m.
            switch (hole.vertReference) {
                case Hole.HoleVerticalReference.TOP:
                    return hole.elevation;
                case Hole.HoleVerticalReference.CENTER:
                    return (productDepth / 2.0) + hole.elevation;
                case Hole.HoleVerticalReference.BOTTOM:
                    return productDepth - hole.elevation;
                default:
                    return hole.elevation;
            }
        }

        private string DimensionString(double value) {
            string s;
            // Metric output is in whole millimetres; otherwise inch fractions are requested with 4
            // decimals.
            BCUnits.BCUnitTool.UnitsType u = metric ? BCUnits.BCUnitTool.UnitsType.kMmFmt : BCUnits.BCUnitTool.UnitsType.kInchesFractionFmt;
            int decimals = metric ? 0 : 4;
            s = BCUnits.BCUnitTool.GetString(value, u, decimals, true, true);

            return s;
        }
    }
}
