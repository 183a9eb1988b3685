/*
 * Builds BTL module records for wall sheathing, each carrying raw-part processings, nailing-line
 * processings, outlines and apertures. CreateSheathingModules picks the job parts that hold a
 * sheathing member, then makes either one module per part UID (when nail lines are included and
 * the scheme has no transformations or uses Hundegger saw orientation) or one module per parent
 * item. The per-UID path uses the single-part constructor and yields no module when the UID has no
 * assembly record or no matching nailing lines. The grouped path gathers nailing lines from every
 * parent assembly, combines the member outlines into sheathing polygons moved to the origin and
 * mirrored, then moves and mirrors the assembly openings into that same frame before calling the
 * multi-part constructor. Both constructors add processings in pairs and use the current
 * processing count as the scale number.
 */
using LormeNix.Production.Output.BTL.Enums;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using LormeNix.ProductionShared.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.BTL
{
    public class BTLModule
    {
        /// <summary>
        /// Public and static, so one assignment changes the Designation of every module that the
        /// factory methods build afterwards.
        /// </summary>
        public static string SheathingDesignation = "Wall Sheathing";

        /// <summary>
        /// Useful to calculate Nailing Minimum space with offset between the beginning and the end.
        /// In our Equipment minimum space between places is 1cm
        /// </summary>
        readonly double NailingMinSpacing = OutputUnits.GetInternalValue(10, Foundation.Units.LengthMeasurementUnit.Millimeter);
        /// <summary>
        /// Builds a module for a group of parts. The dimensions are the bounding box of all member
        /// records: Length is the X extent, Height the Y extent and Width the Z extent, so members
        /// spanning X from 100 to 2500 give Length 2400.
        /// </summary>
        public BTLModule(string designnation, List<BTLPartUID> partUIDs, List<IOutputNailingLineRecord> nailingRecords, BTLJob btlJob, BTLHelpers helper, List<PolygonN> sheathingPolygons, List<PolygonN> openingPolygons)
        {
            SingleMemberNumber = 0;
            AssemblyNumber = string.Empty;
            OrderNumber = "1";
            Designation = designnation;
            Annotation = string.Empty;
            LevelName = string.Empty;
            GroupId = string.Empty;
            Material = string.Empty;
            MaterialGrade = string.Empty;
            QualityGrade = string.Empty;
            UID = 0;
            //Dimension
            IEnumerable<IOutputMemberRecord> memberRecords = partUIDs.Select(id => id.CuttingRecord.MemberRecord);
            double minX = MemberUtils.GetMembersMinX(memberRecords);
            double minY = MemberUtils.GetMembersMinY(memberRecords);
            double minZ = MemberUtils.GetMembersMinZ(memberRecords);

            Length = MemberUtils.GetMembersMaxX(memberRecords) - minX;
            Height = MemberUtils.GetMembersMaxY(memberRecords) - minY;
            Width = MemberUtils.GetMembersMaxZ(memberRecords) - minZ;
            // One RawPart per UID, every one placed relative to the shared minimum corner so all
            // parts sit in the module's common origin.
            foreach (var partUID in partUIDs)
            {
                var rawPart = new BTLProcessing(0, BTLKey.RawPart, BTLReferenceSide.RS0);
                // Without transformations the custom-position call gets zeros, including the third
                // argument, which the single-part constructor fills with a mirror angle.
                if (helper.Scheme.NoTransformations)
                {
                    rawPart.ReferencePlane = BTLPosition.GetMemberCustomPositions(partUID.CuttingRecord.MemberRecord, OutputAssemblyType.Common, helper, btlJob, 0, 0, 0,
                        minX, minY, minZ);
                }
                else
                {
                    rawPart.ReferencePlane = BTLPosition.GetMemberPositions(partUID.CuttingRecord.MemberRecord, OutputAssemblyType.Common, helper, btlJob, minX, minY, minZ);
                }
                rawPart.AddProcessParameter("UID", partUID.Id);
                PartProcessings.Add(rawPart);
            }

            // Nail lines are optional here, unlike the single-part constructor, which always adds
            // them and leaves the choice to its caller.
            if (helper.Scheme.IncludeNailLines)
            {
                foreach (IOutputNailingLineRecord nailingRecord in nailingRecords)
                {
                    LineSeg nailingLine = helper.ToLineSeg(nailingRecord.NailLine);

                    // Each nailing record adds two processings, so the first record gets scale
                    // number 2, the second 4 and the third 6; any other entry added to Processings
                    // beforehand would shift these numbers.
                    int scaleNumber = Processings.Count + 1 + 1;
                    var processingNailingLine = new BTLProcessing(0, BTLKey.NailingLine, BTLReferenceSide.RS4);
                    // Reference Plane Points
                    processingNailingLine.ReferencePlane = BTLPosition.GetNailingLinePositions(nailingLine, helper, btlJob, minX, minY, 0);
                    processingNailingLine.AddProcessParameter("P01", "00000000"); //Fixed value on 0
                    processingNailingLine.AddProcessParameter("P02", "00000000"); //Fixed value on 0
                    processingNailingLine.AddProcessParameter("P03", "00000000"); //Fixed value on 0
                    processingNailingLine.AddProcessParameter("P05", "00000000"); //Fixed value on 0
                    processingNailingLine.AddProcessParameter("P06", "00000000"); //Fixed value on 0
                    processingNailingLine.AddProcessParameter("P07", "00000000"); //Fixed value on 0
                    processingNailingLine.AddProcessParameter("P08", "00000000"); //Fixed value on 0
                    // Scale number
                    processingNailingLine.AddProcessParameter("P09", helper.ScaleNumber(scaleNumber, btlJob.ScaleUnit));
                    // Priority and flag
                    processingNailingLine.AddProcessParameter("P13", "00000200");
                    // Spacing is raised to the machine minimum before use, which also keeps a zero
                    // spacing out of the division below.
                    double nailSpacingValue = GetNailSpacingValue(nailingRecord.MaximumNailSpacing);
                    // Nailing distances
                    processingNailingLine.AddDoubleProcessParameter("P15", nailSpacingValue, helper.ScaleNumber(nailSpacingValue, btlJob.ScaleUnit));
                    Processings.Add(processingNailingLine);

                    // Second processing of the pair, with the same key and reference side,
                    // carrying the line length in P01.
                    var processingDrill = new BTLProcessing(0, BTLKey.NailingLine, BTLReferenceSide.RS4);
                    double nailingLength = nailingLine.Length();
                    // Snaps the length to a whole number of spacings when it is already within
                    // tolerance of one: length 1200.0003 with spacing 150 gives 8.000002, rounds
                    // to 8, and the length becomes exactly 1200. When the ratio is not near a
                    // whole number, the measured length is kept.
                    double fragment = nailingLength / nailSpacingValue;
                    double round = System.Math.Round(fragment);
                    if (NumericComparisonHelper.IsZero(round - fragment, Tolerance.Distance))
                    {
                        nailingLength = round * nailSpacingValue;
                    }

                    processingDrill.AddDoubleProcessParameter("P01", nailingLength, btlJob, helper);
                    processingDrill.AddProcessParameter("P02", "00000000"); //Fixed value on 0
                    processingDrill.AddProcessParameter("P03", "00000000"); //Fixed value on 0
                    processingDrill.AddProcessParameter("P06", "00000000"); //Fixed value on 0
                    processingDrill.AddProcessParameter("P08", "00000010"); //Fixed value of 2
                    processingDrill.AddProcessParameter("P09", "00000000"); //Fixed value of 0
                    Processings.Add(processingDrill);
                }
            }
            // Each sheathing polygon becomes outlines, trimmed only when the scheme's perimeter
            // trimming option is On.
            foreach (var poly in sheathingPolygons)
            {
                Outlines.AddRange(BTLOutline.CreatePolygonOutline(poly, 0, helper.Scheme.SelectedPerimeterTrimmingOption == BTLPerimeterTrimming.On));
            }

            // Each opening polygon becomes apertures, trimmed only when the scheme's opening
            // trimming option is On.
            foreach (var opening in openingPolygons)
            {
                Apertures.AddRange(BTLAperture.CreatePolygonAperture(opening, 0, helper.Scheme.SelectedOpeningTrimmingOption == BTLOpeningTrimming.On));
            }
        }

        /// <summary>
        /// Returns the larger of the given spacing and NailingMinSpacing, compared with distance
        /// tolerance: 8 mm becomes 10 mm, 25 mm stays 25 mm, and zero or negative values become the
        /// minimum.
        /// </summary>
        private double GetNailSpacingValue(double maximumNailSpacing)
        {
            double returnValue = maximumNailSpacing;
            // Doesn't support nail spacing < 1cm. If nailspacing is < 1cm use minimum nail spacing.
            if (NumericComparisonHelper.IsLessThan(returnValue, NailingMinSpacing, Tolerance.Distance))
            {
                returnValue = NailingMinSpacing;
            }

            return returnValue;
        }
        /// <summary>
        /// Builds a module for one part UID, taking Length from the member's overall length instead
        /// of a bounding box and always adding every nailing record it is given.
        /// </summary>
        public BTLModule(string designnation, BTLPartUID partUID, List<IOutputNailingLineRecord> nailingRecords, BTLJob btlJob, BTLHelpers helper)
        {
            SingleMemberNumber = 0;
            AssemblyNumber = string.Empty;
            OrderNumber = "1";
            Designation = designnation;
            Annotation = string.Empty;
            LevelName = string.Empty;
            GroupId = string.Empty;
            Material = string.Empty;
            MaterialGrade = string.Empty;
            QualityGrade = string.Empty;
            UID = 0;
            //Dimension

            IOutputMemberRecord memberRecord = partUID.CuttingRecord.MemberRecord;

            double minX = MemberUtils.GetMemberMinX(memberRecord);
            double minY = MemberUtils.GetMemberMinY(memberRecord);
            double minZ = MemberUtils.GetMemberMinZ(memberRecord);


            Length = memberRecord.OverallLength;

            // refSide is used only for the nailing processings; the RawPart stays on RS0 in both
            // branches.
            BTLReferenceSide refSide;
            // Hundegger puts the nailing lines on RS4 and swaps which of member width and thickness is
            // Height and which is Width, compared with the RS1 branch.
            if (helper.Scheme.SawOrientation == BTLSawOrientation.Hundegger)
            {
                refSide = BTLReferenceSide.RS4;
                Height = memberRecord.Width;
                Width = memberRecord.Thickness;
            }
            else
            {
                refSide = BTLReferenceSide.RS1;
                Height = memberRecord.Thickness;
                Width = memberRecord.Width;
            }

            // The mirror angle is the member's assembly position angle only when transformations
            // are on and the orientation is not Hundegger; otherwise it is 0.
            double mirrorAngle = (helper.Scheme.NoTransformations || helper.Scheme.SawOrientation == BTLSawOrientation.Hundegger ? 0 : memberRecord.AssemblyPositionAngle);

            var rawPart = new BTLProcessing(0, BTLKey.RawPart, BTLReferenceSide.RS0);
            // Positions are relative to this one member's own minimum corner.
            rawPart.ReferencePlane = BTLPosition.GetMemberCustomPositions(memberRecord, OutputAssemblyType.Common, helper, btlJob, 0, 0, mirrorAngle, minX, minY, minZ);
            rawPart.AddProcessParameter("UID", partUID.Id);
            PartProcessings.Add(rawPart);

            // Same pair layout as the multi-part constructor, so the scale numbers again run 2, 4,
            // 6 across the records.
            foreach (IOutputNailingLineRecord nailingRecord in nailingRecords)
            {
                LineSeg nailingLine = helper.ToLineSeg(nailingRecord.NailLine);
                int scaleNumber = Processings.Count + 1 + 1;
                var processingNailingLine = new BTLProcessing(0, BTLKey.NailingLine, refSide);
                // Reference Plane Points
                processingNailingLine.ReferencePlane = BTLPosition.GetNailingLinePositions(nailingLine, memberRecord, helper, btlJob);

                processingNailingLine.AddProcessParameter("P01", "00000000"); //Fixed value on 0
                processingNailingLine.AddProcessParameter("P02", "00000000"); //Fixed value on 0
                processingNailingLine.AddProcessParameter("P03", "00000000"); //Fixed value on 0
                processingNailingLine.AddProcessParameter("P05", "00000000"); //Fixed value on 0
                processingNailingLine.AddProcessParameter("P06", "00000000"); //Fixed value on 0
                processingNailingLine.AddProcessParameter("P07", "00000000"); //Fixed value on 0
                processingNailingLine.AddProcessParameter("P08", "00000000"); //Fixed value on 0
                                                                              // Scale number
                processingNailingLine.AddProcessParameter("P09", helper.ScaleNumber(scaleNumber, btlJob.ScaleUnit));
                // Priority and flag
                processingNailingLine.AddProcessParameter("P13", "00000200");

                double nailSpacingValue = GetNailSpacingValue(nailingRecord.MaximumNailSpacing);
                // Nailing distances
                processingNailingLine.AddDoubleProcessParameter("P15", nailSpacingValue, helper.ScaleNumber(nailSpacingValue, btlJob.ScaleUnit));
                Processings.Add(processingNailingLine);

                // Unlike the multi-part constructor, the length here is not snapped to a multiple
                // of the spacing.
                var processingMilling = new BTLProcessing(0, BTLKey.NailingLine, refSide);
                double nailLength = nailingLine.Length();

                processingMilling.AddDoubleProcessParameter("P01", nailLength, btlJob, helper);
                processingMilling.AddProcessParameter("P02", "00000000"); //Fixed value on 0
                processingMilling.AddProcessParameter("P03", "00000000"); //Fixed value on 0
                processingMilling.AddProcessParameter("P06", "00000000"); //Fixed value on 0
                processingMilling.AddProcessParameter("P08", "00000010"); //Fixed value of 2
                processingMilling.AddProcessParameter("P09", "00000000"); //Fixed value of 0
                Processings.Add(processingMilling);
            }
        }

        public long SingleMemberNumber { get; set; }
        public string AssemblyNumber { get; set; }
        public string OrderNumber { get; set; }
        public string Designation { get; set; }
        public string Annotation { get; set; }
        public string LevelName { get; set; }
        public string GroupId { get; set; }
        public string Material { get; set; }
        public string MaterialGrade { get; set; }
        public string QualityGrade { get; set; }

        /// <summary>
        /// Holds only the RawPart entries, kept apart from Processings so they do not affect the
        /// scale-number count.
        /// </summary>
        public List<BTLProcessing> PartProcessings { get; set; } = new List<BTLProcessing>();
        /// <summary>
        /// Holds the nailing processings in pairs; its Count drives the scale numbers as records
        /// are added.
        /// </summary>
        public List<BTLProcessing> Processings { get; set; } = new List<BTLProcessing>();
        public double Length { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public int UID { get; set; }
        public List<BTLOutline> Outlines { get; set; } = new List<BTLOutline>();
        public List<BTLAperture> Apertures { get; set; } = new List<BTLAperture>();

        /// <summary>
        /// Returns an empty list when no part has a sheathing UID. The NoTransformations check
        /// comes first, and when IncludeNailLines is off both per-UID branches are skipped, so
        /// modules are grouped per parent item whatever the orientation.
        /// </summary>
        public static List<BTLModule> CreateSheathingModules(BTLJob btlJob, IOutputAssemblyTransferData assemblyTransferData, BTLHelpers helper)
        {
            // Recuperation of list of part uid associated to sheathing
            List<BTLPart> sheathingParts = btlJob.Parts.Where(p => p.UIds.Any(id => BTLHelpers.IsSheathing(id.CuttingRecord.MemberRecord))).ToList();
            if (sheathingParts.Count == 0)
            {
                return new List<BTLModule>();
            }
            List<BTLModule> modules = new List<BTLModule>();

            // If no transfo create a module by part uid, same for nailing lines
            if (helper.Scheme.NoTransformations && helper.Scheme.IncludeNailLines)
            {
                // Takes every UID of a matched part, not only the UIDs whose member is sheathing,
                // and drops the ones whose builder returns null.
                foreach (var uid in sheathingParts.SelectMany(p => p.UIds))
                {
                    BTLModule module = CreateSheathingModule(btlJob, uid, assemblyTransferData, helper);

                    if (module != null)
                    {
                        modules.Add(module);
                    }
                }
            }
            else if (helper.Scheme.SawOrientation == BTLSawOrientation.Hundegger && helper.Scheme.IncludeNailLines)
            {
                // With Hundegger saw orientation, one module must be created by member.
                foreach (var uid in sheathingParts.SelectMany(p => p.UIds))
                {
                    // Same per-UID handling as the branch above, reached only when transformations
                    // are on.
                    BTLModule module = CreateSheathingModule(btlJob, uid, assemblyTransferData, helper);
                    if (module != null)
                    {
                        modules.Add(module);
                    }
                }
            }
            // Else create one module by assembly
            else
            {
                // One module per ParentItemId, so UIDs from different parts that share a parent
                // end up in the same module.
                foreach (var group in sheathingParts.SelectMany(p => p.UIds).GroupBy(uid => uid.CuttingRecord.ParentItemId))
                {
                    BTLModule module = CreateSheathingModule(btlJob, group.ToList(), assemblyTransferData, helper);
                    if (module != null)
                    {
                        modules.Add(module);
                    }
                }
            }

            return modules;
        }

        /// <summary>
        /// Gathers the nailing lines and openings for a group of UIDs, builds the sheathing and
        /// opening polygons, and passes them to the multi-part constructor.
        /// </summary>
        private static BTLModule CreateSheathingModule(BTLJob btlJob, List<BTLPartUID> partUIDs, IOutputAssemblyTransferData assemblyTransferData, BTLHelpers helper)
        {
            // Gathering records
            List<long> assemblyIds = new List<long>();
            // Filled once per distinct assembly, because assemblyIds prevents a second AddRange
            // when several UIDs share a parent.
            List<IOutputNailingLineRecord> nailingRecords = new List<IOutputNailingLineRecord>();
            // Keyed by parent id; the value stays null when no assembly has that id, and duplicate
            // parent ids are added only once.
            Dictionary<long, IOutputAssemblyRecord> dicoSheathingAssemblies = new Dictionary<long, IOutputAssemblyRecord>();
            foreach (long parentId in partUIDs.Select(id => id.CuttingRecord.ParentItemId))
            {
                IOutputAssemblyRecord assemblyRecord = assemblyTransferData.AssemblyList.FirstOrDefault(a => a.AssemblyId == parentId);
                // Parent id is memberId if the uid doesn't belong to an assembly
                if (!dicoSheathingAssemblies.ContainsKey(parentId))
                {
                    dicoSheathingAssemblies.Add(parentId, assemblyRecord);
                }
                if (assemblyRecord != null && !assemblyIds.Contains(parentId))
                {
                    assemblyIds.Add(parentId);
                    // Only parents with an assembly record add nailing lines, so an ungrouped
                    // member adds none.
                    nailingRecords.AddRange(assemblyRecord.GetNailingLineList());
                }
            }
            // Nailing we wants are the one on member (on the 2 first faces) and the one on busabar
            IEnumerable<IOutputNailingLineRecord> filteredNailingRecords = WallUtils.FilterSheathingNailingLines(nailingRecords, partUIDs.Select(id => id.CuttingRecord.MemberRecord));

            // Must run before GetOpeningPolygon, because the corner it outputs is the offset used
            // to move the openings into the sheathing frame.
            List<PolygonN> sheathingPolygons = GetSheathingPolygon(partUIDs, out FPoint leftBottomPointSheathing);

            // Value can be null when a parent id has no assembly record, for example a member id
            // for an unassembled part. Such entries are skipped.
            var openingHoles = dicoSheathingAssemblies.Where(a => a.Value != null).SelectMany(a => a.Value.AssemblyFeatures.OfType<IOutputOpeningHole>()).ToList();
            // Openings come only from assembly features of type IOutputOpeningHole across all
            // non-null parent assemblies.
            var openingPolygons = GetOpeningPolygon(sheathingPolygons, openingHoles, leftBottomPointSheathing);


            // Built from the filtered lines even when the filter leaves none, so this path still
            // returns a module with outlines.
            var btlModule = new BTLModule(SheathingDesignation, partUIDs, filteredNailingRecords.ToList(), btlJob, helper, sheathingPolygons, openingPolygons);

            return btlModule;
        }

        /// <summary>
        /// Converts each hole's X and Y to float, shifts it by the sheathing's left-bottom corner,
        /// then mirrors it about the horizontal midline of the sheathing polygons. Min and Max
        /// throw on an empty sheathing list, even when there are no openings.
        /// </summary>
        private static List<PolygonN> GetOpeningPolygon(List<PolygonN> sheathingPolygons, List<IOutputOpeningHole> openingHoles, FPoint leftBottomPointSheathing)
        {
            var polygons = new List<PolygonN>();

            // Openings
            foreach (IOutputOpeningHole opening in openingHoles)
            {
                // Z is dropped, so openings are handled as flat shapes in X and Y.
                var poly = new PolygonN(opening.CoordinateList.Select(point => new FPoint((float)point.X, (float)point.Y)).ToList());
                polygons.Add(poly);
            }

            // Same translation that GetSheathingPolygon applied to the sheathing, so both share
            // one origin before mirroring.
            List<PolygonN> openingPoly = polygons.Select(poly => new PolygonN(poly.Points.Select(pt => pt.Translation(-leftBottomPointSheathing.X, -leftBottomPointSheathing.Y)).ToList())).ToList();


            // Search Y axis to mirror sheathing
            float minX = sheathingPolygons.Min(p => p.Left());
            float maxX = sheathingPolygons.Max(p => p.Right());
            float minY = sheathingPolygons.Min(p => p.Bottom());
            float maxY = sheathingPolygons.Max(p => p.Top());

            // (minY - maxY) / 2 + maxY equals the average of minY and maxY: with bottom 0 and top
            // 2400, the horizontal line sits at Y 1200 and runs from minX to maxX.
            LineSeg refSegment = new LineSeg(new FPoint(minX, (minY - maxY) / 2f + maxY), new FPoint(maxX, (minY - maxY) / 2f + maxY));

            // Mirrored about that line, unlike the sheathing, which uses MirrorY's default axis.
            var mirroredOpenings = openingPoly.Select(polygon => BTLHelpers.MirrorY(polygon, refSegment)).ToList();

            return mirroredOpenings;
        }

        /// <summary>
        /// Turns each member's points into a float X/Y polygon, merges them with CombinePolygons,
        /// and returns the merged shapes moved so the lowest X and lowest Y become 0, then mirrored
        /// with the default MirrorY. The out corner is that pre-translation minimum, for example
        /// (350, 120).
        /// </summary>
        private static List<PolygonN> GetSheathingPolygon(List<BTLPartUID> partUIDs, out FPoint leftBottomPointSheathing)
        {
            List<PolygonN> combineList = GeometryUtils.CombinePolygons(
                partUIDs.Select(partUID => new PolygonN(partUID.CuttingRecord.MemberRecord.Points.Select(p => new FPoint((float)p.X, (float)p.Y)).ToList())).ToList()
                , 0, false);
            var pointss = combineList.SelectMany(poly => poly.Points).ToList();

            // Min throws on an empty sequence, so this needs at least one combined point.
            float minY = pointss.Min(p => p.Y);
            float minX = pointss.Min(p => p.X);

            leftBottomPointSheathing = new FPoint(minX, minY);

            // Every point is shifted by the same corner, so the merged sheathing starts at X 0 and
            // Y 0.
            var translatedCombineList = combineList.Select(poly => new PolygonN(poly.Points.Select(pt => pt.Translation(-minX, -minY)).ToList())).ToList();
            var mirroredY = translatedCombineList.Select(polygon => BTLHelpers.MirrorY(polygon)).ToList();
            return mirroredY;
        }

        /// <summary>
        /// Builds the per-UID module and returns null when the UID's parent has no assembly record
        /// or no nailing line survives the filter, so such members get no module in the per-UID
        /// modes.
        /// </summary>
        private static BTLModule CreateSheathingModule(BTLJob btlJob, BTLPartUID partUID, IOutputAssemblyTransferData assemblyTransferData, BTLHelpers helper)
        {
            IOutputAssemblyRecord assemblyRecord = assemblyTransferData.AssemblyList.FirstOrDefault(a => a.AssemblyId == partUID.CuttingRecord.ParentItemId);
            if (assemblyRecord == null)
            {
                return null;
            }

            var nailingRecords = assemblyRecord.GetNailingLineList();

            // Filtered against just this UID's member, so only lines tied to that member are kept.
            IEnumerable<IOutputNailingLineRecord> filteredNailingRecords = WallUtils.FilterSheathingNailingLines(nailingRecords.ToList(), new List<IOutputMemberRecord>() { partUID.CuttingRecord.MemberRecord });
            // Any and the later ToList each run the filter's sequence.
            if (!filteredNailingRecords.Any())
            {
                return null;
            }

            // Passes the filtered lines to the single-part constructor, which adds all of them
            // unconditionally.
            var btlModule = new BTLModule(SheathingDesignation, partUID, filteredNailingRecords.ToList(), btlJob, helper);

            return btlModule;
        }
    }
}
