/*
 * Converts between two object models of a structural design program. Design-side payloads for
 * horizontal members, columns, walls and floor systems become calculation DTOs, and calculation
 * results come back as horizontal spanning, horizontal capacity and column solutions assembled
 * through builder objects. Outgoing members pass through CreateMemberPayload and the horizontal or
 * vertical payload methods, with ProtoConverter and the shared static converter filling
 * code-specific fields. Walls build and merge their plates before validation codes are read from
 * them, and floors build containers before members, connections and consolidated supports. The
 * static constructor sets the shared unit system to imperial once, before any conversion runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Text;
using AlveRen;
using RenteVio;
using BCGenericAPIState_DO;
using Lormenix.Design;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;
using DesignNoteMessageType = Lormenix.Design.DesignNoteMessageType;
using Product = AlveRen.Product;
using Support = AlveRen.Support;
using ConnectorInformation = AlveRen.ConnectorInformation;
using LoadType = LormeNix.LoadingDefinitions.LoadType;
using BCSendToBCCalcWeb;

namespace RallaVia
{
    using DordatixDesignEngine = global::BoiseDesignEngine.Interfaces;

    public class SapphireObjectFactory
    {
        #region Variables

        const ForceMeasurementUnit _forceUnits = ForceMeasurementUnit.PoundForce;
        const LengthMeasurementUnit _lenghtUnits = LengthMeasurementUnit.Inches;
        /// <summary>
        /// Shared inch tolerance used by the plate merge in SetupWallPlates, the plate continuity
        /// checks in GetValidations and the whole-length support test in CreateFloorMember.
        /// Heights, grades or spans that differ by less than 0.0001 count as equal.
        /// </summary>
        const float _lenghtTol = 0.0001f;
        const LineLoadMeasurementUnit _forcePerLengthUnits = LineLoadMeasurementUnit.PoundForcePerFoot;
        const MomentMeasurementUnit _momentUnits = MomentMeasurementUnit.FootPounds;
        const PressureMeasurementUnit _pressureUnits = PressureMeasurementUnit.PoundForcePerSquareInch;
        const AreaMeasurementUnit _areaUnits = AreaMeasurementUnit.SquareFoot;
        const float _area = 0.0001f;
        const string msg = "Note & caution:/n";

        /// <summary>
        /// Metres per inch, computed once in the static constructor through UnitsAPI.
        /// CreateFloorContainer multiplies its standard spacings by it, so 16 in is stored as about
        /// 0.4064.
        /// </summary>
        static readonly double INCH_TO_METER;
        static System.Text.Encoding encoding;
        /// <summary>
        /// A single converter instance shared by every factory object and every call. Most
        /// name-to-enum mappings here go through it: member type, importance factor, support
        /// configuration, bracing, end cut, floor performance settings and the closest-product
        /// lookup. Any state it keeps is therefore process-wide.
        /// </summary>
        internal static QualaRio.FramerConverter.FromFramer fromFramer;

        #endregion Variables

        public enum PlyToPlyImage : int
        {
            IMAGE_1 = 0,
        }

        #region Constructor

        /// <summary>
        /// Runs once, before the first use of the class. UnitsAPI is switched to imperial internal
        /// units before INCH_TO_METER is computed. The setting is made on a shared singleton, so it
        /// also affects other users of UnitsAPI. Code page 1252 is the Windows-1252 encoding; where
        /// that code page is not available, GetEncoding throws and the type cannot initialize.
        /// </summary>
        static SapphireObjectFactory()
        {
            LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
            encoding = System.Text.Encoding.GetEncoding(1252);
            INCH_TO_METER = LormeNix.Foundation.Units.UnitsAPI.Convert<LormeNix.Foundation.Units.LengthMeasurementUnit, double>(1, LormeNix.Foundation.Units.LengthMeasurementUnit.Inches, LormeNix.Foundation.Units.LengthMeasurementUnit.Meters);
            fromFramer = new QualaRio.FramerConverter.FromFramer();
        }

        #endregion Constructor

        /// <summary>
        /// Builds a capacity solution that keeps every critical concentrated and distributed load
        /// from the calculation result. CreateHorizontalSpanningSolution, by contrast, keeps only
        /// the controlling load of each kind. The serialized solution is stored under the guid with
        /// no connection results attached.
        /// </summary>
        internal Lormenix.Design.HorizontalCapacitySolution CreateHorizontalCapacitySolution(Solution solution, byte[] serializedSolution,
            Lormenix.Design.IHorizontalMemberPayload payload, Lormenix.Design.IProduct product, Guid guid)
        {
            var criticalConcentratedLoadColl = new List<Lormenix.Design.CriticalConcentratedLoad>();
            var criticalDistributedLoadColl = new List<Lormenix.Design.CriticalDistributedLoad>();

            var builder = new Lormenix.Design.HorizontalCapacitySolutionBuilder();
            builder.SetProduct(product);

            foreach (var load in solution.horizontalCapacitySolution.criticalConcentratedLoadColl)
            {
                builder.AddCriticalConcentratedLoad(CreateCriticalConcentratedLoad(load));
            }

            foreach (var load in solution.horizontalCapacitySolution.criticalDistributedLoadColl)
            {
                builder.AddCriticalDistributedLoad(CreateDistributedLoad(load));
            }

            // create the design calculations, which is what allows a solution to be reloaded
            builder.SetDesignCalculations(DesignCalculations.NewInstance(guid, "", serializedSolution, null));
            
            return builder.CreateSolution();
        }

        /// <summary>
        /// Creates the horizontal spanning solution.
        /// </summary>
        /// <param name="rdh"></param>
        /// <param name="solution">The solution DTO.</param>
        /// <param name="payload">The horizontal member payload.</param>
        /// <param name="product">The product.</param>
        /// <returns></returns>
        internal Lormenix.Design.HorizontalSpanningSolution CreateHorizontalSpanningSolution(ReportDescriptionHeader rdh, Solution solution, byte[] serializedSolution,
            Lormenix.Design.IHorizontalMemberPayload payload, Lormenix.Design.IProduct product, Guid guid)
        {
            // A null DTO yields null rather than an empty solution, so callers must handle a
            // missing result themselves.
            if (solution == null)
            {
                return null;
            }

            var builder = new Lormenix.Design.HorizontalSpanningSolutionBuilder();
            builder.SetProduct(product);

            // The calculation's own pass flag is applied first. For an invalid solution it is
            // overridden with false in the else branch, so an invalid result always reports
            // failure whatever pass says.
            builder.OverridePassFail(solution.pass);

            if (solution.isValid)
            {
                var horizSolution = solution.horizontalSpanningSolution;

                // When both moments exist, the one with the larger percentAllowable is added
                // first; on a tie the negative moment leads. Example: positive 0.92 and negative
                // 0.61 add positive then negative, while 0.70 and 0.70 add negative then positive.
                // The shear block below follows the same rule, with continuous shear in place of
                // positive moment and end shear in place of negative.
                if (horizSolution.positiveMoment != null || horizSolution.negativeMoment != null)
                {
                    if (horizSolution.positiveMoment != null && horizSolution.negativeMoment == null)
                    {
                        builder.AddMoment(CreateMomentSolution(horizSolution.positiveMoment));
                    }
                    else if (horizSolution.positiveMoment == null && horizSolution.negativeMoment != null)
                    {
                        builder.AddMoment(CreateMomentSolution(horizSolution.negativeMoment));
                    }
                    else if (horizSolution.positiveMoment.percentAllowable > horizSolution.negativeMoment.percentAllowable)
                    {
                        builder.AddMoment(CreateMomentSolution(horizSolution.positiveMoment));
                        builder.AddMoment(CreateMomentSolution(horizSolution.negativeMoment));
                    }
                    else
                    {
                        builder.AddMoment(CreateMomentSolution(horizSolution.negativeMoment));
                        builder.AddMoment(CreateMomentSolution(horizSolution.positiveMoment));
                    }
                }

                if (horizSolution.contShear != null || horizSolution.endShear != null)
                {
                    if (horizSolution.contShear != null && horizSolution.endShear == null)
                    {
                        builder.AddShear(CreateShearSolution(horizSolution.contShear));
                    }
                    else if (horizSolution.contShear == null && horizSolution.endShear != null)
                    {
                        builder.AddShear(CreateShearSolution(horizSolution.endShear));
                    }
                    else if (horizSolution.contShear.percentAllowable > horizSolution.endShear.percentAllowable)
                    {
                        builder.AddShear(CreateShearSolution(horizSolution.contShear));
                        builder.AddShear(CreateShearSolution(horizSolution.endShear));
                    }
                    else
                    {
                        builder.AddShear(CreateShearSolution(horizSolution.endShear));
                        builder.AddShear(CreateShearSolution(horizSolution.contShear));
                    }
                }

                // Each deflection is added only when the calculation supplied it.
                // CreateDeflectionResults may also rewrite a zero ratio inside the DTO before
                // converting it.
                if (horizSolution.liveLoadDeflection != null)
                {
                    builder.AddLiveLoadDeflection(CreateDeflectionResults(horizSolution.liveLoadDeflection));
                }

                if (horizSolution.totalLoadDeflection != null)
                {
                    builder.AddTotalLoadDeflection(CreateDeflectionResults(horizSolution.totalLoadDeflection));
                }

                // CreateAccessoryDetails drops web stiffeners that sit on a squash block location.
                // A null accessories DTO leaves the builder without accessories.
                var accessoryDetails = CreateAccessoryDetails(horizSolution.accessories, payload);

                if (accessoryDetails != null)
                {
                    builder.SetAccessories(accessoryDetails);
                }

                // Only the first control value of the vibration-span compliance type is used. When
                // there is none, CreateCvcSolution derives the span from the member length in
                // inches instead.
                ControlValueDO vibrationCntlValue = solution.rawControlValuesColl
                        .Where(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.TYPE_VIBRATION_SPAN)
                        .ElementAtOrDefault(0);

                var cvcSolution = CreateCvcSolution(horizSolution.cvcSolution, vibrationCntlValue, payload.Length(LengthMeasurementUnit.Inches));
                if (cvcSolution != null)
                {
                    builder.SetCvcSolution(cvcSolution);
                }

                // vibSupportIndex counts the supports already processed, so the n-th solution
                // support pairs with the n-th total bearing length control value. This relies on
                // both collections listing the supports in the same order.
                int vibSupportIndex = 0;
                foreach (var support in horizSolution.supportSolutionColl)
                {
                    ISupport sup = null;

                    double supLoc1 = 0.0;
                    double supLoc2 = 0.0;
                    supLoc1 = support.support.start;
                    supLoc2 = support.support.end;
                    // Each solution support is matched back to a payload support by position, with
                    // a 0.05 in tolerance. Both start and end must match, except for a support
                    // bearing on both plies, where either end is enough. The first payload support
                    // that matches wins.
                    double tolerance = 0.05;//in inches
                    foreach (ISupport sr in payload.Supports)
                    {
                        bool SLoc1 = false;
                        bool SLoc2 = false;
                        double sr_supLoc1 = sr.Start(LengthMeasurementUnit.Inches);
                        double sr_supLoc2 = sr.End(LengthMeasurementUnit.Inches);
                        if (matchSupportWithTol(tolerance, supLoc1, sr_supLoc1))
                        {
                            SLoc1 = true;
                        }
                        if (matchSupportWithTol(tolerance, supLoc2, sr_supLoc2))
                        {
                            SLoc2 = true;
                        }
                        bool SBothLoc = support.support.supportType == AlveRen.Support.SupportTypeEnum.SUPPORT_TYPE_BOTH_PLIES;
                        // Example: solution support 0.0-3.5 against payload support 0.02-3.53
                        // matches on both ends. Against payload support 0.0-5.5 only the start
                        // matches, which is accepted only for SUPPORT_TYPE_BOTH_PLIES.
                        if ((SLoc1 && SLoc2) || ((SBothLoc && (SLoc1 || SLoc2))))
                        {
                            sup = sr;
                            break;
                        }
                    }
                    // If no payload support matches, the whole conversion stops with an
                    // ArgumentException instead of producing a partial solution.
                    if (sup == null)
                    {
                        throw new System.ArgumentException("Supports could not be matched.");
                    }

                    ControlValueDO supportCntlValue = solution.rawControlValuesColl
                            .Where(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.TYPE_TOTAL_BEARING_LENGTH)
                            .ElementAtOrDefault(vibSupportIndex);

                    // Without a matching control value, the supporting-member control reaction
                    // passed to CreateSupportSolution stays 0.
                    double allowableValueSI = 0;
                    if (supportCntlValue != null)
                    {
                        allowableValueSI = supportCntlValue.allowableValueSI;
                    }

                    builder.AddSupportSolution(CreateSupportSolution(support, payload, sup, (float)allowableValueSI));

                    // The bearing notes go into the input solution's own note collection, not
                    // straight to the builder. The note loop after this block copies them into the
                    // builder, so this loop must run first. Because the DTO itself is changed,
                    // converting the same solution object twice adds these notes twice.
                    var notes = ValidateSupport(support.support);
                    foreach (var note in notes)
                    {
                        var validationNote = new RenteVio.Note();
                        validationNote.strText = CSUtil.StringUtil.GetByteArrayFromString(note);
                        validationNote.includeInDesignSummary = true;
                        validationNote.includeInMemberReportDesignNotes = true;
                        validationNote.messageType = RenteVio.Note.DesignNoteMessageTypeEnum.ERROR_LEVEL;
                        solution.noteColl.Add(validationNote);
                    }
                    ++vibSupportIndex;
                }

                // Of all critical loads, only the one chosen by the ratio helpers is passed on. An
                // empty collection gives null, and then nothing is added.
                var criticalConcentratedLoad = GetCriticalConcentratedLoadMax(horizSolution);
                if (criticalConcentratedLoad != null)
                {
                    builder.AddCriticalConcentratedLoad(CreateCriticalConcentratedLoad(criticalConcentratedLoad));
                }

                var criticalDistributedLoadMax = GetCriticalDistributedLoadMax(horizSolution);
                if (criticalDistributedLoadMax != null)
                {
                    builder.AddCriticalDistributedLoad(CreateDistributedLoad(criticalDistributedLoadMax));
                }

                var holeSolutions = new List<Lormenix.Design.HoleSolution>();
                // Each hole result is tied to the nearest payload hole. When the payload has no
                // holes, CreateHoleSolution returns null and the result is skipped.
                foreach (var holeSolution in horizSolution.holeSolutionColl)
                {
                    var bdenSolution = CreateHoleSolution(holeSolution, payload);
                    if (bdenSolution != null)
                    {
                        builder.AddHoleSolution(bdenSolution);
                    }
                }

                // Ply-to-ply fastening results are built only for members with more than one ply,
                // using the report header and the whole solution DTO.
                if (product.Plies > 1)
                {
                    var plyToPlySolution = BDEPlyToPlyFacade.CreatePlyToPlySolutions(rdh, solution);
                    builder.SetPlyToPlySolution(plyToPlySolution);
                }
            }
            else
            {
                builder.OverridePassFail(false);
            }

            // Runs for valid and invalid solutions alike, so calculation notes and the bearing
            // notes added in the support loop always reach the builder.
            foreach (var note in solution.noteColl)
            {
                builder.AddNote(CreateNote(note));
            }

            // create the design calculations, which is what allows a solution to be reloaded
            var connectionResults = solution.connectionResults ?? new AlveRen.ConnectionResults();
            // Only a STAGGERED pattern maps to a staggered fastener pattern. Any other pattern
            // type becomes NoPattern, including the pattern of the empty ConnectionResults used
            // when the DTO has none. The ocSpacing is passed as inches.
            var fastenerPattern = Lormenix.Design.FastenerPattern.NoPattern;
            if (connectionResults.patternType == AlveRen.PatternTypeEnum.STAGGERED)
            {
                fastenerPattern = Lormenix.Design.FastenerPattern.Staggered;
            }
            builder.SetDesignCalculations(DesignCalculations.NewInstance(guid, "", serializedSolution,
                    Lormenix.Design.ConnectionResults.NewInstance(
                    CSUtil.StringUtil.GetStringFromByteArray(connectionResults.strDescription),
                        connectionResults.numRows, (float)connectionResults.ocSpacing, LengthMeasurementUnit.Inches, fastenerPattern)));

            return builder.CreateSolution();
        }

        /// <summary>
        /// Returns one error message per failed bearing check on a support: a hanger that is not a
        /// clear span, any side-bearing support, and a bearing strength of zero or less. The checks
        /// are independent, so one support can produce up to three notes. The location printed is
        /// the support midpoint, converted from inches to feet and written as feet, inches and
        /// sixteenths.
        /// </summary>
        private List<String> ValidateSupport(Support support) 
        {
            List<string> notes = new List<string>();
            var lengthFactor = UnitsAPI.Convert<LengthMeasurementUnit, float>(1, LengthMeasurementUnit.Inches, LengthMeasurementUnit.Feet);
            // Example: start 60 and end 67 in give a midpoint of 63.5 in, about 5.29 ft. Feet is
            // 5, feetFraction is back to 63.5 in, inches is 63.5 mod 12 floored to 3, and
            // sixteenths is 1016 mod 16 = 8. The text reads 05-03-08, and float rounding can shift
            // the last digit by one.
            double supportLoc = UnitsAPI.Convert<LengthMeasurementUnit, float>((support.start + support.end) / 2, LengthMeasurementUnit.Inches, LengthMeasurementUnit.Feet);
            var feet = (int)Math.Floor(supportLoc); // feet
            var feetFraction = supportLoc * 12; // inches
            var inches = (int)Math.Floor(feetFraction % 12);
            var sixteenths = (int)Math.Floor((feetFraction * 16) % 16);
            var formattedLocation = string.Format("{0}-{1}-{2}", feet.ToString("D2"), inches.ToString("D2"), sixteenths.ToString("D2"));

            if (support.configuration == Support.SupportConfigurationTypeEnum.SUPPORT_CONFIGURATION_HANGER
                && support.condition != Support.ConditionEnum.CONDITION_CLEAR_SPAN)
            {
                notes.Add(String.Format("No Bearing design for support at {0}. Hanger required.", formattedLocation));
            }

            if (support.configuration == Support.SupportConfigurationTypeEnum.SUPPORT_CONFIGURATION_SIDE_BEARING)
            {
                notes.Add(String.Format("No Bearing design for support at {0} due to side bearing. Verify Connector with manufacturer.", formattedLocation));
            }

            if (support.strength <= 0.0F)
            {
                notes.Add(String.Format("No Bearing design for support at {0}. Bearing Strength missing.", formattedLocation));
            }

            return notes;
        }

        /// <summary>
        /// True when supportLoc2 lies strictly inside the open interval supportLoc1 ± tolerance.
        /// With tolerance 0.05 and supportLoc1 = 24, the value 24.03 matches and 24.08 does not. A
        /// value exactly on the boundary does not match.
        /// </summary>
        private bool matchSupportWithTol(double tolerance, double supportLoc1, double supportLoc2)
        {
            double U_tol = supportLoc1 + tolerance;
            double D_tol = supportLoc1 - tolerance;
            return supportLoc2 < U_tol && supportLoc2 > D_tol;
        }

        /// <summary>
        /// Returns the distributed load with the largest designMagnitude/controlMagnitude ratio, or
        /// null for an empty collection. The first element seeds the search, and a later load
        /// replaces it only when its ratio is strictly larger, so ties keep the earlier load.
        /// Example: ratios 0.5, 0.8, 0.8 pick the second load.
        /// </summary>
        private static RenteVio.CriticalDistributedLoad GetCriticalDistributedLoadMax(AlveRen.HorizontalSpanningSolution horizSolution)
        {
            RenteVio.CriticalDistributedLoad controlLoad = null; // load used as control
            int count = horizSolution.criticalDistributedLoadColl.Count;
            for (int index = 0; index < count; index++)
            {
                if (index == 0)
                {
                    controlLoad = horizSolution.criticalDistributedLoadColl[0];
                    continue;
                }

                var compareCriticalDistributedLoad = horizSolution.criticalDistributedLoadColl[index];
                if ((compareCriticalDistributedLoad.designMagnitude / compareCriticalDistributedLoad.controlMagnitude) >
                    (controlLoad.designMagnitude / controlLoad.controlMagnitude))
                {
                    controlLoad = compareCriticalDistributedLoad;
                }
            }
            return controlLoad;
        }

        /// <summary>
        /// Same search over concentrated loads, ranked by allowed/load instead. The first element
        /// seeds it and the comparison is strict, so ties keep the earlier load; an empty
        /// collection returns null.
        /// </summary>
        private static RenteVio.CriticalConcentratedLoad GetCriticalConcentratedLoadMax(AlveRen.HorizontalSpanningSolution horizSolution)
        {
            RenteVio.CriticalConcentratedLoad controlLoad = null; // load used as control
            int count = horizSolution.criticalConcentratedLoadColl.Count;
            for (int index = 0; index < count; index++)
            {
                if (index == 0)
                {
                    controlLoad = horizSolution.criticalConcentratedLoadColl[0];
                    continue;
                }

                var compareCriticalConcentratedLoad = horizSolution.criticalConcentratedLoadColl[index];
                if ((compareCriticalConcentratedLoad.allowed / compareCriticalConcentratedLoad.load) > (controlLoad.allowed / controlLoad.load))
                {
                    controlLoad = compareCriticalConcentratedLoad;
                }
            }
            return controlLoad;
        }

        /// <summary>
        /// Sorts plates by Distance and splits them into top and bottom lists; plates with any
        /// other location are dropped. Distance is used as each plate's cumulative end position
        /// along the wall, which SetupWallPlates later turns into a start and a length.
        /// </summary>
        public void CreateWallPlates(DordatixDesignEngine.IWallGeometry wallGeom, WallPayload wall)
        {
            foreach (var wallPlate in wallGeom.Plates.OrderBy(x => x.Distance))
            {
                if (wallPlate.Location == DordatixDesignEngine.PlateLocation.Top)
                {
                    wall.topPlateColl.Add(CreateWallPlate(wallPlate));
                }
                else if (wallPlate.Location == DordatixDesignEngine.PlateLocation.Bottom)
                {
                    wall.bottomPlateColl.Add(CreateWallPlate(wallPlate));
                }
            }
            // Heights, width and slope are read from the top plates before SetupWallPlates runs.
            // Width is therefore the last top plate's distance while it still holds the end
            // position, i.e. the full run of the top plates. The slope type uses the plate count
            // before merging, so two collinear top plates still give SLOPED even if they are
            // merged afterwards. With no top plates these fields keep their defaults.
            var count = wall.topPlateColl.Count;
            if (count > 0)
            {
                wall.startHeight = wall.topPlateColl[0].startHeight;
                wall.endHeight = wall.topPlateColl[count - 1].endHeight;
                wall.width = wall.topPlateColl[count - 1].distance;

                // Example: a single top plate from 96 to 120 gives SLOPED_TO_POINT, a single plate
                // from 96 to 96 gives GATHERED, and two or more plates always give SLOPED.
                if (count >= 2)
                {
                    wall.slopeType = WallSlopeTypeEnum.SLOPED;
                }
                else if (wall.startHeight != wall.endHeight)
                {
                    wall.slopeType = WallSlopeTypeEnum.SLOPED_TO_POINT;
                }
                else
                {
                    wall.slopeType = WallSlopeTypeEnum.GATHERED;
                }
            }

            SetupWallPlates(wall.topPlateColl);
            SetupWallPlates(wall.bottomPlateColl);
        }

        /// <summary>
        /// Rewrites each plate in place, from a cumulative end distance to a start distance plus
        /// length, then merges neighbours that continue the same straight line. The list must
        /// already be sorted by distance, as CreateWallPlates ensures.
        /// </summary>
        public void SetupWallPlates(List<AlveRen.WallPlate> wallPlates)
        {
            // The walk runs from last to first so that each plate still reads its predecessor's
            // end distance before that value is replaced by a start. Example: distances 48 and 120
            // become plate 0 at 0 with length 48, and plate 1 at 48 with length 72.
            for (int i = wallPlates.Count - 1; i >= 0; i--)
            {
                var plate = wallPlates[i];
                if (i == 0)
                {
                    plate.length = plate.distance;
                    plate.distance = 0;
                }
                else
                {
                    var prevPlate = wallPlates[i - 1];
                    var prevDist = prevPlate.distance;

                    plate.length = plate.distance - prevDist;
                    plate.distance = prevDist;
                }
            }

            // Two neighbours merge when their grades (height change per unit length) agree within
            // _lenghtTol and the second starts at the height where the first ends. Example: 96 to
            // 100 over 48 and 100 to 106 over 72 both rise 1/12 per unit, so they merge into one
            // plate of length 120 running from 96 to 106. The i-- makes the loop compare the grown
            // plate with its new neighbour, so a run of three or more collinear plates collapses
            // into one. The loop bound is re-read on each pass because Remove shortens the list.
            for (int i = 0; i < wallPlates.Count - 1; i++)
            {
                AlveRen.WallPlate plate = wallPlates[i];
                var grade = (plate.endHeight - plate.startHeight) / plate.length;
                AlveRen.WallPlate nextPlate = wallPlates[i + 1];

                if (Math.Abs(((nextPlate.endHeight - nextPlate.startHeight) / nextPlate.length) - grade) <= _lenghtTol
                    && Math.Abs(nextPlate.startHeight - plate.endHeight) <= _lenghtTol)
                {
                    //update first plate by making it equal to the second one and removing second one. 
                    plate.length += nextPlate.length;
                    plate.endHeight = nextPlate.endHeight;
                    wallPlates.Remove(nextPlate);
                    i--;
                }
            }

        }

        /// <summary>
        /// Copies the heights and the cumulative distance unchanged and maps the material text
        /// through GetSupportMaterial. Plate sizes other than the three nominal ones leave
        /// plateSize at its default.
        /// </summary>
        public AlveRen.WallPlate CreateWallPlate(DordatixDesignEngine.IWallPlate wallPlate)
        {
            AlveRen.WallPlate wallPlt = new AlveRen.WallPlate();
            wallPlt.startHeight = wallPlate.StartHeight;
            wallPlt.endHeight = wallPlate.EndHeight;
            wallPlt.distance = wallPlate.Distance;
            wallPlt.plateMaterial = GetSupportMaterial(wallPlate.Material);

            switch (wallPlate.Size)
            {
                case DordatixDesignEngine.PlateSize.SizeNominal4x2:
                    wallPlt.plateSize = Support.PlateSizeEnum.PLATE_SIZE_NOMINAL_4X2;
                    break;
                case DordatixDesignEngine.PlateSize.SizeNominal6x2:
                    wallPlt.plateSize = Support.PlateSizeEnum.PLATE_SIZE_NOMINAL_6X2;
                    break;

                case DordatixDesignEngine.PlateSize.SizeNominal8x2:
                    wallPlt.plateSize = Support.PlateSizeEnum.PLATE_SIZE_NOMINAL_8X2;
                    break;
            }

            return wallPlt;
        }

        /// <summary>
        /// nOpening becomes the opening's tag; CreateWallPayload numbers openings from 1 in
        /// enumeration order. Equal start and end heights give SLOPE_GATHERED, and any difference
        /// gives SLOPE_TO_POINT. The left and right kings are two separate Product objects built
        /// from the same King product.
        /// </summary>
        public AlveRen.WallOpening CreateWallOpening(DordatixDesignEngine.IWallOpening wallOpening, int nOpening)
        {
            AlveRen.WallOpening wallOpn = new AlveRen.WallOpening();
            wallOpn.tag = nOpening;
            wallOpn.distance = wallOpening.Distance;
            wallOpn.elevation = wallOpening.Elevation;
            wallOpn.width = wallOpening.Width;
            wallOpn.startHeight = wallOpening.StartHeight;
            wallOpn.endHeight = wallOpening.EndHeight;
            wallOpn.slopeInputType = TopPlateSlopeTypeEnum.UNITS_NATTER;
            wallOpn.slopeType = wallOpn.startHeight == wallOpn.endHeight ? WallOpening.OpeningSlopeTypeEnum.SLOPE_GATHERED : WallOpening.OpeningSlopeTypeEnum.SLOPE_TO_POINT;
            wallOpn.header = GetProduct(wallOpening.Header.Product);
            // The header GUID is set after GetProduct, because GetProduct fills only material,
            // rotation and plies.
            wallOpn.header.GUID = BCDesignUtils.GetStringBytes(wallOpening.Header.GUID);
            wallOpn.jack = GetProduct(wallOpening.Jack.Product);
            wallOpn.kingLeft = GetProduct(wallOpening.King.Product);
            wallOpn.kingRight = GetProduct(wallOpening.King.Product);

            return wallOpn;
        }

        /// <summary>
        /// Copies only material ID, rotation and ply count. Dimensions, spacing and cost stay
        /// unset, unlike in the IProduct overload further down.
        /// </summary>
        public Product GetProduct(DordatixDesignEngine.IWallProduct wallProduct)
        {
            var product = new Product()
            {
                materialID = wallProduct.MaterialID,
                isRotated = wallProduct.IsRotated,
                plies = wallProduct.Plies
            };
            return product;
        }

        /// <summary>
        /// Appends one validation code for each wall feature the payload flags. Each code is added
        /// at most once per call, but a second call on the same payload adds the codes again. The
        /// plate checks read the lists after CreateWallPlates has merged collinear plates, so this
        /// must run after it.
        /// </summary>
        public void GetValidations(DordatixDesignEngine.IWallGeometry wallGeom, WallPayload wall)
        {
            if (wallGeom.BeamPockets.Count > 0)
            {
                wall.validationColl.Add(AlveRen.WallValidationCode.BeamPocket);
            }
            if (wallGeom.Junctions.Count > 0)
            {
                wall.validationColl.Add(AlveRen.WallValidationCode.WallJunction);
            }
            if (wallGeom.LeftCorner != null || wallGeom.RightCorner != null)
            {
                wall.validationColl.Add(AlveRen.WallValidationCode.Corner);
            }
            if (wallGeom.CommonStud.Product.IsRotated || wallGeom.Openings.Any(x => x.Jack.Product.IsRotated || x.King.Product.IsRotated))
            {
                wall.validationColl.Add(AlveRen.WallValidationCode.RotatedStudOrJack);
            }
            if (wallGeom.Openings.Any(x => x.HeaderPosition == DordatixDesignEngine.HeaderPosition.OutofPlane))
            {
                wall.validationColl.Add(AlveRen.WallValidationCode.OutOfPlaneHeader);
            }
            if (wallGeom.Openings.Any(x => x.Type == DordatixDesignEngine.OpeningType.BrickLedge))
            {
                wall.validationColl.Add(AlveRen.WallValidationCode.BrickLedge);
            }
            //Multi Sloped Wall
            if (wall.topPlateColl.Count > 2)
            {
                // These counts are taken after merging: more than two remaining top plates counts
                // as multi-sloped, and more than one bottom plate as multi-level.
                wall.validationColl.Add(AlveRen.WallValidationCode.MultiSlopedWall);
            }

            //Multi Level Wall
            if (wall.bottomPlateColl.Count > 1)
            {
                wall.validationColl.Add(AlveRen.WallValidationCode.MultiLevelWall);
            }

            //Slopes Don't Match
            //we ony allo wtwo top plates and one bottom plate
            for (int i = 0; i < wall.topPlateColl.Count - 1; i++)
            {
                // The first gap larger than _lenghtTol between one top plate's end height and the
                // next plate's start height adds a single code, and the loop stops there. Bottom
                // plates are checked the same way below with their own code. Example: a plate
                // ending at 100 followed by one starting at 100.5 is flagged.
                if (Math.Abs(wall.topPlateColl[i].endHeight - wall.topPlateColl[i + 1].startHeight) > _lenghtTol)
                {
                    wall.validationColl.Add(AlveRen.WallValidationCode.SlopesDontMatch);
                    break;
                }
            }

            for (int i = 0; i < wall.bottomPlateColl.Count - 1; i++)
            {
                if (Math.Abs(wall.bottomPlateColl[i].endHeight - wall.bottomPlateColl[i + 1].startHeight) > _lenghtTol)
                {
                    wall.validationColl.Add(AlveRen.WallValidationCode.LvlPlatesDontMatch);
                    break;
                }
            }
        }

        /// <summary>
        /// Creates a Wall Payload (for Bates 2 Design Engine) from a Wall Geometry (for Framer Wall Design Engine)
        /// </summary>
        /// <param name="wallGeom">IWallGeometry - Wall Geometry from the GeomWall that needs to be converted to a Wall Payload</param>
        /// <returns>WallPayload - The Wall Payload that encompasses the settings from the Wall Geometry</returns>
        public WallPayload CreateWallPayload(DordatixDesignEngine.IWallGeometry wallGeom)
        {
            // Bearing analysis is always enabled and the offset is fixed at 0. A null or empty
            // geometry GUID leaves wall.GUID unset.
            WallPayload wall = new WallPayload();

            wall.bAllowBearingAnalysis = true;
            wall.ocs = wallGeom.OnCenterSpacing;
            wall.offset = 0;
            wall.name = wallGeom.Label;
            if (!string.IsNullOrEmpty(wallGeom.GUID))
            {
                wall.GUID = BCDesignUtils.GetStringBytes(wallGeom.GUID);
            }

            wall.generatedStudProduct = GetProduct(wallGeom.CommonStud.Product);

            int index = 1;
            foreach (var card in wallGeom.Openings)
            {
                wall.openingColl.Add(CreateWallOpening(card, index));
                index++;
            }

            // Plates must be built before GetValidations, which reads the merged plate lists.
            CreateWallPlates(wallGeom, wall);
            GetValidations(wallGeom, wall);
            return wall;
        }

        #region Payload Objects

        /// <summary>
        /// Returns null for a null payload. Otherwise it fills the fields shared by all horizontal
        /// members: base member data, deflection criteria when given, length in inches, the entity
        /// ID (also used as GUID) and the importance factor. Regional data, when present, is cast
        /// directly to the NBCC interface to read the occupancy category. Without regional data,
        /// the importance factor is computed from an empty category and the part number stays
        /// unset.
        /// </summary>
        public virtual AlveRen.MemberPayload CreateHorizontalMemberPayload(Lormenix.Design.IMemberPayload payload, Lormenix.Design.IProduct product)
        {
            if (payload == null)
            {
                return null;
            }

            MemberPayload MP = null;


            MP = CreateMemberPayload(payload, product);

            MP.horizontalMemberPayload = new HorizontalMemberPayloadDTO();

            if (payload.DeflectionCriteria != null)
            {
                MP.horizontalMemberPayload.deflectionCriteriaHorizontalMember = CreateDeflectionCriteriaHorizontalMember(payload.DeflectionCriteria);
            }

            MP.horizontalMemberPayload.length = payload.Length(LengthMeasurementUnit.Inches);
            MP.entityID = BCDesignUtils.GetStringBytes(payload.EntityID.ToString());
            MP.GUID = MP.entityID;
            if (payload.RegionalPayloadData != null)
            {
                Lormenix.Design.NbccOccupancyCategory occCategory = ((Lormenix.Design.INbccRegionalPayloadData)payload.RegionalPayloadData).OccupancyCategory;
                MP.importanceFactorEnum = fromFramer.GetImportanceFactor(occCategory.ToString(), payload.BuildingImportance, false);
                MP.partNumberEnum = fromFramer.GetPartNumber(occCategory.ToString());
            }
            else
            {
                MP.importanceFactorEnum = fromFramer.GetImportanceFactor(string.Empty, payload.BuildingImportance, true);
            }
            return MP;
        }

        /// <summary>
        /// The cast makes the call bind to the IMemberPayload overload, which builds the common
        /// fields, rather than calling this method again. ProtoConverter receives MP by reference
        /// and writes the XML representation and the supports into it. After that come floor
        /// performance, slope in degrees, and bracing and end cut, set through the shared
        /// converter.
        /// </summary>
        public virtual AlveRen.MemberPayload CreateHorizontalMemberPayload(Lormenix.Design.IHorizontalMemberPayload payload, Lormenix.Design.IProduct product)
        {
            MemberPayload MP = CreateHorizontalMemberPayload(payload as Lormenix.Design.IMemberPayload, product);
            if (MP == null)
            {
                return null;
            }

            var buildingCode = fromFramer.GetBCDesignMethod(payload.BuildingCode.ToString());
            var converter = new ProtoConverter(ref MP, true, buildingCode);
            converter.GetXMLRepresentation(payload, product);
            converter.WriteSupports(payload.Supports, payload, false);

            if (payload.Performance != null)
            {
                MP.horizontalMemberPayload.floorPerformance = CreateFloorPerformance(payload.Performance, payload.MemberType, buildingCode);
            }
            MP.horizontalMemberPayload.fullySupported = payload.FullySupported;
            MP.horizontalMemberPayload.slope = payload.Slope(AngleMeasurementUnit.Degree);

            MP.horizontalMemberPayload.horizontalBracingDetails = new HorizontalMemberPayloadDTO.HorizontalBracingDetails();
            // Any member type other than Girder or Joist is treated as a trimmer when bracing is
            // set.
            Boolean bTrimmer = payload.MemberType != DesignEngineMemberType.Girder && payload.MemberType != DesignEngineMemberType.Joist;
            var topUnbraced = payload.Bracing.UnbracedLengthAtTop(LengthMeasurementUnit.Inches);
            var bottomUnbraced = payload.Bracing.UnbracedLengthAtBottom(LengthMeasurementUnit.Inches);
            double nSlope = payload.Slope(AngleMeasurementUnit.Degree);
            fromFramer.SetHorizontalMemberPayloadBracing(MP.horizontalMemberPayload, bTrimmer, payload.Bracing.CustomMemberBracingUsed, topUnbraced, bottomUnbraced);
            fromFramer.SetHorizontalMemberPayloadEndCut(MP.horizontalMemberPayload, nSlope, payload.StartEndCutCondition.ToString());
            return MP;
        }

        /// <summary>
        /// Builds a column payload. Loads are added in a fixed order: axial loads except those
        /// whose origin is ForceEstimated, then primary-axis distributed and concentrated loads,
        /// then alternate-axis distributed and concentrated loads. The Get helpers negate every
        /// magnitude. ProtoConverter consolidates the vertical loads at the end, after all loads
        /// and supports are in place.
        /// </summary>
        public virtual AlveRen.MemberPayload CreateVerticalMemberPayload(Lormenix.Design.IVerticalMemberPayload payload, Lormenix.Design.IProduct product)
        {
            MemberPayload MP = null;

            if (payload != null)
            {
                MP = CreateMemberPayload(payload, product);
                MP.verticalMemberPayload = new VerticalMemberPayloadDTO();

                foreach (IAxialLoad load in payload.Loads.GetAxialLoads())
                {
                    if (load.Origin != LoadOriginType.ForceEstimated)
                    {
                        MP.loadColl.Add(GetColumnAxialLoad(load, product.IsRotated));
                    }
                }

                // bAlternate picks the EDGE_ load types for the primary axis and switches to the
                // ALT_ types once it is set to true.
                bool bAlternate = false;
                foreach (IDistributedLoad load in payload.Loads.GetDistributedLoads())
                {
                    MP.loadColl.Add(GetColumnDistributedLoad(load, product.IsRotated, bAlternate));
                }

                foreach (IConcentratedLoad load in payload.Loads.GetConcentratedLoads())
                {
                    MP.loadColl.Add(GetColumnConcentratedLoad(load, product.IsRotated, bAlternate));
                }

                bAlternate = true;
                foreach (IDistributedLoad load in payload.Loads.GetAlternateAxisDistributedLoads())
                {
                    MP.loadColl.Add(GetColumnDistributedLoad(load, product.IsRotated, bAlternate));
                }

                foreach (IConcentratedLoad load in payload.Loads.GetAlternateAxisConcentratedLoads())
                {
                    MP.loadColl.Add(GetColumnConcentratedLoad(load, product.IsRotated, bAlternate));
                }

                if (payload.DeflectionCriteria != null)
                {
                    MP.verticalMemberPayload.spanTotalLoadDeflection = CreateDeflectionCriteriaVerticalMember(payload.DeflectionCriteria);
                }
                MP.verticalMemberPayload.length = payload.Length(LengthMeasurementUnit.Inches);

                MP.verticalMemberPayload.repetitive = payload.Repetitive;
                MP.verticalMemberPayload.columnCap = payload.ColumnCap;
                MP.verticalMemberPayload.columnUsage = VerticalMemberPayloadDTO.ColumnUsageEnum.COLUMN_USAGE_BUILDING_COLUMN;

                if (payload.Bracing != null)
                {
                    VerticalMemberPayloadDTO.VerticalBracingDetails vbd = new VerticalMemberPayloadDTO.VerticalBracingDetails();
                    vbd.UnbracedLengthAlongStrongAxis =
                    payload.Bracing.UnbracedLengthAlongStrongAxis(LengthMeasurementUnit.Inches);
                    vbd.UnbracedLengthAlongWeakAxis =
                    payload.Bracing.UnbracedLengthAlongWeakAxis(LengthMeasurementUnit.Inches);
                    MP.verticalMemberPayload.bracingDetail = vbd;
                }

                // One lateral brace is always added at the top of the column, at an elevation
                // equal to the length in inches, with no sheathing on either axis.
                MP.verticalMemberPayload.braceColl.Add(new VerticalMemberPayloadDTO.LateralBracing()
                {
                    bracingLocationEnum = BracingLocationEnum.PRIMARYDIRECT,
                    SheathingOnStrongAxis = false,
                    SheathingOnWeakAxis = false,
                    elevation = MP.verticalMemberPayload.length
                });

                if (payload.Supports != null)
                {
                    foreach (ISupport support in payload.Supports)
                    {
                        CreateColumnSupport(support, payload, MP);
                    }
                }
            }

            // Residential uses the HD28 part and the payload's importance value cast directly to
            // the enum, so the two enums must share numbering. Commercial uses HD210 with standard
            // occupancy. Other categories leave part number and importance factor at their
            // defaults.
            if (payload.RegionalPayloadData != null)
            {
                Lormenix.Design.NbccOccupancyCategory occCategory = ((Lormenix.Design.INbccRegionalPayloadData)payload.RegionalPayloadData).OccupancyCategory;

                if (occCategory == Lormenix.Design.NbccOccupancyCategory.Residential)
                {
                    MP.partNumberEnum = AlveRen.MemberPayload.PartNumberEnum.HD28;
                    MP.importanceFactorEnum = (AlveRen.MemberPayload.ImportanceFactorEnum)payload.BuildingImportance;
                }
                else if (occCategory == Lormenix.Design.NbccOccupancyCategory.Commercial)
                {
                    MP.partNumberEnum = AlveRen.MemberPayload.PartNumberEnum.HD210;
                    MP.importanceFactorEnum = AlveRen.MemberPayload.ImportanceFactorEnum.OS__STANDARD_OCCUPANCY;
                }
            }
            else
            {
                MP.importanceFactorEnum = (AlveRen.MemberPayload.ImportanceFactorEnum)payload.BuildingImportance;
            }

            var buildingCode = fromFramer.GetBCDesignMethod(payload.BuildingCode.ToString());
            var converter = new ProtoConverter(ref MP, false, buildingCode);
            converter.ConsoldidateVerticalLoads(payload);
            return MP;
        }

        /// <summary>
        /// Converts one support into a calculation support on the vertical payload. Bearing
        /// condition is fixed to effective area, notch bevel to none and long bearing analysis to
        /// off. Positions, notch height and width are read in inches and strength in psi.
        /// </summary>
        private void CreateColumnSupport(LormeNix.Support.ISupport support, IVerticalMemberPayload payload, MemberPayload bcMemberPayload)
        {
            var bcSupport = new AlveRen.Support();

            bcSupport.longBearingAnalysis = false;

            var temp = support.Start(LengthMeasurementUnit.Feet);
            var w = support.End(LengthMeasurementUnit.Feet);
            // Length is End minus Start taken in feet, then converted to inches. Example: a
            // support from 0.5 ft to 0.8 ft is 0.3 ft, stored as 3.6 in.
            var l = UnitsAPI.Convert<LengthMeasurementUnit, float>((float)(w - temp), LengthMeasurementUnit.Feet, LengthMeasurementUnit.Inches);

            bcSupport.supportLength = l; // We need to pass in the length in inches so that the BCCalcAPI can use it later in the Anchor Bolts
            bcSupport.condition = Support.ConditionEnum.CONDITION_EFFECTIVE_AREA;
            bcSupport.configuration = fromFramer.GetSupportConfiguration(support.Configuration.ToString());
            bcSupport.end = support.End(LengthMeasurementUnit.Inches);
            bcSupport.notchingHeight = support.NotchingHeight(LengthMeasurementUnit.Inches);
            bcSupport.start = support.Start(LengthMeasurementUnit.Inches);
            bcSupport.strength = support.Strength(PressureMeasurementUnit.PoundForcePerSquareInch);
            bcSupport.width = support.WallWidth(LengthMeasurementUnit.Inches);
            switch (support.Type)
            {
                case LormeNix.Support.SupportType.FirstPly:
                    bcSupport.supportType = AlveRen.Support.SupportTypeEnum.SUPPORT_TYPE_SECOND_PLY;
                    break;
                case LormeNix.Support.SupportType.SecondPly:
                    bcSupport.supportType = AlveRen.Support.SupportTypeEnum.SUPPORT_TYPE_FIRST_PLY;
                    break;
                default:
                    bcSupport.supportType = AlveRen.Support.SupportTypeEnum.SUPPORT_TYPE_STRUT;
                    break;
            }
            bcSupport.notchBevel = Support.NotchBevelEnum.NOTCH_BEVEL_NONE;
            // Both the User compressive strength and any unlisted value fall back to
            // BEARING_MATERIAL_UNKNOWN.
            switch (support.CompressiveStrength)
            {
                case LormeNix.Support.CompressiveStrengthType.DF_SW_SP_Per:
                    bcSupport.material = AlveRen.Support.BearingMaterialTypeEnum.BEARING_MATERIAL_DF_SW_SP_PERP;
                    break;

                case LormeNix.Support.CompressiveStrengthType.HF_SPF:
                    bcSupport.material = AlveRen.Support.BearingMaterialTypeEnum.BEARING_MATERIAL_HF_SPF;
                    break;

                case LormeNix.Support.CompressiveStrengthType.SPF:
                    bcSupport.material = AlveRen.Support.BearingMaterialTypeEnum.BEARING_MATERIAL_SPF;
                    break;

                case LormeNix.Support.CompressiveStrengthType.User:
                    bcSupport.material = AlveRen.Support.BearingMaterialTypeEnum.BEARING_MATERIAL_UNKNOWN;
                    break;

                default:
                    bcSupport.material = AlveRen.Support.BearingMaterialTypeEnum.BEARING_MATERIAL_UNKNOWN;
                    break;
            }

            bcMemberPayload.verticalMemberPayload.supportColl.Add(bcSupport);
        }

        /// <summary>
        /// Decodes the byte text and maps the message level. An unmapped level throws
        /// NotImplementedException from GetDesignNoteMessageType.
        /// </summary>
        internal Lormenix.Design.Note CreateNote(RenteVio.Note note)
        {
            return Lormenix.Design.Note.NewInstance(CSUtil.StringUtil.GetStringFromByteArray(note.strText),
                note.includeInDesignSummary, note.includeInMemberReportDesignNotes, GetDesignNoteMessageType(note.messageType));
        }
        #endregion

        #region Solution Objects

        /// <summary>
        /// Builds a column result. Notes come first, then slenderness ratios and deflections when
        /// present. Interaction formulas are then added in a fixed order: compression, bending
        /// about EY, about EX, combined bending, tension, tension with bending about EX, about EY,
        /// and tension with bending. Crushing is taken from the first support solution only.
        /// Connection results are attached the same way as for horizontal spanning solutions.
        /// </summary>
        public virtual Lormenix.Design.ColumnSolution CreateColumnSolution(Solution solution, byte[] serializedSolution, AlveRen.ColumnSolution bcSolution,
            IProduct product, Guid guid)
        {
            var builder = new ColumnSolutionBuilder();

            builder.SetProduct(product);

            foreach (var note in solution.noteColl)
            {
                builder.AddNote(CreateNote(note));
            }

            if (bcSolution.beamSlendernessRatio != null)
            {
                builder.SetBeamSlendernessRatio(GetSlendernessRatio(bcSolution.beamSlendernessRatio));
            }

            if (bcSolution.columnSlendernessRatio != null)
            {
                builder.SetColumnSlendernessRatio(GetSlendernessRatio(bcSolution.columnSlendernessRatio));
            }

            if (bcSolution.deflectionInStrongAxis != null)
            {
                builder.SetDeflectionInStrongAxis(CreateDeflectionResults(bcSolution.deflectionInStrongAxis));
            }

            if (bcSolution.deflectionInWeakAxis != null)
            {
                builder.SetDeflectionInWeakAxis(CreateDeflectionResults(bcSolution.deflectionInWeakAxis));
            }

            if (bcSolution.compression != null)
            {
                builder.AddInteractionFormula(GetInteractionFormula(bcSolution.compression));
            }

            if (bcSolution.bendingEY != null)
            {
                builder.AddInteractionFormula(GetInteractionFormula(bcSolution.bendingEY));
            }

            if (bcSolution.bendingEX != null)
            {
                builder.AddInteractionFormula(GetInteractionFormula(bcSolution.bendingEX));
            }

            if (bcSolution.bending != null)
            {
                builder.AddInteractionFormula(GetInteractionFormula(bcSolution.bending));
            }

            if (bcSolution.tension != null)
            {
                builder.AddInteractionFormula(GetInteractionFormula(bcSolution.tension));
            }

            if (bcSolution.tensionBendingEX != null)
            {
                builder.AddInteractionFormula(GetInteractionFormula(bcSolution.tensionBendingEX));
            }

            if (bcSolution.tensionBendingEY != null)
            {
                builder.AddInteractionFormula(GetInteractionFormula(bcSolution.tensionBendingEY));
            }

            if (bcSolution.tensionAndBending != null)
            {
                builder.AddInteractionFormula(GetInteractionFormula(bcSolution.tensionAndBending));
            }

            if (bcSolution.supportSolutionColl != null && bcSolution.supportSolutionColl.Count > 0)
            {
                builder.SetCrushingResults(GetCrushingResults(bcSolution.supportSolutionColl[0], product));
            }

            // create the design calculations, which is what allows a solution to be reloaded
            var connectionResults = solution.connectionResults ?? new AlveRen.ConnectionResults();
            var fastenerPattern = Lormenix.Design.FastenerPattern.NoPattern;
            if (connectionResults.patternType == AlveRen.PatternTypeEnum.STAGGERED)
            {
                fastenerPattern = Lormenix.Design.FastenerPattern.Staggered;
            }
            builder.SetDesignCalculations(DesignCalculations.NewInstance(guid, "", serializedSolution,
                    Lormenix.Design.ConnectionResults.NewInstance(
                    CSUtil.StringUtil.GetStringFromByteArray(connectionResults.strDescription),
                        connectionResults.numRows, (float)connectionResults.ocSpacing, LengthMeasurementUnit.Inches, fastenerPattern)));

            return builder.CreateSolution();
        }
        #endregion

        #region Other Objects/Enums

        /// <summary>
        /// File location, file name and member details are always copied. Job fields are filled
        /// only when the job collection has entries; each is looked up by its display key, and an
        /// absent key leaves that field null.
        /// </summary>
        internal AlveRen.ReportInformation CreateReportInformation(Lormenix.Design.IReportInformation reportInfo)
        {
            var ri = new AlveRen.ReportInformation();
            ri.strProjectFilelocation = reportInfo.ReportInfo.FileLocation;
            ri.strProjectFileName = reportInfo.ReportInfo.FileName;
            ri.memberInfo = new AlveRen.MemberInfo();
            ri.memberInfo.DesignTag = reportInfo.MemberInfo.DesignTag;
            ri.memberInfo.Label = reportInfo.MemberInfo.Label;
            ri.memberInfo.Level = reportInfo.MemberInfo.Level;
            ri.memberInfo.SelectedproductName = reportInfo.MemberInfo.SelectedProductName;

            if (reportInfo.ReportInfo.JobInfoCollection == null || reportInfo.ReportInfo.JobInfoCollection.Count <= 0)
            {
                return ri;
            }

            ri.strProjectName = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "Job Name");
            ri.strAddress = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "Job Address");
            ri.strSpecifier = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "Specifier");
            ri.strCity = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "City");
            ri.strState = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "State");
            ri.strZip = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "Zip/Postal");
            ri.strDesigner = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "Designer");
            ri.strCustomer = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "Customer");
            ri.strCompany = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "Company");
            ri.strMisc = GetWindows1252StringsFromDict(reportInfo.ReportInfo.JobInfoCollection, "Misc");
            return ri;
        }

        /// <summary>
        /// Turns the report's consolidated loads into calculation loads, skipping Self Weight
        /// sources. Each source yields at most two loads, one collecting positive components and
        /// one collecting negative components. Each is created on the first detail with a nonzero
        /// value at either end, so a source with only positive values gives one load. If any
        /// detail's load type cannot be mapped, the method returns null and discards everything
        /// built so far.
        /// </summary>
        internal List<GenericLoad> GetConsolidateLoad(Lormenix.Design.IReportInformation reportInfo, MemberPayload payload)
        {
            HorizontalMemberPayloadDTO horizontalMemberPayload = payload.horizontalMemberPayload;
            VerticalMemberPayloadDTO verticalMemberPayload = payload.verticalMemberPayload;

            // The interface is cast with as, so the consolidated collection is reachable only when
            // the object really is a Lormenix.Design.ReportInformation.
            Lormenix.Design.ReportInformation ReportInfoLocal = reportInfo as Lormenix.Design.ReportInformation; //temp cast to ReportInformation to get to the Consolidated Loads

            var currentLengthUnit = LengthMeasurementUnit.Feet;
            var currentForceUnit = ForceMeasurementUnit.KiloPoundForce;
            var currentLineLoadUnit = LineLoadMeasurementUnit.PoundForcePerInch;

            List<GenericLoad> lstBCConsLoads = new List<GenericLoad>();

            // identifier runs across all sources. SetConsolidatedLoadParam gives each new load the
            // current value and returns that value plus one, so loads are numbered 1, 2, 3 in
            // creation order.
            int identifier = 1;
            foreach (Lormenix.Design.ConsolidatedLoadInformation ConLoadInfo in ReportInfoLocal.ConsolidatedLoadCollection)
            {
                if (ConLoadInfo.ConsolidatedLoadSource == "Self Weight") //excluded self weights
                    continue;

                GenericLoad bcPosConsLoad = null;
                GenericLoad bcNegConsLoad = null;

                foreach (Lormenix.Design.IConsolidatedLoadDetails conLoadDetail in ConLoadInfo.Loads)
                {
                    Lormenix.Design.ConsolidatedLoadDetails loadDetail = (Lormenix.Design.ConsolidatedLoadDetails)conLoadDetail;

                    if (loadDetail.Load(currentForceUnit) != 0.0 || loadDetail.LoadEnd(currentForceUnit) != 0.0)
                    {
                        if (bcPosConsLoad == null)
                        {
                            bcPosConsLoad = new GenericLoad();

                            identifier = SetConsolidatedLoadParam(horizontalMemberPayload, verticalMemberPayload, identifier, ConLoadInfo, bcPosConsLoad, currentLengthUnit);

                            lstBCConsLoads.Add(bcPosConsLoad);

                            string loadDescription = loadDetail.UserLoadNote;

                            // A user note replaces the source description unless it is empty or a
                            // single dash.
                            if (!string.IsNullOrEmpty(loadDescription) && loadDescription != "-")
                            {
                                bcPosConsLoad.load.description = loadDescription;
                            }
                        }

                        var bcLoadComp = new LoadComponent();

                        if (!Utility.GetLoadType(loadDetail.LoadType, bcLoadComp))
                        {
                            return null;
                        }

                        // Point shapes (horizontal POINT or column POINT_AXIAL) keep their
                        // magnitudes as forces in pounds. Every other shape is passed through the
                        // per-inch to per-foot line load conversion, a factor of 12. Once any of
                        // its details is tapered, the load type becomes TAPERED.
                        if (bcPosConsLoad.loadType == GenericLoadType.POINT ||
                            bcPosConsLoad.loadType == GenericLoadType.POINT_AXIAL)
                        {
                            //convert into pounds 
                            bcLoadComp.startValue = loadDetail.Load(ForceMeasurementUnit.PoundForce);
                            bcLoadComp.endValue = loadDetail.LoadEnd(ForceMeasurementUnit.PoundForce);
                        }
                        else
                        {
                            bcLoadComp.startValue = UnitsAPI.Convert<LineLoadMeasurementUnit, float>(loadDetail.Load(currentForceUnit), currentLineLoadUnit, LineLoadMeasurementUnit.PoundForcePerFoot);
                            bcLoadComp.endValue = UnitsAPI.Convert<LineLoadMeasurementUnit, float>(loadDetail.LoadEnd(currentForceUnit), currentLineLoadUnit, LineLoadMeasurementUnit.PoundForcePerFoot);
                            if (loadDetail.IsTapered)
                            {
                                bcPosConsLoad.loadType = GenericLoadType.TAPERED;
                            }
                        }

                        bcPosConsLoad.load.loadComponentColl.Add(bcLoadComp);
                    }


                    // The negative part of the same detail goes into a separate load object, so
                    // one detail can add a component to both loads.
                    if (loadDetail.NegativeLoad(currentForceUnit) != 0.0 || loadDetail.NegativeLoadEnd(currentForceUnit) != 0.0)
                    {
                        if (bcNegConsLoad == null)
                        {
                            bcNegConsLoad = new GenericLoad();
                            identifier = SetConsolidatedLoadParam(horizontalMemberPayload, verticalMemberPayload, identifier, ConLoadInfo, bcNegConsLoad, currentLengthUnit);

                            lstBCConsLoads.Add(bcNegConsLoad);

                            string loadDescription = loadDetail.UserLoadNote;

                            if (!string.IsNullOrEmpty(loadDescription) && loadDescription != "-")
                            {
                                bcNegConsLoad.load.description = loadDescription;
                            }

                        }

                        var bcNegLoadComp = new LoadComponent();

                        if (!Utility.GetLoadType(loadDetail.LoadType, bcNegLoadComp))
                        {
                            return null;
                        }

                        if (bcNegConsLoad.loadType == GenericLoadType.POINT ||
                            bcNegConsLoad.loadType == GenericLoadType.POINT_AXIAL)
                        {
                            //convert into pounds 
                            bcNegLoadComp.startValue = loadDetail.NegativeLoad(ForceMeasurementUnit.PoundForce);
                            bcNegLoadComp.endValue = loadDetail.NegativeLoadEnd(ForceMeasurementUnit.PoundForce);
                        }
                        else
                        {
                            bcNegLoadComp.startValue = UnitsAPI.Convert<LineLoadMeasurementUnit, float>(loadDetail.NegativeLoad(currentForceUnit), currentLineLoadUnit, LineLoadMeasurementUnit.PoundForcePerFoot);
                            bcNegLoadComp.endValue = UnitsAPI.Convert<LineLoadMeasurementUnit, float>(loadDetail.NegativeLoadEnd(currentForceUnit), currentLineLoadUnit, LineLoadMeasurementUnit.PoundForcePerFoot);
                            if (loadDetail.IsTapered)
                            {
                                bcNegConsLoad.loadType = GenericLoadType.TAPERED;
                            }
                        }

                        bcNegConsLoad.load.loadComponentColl.Add(bcNegLoadComp);
                    }
                }
            }

            return lstBCConsLoads;
        }


        /// <summary>
        /// Creates the load and sets its ID from ident, then returns ident plus one for the next
        /// load. Example: called with 4, the load gets ID 4 and 5 is returned. The category is
        /// always in-place.
        /// </summary>
        private int SetConsolidatedLoadParam(HorizontalMemberPayloadDTO horizontalMemberPayload, VerticalMemberPayloadDTO verticalMemberPayload, int ident, Lormenix.Design.ConsolidatedLoadInformation ConInfo, GenericLoad bcConsLoad, LengthMeasurementUnit currentLengthUnit)
        {
            bcConsLoad.load = new Load();
            bcConsLoad.load.loadID = ident++;
            bcConsLoad.category = GenericLoadCategory.IN_PLACE;

            var consolidatedLoadStart = ConInfo.ConsolidatedLoadStart(LengthMeasurementUnit.Inches);
            var consolidatedLoadEnd = ConInfo.ConsolidatedLoadEnd(LengthMeasurementUnit.Inches);
            bcConsLoad.load.description = ConInfo.ConsolidatedLoadSource;
            bcConsLoad.loadType = GetLoadShape(ConInfo.ConsolidatedLoadType);
            float memberLength;
            // For a column the load is always axial, and positions are measured from the opposite
            // end: on a 96 in column a load at 10 in is stored at 86 in. Horizontal members get
            // UNIFORM or POINT from IsLineLoad, the matching load type enum, and a side taken from
            // the load location.
            if (verticalMemberPayload != null)
            {
                memberLength = (float)verticalMemberPayload.length;
                bcConsLoad.loadType = GenericLoadType.POINT_AXIAL;
                consolidatedLoadStart = memberLength - consolidatedLoadStart;
                consolidatedLoadEnd = memberLength - consolidatedLoadEnd;
            }
            else
            {
                memberLength = (float)horizontalMemberPayload.length;
                bcConsLoad.loadType = ConInfo.IsLineLoad ? GenericLoadType.UNIFORM : GenericLoadType.POINT;
                bcConsLoad.load.loadTypeEnum = ConInfo.IsLineLoad ? AlveRen.LoadTypeEnum.STANDARD_MEMBER_LOAD : AlveRen.LoadTypeEnum.POINT_LOAD;
                bcConsLoad.load.sideLoadTypeEnum = fromFramer.GetSideLoadType(ConInfo.LoadLocation); // center, top, or bottom
            }

            // Only the start is clamped, from below at 0, and only the end, from above at the
            // member length. Example: start -2 and end 130 on a 120 in member become 0 and 120.
            consolidatedLoadStart = Math.Max(consolidatedLoadStart, 0);
            consolidatedLoadEnd = Math.Min(consolidatedLoadEnd, memberLength);
            bcConsLoad.load.start = consolidatedLoadStart;
            bcConsLoad.load.end = consolidatedLoadEnd;
            return ident;
        }

        /// <summary>
        /// Adds one fixed general error note first, then one note per validation error with its
        /// decoded description. All notes go to both the design summary and the member report, with
        /// no message level.
        /// </summary>
        internal void ConvertValidationErrorsToNotes(IEnumerable<RenteVio.ValidationResult> errors, ICollection<Lormenix.Design.Note> notes)
        {
            var errorMessage = "Error(s) occurred during design. Please contact Dordatix Software Support.";

            notes.Add(Lormenix.Design.Note.NewInstance(errorMessage, true, true, DesignNoteMessageType.None));

            foreach (var error in errors)
            {
                notes.Add(Lormenix.Design.Note.NewInstance(CSUtil.StringUtil.GetStringFromByteArray(error.description), true, true, DesignNoteMessageType.None));
            }
        }

        /// <summary>
        /// Builds the floor payload in two passes: every sheet element becomes a container, then
        /// each linear element not excluded by SkipLinearElement becomes a member. progress is
        /// optional; when it is null, every progress call is skipped. Each enumeration is copied
        /// with ToList before iterating.
        /// </summary>
        public virtual FloorPayload CreateFloorPayload(DordatixDesignEngine.IFEMSystem floor, DordatixDesignEngine.IProgressBarHandler progress)
        {
            FloorPayload bcFloor = new FloorPayload();

            //FloorContainers
            int i = 0;
            var floorContainers = floor.SheetElements;

            progress?.Initialize(floorContainers.Count, 1);
            i = 0;

            foreach (var cmp in floorContainers.ToList())
            {
                ++i;
                // For containers the counter reaches the total. For linear elements it advances
                // only for kept members while the total shown is the full element count, so the
                // display can finish below the total.
                progress?.Increment(i, $"Creating floor container:{cmp.Name} ({i}/{floorContainers.Count})");
                FloorContainer bcFlrCtn = CreateFloorContainer(cmp);
                bcFloor.containerColl.Add(bcFlrCtn);
            }
            progress?.Clear();

            //LinearElements
            var linearElements = floor.LinearElements;
            progress?.Initialize(linearElements.Count, 1);
            i = 0;
            foreach (var lin in linearElements.ToList())
            {
                if (!SkipLinearElement(lin))
                {
                    ++i;
                    progress?.Increment(i, $"Creating linear element:{lin.Name} ({i}/{linearElements.Count})");
                    FloorMember flrMem = CreateFloorMember(lin, floor);
                    // Removes loads whose GUID, read as a Guid, equals the GUID of an element this
                    // member is connected to. The walk runs backwards so that RemoveAt does not
                    // shift loads not yet visited. new Guid(byte[]) needs exactly 16 bytes, so
                    // each load GUID must be a 16-byte array.
                    for (int index = flrMem.memberPayload.loadColl.Count - 1; index >= 0; index--)
                    {
                        if (flrMem.connectionColl.Any(x => BCDesignUtils.GetString(x.otherElementGUID) == new Guid(flrMem.memberPayload.loadColl[index].GUID).ToString()))
                        {
                            flrMem.memberPayload.loadColl.RemoveAt(index);
                        }
                    }
                    bcFloor.memberColl.Add(flrMem);
                }
            }
            progress?.Clear();
            return bcFloor;
        }

        /// <summary>
        /// Point-load elements without supports, and all striping, girder, column and wall
        /// elements, are left out of the floor members. GetConnection uses the same test, so
        /// connections to these elements are dropped as well.
        /// </summary>
        bool SkipLinearElement(DordatixDesignEngine.IFEMLinearElement lin)
        {
            var str = lin.StructuralType;
            if (lin.MemberPayload.Supports.Count() == 0 && str == Daldaren.ServiceInterfaces.StructuralType.PointLoad) return true;

            return (str == Daldaren.ServiceInterfaces.StructuralType.Striping || str == Daldaren.ServiceInterfaces.StructuralType.Girder || str == Daldaren.ServiceInterfaces.StructuralType.Column || str == Daldaren.ServiceInterfaces.StructuralType.Wall);
        }


        #region StructuralModel
        /// <summary>
        /// Copies the outline, each opening's corners and the floor performance. It then builds
        /// sheathing candidates by pairing every considered material with each of five standard
        /// spacings (12, 16, 19.2, 24 and 32 in, stored in metres), so three materials give fifteen
        /// entries. Thickness is stored in inches.
        /// </summary>
        private FloorContainer CreateFloorContainer(DordatixDesignEngine.IFEMFloorContainer ctn)
        {
            FloorContainer bcFlrCtn = new FloorContainer();
            foreach (var ctnEdge in ctn.EdgePoints)
            {
                bcFlrCtn.edgesColl.Add(CreateFloorPosition(ctnEdge));
            }
            foreach (var opn in ctn.Openings)
            {
                var bcOpn = new FloorOpening();
                bcFlrCtn.openingColl.Add(bcOpn);
                foreach (var opnCrn in opn)
                {
                    bcOpn.cornerColl.Add(CreateFloorPosition(opnCrn));
                }
            }
            bcFlrCtn.floorPerformance = CreateFloorPerformance(ctn.FloorPerformance);

            var standardOCSs = new List<double> { 12.0 * INCH_TO_METER, 16.0 * INCH_TO_METER, 19.2 * INCH_TO_METER, 24.0 * INCH_TO_METER, 32.0 * INCH_TO_METER };
            foreach (var consider in ctn.ConsiderList)
            {
                foreach (var ocs in standardOCSs)
                {
                    FloorSheating bcSheat = new FloorSheating();
                    bcSheat.ocs = ocs;
                    bcSheat.dSheatingThickness = consider.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inches);
                    bcSheat.cost = consider.MaterialDetails.Cost;
                    String id = consider.MaterialDetails.ID.ToString();
                    bcSheat.GUID = BCDesignUtils.GetStringBytes(id);
                    bcFlrCtn.sheatingConsiderList.Add(bcSheat);
                }
            }

            bcFlrCtn.GUID = BCDesignUtils.GetStringBytes(ctn.Reference);

            return bcFlrCtn;
        }


        /// <summary>
        /// Builds one floor member. A point-load element becomes a girder unless it has exactly one
        /// support spanning the whole member length within _lenghtTol, in which case it keeps its
        /// own type. All other types are cast straight across, which requires the two enums to
        /// share numeric values. Returns null when the payload cannot be built.
        /// </summary>
        private FloorMember CreateFloorMember(DordatixDesignEngine.IFEMLinearElement linElement, DordatixDesignEngine.IFEMSystem floor)
        {
            MemberPayload bcMemberPayload = CreateHorizontalMemberPayload(linElement.MemberPayload, linElement.MemberPayload.DefaultProduct);
            if (bcMemberPayload == null)
            {
                return null;
            }

            // GetProduct without closest match leaves materialID at 0 for a non-numeric ID. This
            // check catches that case and rebuilds the product through the dimension lookup.
            if (bcMemberPayload.product == null || bcMemberPayload.product.materialID == 0)
            {
                bcMemberPayload.product = GetProduct(linElement.MemberPayload.DefaultProduct, true);
            }

            FloorMember bcFloorMember = new FloorMember();
            bool isPointLoad = linElement.StructuralType == Daldaren.ServiceInterfaces.StructuralType.PointLoad;
            bool isPartial = false;
            if (isPointLoad)
            {
                if (linElement.Supports.Count() == 1)
                {
                    var memLength = linElement.MemberPayload.Length(LengthMeasurementUnit.Inches);
                    var support = linElement.Supports.ElementAt(0);
                    var fNorth = support.Support.Start(LengthMeasurementUnit.Inches);
                    var fSouth = support.Support.End(LengthMeasurementUnit.Inches);
                    // Example: on a 120 in member, a single support from 0 to 120 sets isPartial,
                    // so the element keeps its type; a support from 0 to 3.5 does not, and the
                    // element becomes a girder.
                    var scaleFactor = fSouth - fNorth;
                    isPartial = CSUtil.MathFunctions.ApproxEquals(scaleFactor, memLength, _lenghtTol);
                }
            }

            if (isPointLoad && !isPartial)
            {
                bcFloorMember.structuralType = AlveRen.StructuralType.FLOOR_LINEAR_GIRDER;
            }
            else
            {
                bcFloorMember.structuralType = (AlveRen.StructuralType)linElement.StructuralType; 
            }
            bcFloorMember.GUID = CSUtil.StringUtil.GetByteArrayFromString(linElement.Reference);
            bcFloorMember.memberPayload = bcMemberPayload;

            foreach (Lormenix.Design.IProduct consider in linElement.MemberPayload.ConsiderList)
            {
                bcFloorMember.productConsiderList.Add(GetProduct(consider, true));
            }

            // The conversion angle is stored with its sign reversed.
            bcFloorMember.conversionAngle = -linElement.ConversionAngle;
            bcFloorMember.conversionPoint = CreateFloorPosition(linElement.ConversionPoint);
            
            // The first connection that joins this element to a sheet supplies the floor
            // performance and the container GUID. Without one, the member gets an empty
            // FloorPerformance.
            var containerPayload = GetSheathing(linElement, floor);
            if (containerPayload != null)
            {
                if (containerPayload.FloorPerformance != null)
                {
                    bcMemberPayload.horizontalMemberPayload.floorPerformance = CreateFloorPerformance(containerPayload.FloorPerformance, DesignEngineMemberType.Floor);
                }
                bcFloorMember.containerGUID = BCDesignUtils.GetStringBytes(containerPayload.Reference);
            }
            else
            {
                bcMemberPayload.horizontalMemberPayload.floorPerformance = new AlveRen.FloorPerformance() ;
            }
             
            bcFloorMember.connectionColl.Clear();
            bcFloorMember.connectionColl.AddRange(CreateConnectionList(linElement, floor));

            //we have to override supports for the FloorMember model because it is not using the more advanced models like VerticalMemberPayloadDTO.
            //The HorizontalMemberPayloadDTO doesn't inherent the interface.
            var converter = new ProtoConverter(ref bcMemberPayload, false);
            converter.GetXMLRepresentation(linElement.MemberPayload, linElement.MemberPayload.DefaultProduct);
            // Supports are consolidated first, so overlapping or butting bearings reach
            // WriteSupports as single supports. The column flag is passed for column elements.
            var consolidatedSupports = GetConsolidatedSupport(linElement.Supports, linElement.MemberPayload.Length(LengthMeasurementUnit.Inches));
            converter.WriteSupports(consolidatedSupports, linElement.MemberPayload, linElement.StructuralType == Daldaren.ServiceInterfaces.StructuralType.Column);

            //we may want to reevaluate the design method when we do this:
            bcMemberPayload.horizontalMemberPayload.slope = 0.0F;
            // Whatever was written earlier, bracing on both edges is always set to TS150
            // effective, and slope has just been forced to 0.
            if (bcMemberPayload.horizontalMemberPayload.horizontalBracingDetails == null)
            {
                bcMemberPayload.horizontalMemberPayload.horizontalBracingDetails = new HorizontalMemberPayloadDTO.HorizontalBracingDetails();
            }
            bcMemberPayload.horizontalMemberPayload.horizontalBracingDetails.memberBracingTypeTop = HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.MEMBER_BRACING_TYPE_EFFECTIVE_TS150;
            bcMemberPayload.horizontalMemberPayload.horizontalBracingDetails.memberBracingTypeBottom = HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.MEMBER_BRACING_TYPE_EFFECTIVE_TS150;

            if (linElement.StructuralType == Daldaren.ServiceInterfaces.StructuralType.Column)
            {
                bcFloorMember.structuralType = AlveRen.StructuralType.FLOOR_LINEAR_GIRDER;
            }
            return bcFloorMember;
        }

        /// <summary>
        /// A support with no combined supports passes through unchanged. Otherwise it and its
        /// combined supports are sorted by start, then end, and merged by the overload below. Each
        /// group is merged on its own, so supports from different groups are never merged together.
        /// </summary>
        public IEnumerable<LormeNix.Support.ISupport> GetConsolidatedSupport(IEnumerable<DordatixDesignEngine.IFEMSupport> unconsolidatedSupports, float memberLength)
        {
            List<BDESupport> FEMBDESupportCollection = new List<BDESupport>();
            foreach (DordatixDesignEngine.IFEMSupport FEMBDESupport in unconsolidatedSupports)
            {
                if (FEMBDESupport.CombinedSupports.Count() == 0)
                {
                    FEMBDESupportCollection.Add(new BDESupport(FEMBDESupport.Support));
                    continue;
                }
                var supports = FEMBDESupport.CombinedSupports.Select(x => x.Support).ToList();
                supports.Add(FEMBDESupport.Support);
                supports = supports.OrderBy(x => x.Start(LengthMeasurementUnit.Inches))
                                   .ThenBy(x => x.End(LengthMeasurementUnit.Inches))
                                   .ToList();
                FEMBDESupportCollection.AddRange(GetConsolidatedSupport(supports, memberLength));
            }
            return FEMBDESupportCollection;
        }

        //we do not have access to loads or reaction with only proportions given.
        //this algorithm only uses proportions and member length to determine is the support is overlapped by another.
        public IEnumerable<BDESupport> GetConsolidatedSupport(IEnumerable<LormeNix.Support.ISupport> unconsolidatedSupports, float memberLength)
        {
            // Each incoming support is compared in turn with the merged supports built so far. The
            // first one it overlaps or butts against absorbs it and the search stops; otherwise it
            // is appended as a new merged support. Input order matters because the butt test looks
            // only at the last merged support, which is why the caller sorts by start. dTol keeps
            // endpoints that merely touch from counting as overlap.
            float dTol = 0.001F;
            // Butt joints are found within 3.5 and huge hangers start at 14, in inches like the
            // supports.
            double dTol2 = 3.5;
            double dMinHangerSize = 14;
            List<BDESupport> FEMBDESupportCollection = new List<BDESupport>();
            foreach (LormeNix.Support.ISupport sup in unconsolidatedSupports)
            {                
                float Start = sup.Start(LengthMeasurementUnit.Inches);
                float End = sup.End(LengthMeasurementUnit.Inches);
                float Span = End - Start;
                float Centroid = (Start + End) / 2.0F;

                // A span of 14 in or more counts as a huge hanger.
                bool isHugeHanger = (Span >= dMinHangerSize);
                bool isCombined = false;
                           
                foreach(var cSup in FEMBDESupportCollection)
                {
                    float _Start = cSup.Start(LengthMeasurementUnit.Inches);
                    float _End = cSup.End(LengthMeasurementUnit.Inches);
                    float _Span = _End - _Start;
                    float _Centroid = (_Start + _End) / 2.0F;

                    bool _isHugeHanger = (_Span >= dMinHangerSize);

                    // The five tests count strict containment, each narrowed by dTol: either end
                    // of the merged support inside the new one, either end of the new one inside
                    // the merged one, or the new centroid inside the merged one. Example: merged
                    // 10-14 and new 12-16 score 2, from 14 lying inside 12-16 and 12 lying inside
                    // 10-14.
                    int doesSetOverlap = 0;
                    doesSetOverlap += ((_Start > (Start + dTol) && _Start < (End - dTol)) ? 1 : 0);//S_overlaps_new
                    doesSetOverlap += (_End > (Start + dTol) && _End < (End - dTol) ? 1 : 0);//E_overlaps_new
                    doesSetOverlap += (Start > (_Start + dTol) && Start < (_End - dTol) ? 1 : 0);//new_overlaps_S
                    doesSetOverlap += (End > (_Start + dTol) && End < (_End - dTol) ? 1 : 0);//new_overlaps_E
                    doesSetOverlap += (Centroid > (_Start + dTol) && Centroid < (_End - dTol) ? 1 : 0);//new_c_overlaps_S

                    bool _isButtJoint = false;
                    // A butt joint needs the last merged support, the same support type, and a gap
                    // under 3.5 in between the new start and the merged end, or between the new
                    // end and the merged start. Example: merged 0-3.5 and a new 5-8.5 of the same
                    // type butt with a 1.5 in gap.
                    _isButtJoint |= ((cSup == FEMBDESupportCollection.Last()) 
                        && (sup.Type == cSup.Type)
                        && ((Math.Abs(Start - _End) < dTol2) || (Math.Abs(End - _Start) < dTol2)));

                    // ORing with 0 or 1 leaves the value nonzero whenever any containment test or
                    // the butt joint holds.
                    int doesOverlap = (doesSetOverlap | (_isButtJoint ? 1 : 0));
                    if (doesOverlap != 0)
                    {
                        isCombined = true;                        
                        if (_isHugeHanger && isHugeHanger)
                        {
                            // When both are huge, the result has the union width but is centred on
                            // the span-weighted centroid, then clamped to the member. Example:
                            // 0-16 and 10-30 give width 30 and centroid (8*16 + 20*20)/36 ≈ 14.67,
                            // so about -0.33 to 29.67, clamped to 0 to 29.67.
                            float __Span = Math.Max(_End, End) - Math.Min(_Start, Start);
                            float __Centroid = (_Centroid * _Span + Centroid * Span) / (_Span + Span);
                            SetConsolidatedBearingStart(cSup, __Centroid - __Span / 2);
                            SetConsolidatedBearingEnd(cSup, __Centroid + __Span / 2, memberLength);
                        }
                        else if (_isHugeHanger || isHugeHanger)
                        {
                            // When only one is huge, the merged support is just widened to cover
                            // the new one. If the merged support is the huge one, the loop ends
                            // here with no type change; if the new one is huge, its type replaces
                            // the merged type.
                            if (Start < _Start) SetConsolidatedBearingStart(cSup, Start);
                            if (End > _End) SetConsolidatedBearingEnd(cSup, End, memberLength);
                            if (_isHugeHanger) break; //we don't care if huge hangers are singular or not
                            if (isHugeHanger) cSup.Type = sup.Type;
                            //this code is potentially combining different support types together. The HugeHanger check will take precedence to avoid such occurences.
                            //we could add a test to make sure they are the same type, but its more safe to assume It'll never encounter that issue.
                            break;
                        }
                        else
                        {
                            // When neither is huge, the widths are added rather than unioned, so
                            // the merged support grows by the new span. The exact comparison with
                            // 0 anchors the group at the member start. Example: 0-3.5 and a
                            // butting 5-8.5 become 0-7.
                            if ((Start == 0) || (_Start == 0))
                            {
                                //Set to far right of supports
                                SetConsolidatedBearingEnd(cSup, _Span + Span, memberLength);
                                if (_Start > 0) SetConsolidatedBearingStart(cSup, 0);
                                //Suppose the adorning supports are 2 and NB={1,3,4,7,8}.
                                //This loop will establish X={1,2} then X={1,2,3,4} followed by X={1,2,3,4,7} and concluded by X={1,2,3,4,7,8}
                                //where X is the consolidated support.
                            }
                            else if ((End == memberLength) || (_End == memberLength))
                            {
                                //Set to far left of supports
                                SetConsolidatedBearingStart(cSup, memberLength - (_Span + Span));
                                if (_End < memberLength) SetConsolidatedBearingEnd(cSup, memberLength, memberLength);
                            }
                            else
                            {
                                // Away from both ends, the summed width is centred on the
                                // span-weighted centroid. Example: 40-43.5 and 44-47.5 (centroids
                                // 41.75 and 45.75) give width 7 around 43.75, i.e. 40.25-47.25. At
                                // the member end the group is anchored the same way, ending at
                                // memberLength with the summed width measured back from it.
                                float __Span = (_Span + Span);
                                float __Centroid = (_Centroid * _Span + Centroid * Span) / __Span;
                                SetConsolidatedBearingStart(cSup, __Centroid - __Span/2);
                                SetConsolidatedBearingEnd(cSup, __Centroid + __Span / 2, memberLength);
                            }
                        }
                        // A merged support still of FirstPly type takes the incoming support's
                        // type.
                        if (cSup.Type == LormeNix.Support.SupportType.FirstPly)
                        {
                            //This code is used for slabs and platforms and NOT extensions.
                            //This code is only relavent after the data has been packeted and flown for extensions.
                            //This code may be in use by direct falls, but it will have no effect on those scenarios.
                            cSup.Type = sup.Type;
                        }
                        break;//exit from the loop one way or the other.
                    }
                }

                if (!isCombined)
                {
                    FEMBDESupportCollection.Add(new BDESupport(sup));
                    continue;
                }
            }
            return FEMBDESupportCollection;
        }

        /// <summary>
        /// Clamps the start to no less than 0 before writing it in inches.
        /// </summary>
        private void SetConsolidatedBearingStart(BDESupport sup, float fValue)
        {
            sup.SetStart(Math.Max(fValue, 0), LengthMeasurementUnit.Inches);
        }

        /// <summary>
        /// Clamps the end to no more than memberLength before writing it in inches.
        /// </summary>
        private void SetConsolidatedBearingEnd(BDESupport sup, float fValue, float memberLength)
        {
            sup.SetEnd(Math.Min(fValue, memberLength), LengthMeasurementUnit.Inches);
        }

        private AlveRen.Position CreateFloorPosition(DordatixDesignEngine.IFEMPoint point)
        {
            AlveRen.Position fPos = new AlveRen.Position()
            {
                pos_X = point.X,
                pos_Y = point.Y,
                pos_Z = point.Z
            };
            return fPos;
        }

        /// <summary>
        /// Returns the first sheet element linked to this element by any connection, in either
        /// direction, or null when there is none.
        /// </summary>
        private DordatixDesignEngine.IFEMFloorContainer GetSheathing(DordatixDesignEngine.IFEMLinearElement payload, DordatixDesignEngine.IFEMSystem floor)
        {
            foreach (var connection in floor.Connections.ToList())
            {
                if (payload.Reference == connection.Element1)
                {
                    foreach (var sheet in floor.SheetElements.ToList())
                    {
                        if (sheet.Reference == connection.Element2)
                        {
                            return sheet;
                        }
                    }
                }
                if (payload.Reference == connection.Element2)
                {
                    foreach (var sheet in floor.SheetElements.ToList())
                    {
                        if (sheet.Reference == connection.Element1)
                        {
                            return sheet;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// otherElementGUID holds the reference of lin, the element at the far end, not of the
        /// member being built.
        /// </summary>
        private FloorConnection CreateFloorConnection(DordatixDesignEngine.IFEMLinearElement lin, DordatixDesignEngine.IFEMConnection con)
        {
            var bcflrc = new FloorConnection();
            bcflrc.otherElementGUID = BCDesignUtils.GetStringBytes(lin.Reference);
            bcflrc.bConnectorPresent = con.ConnectorPresent;
            foreach (var pnt in con.Points)
            {
                bcflrc.pointColl.Add(CreateFloorPosition(pnt));
            }
            return bcflrc;
        }

        /// <summary>
        /// Finds the far element by reference, excluding the element itself and any element
        /// SkipLinearElement rejects. Returns null when no such element is found, so that
        /// connection is left out.
        /// </summary>
        private FloorConnection GetConnection(DordatixDesignEngine.IFEMLinearElement payload, DordatixDesignEngine.IFEMConnection con, DordatixDesignEngine.IFEMSystem floor, string sOtherRef)
        {
            foreach (var lin in floor.LinearElements.ToList())
            {
                if (payload.Reference == lin.Reference)
                {
                    continue;
                }

                if (SkipLinearElement(lin))
                {
                    continue;
                }
                if (lin.Reference == sOtherRef)
                {
                    return CreateFloorConnection(lin, con);
                }
            }
            return null;
        }

        /// <summary>
        /// A connection is checked against Element1 first; in either case only the element at the
        /// opposite end is looked up. Connections that do not touch this element are ignored.
        /// </summary>
        private List<FloorConnection> CreateConnectionList(DordatixDesignEngine.IFEMLinearElement payload, DordatixDesignEngine.IFEMSystem floor)
        {
            List<FloorConnection> lstFConn = new List<FloorConnection>();
            foreach (var con in floor.Connections.ToList())
            {
                if (payload.Reference == con.Element1)
                {
                    var fc = GetConnection(payload, con, floor, con.Element2);
                    if (fc != null)
                    {
                        lstFConn.Add(fc);
                    }
                    continue;
                }
                if (payload.Reference == con.Element2)
                {
                    var fc = GetConnection(payload, con, floor, con.Element1);
                    if (fc != null)
                    {
                        lstFConn.Add(fc);
                    }
                    continue;
                }
            }
            return lstFConn;
        }


        /// <summary>
        /// Nail and Screw map directly; every other connector type becomes CT_BOLT.
        /// </summary>
        private ConnectorInformation.ConnectorTypeReportEnum GetConnectorType(ConnectorTypeReport type)
        {
            ConnectorInformation.ConnectorTypeReportEnum result = ConnectorInformation.ConnectorTypeReportEnum.CT_SCREW;

            switch (type)
            {
                case ConnectorTypeReport.Nail:
                    result = ConnectorInformation.ConnectorTypeReportEnum.CT_NAIL;
                    break;

                case ConnectorTypeReport.Screw:
                    result = ConnectorInformation.ConnectorTypeReportEnum.CT_SCREW;
                    break;

                default:
                    result = ConnectorInformation.ConnectorTypeReportEnum.CT_BOLT;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Compares the shape name with four known names using CompareTo. SelfWeight and any
        /// unknown name give UNIFORM.
        /// </summary>
        private AlveRen.GenericLoadType GetLoadShape(string str)
        {
            AlveRen.GenericLoadType gls = AlveRen.GenericLoadType.UNIFORM;
            if (str.CompareTo("Point") == 0)
            {
                gls = AlveRen.GenericLoadType.POINT;
            }
            else if (str.CompareTo("Uniform") == 0)
            {
                gls = AlveRen.GenericLoadType.UNIFORM;
            }
            else if (str.CompareTo("Tapered") == 0)
            {
                gls = AlveRen.GenericLoadType.TAPERED;
            }
            else if (str.CompareTo("SelfWeight") == 0)
            {
                gls = AlveRen.GenericLoadType.UNIFORM;
            }
            return gls;
        }

        /// <summary>
        /// Indexes 0 to 3 map to their load types; any other index gives NotApplicable, the same as
        /// 0.
        /// </summary>
        private LoadType GetLoadType(int nIndex)
        {
            switch (nIndex)
            {
                case 0:
                    return LoadType.NotApplicable;

                case 1:
                    return LoadType.Uniformly_Distributed;

                case 2:
                    return LoadType.Point;

                case 3:
                    return LoadType.Reaction;

                default:
                    return LoadType.NotApplicable;
            }
        }
        #endregion
        /// <summary>
        /// TryGetValue overwrites the initial empty string, so an absent key returns null, not an
        /// empty string. The stored string is returned unchanged.
        /// </summary>
        private string GetWindows1252StringsFromDict(IDictionary<string, string> dict, string p)
        {
            string strValue = "";
            dict.TryGetValue(p, out strValue);
            return strValue;
        }

        /// <summary>
        /// Fills the fields common to horizontal and vertical members; a null payload gives null.
        /// The product is built without the closest-match lookup, so a non-numeric material ID
        /// leaves materialID at 0. A product whose material name contains " Rim " has its member
        /// type overridden to RIM.
        /// </summary>
        private AlveRen.MemberPayload CreateMemberPayload(Lormenix.Design.IMemberPayload payload, Lormenix.Design.IProduct product)
        {
            AlveRen.MemberPayload memberPayload = null;

            if (payload != null)
            {
                memberPayload = new AlveRen.MemberPayload();

                memberPayload.loadDurationFactorsInput = new LoadDurationFactorsInput();
                // Each load duration factor below 50 is multiplied by 100, and larger values pass
                // through. So 0.9 becomes 90, 1.15 becomes 115 and 100 stays 100, while 45 would
                // become 4500.
                memberPayload.loadDurationFactorsInput.DeadLoadDuration = payload.UserDefinedLDFs.Dead * (payload.UserDefinedLDFs.Dead < 50.0f ? 100 : 1);
                memberPayload.loadDurationFactorsInput.LiveLoadDuration = payload.UserDefinedLDFs.Live * (payload.UserDefinedLDFs.Live < 50.0f ? 100 : 1);
                memberPayload.loadDurationFactorsInput.SnowLoadDuration = payload.UserDefinedLDFs.Snow * (payload.UserDefinedLDFs.Snow < 50.0f ? 100 : 1);
                memberPayload.loadDurationFactorsInput.WindLoadDuration = payload.UserDefinedLDFs.Wind * (payload.UserDefinedLDFs.Wind < 50.0f ? 100 : 1);
                memberPayload.loadDurationFactorsInput.RoofLiveLoadDuration = payload.UserDefinedLDFs.RoofLive * (payload.UserDefinedLDFs.RoofLive < 50.0f ? 100 : 1);

                memberPayload.strMemberDescription = payload.MemberLabel + "(" + payload.DesignTag + ")";
                memberPayload.product = GetProduct(product, false);
                memberPayload.memberTypeEnum = fromFramer.GetBCMemberType(payload.MemberType.ToString(), false);
                memberPayload.strUsage = fromFramer.getBCMemberUsage(payload.MemberType.ToString());
                if (IsRim(product))
                {
                    memberPayload.memberTypeEnum = AlveRen.MemberPayload.DesignEngineMemberTypeEnum.RIM;
                }
                memberPayload.preferredMultiPlyFastenerTypeEnum = fromFramer.GetMultiPlyFastenerType(payload.PreferredFastener.ToString());
                memberPayload.preferredMultiPlyFastenerVendorEnum = fromFramer.GetConnectorVendorType(payload.PreferredFastenerManufacturer.ToString());
                memberPayload.serviceLevelEnum = fromFramer.getServiceLevel(payload.ServiceLevel.ToString());
                memberPayload.usageCategoryEnum = fromFramer.getUsageCategory(payload.UsageCategory.ToString());
            }
            return memberPayload;
        }

        #region Helper methods
        /// <summary>
        /// Null or empty names give the null identifier instead of an identifier with an empty
        /// name.
        /// </summary>
        private LormeNix.LoadingDefinitions.LoadCombinationIdentifier CreateLoadCombinationIdentifier(String combinName)
        {
            if (combinName == null || combinName.Length == 0)
            {
                return LormeNix.LoadingDefinitions.LoadCombinationIdentifier.NullInstance();
            }
            return LormeNix.LoadingDefinitions.LoadCombinationIdentifier.NewInstance(combinName);
        }

        /// <summary>
        /// Narrows the values to float and tags them as pounds and inches, with the duration factor
        /// passed alongside.
        /// </summary>
        private Lormenix.Design.CriticalConcentratedLoad CreateCriticalConcentratedLoad(RenteVio.CriticalConcentratedLoad load)
        {
            return Lormenix.Design.CriticalConcentratedLoad.NewInstance((float)load.load, (float)load.allowed,
                ForceMeasurementUnit.PoundForce, (float)load.location, LengthMeasurementUnit.Inches, 
                CreateLoadCombinationIdentifier(load.strControllingCombination), (float)load.loadDurationFactor);
        }
        private Lormenix.Design.CriticalDistributedLoad CreateDistributedLoad(RenteVio.CriticalDistributedLoad load)
        {
            return Lormenix.Design.CriticalDistributedLoad.NewInstance((float)load.designMagnitude, (float)load.controlMagnitude,
                load.start, load.end, LineLoadMeasurementUnit.PoundForcePerFoot, LengthMeasurementUnit.Inches,
                CreateLoadCombinationIdentifier(load.strLoadCombinationIdentifier), (float)load.loadDurationFactor);
        }

        /// <summary>
        /// Counts payload squash blocks whose location lies within the support's extent, widened by
        /// 0.0001 in. When the calculation says a squash block is required and at least one is
        /// present there, pass is forced to false. Infinite bearing lengths become NaN before
        /// reaching NewInstance. Both load-case component lists are passed empty.
        /// </summary>
        private Lormenix.Design.SupportSolution CreateSupportSolution(AlveRen.SupportSolution support,
            Lormenix.Design.IHorizontalMemberPayload horizontal, LormeNix.Support.ISupport LormenixSupport, float supportingMemberControlReaction)
        {

            var dTol = 0.0001F;
            var nSquashBlocks = (from sqCntr in horizontal.SquashBlockLocations(LengthMeasurementUnit.Inches)
                                 where ((LormenixSupport.Start(LengthMeasurementUnit.Inches) < sqCntr + dTol) && (sqCntr - dTol < LormenixSupport.End(LengthMeasurementUnit.Inches)))
                                 select sqCntr).Count();
             
            bool pass = support.pass;
            if (support.squashBlockRequired && (nSquashBlocks > 0))
            {
                pass = false;
            }

            float bearingLengthRequired = support.bearingLengthRequired;
            if (Single.IsInfinity(bearingLengthRequired))
                bearingLengthRequired = Single.NaN;
            float bearingLengthWithWebStiffeners = support.bearingLengthWithWebStiffeners;
            if (Single.IsInfinity(bearingLengthWithWebStiffeners))
                bearingLengthWithWebStiffeners = Single.NaN;
            float controlBearingLength = support.controlBearingLength;
            if (Single.IsInfinity(controlBearingLength))
                controlBearingLength = Single.NaN;

            return Lormenix.Design.SupportSolution.NewInstance(bearingLengthRequired, bearingLengthWithWebStiffeners,
                controlBearingLength, support.location, LengthMeasurementUnit.Inches, support.designReactionPos,
                support.controlReactionPos, support.designReactionNeg, support.controlReactionNeg, support.controlReactionWebStiffenerPos,
                ForceMeasurementUnit.PoundForce, (float)support.designReactionPosLoadDurationFactor,
                CreateLoadCombinationIdentifier(support.strDesignReactionPosControllingCombination),
                (float)support.designReactionNegLoadDurationFactor,
                CreateLoadCombinationIdentifier(support.strDesignReactionNegControllingCombination),
                new List<Lormenix.Design.LoadCaseComponentSolution>(),
                new List<Lormenix.Design.LoadCaseComponentSolution>(),
                LormenixSupport, pass, PressureMeasurementUnit.PoundForcePerSquareInch,
                support.designCrushingStress, support.controlCrushingStress,
                supportingMemberControlReaction, support.maximumReaction);
        }

        /// <summary>
        /// Uses reflection to return the first public SupportSolution method named NewInstance with
        /// exactly 23 parameters, or null when there is none.
        /// </summary>
        private static System.Reflection.MethodInfo GetMethodInfo()
        {
            Type currentType = typeof(Lormenix.Design.SupportSolution);
            IEnumerable<System.Reflection.MethodInfo> methods = currentType.GetMethods();
            foreach (System.Reflection.MethodInfo methodInfo in methods)
            {
                System.Reflection.ParameterInfo[] parameterInfos = methodInfo.GetParameters();
                if (methodInfo.Name == "NewInstance" && parameterInfos.GetLength(0) == 23)
                {
                    return methodInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Picks the payload hole whose X is closest to the calculated hole location. The first
        /// hole seeds the search and a later one wins only when strictly closer. Example: holes at
        /// 30 and 50 with a result at 38 pick 30 (8 against 12). Shear and moment are then reported
        /// at that hole's X. Returns null when the payload has no holes.
        /// </summary>
        private Lormenix.Design.HoleSolution CreateHoleSolution(RenteVio.HoleSolution hole, Lormenix.Design.IHorizontalMemberPayload payload)
        {
            Lormenix.Design.IHole control = null;
            var location = hole.location;

            foreach (var potMatch in payload.Holes)
            {
                if (control == null)
                {
                    control = potMatch;
                    continue;
                }

                if (Math.Abs(control.X(LengthMeasurementUnit.Inches) - location) > Math.Abs(potMatch.X(LengthMeasurementUnit.Inches) - location))
                {
                    control = potMatch;
                }
            }

            // Because HoleSolution.NewInstance has internal contracts for limited moment and shear parameters, we are restricting the locations to the actual payload locations.
            // We are no longer allowing the BCCalc location from being used.

            if (control != null)
            {
                return Lormenix.Design.HoleSolution.NewInstance(CreateShearSolution(hole.shear, control.X(LengthMeasurementUnit.Inches)),
                    CreateMomentSolution(hole.moment, control.X(LengthMeasurementUnit.Inches)),
                    Lormenix.Design.CombinedInteraction.NewInstance(hole.combinedInteraction.controlInteractionEquation,
                    hole.combinedInteraction.controlInteractionEquation),
                    hole.passedGeometryValidation);
            }
            return null;
        }

        private Lormenix.Design.Shear CreateShearSolution(RenteVio.Shear shear)
        {
            return CreateShearSolution(shear, shear.location);
        }

        private Lormenix.Design.Shear CreateShearSolution(RenteVio.Shear shear, float overloadedLocation)
        {
            return Lormenix.Design.Shear.NewInstance((float)shear.controlShear, (float)shear.designShear,
                ForceMeasurementUnit.PoundForce, CreateLoadCombinationIdentifier(shear.strControllingCombination),
                (float)shear.loadDurationFactor, overloadedLocation, LengthMeasurementUnit.Inches);
        }

        private Lormenix.Design.Moment CreateMomentSolution(RenteVio.Moment moment)
        {
            return CreateMomentSolution(moment, moment.location);
        }

        private Lormenix.Design.Moment CreateMomentSolution(RenteVio.Moment moment, float overloadedLocation)
        {
            return Lormenix.Design.Moment.NewInstance((float)moment.controlMoment, (float)moment.designMoment,
                MomentMeasurementUnit.FootPounds, CreateLoadCombinationIdentifier(moment.strControllingCombination),
                (float)moment.loadDurationFactor, overloadedLocation, LengthMeasurementUnit.Inches);
        }

        /// <summary>
        /// Returns null when there is no cvc result. With a vibration control value the span is
        /// that value's valueSI; otherwise the member length passed in is multiplied by
        /// cvc.percentage, so 240 with 0.8 gives 192.
        /// </summary>
        private Lormenix.Design.CvcSolution CreateCvcSolution(RenteVio.CvcSolution cvc, RenteVio.ControlValueDO vibrationControl, float fSpan)
        {
            if (cvc == null)
            {
                return null;
            }

            if (vibrationControl != null)
            {
                fSpan = (float)vibrationControl.valueSI;
            }
            else
            {
                fSpan *= cvc.percentage;
            }

            return Lormenix.Design.CvcSolution.NewInstance(fSpan, cvc.percentage, LengthMeasurementUnit.Inches);
        }

        /// <summary>
        /// Changes the DTO itself: a result with both deflection and ratio at zero gets a ratio of
        /// 999 before conversion. Null gives null.
        /// </summary>
        private Lormenix.Design.DeflectionResults CreateDeflectionResults(RenteVio.DeflectionResults defl)
        {
            if (defl == null)
            {
                return null;
            }

            if (defl.deflection == 0 && defl.calculatedRatio == 0)
            {
                // we need to set the ratio to the correct value so it will show 0.0" on the report 
                defl.calculatedRatio = 999.0F;
            }

            return Lormenix.Design.DeflectionResults.NewInstance(defl.deflection, defl.allowable, defl.location, 
                LengthMeasurementUnit.Inches, defl.calculatedRatio, defl.allowableRatio, 
                CreateLoadCombinationIdentifier(defl.strControllingCombination));
        }

        /// <summary>
        /// Web stiffeners within 0.001 in of a squash block are left out. Reinforcement at each end
        /// is always converted; a null one becomes the null instance.
        /// </summary>
        private Lormenix.Design.AccessoryDetails CreateAccessoryDetails(RenteVio.AccessoryDetails details, Lormenix.Design.IHorizontalMemberPayload horizontalPayload)
        {
            if (details == null)
            {
                return null;
            }

            var webStiffeners = new List<Lormenix.Design.WebStiffener>();
            foreach (var webStiffener in details.webStiffenerColl)
            {
                var tolerance = 0.001f;
                var matchingSquashBlocks = horizontalPayload.SquashBlockLocations(LengthMeasurementUnit.Inches).Where(x => Math.Abs(x - webStiffener.location) < tolerance);

                if (!matchingSquashBlocks.Any())
                {
                    webStiffeners.Add(CreateWebStiffener(webStiffener));
                }
            }

            return Lormenix.Design.AccessoryDetails.NewInstance(webStiffeners,
                CreateCantileverReinforcement(details.reinforcementAtStart),
                CreateCantileverReinforcement(details.reinforcementAtEnd));
        }

        private Lormenix.Design.WebStiffener CreateWebStiffener(RenteVio.WebStiffener web)
        {
            if (web == null)
            {
                return null;
            }
            return Lormenix.Design.WebStiffener.NewInstance(
                CSUtil.StringUtil.GetStringFromByteArray(web.strName), web.location, LengthMeasurementUnit.Inches);
        }

        /// <summary>
        /// Reinforcement types other than Overhang and Tailspan map to None.
        /// </summary>
        private Lormenix.Design.CantileverReinforcement CreateCantileverReinforcement(RenteVio.CantileverReinforcement reinforcement)
        {
            if (reinforcement == null)
            {
                return Lormenix.Design.CantileverReinforcement.NullInstance();
            }

            var type = Lormenix.Design.CantileverReinforcementType.None;

            switch (reinforcement.cantileverReinforcementType)
            {
                case RenteVio.CantileverReinforcement.CantileverReinforcementTypeEnum.Overhang:
                    type = Lormenix.Design.CantileverReinforcementType.Overhang;
                    break;

                case RenteVio.CantileverReinforcement.CantileverReinforcementTypeEnum.Tailspan:
                    type = Lormenix.Design.CantileverReinforcementType.Tailspan;
                    break;
                   
            }
            return Lormenix.Design.CantileverReinforcement.NewInstance(type, CSUtil.StringUtil.GetStringFromByteArray(reinforcement.strName), 
                reinforcement.length, LengthMeasurementUnit.Inches);
        }

        #region DeflectionCriteria

        // Required for payload
        private HorizontalMemberPayloadDTO.DeflectionCriteriaHorizontalMember CreateDeflectionCriteriaHorizontalMember(Lormenix.Design.IDeflectionCriteria deflectionCriteria)
        {
            // Fills four criteria (span live, span total, cantilever live, cantilever total), each
            // with a ratio, a maximum deflection in inches and whether that maximum is observed.
            // Cantilever ratios are doubled, so a cantilever ratio of 180 is sent as 360.
            if (deflectionCriteria == null)
            {
                return null;
            }

            var deflectionCriteriaHorizontalMember = new HorizontalMemberPayloadDTO.DeflectionCriteriaHorizontalMember();

            var spanLiveLoadDeflection = new AlveRen.DeflectionCriteria();
            spanLiveLoadDeflection.dFixDeflectionRatio = deflectionCriteria.SpanLiveLoadRatio;
            spanLiveLoadDeflection.dMaxDeflection = deflectionCriteria.SpanLiveLoadLimit(LengthMeasurementUnit.Inches);
            spanLiveLoadDeflection.dBMaxDeflection = deflectionCriteria.ObserveSpanLiveLoadLimit;
            deflectionCriteriaHorizontalMember.spanLiveLoadDeflection = spanLiveLoadDeflection;

            var spanTotalLoadDeflection = new AlveRen.DeflectionCriteria();
            spanTotalLoadDeflection.dFixDeflectionRatio = deflectionCriteria.SpanTotalLoadRatio;
            spanTotalLoadDeflection.dMaxDeflection = deflectionCriteria.SpanTotalLoadLimit(LengthMeasurementUnit.Inches);
            spanTotalLoadDeflection.dBMaxDeflection = deflectionCriteria.ObserveSpanTotalLoadLimit;
            deflectionCriteriaHorizontalMember.spanTotalLoadDeflection = spanTotalLoadDeflection;

            var cantileverLiveLoadDeflection = new AlveRen.DeflectionCriteria();
            cantileverLiveLoadDeflection.dFixDeflectionRatio = deflectionCriteria.CantileverLiveLoadRatio * 2;
            cantileverLiveLoadDeflection.dMaxDeflection = deflectionCriteria.CantileverLiveLoadLimit(LengthMeasurementUnit.Inches);
            cantileverLiveLoadDeflection.dBMaxDeflection = deflectionCriteria.ObserveCantileverLiveLoadLimit;
            deflectionCriteriaHorizontalMember.cantileverLiveLoadDeflection = cantileverLiveLoadDeflection;

            var cantileverTotalLoadDeflection = new AlveRen.DeflectionCriteria();
            cantileverTotalLoadDeflection.dFixDeflectionRatio = deflectionCriteria.CantileverTotalLoadRatio * 2;
            cantileverTotalLoadDeflection.dMaxDeflection = deflectionCriteria.CantileverTotalLoadLimit(LengthMeasurementUnit.Inches);
            cantileverTotalLoadDeflection.dBMaxDeflection = deflectionCriteria.ObserveCantileverTotalLoadLimit;
            deflectionCriteriaHorizontalMember.cantileverTotalLoadDeflection = cantileverTotalLoadDeflection;

            return deflectionCriteriaHorizontalMember;
        }

        // Required for payload
        private AlveRen.DeflectionCriteria CreateDeflectionCriteriaVerticalMember(Lormenix.Design.IDeflectionCriteria deflectionCriteria)
        {
            // Column criteria use only the span total-load ratio and limit; the observe flag is
            // not set.
            if (deflectionCriteria == null)
            {
                return null;
            }

            var deflectionCriteriaVerticalMember = new AlveRen.DeflectionCriteria();

            deflectionCriteriaVerticalMember.dFixDeflectionRatio = deflectionCriteria.SpanTotalLoadRatio;
            deflectionCriteriaVerticalMember.dMaxDeflection = deflectionCriteria.SpanTotalLoadLimit(LengthMeasurementUnit.Inches);

            return deflectionCriteriaVerticalMember;
        }

        #endregion

        /// <summary>
        /// Maps the floor performance settings by name through the shared converter and copies
        /// thicknesses in inches. Beam vibration is enabled only for girders designed under one of
        /// the four NBCC limit-states methodologies. Callers that omit buildingCode pass the enum's
        /// default value.
        /// </summary>
        private AlveRen.FloorPerformance CreateFloorPerformance(Lormenix.Design.IFloorPerformance floorPerformance, DesignEngineMemberType memberType = DesignEngineMemberType.Floor,
            AlveRen.AnalysisProblems.DesignMethodologyEnum buildingCode = default(AlveRen.AnalysisProblems.DesignMethodologyEnum))
        {
            if (floorPerformance == null)
            {
                return null;
            }

            var performance = new AlveRen.FloorPerformance
            {
                blocking = fromFramer.GetBlockingType(floorPerformance.Blocking.ToString()),
                ceilingType = fromFramer.GetCeilingType(floorPerformance.Ceiling.ToString(), floorPerformance.CeilingThickness(LengthMeasurementUnit.Inches)),
                decking = fromFramer.GetDeckingType(floorPerformance.Decking.ToString()),
                deckingAttachment = fromFramer.GetDeckingAttachementType(floorPerformance.DeckingAttachment.ToString()),
                deckingThickness = floorPerformance.DeckingThickness(LengthMeasurementUnit.Inches),
                perpendicularPartitions = floorPerformance.PerpendicularPartitions,
                pouredFloor = floorPerformance.PouredFloor,
                repetitive = floorPerformance.Repetitive,
                strapping = fromFramer.GetStrappingType(floorPerformance.Strapping.ToString()),
                rowsOfBlocking = floorPerformance.RowsOfBlocking,
                rowsOfStrapping = floorPerformance.RowsOfStrapping,
                applyGarageFloorLoad = floorPerformance.ApplyGarageFloorLoad,
                applyOfficeSafeLoad = floorPerformance.ApplyOfficeSafeLoad,
            };
            bool vibrationCode = buildingCode == AlveRen.AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_1995
                || buildingCode == AlveRen.AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2005
                || buildingCode == AlveRen.AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2010
                || buildingCode == AlveRen.AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2015;
            performance.enableBeamVibration = vibrationCode && (memberType == DesignEngineMemberType.Girder);
            return performance;
        }

        /// <summary>
        /// Negates the axial magnitude and takes the eccentricity on both axes in inches for the
        /// product's rotation. The description is the user note unless that note is empty or "-",
        /// in which case it is the source.
        /// </summary>
        private GenericLoad GetColumnAxialLoad(IAxialLoad load, bool productRotated)
        {
            if (load == null)
            {
                return null;
            }

            var designLoad = new GenericLoad
            {
                loadType = GenericLoadType.POINT_AXIAL,
                load = new Load(),
                eccentricity = new Eccentricity { eccentricity = EccentricityEnum.ECCENTRICY_CALC },
            };

            var eccentricity = designLoad.eccentricity;
            eccentricity.eWeakAxis = (double)load.EccentricityWeakAxis(productRotated, LengthMeasurementUnit.Inches);
            eccentricity.eStrongAxis = (double)load.EccentricityStrongAxis(productRotated, LengthMeasurementUnit.Inches);

            var variableComponent = new LoadComponent
            {
                startValue = -1 * load.Magnitude(ForceMeasurementUnit.PoundForce),
                loadComponentTypeEnum = GetLoadComponentType(load.LoadType),
            };

            designLoad.load.loadHistoryEnum = GetLoadSource(load.Source);

            designLoad.load.loadComponentColl.Add(variableComponent);
            designLoad.load.description = !string.IsNullOrEmpty(load.UserLoadNote) && load.UserLoadNote != "-" ? load.UserLoadNote : load.Source;

            return designLoad;
        }

        /// <summary>
        /// Uses only the start magnitude, negated, with the load extent in inches; the same
        /// user-note rule applies to the description.
        /// </summary>
        private GenericLoad GetColumnDistributedLoad(IDistributedLoad load, bool productRotated, bool bAlternate)
        {
            if (load == null)
            {
                return null;
            }

            var designLoad = new GenericLoad
            {
                loadType = bAlternate ? GenericLoadType.ALT_UNIFORM : GenericLoadType.EDGE_UNIFORM,
            };

            designLoad.load = new Load();

            designLoad.load.start = load.Start(LengthMeasurementUnit.Inches);
            designLoad.load.end = load.End(LengthMeasurementUnit.Inches);

            var variableComponent = new LoadComponent
            {
                startValue = -1 * load.StartMagnitude(ForceMeasurementUnit.PoundForce, LengthMeasurementUnit.Inches),
                loadComponentTypeEnum = GetLoadComponentType(load.LoadType),
            };

            designLoad.load.loadHistoryEnum = GetLoadSource(load.Source);
            designLoad.load.loadComponentColl.Add(variableComponent);
            designLoad.load.description = !string.IsNullOrEmpty(load.UserLoadNote) && load.UserLoadNote != "-" ? load.UserLoadNote : load.Source;

            return designLoad;
        }

        /// <summary>
        /// The position is stored as the load start. Unlike the other two helpers, the description
        /// is always the source.
        /// </summary>
        private GenericLoad GetColumnConcentratedLoad(IConcentratedLoad load, bool productRotated, bool bAlternate)
        {
            if (load == null)
            {
                return null;
            }

            var designLoad = new GenericLoad
            {
                loadType = bAlternate ? GenericLoadType.ALT_POINT : GenericLoadType.EDGE_POINT,
            };

            designLoad.load = new Load();

            designLoad.load.start = load.Location(LengthMeasurementUnit.Inches);

            var variableComponent = new LoadComponent();
            variableComponent.startValue = -1 * load.Magnitude(ForceMeasurementUnit.PoundForce);
            variableComponent.loadComponentTypeEnum = GetLoadComponentType(load.LoadType);

            designLoad.load.loadHistoryEnum = GetLoadSource(load.Source);
            designLoad.load.loadComponentColl.Add(variableComponent);
            designLoad.load.description = load.Source;

            return designLoad;
        }

        #region Enums

        /// <summary>
        /// Mapr the support's PlateMaterialEnum
        /// </summary>
        private AlveRen.Support.BearingMaterialTypeEnum GetSupportMaterial(string sMaterialDesc)
        {
            // Tests run in order and the first hit wins, so the order matters. The exact "HFSPF"
            // check comes before the SPF substring test, and SPF comes before SP, because "HFSPF"
            // contains "SPF" and "SPF" contains "SP". The two glulam names are matched exactly
            // before the DF substring test. Example: "SPF No.2" gives SPF_PERP and "DF-L" gives
            // DF_PERP; an unmatched name stays UNKNOWN.
            AlveRen.Support.BearingMaterialTypeEnum bearingMaterialEnum = AlveRen.Support.BearingMaterialTypeEnum.BEARING_MATERIAL_UNKNOWN;

            if (sMaterialDesc == "Glulam 24F-V4/DF")
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_V4_DF;
            }
            else if (sMaterialDesc == "Glulam 24F-V8/DF")
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_V8_DF;
            }
            else if (sMaterialDesc.IndexOf("VL 1.4") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_VERSA_LAM_1_4;
            }
            else if (sMaterialDesc.IndexOf("VL 1.6") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_VERSA_LAM_1_6;
            }
            else if (sMaterialDesc.IndexOf("VL 1.7") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_VERSA_LAM_1_7;
            }
            else if (sMaterialDesc.IndexOf("VL 1.8") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_VERSA_LAM_1_8;
            }
            else if (sMaterialDesc.IndexOf("VL 1.9") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_VERSA_LAM_1_9;
            }
            else if (sMaterialDesc.IndexOf("VL 2.0") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_VERSA_LAM_2_0;
            }
            else if (sMaterialDesc.IndexOf("Versa-Strand") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_VS_PERP;
            }
            else if (sMaterialDesc.IndexOf("Versa-Stud") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_VSTUD_PERP;
            }
            else if (sMaterialDesc == "HFSPF")
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_HF_SPF_PERP;
            }
            else if (sMaterialDesc.IndexOf("SPF") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_SPF_PERP;
            }
            else if (sMaterialDesc.IndexOf("SP") >= 0 || sMaterialDesc.IndexOf("SYP") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_SW_SP_PERP;
            }
            else if (sMaterialDesc.IndexOf("DF") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_DF_PERP;
            }
            else if (sMaterialDesc.IndexOf("HF") >= 0 || sMaterialDesc == "FJ")
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_HF_SPF_PERP;
            }
            else if (sMaterialDesc.IndexOf("NS") >= 0)
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_NS_PERP;
            }
            else if (sMaterialDesc == "WRC")
            {
                bearingMaterialEnum = Support.BearingMaterialTypeEnum.BEARING_MATERIAL_WRC_PERP;
            }

            return bearingMaterialEnum;
        }

        /// <summary>
        /// Unknown message types throw NotImplementedException instead of defaulting to None.
        /// </summary>
        private Lormenix.Design.DesignNoteMessageType GetDesignNoteMessageType(RenteVio.Note.DesignNoteMessageTypeEnum designNoteMessageType)
        {
            Lormenix.Design.DesignNoteMessageType result = DesignNoteMessageType.None;

            switch (designNoteMessageType)
            {
                case RenteVio.Note.DesignNoteMessageTypeEnum.DESIGN_NOTE_MESSAGE_TYPE_NONE:
                    result = DesignNoteMessageType.None;
                    break;
                case RenteVio.Note.DesignNoteMessageTypeEnum.ERROR_LEVEL:
                    result = DesignNoteMessageType.Error;
                    break;
                case RenteVio.Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL:
                    result = DesignNoteMessageType.Info;
                    break;
                default:
                    throw new NotImplementedException("DesignNoteMessageType " + designNoteMessageType.ToString() + " is not implemented");
            }
            return result;
        }

        #endregion

        /// <summary>
        /// The Lormenix.Design.GetProduct method takes a IProduct payload from Framer and turns it into a Product as described in the AlveRen::Product code class.
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        private Product GetProduct(Lormenix.Design.IProduct product, bool bFindClosestMatch)
        {
            // Width and depth are copied in inches. A numeric material ID is used directly.
            // Otherwise, with bFindClosestMatch, the ID comes from the shared converter's lookup
            // by name, metric size and ply count, and plies is then set to 1. Without closest
            // match, a non-numeric ID leaves materialID at 0.
            var handledProduct = new Product();

            handledProduct.isRotated = product.IsRotated;
            handledProduct.plies = product.Plies;
            handledProduct.productWidth = product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Inches);
            handledProduct.productDepth = product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inches);
            int materialID;
            if (Int32.TryParse(product.MaterialDetails.MaterialID, out materialID))
            {
                handledProduct.materialID = materialID;
            }
            else if (bFindClosestMatch)
            {
                handledProduct.materialID = fromFramer.GetProductIDByDimension(product.MaterialDetails.Name, product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Meters), product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Meters), product.Plies);
                handledProduct.plies = 1;
            }

            handledProduct.onCenterSpacing = product.OnCenterSpacing(LengthMeasurementUnit.Inches);
            handledProduct.cost = product.MaterialDetails.Cost;

            return handledProduct;
        }

        /// <summary>
        /// Known load types map one to one, with Point and ForceEstimated both becoming POINT.
        /// Values from 50 to 85 and from 100 to 115 all become OTHER. Any other value fails the
        /// contract check, with a message naming the type.
        /// </summary>
        private LoadComponentTypeEnum GetLoadComponentType(LoadType type)
        {
            var load = LoadComponentTypeEnum.UNIFORM;
            var isKnownLoadType = true;
            switch (type)
            {
                case LoadType.NotApplicable:
                    load = LoadComponentTypeEnum.SPECIES;
                    break;
                case LoadType.Uniformly_Distributed:
                    load = LoadComponentTypeEnum.UNIFORM;
                    break;
                case LoadType.Base:
                    load = LoadComponentTypeEnum.BASE;
                    break;
                case LoadType.Point:
                    load = LoadComponentTypeEnum.POINT;
                    break;
                case LoadType.ForceEstimated:
                    load = LoadComponentTypeEnum.POINT;
                    break;
                case LoadType.ForceAdjusted:
                    load = LoadComponentTypeEnum.POINT_AXIAL;
                    break;
                case LoadType.Reaction:
                    load = LoadComponentTypeEnum.REACTION;
                    break;
                case LoadType.PM_RoofLive:
                    load = LoadComponentTypeEnum.PM_ROOFLIVE;
                    break;
                case LoadType.PM_Snow:
                    load = LoadComponentTypeEnum.PM_SNOW;
                    break;
                case LoadType.PM_Dead:
                    load = LoadComponentTypeEnum.PM_DEAD;
                    break;
                case LoadType.PM_Live:
                    load = LoadComponentTypeEnum.PM_LIVE;
                    break;
                case LoadType.PM_Wind:
                    load = LoadComponentTypeEnum.PM_WIND;
                    break;

                default:
                    // the grouped member load types are all passed on as one component type
                    int typeValue = (int)type;
                    if ((typeValue >= 50 && typeValue <= 85) || (typeValue >= 100 && typeValue <= 115))
                    {
                        load = LoadComponentTypeEnum.OTHER;
                    }
                    else
                    {
                        isKnownLoadType = false;
                    }
                    break;
            }

            BCContract.Requires(isKnownLoadType, type.ToString() + " is not implemented by the calculation engine");

            return load;
        }

        /// <summary>
        /// Only a case-insensitive "Transfer" gives TRANSFER; any other text, including null, stays
        /// USER_DEFINED.
        /// </summary>
        private LoadSourceTypeEnum GetLoadSource(string source)
        {
            var loadSourceTypeDefault = AlveRen.LoadSourceTypeEnum.USER_DEFINED;
            if (String.Compare(source, "Transfer", true) == 0)
                loadSourceTypeDefault = AlveRen.LoadSourceTypeEnum.TRANSFER;

            return loadSourceTypeDefault;
        }

        /// <summary>
        /// Throws for null; CreateColumnSolution calls it only after its own null check.
        /// </summary>
        private Lormenix.Design.SlendernessRatio GetSlendernessRatio(RenteVio.AnalysisResultDO result)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }

            return Lormenix.Design.SlendernessRatio.NewInstance((float)result.designValue, (float)result.controlValue);
        }

        private Lormenix.Design.CrushingResults GetCrushingResults(AlveRen.SupportSolution result, Lormenix.Design.IProduct product)
        {
            // Tributary area is product width times depth times plies. Example: 1.75 by 11.875
            // with 2 plies gives 41.5625.
            var tributaryArea = (product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Inches) * product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inches)) * product.Plies;

            return Lormenix.Design.CrushingResults.NewInstance((float)result.designReactionPos, (float)result.controlReactionPos,
                (float)tributaryArea, AreaMeasurementUnit.SquareFoot,
                PressureMeasurementUnit.PoundForcePerSquareInch, CreateLoadCombinationIdentifier(result.strDesignReactionPosControllingCombination));
        }

        private Lormenix.Design.InteractionResults GetInteractionFormula(RenteVio.AnalysisResultDO result)
        {
            return Lormenix.Design.InteractionResults.NewInstance((float)result.designValue, 0, "",
                CreateLoadCombinationIdentifier(result.strControllingCombination));
        }

        // This is a total hack to try and see if this member is a rim board
        private bool IsRim(Lormenix.Design.IProduct product)
        {
            // The search ignores case and requires spaces on both sides. So "1-1/8 rim board"
            // matches, while "Rimboard" or a name that begins with "Rim " does not.
            return !String.IsNullOrEmpty(product.MaterialDetails.Name) && CultureInfo.InvariantCulture.CompareInfo.IndexOf(product.MaterialDetails.Name, " Rim ", CompareOptions.IgnoreCase) >= 0;
        }

        /// <summary>
        /// The Conditional attribute means calls to this method run only in builds that define the
        /// DEBUG symbol.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void CheckBuildingCodeVsMethodology(string buildingCode, string designMethod)
        {
            switch (buildingCode)
            {
                case "IBC2003":
                    break;
                case "IBC2006":
                    break;
                case "IBC2009":
                    break;
                case "IBC2012":
                    break;
                case "IBC2015":
                    break;
                case "IBC2018":
                    break;
                case "NBCC1995":
                    break;
                case "NBCC2005":
                    break;
                case "NBCC2010":
                    break;
                case "NBCC2015":
                    break;

                default:
                    break;
            }
        }

        #endregion
        #endregion
    }
}
