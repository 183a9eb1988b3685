/*
 * Builds the member master report table from a job. DoQuery gathers wall members, beams and floor
 * truss accessory members, as the report parameters select, and turns each one into a
 * MemberMasterRow through a fixed chain of Fill helpers before adding it to the table. DoQuery
 * stores the job's unit converter in the units field first, and every helper reads that field to
 * convert distances, so no helper may run before it. The material helpers read row.Length, so each
 * geometry helper must run before its material helper. Volume settings are loaded on first use and
 * then cached in a field.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Entity;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using Daldaren.Woodwall.Utilities;
using Daldaren.Geometry;
using SystemSettings = LormeNix.Administration.BusinessEntities.SystemConfiguration.SystemSettings;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
    class MemberQuery : BaseQuery
    {
        /// <summary>
        /// Unit converter of the current job. It is reassigned at the start of every DoQuery and
        /// passed to every ConvertDistanceToReportInternal call, so all rows from one run use the
        /// same job's units.
        /// </summary>
        private Units units;
        /// <summary>
        /// Key under which the reporting engine finds this query.
        /// </summary>
        public override string ReportingEngineKey => "Member_Master";

        /// <summary>
        /// Backing cache for VolumeSetting. It stays null until a lookup returns a SystemSettings
        /// instance.
        /// </summary>
        SystemSettings manVolumeSystemSetting;

        /// <summary>
        /// Data contexts this query prefers: the job plan and single members.
        /// </summary>
        protected override IEnumerable<DataContextType> PreferredReportingType => new[] { DataContextType.Job_JobPlan, DataContextType.Job_Member};

        /// <summary>
        /// Every field takes part in comparison except ComponentID. The newJob argument has no
        /// effect on the answer.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            new MemberMasterRow();
            if (fieldName == "ComponentID") return false;
            return true;
        }

        /// <summary>
        /// Supplies the typed table that DoQuery casts back to MemberMasterTable. Passing DoQuery
        /// any other table type makes that cast throw.
        /// </summary>
        public override IReportingTable CreateTable()
        {
            return new MemberMasterTable();
        }

        /// <summary>
        /// Runs one report pass. It reads the job, builds the list of entity types from the three
        /// include flags, fetches the matching entities below the given parts and adds one row per
        /// reportable entity.
        /// </summary>
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            IJob job; string unit; IJobPortalEx jobPortal;
            // The job comes from the shared job lookup, not from allParts.
            JobUtils.GetJobInfo(out jobPortal, out job, out unit);
            // Must come before every Fill call, because they all convert distances through this
            // field.
            units = job.UnitConvert;
            var table = (MemberMasterTable)dataTable;

            var includeBeamParam = GeneralUtils.IncludeBeamsParam(Parameters);
            var includeWallMembersParam = GeneralUtils.IncludeWallMembersParam(Parameters);
            var includeAccessoriesParams = GeneralUtils.IncludeFloorTrussAccessoriesParam(Parameters);

            // Each include flag adds one interface type. With all three flags off, the type array
            // is empty.
            var accessorTypes = new List<System.Type>();
            if (includeWallMembersParam)
            {
                accessorTypes.Add(typeof(IWoodWallMember));
            }

            if (includeBeamParam)
            {
                accessorTypes.Add(typeof(IBeam));
            }

            if (includeAccessoriesParams)
            {
                accessorTypes.Add(typeof(IFloorTrussAccessoryMember));
            }

            var accessorTypesArray = accessorTypes.ToArray();

            // Only the entity of each returned pair is kept; the second item is dropped.
            var w2 = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, accessorTypesArray).Select(e => e.Item1));

            // The three type checks are separate ifs, not else-ifs. An entity that implements more
            // than one of the interfaces therefore yields one row for each interface it matches.
            foreach (var item in w2)
            {
                if (item is IWoodWallMember)
                {
                    var member = item as IWoodWallMember;
                    // Loose wall members get no row at all.
                    if (!member.IsLooseMember)
                    {
                        // Step order matters here: FillGeometricMemberInfo sets row.Length before
                        // FillMaterialMemberInfo uses it for the part code.
                        var row = new MemberMasterRow();

                        FillGeneralMemberInfo(member, row);
                        PopulatePitchInfo(row, member);
                        AddRippedStudInfo(member, row);
                        FillGeometricMemberInfo(member, row);
                        FillPointMemberInfo(member, row);
                        FillBevelMiterMemberInfo(member, row);
                        FillMaterialMemberInfo(member, row);
                        // Wall members are costed on their longest length, with the default single
                        // ply.
                        FillCostingInfo(member.Properties.MaterialPicker, row, member.GetLongestLength(), job);

                        table.Add(row);
                    }
                }

                if (item is IBeam)
                {
                    var beam = item as IBeam;
                    var row = new MemberMasterRow();

                    FillGeneralBeamInfo(beam, row);
                    FillGeometricBeamInfo(beam, row);
                    FillMaterialBeamInfo(beam, row);
                    // Beams pass their ply count, so FillCostingInfo scales every price by it.
                    FillCostingInfo(beam.Properties.Material, row, beam.GetLength(), job, beam.Ply);

                    table.Add(row);
                }

                if (item is IFloorTrussAccessoryMember)
                {
                    var accessoryMember = item as IFloorTrussAccessoryMember;
                    var row = new MemberMasterRow();

                    FillGeneralFloorTrussAccessoryInfo(accessoryMember, row);
                    FillGeometricFloorTrussAccessoryInfo(accessoryMember, row);
                    FillMaterialFloorTrussAccessoryInfo(accessoryMember, row);
                    // Accessory members are costed from the parent accessory's material list and
                    // ply, on the length of their reference edge.
                    FillCostingInfo(accessoryMember.ParentFloorTrussAccessory.Properties.CurrentMaterialList, row,
                        accessoryMember.ReferenceEdge.Length(), job, accessoryMember.ParentFloorTrussAccessory.Properties.Ply);

                    table.Add(row);
                }
            }
        }

        /// <summary>
        /// Writes the plate slope in degrees as text with up to two decimals. Only single top
        /// plates and bottom plates get a computed angle; every other type gets "0".
        /// </summary>
        private void PopulatePitchInfo(MemberMasterRow row, IWoodWallMember member)
        {
            // Loose members return before PitchAng is written, so the field keeps whatever value
            // the row already had.
            if (member.IsLooseMember) return;

            var wall = member.ParentWall as IWoodWall;

            row.PitchAng = string.Format("{0:0.##}", 0);

            if (member.Type == MemberType.SingleTop || member.Type == MemberType.BottomPlate)
            {
                var edge = member.LeftLine;
                var otherEdge = member.RightLine;
                LineEq targetEdge;
                // Chooses the member edge to measure along by comparing the C terms of the wall's
                // left and right line equations. The member's left line is used when the wall's
                // left C is larger; otherwise the right line is used.
                if (wall.LeftLine.C > wall.RightLine.C)
                {
                    targetEdge = edge;
                }
                else
                {
                    targetEdge = otherEdge;
                }

                // Both ends of the centre segment are projected onto the chosen edge, and the
                // projected segment's angle to horizontal is converted from radians to degrees.
                // For example, 0.2 rad gives 11.459..., which the format on the next step writes
                // as 11.46.
                float ang = (float)(new LineSeg(targetEdge.Project(member.CenterSegment[0]), targetEdge.Project(member.CenterSegment[1])).FindAngleToHorizontal() * 180 / System.Math.PI);

                row.PitchAng = string.Format("{0:0.##}", ang);
            }
        }

        /// <summary>
        /// For ripped studs and ripped drags with a four-point outline, reports the two widths of
        /// the rip and the taper angle in degrees. Any other member leaves these fields untouched.
        /// </summary>
        public void AddRippedStudInfo(IWoodWallMember member, MemberMasterRow row)
        {
            if (member.Type == MemberType.RippedStud || member.Type == MemberType.RippedDrag)
            {
                // Only a four-point outline is handled; any other point count writes nothing.
                if (member.Poly.Points.Length == 4)
                {
                    LineSeg longSide = null;
                    LineSeg shortSide = null;
                    var poly = member.LocalPlanPolygon;
                    var sides = poly.Sides.ToList();
                    // Searches for the first pair of sides that are parallel within the angle
                    // tolerance but are not the same segment within the distance tolerance; in a
                    // four-sided outline these are two opposite edges. j counts down from the last
                    // side, and the first hit stops both loops.
                    for (int i = 0; i < sides.Count; i++)
                    {
                        for (int j = sides.Count - 1; j > i; j--)
                        {
                            if (sides[i].EquivalentSegment(sides[j], Units.ToleranceDistance) == false && sides[i].IsParallel(sides[j], Units.ToleranceAngle))
                            {
                                longSide = sides[i];
                                shortSide = sides[j];
                                break;
                            }
                        }

                        // Leaves the outer loop once the inner loop has found a pair.
                        if (longSide != null)
                        {
                            break;
                        }
                    }

                    // If no such pair exists, for instance when no two sides are parallel, no
                    // width or angle is written.
                    if (longSide != null && shortSide != null)
                    {
                        var longSideLength = longSide.Length();
                        var shortSideLength = shortSide.Length();

                        // The names longSide and shortSide only record search order, so the
                        // smaller and larger lengths are chosen here. For example, lengths 3.5 and
                        // 2 give a short width of 2 and a long width of 3.5 before conversion.
                        row.RippedStudShortWidth = ConvertUtils.ConvertDistanceToReportInternal(units,  longSideLength < shortSideLength ? longSideLength : shortSideLength);
                        row.RippedStudLongWidth = ConvertUtils.ConvertDistanceToReportInternal(units, longSideLength < shortSideLength ? shortSideLength : longSideLength);

                        // Takes a side that is neither side of the parallel pair. Because the loop
                        // only stops early at a slanted side, a perpendicular side ends up here
                        // only when no slanted side exists.
                        LineSeg perpOnLine = null;
                        foreach (var side in poly.Sides)
                        {
                            if (!side.EquivalentSegment(longSide, Units.ToleranceDistance) &&
                                !side.EquivalentSegment(shortSide, Units.ToleranceDistance))
                            {
                                perpOnLine = side;
                                if (!side.IsPerpendicular(longSide, Units.ToleranceAngle))
                                {   // prefer to choose non-perpendicular line if we can find one
                                    break;
                                }
                            }
                        }

                        if (perpOnLine != null)
                        {
                            // The base line is the longer side of the pair. When the lengths are
                            // equal, the second side found is used.
                            var lineAcrossAngle = new LineEq(longSideLength > shortSideLength ? longSide : shortSide);
                            var lineToTestAngleOn = new LineEq(perpOnLine);

                            // The intersection of the base line and the chosen end side is where
                            // the perpendicular is raised.
                            var point = lineAcrossAngle.Intersect(lineToTestAngleOn);

                            var perpToBase = lineAcrossAngle.Perpendicular(point);

                            // Angle between that perpendicular and the end side, in degrees. A
                            // square-cut end gives 0, and a slanted end gives its deviation from
                            // square.
                            float diffToOtherAngle = (float)(perpToBase.Angle(lineToTestAngleOn) * 180 / System.Math.PI);
                            // The two shifts bring the angle into the range 0 to 180, and the fold
                            // below brings it into 0 to 90. So -30 becomes 150 and then 30, 200
                            // becomes 20, and 100 becomes 80.
                            if (diffToOtherAngle < 0)
                                diffToOtherAngle += 180;
                            if (diffToOtherAngle > 180)
                                diffToOtherAngle -= 180;

                            if (diffToOtherAngle > 90)
                                diffToOtherAngle = 180 - diffToOtherAngle;

                            row.RippedStudAngle = diffToOtherAngle;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the identity, label and type fields of a wall member. The wall comes from
        /// ParentWall and must be a wood wall for the ID and label lookups to work.
        /// </summary>
        private void FillGeneralMemberInfo(IWoodWallMember member, MemberMasterRow row)
        {
            row.ID = member.ID;
            row.ComponentID = member.ParentComponent.ID;
            var wall = member.ParentWall as IWoodWall;
            row.WallID = wall.ID;
            // Loose is read from the material list attachment here, separately from the
            // IsLooseMember test that DoQuery uses.
            row.IsLoose = member.MaterialListEntry.attachment == Attachment.Loose;
            row.Label = GetLabel(member, wall);
            row.LevelID = member.ContainingLevel.ID;
            // Guid.Empty marks a member that is not in a reference unit.
            row.MFRefUnitID = (member as IEntity).ContainedInReferenceUnit ? member.ContainingReferenceUnit.ID : System.Guid.Empty;
            row.ParentID = ((object)member.Parent as IEntity).ID;
            // TypeDisplayName and MemberTypeName get the same text, built from the material list
            // type and its reductions.
            row.TypeDisplayName = WoodWallUtilities.MemberTypeDisplayName(member.MaterialListEntry.type, member.MaterialListEntry.reductions);
            row.TypeEnum = member.MaterialListEntry.type;
            row.TypeID = (int)member.Type;
            row.TypeName = member.MaterialListEntry.type.ToString();
            row.MemberTypeName = WoodWallUtilities.MemberTypeDisplayName(member.MaterialListEntry.type, member.MaterialListEntry.reductions);
        }

        /// <summary>
        /// Fills the footage, dimensions, trench depth and volumes of a wall member.
        /// </summary>
        private void FillGeometricMemberInfo(IWoodWallMember member, MemberMasterRow row)
        {
            var wall = member.ParentWall as IWoodWall;
            // Raw product of the material list width and depth and the member's longest length,
            // passed through the distance converter like the other footage values.
            var verEstimate = member.MaterialListEntry.width * member.MaterialListEntry.depth * member.LongestLength();
            row.ActualBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, 
                verEstimate);
            row.ActualLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, 
                member.MaterialListEntry.length);

            InventoryCost invCost;
            var costMethodOverride = GeneralUtils.GetCostingType(Parameters);
            // The costing method override from the report parameters is passed to every board
            // footage call, so footage and cost follow the same method.
            var boardFootage = WallUtils.GetMemberBoardFootage(member.Properties.MaterialPicker, 
                member.GetLongestLength(), out invCost, member.ContainingJob, costMethodOverride);

            // Linear footage is the stock length, unless the inventory cost reports
            // OverLengthDefault, in which case the member's own length is used. For example, a
            // member 100 long on stock 192 long reports 192, or 100 when OverLengthDefault is set.
            float length = invCost.OverLengthDefault ? member.GetLongestLength() : invCost.StockLength;
            row.LinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, length);
            row.NominalBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootage);
            // This call overwrites invCost, so StockLength further down comes from the
            // actual-length lookup.
            var boardFootageActual = WallUtils.GetMemberBoardFootage_ActualLength(member.Properties.MaterialPicker, member.GetLongestLength(), out invCost, member.ContainingJob, costMethodOverride);

            row.NominalBoardFootageActualLength =
               ConvertUtils.ConvertDistanceToReportInternal(units, boardFootageActual);

            row.NominalLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units,
               member.GetLongestLength());

            row.BoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootage);

            row.BoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units,
              boardFootageActual);
            row.MemberIsVertical = member.IsVertical;
            // A member counts as flat when either its actual orientation or its material
            // orientation is flat. Flat members swap width and depth below.
            row.IsFlat = ((IWallMember)member).Properties.ActualOrientation == MemberOrientation.Flat ||
(((IWallMember)member).Properties.MaterialOrientation == MemberOrientation.Flat);
            if (row.IsFlat)
            {
                row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, member.FabricationDepth);
                row.Depth = ConvertUtils.ConvertDistanceToReportInternal(units, member.Width);
            }
            else
            {
                row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, member.Width);
                row.Depth = ConvertUtils.ConvertDistanceToReportInternal(units, member.FabricationDepth);
            }
            row.Height = ConvertUtils.ConvertDistanceToReportInternal(units, member.TopHeight);
            row.Length = ConvertUtils.ConvertDistanceToReportInternal(units, member.LongestLength());
            row.StockLength = ConvertUtils.ConvertDistanceToReportInternal(units, invCost.StockLength);
            row.Thickness = ConvertUtils.ConvertDistanceToReportInternal(units, member.Properties.ThinWidth);
            var rebateValue = WallUtils.GetRebateThickness(wall);
            row.RebateDistance = ConvertUtils.ConvertDistanceToReportInternal(units, rebateValue);

            // Trench depth comes from the wall's plate trenching settings: the bottom depth for
            // bottom plates and sills, the top depth for single top plates and straps. Other types
            // leave TrenchDepth unset.
            if (member.Properties.MaterialMemberType == MemberType.BottomPlate ||
                            member.Properties.MaterialMemberType == MemberType.Sill)
            {
                row.TrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(units, wall.Properties.PlateTrenchingProps.BotPlateTrenchDepth);
            }
            else if (member.Properties.MaterialMemberType == MemberType.SingleTop ||
                     member.Properties.MaterialMemberType == MemberType.Strap)
            {
                row.TrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(units, wall.Properties.PlateTrenchingProps.TopPlateTrenchDepth);
            }

            // Both volume calls use the same inputs and settings. The first result goes to
            // NominalCubicVolume, and the second, made with the extra true argument, goes to
            // CubicVolume.
            float vol = 0.0f;

            // VolumeSetting is loaded here on first use.
            WallUtils.CalculateActualAndNominalVolumes(member.GetMaterialSelection(), member.GetLongestLength(), wall, wall.ContainingJob,
                VolumeSetting.IsStockLengthUsedForActualVolumeCalculation, VolumeSetting.IsStockLengthUsedForNominalVolumeCalculation, VolumeSetting.IsRoundedNominalSizesUsedForNominalVolumeCalculation,
                out vol);

            row.NominalCubicVolume = vol;

            WallUtils.CalculateActualAndNominalVolumes(member.GetMaterialSelection(), member.GetLongestLength(), wall, wall.ContainingJob,
                VolumeSetting.IsStockLengthUsedForActualVolumeCalculation, VolumeSetting.IsStockLengthUsedForNominalVolumeCalculation, VolumeSetting.IsRoundedNominalSizesUsedForNominalVolumeCalculation,
                out vol, true);
            row.CubicVolume = vol;
        }

        /// <summary>
        /// Writes the four corner points of the member in report units, choosing the corners by
        /// wall direction and segment direction.
        /// </summary>
        private void FillPointMemberInfo(IWoodWallMember member, MemberMasterRow row)
        {
            // When the wall starts at its right end, the member's left segment supplies the left
            // corners; otherwise the left and right segments trade places.
            if (((IElevationViewCommonWall)member.ParentWall as IWoodWall).StartsAtRightEnd)
            {
                // The endpoint with the smaller Y becomes the bottom corner: the start point when
                // the start lies below the end, otherwise the end point.
                if (member.LeftSegment.StartPoint.Y < member.LeftSegment.EndPoint.Y)
                {
                    row.BottomLeftX = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.StartPoint.X);
                    row.BottomLeftY = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.StartPoint.Y);
                    row.BottomRightX = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.StartPoint.X);
                    row.BottomRightY = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.StartPoint.Y);
                    row.TopLeftX = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.EndPoint.X);
                    row.TopLeftY = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.EndPoint.Y);
                    row.TopRightX = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.EndPoint.X);
                    row.TopRightY = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.EndPoint.Y);
                }
                else
                {
                    row.BottomLeftX = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.EndPoint.X);
                    row.BottomLeftY = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.EndPoint.Y);
                    row.BottomRightX = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.EndPoint.X);
                    row.BottomRightY = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.EndPoint.Y);
                    row.TopLeftX = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.StartPoint.X);
                    row.TopLeftY = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.StartPoint.Y);
                    row.TopRightX = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.StartPoint.X);
                    row.TopRightY = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.StartPoint.Y);
                }
            }
            else
            {
                // Same bottom and top choice, but now the right segment supplies the left corners.
                // For example, a left segment running from Y 0 to Y 96 makes its start the
                // bottom-right corner.
                if (member.LeftSegment.StartPoint.Y < member.LeftSegment.EndPoint.Y)
                {
                    row.BottomLeftX = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.StartPoint.X);
                    row.BottomLeftY = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.StartPoint.Y);
                    row.BottomRightX = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.StartPoint.X);
                    row.BottomRightY = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.StartPoint.Y);
                    row.TopLeftX = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.EndPoint.X);
                    row.TopLeftY = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.EndPoint.Y);
                    row.TopRightX = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.EndPoint.X);
                    row.TopRightY = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.EndPoint.Y);
                }
                else
                {
                    row.BottomLeftX = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.EndPoint.X);
                    row.BottomLeftY = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.EndPoint.Y);
                    row.BottomRightX = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.EndPoint.X);
                    row.BottomRightY = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.EndPoint.Y);
                    row.TopLeftX = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.StartPoint.X);
                    row.TopLeftY = ConvertUtils.ConvertDistanceToReportInternal(units, member.RightSegment.StartPoint.Y);
                    row.TopRightX = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.StartPoint.X);
                    row.TopRightY = ConvertUtils.ConvertDistanceToReportInternal(units, member.LeftSegment.StartPoint.Y);
                }
            }
        }

        /// <summary>
        /// Copies cut angles from the material list entry. The end cuts fill both the End and Right
        /// fields, and the start cuts fill both the Start and Left fields.
        /// </summary>
        private void FillBevelMiterMemberInfo(IWoodWallMember member, MemberMasterRow row)
        {
            row.EndBevelAngle = ((IDisplayInWallCutList)member).MaterialListEntry.endBevelCuts;
            row.EndMiterAngle = ((IDisplayInWallCutList)member).MaterialListEntry.endAngleCuts;
            row.LeftBevel = ((IDisplayInWallCutList)member).MaterialListEntry.startBevelCuts;
            row.LeftMiter = ((IDisplayInWallCutList)member).MaterialListEntry.startAngleCuts;
            row.RightBevel = ((IDisplayInWallCutList)member).MaterialListEntry.endBevelCuts;
            row.RightMiter = ((IDisplayInWallCutList)member).MaterialListEntry.endAngleCuts;
            row.StartBevelAngle = ((IDisplayInWallCutList)member).MaterialListEntry.startBevelCuts;
            row.StartMiterAngle = ((IDisplayInWallCutList)member).MaterialListEntry.startAngleCuts;
        }

        /// <summary>
        /// Fills the material identity and part code of a wall member. The part code lookup reads
        /// row.Length, so FillGeometricMemberInfo must run first or the code is looked up at the
        /// row's default length.
        /// </summary>
        private void FillMaterialMemberInfo(IWoodWallMember member, MemberMasterRow row)
        {
            row.MaterialID = ((IDisplayInWallCutList)member).MaterialListEntry.ID;
            row.MaterialName = ((IDisplayInWallCutList)member).MaterialListEntry.DisplayName;
            row.OriginalMaterialName = GeneralUtils.GetMaterialName(member.Properties.MaterialPicker.SelectedInventoryMaterial);
            row.MaterialType = ((IDisplayInWallCutList)member).MaterialListEntry.type.ToString();
            var facilityAccessor = member.FacilityAccessor;
            row.PartCode = Daldaren.SuiteHelpers.Materials.GetPartCode(member.Properties.MaterialPicker.SelectedInventoryMaterial, facilityAccessor, row.Length);
        }

        /// <summary>
        /// Sets the price per unit, the price per piece and the pricing label from the cost method
        /// of the selected material. plies defaults to one and scales every price.
        /// </summary>
        private void FillCostingInfo(MaterialSelectionBase matSel, MemberMasterRow row, float length, IJob job, float plies = 1f)
        {
            InventoryCost invCost;
            var costMethodOverride = GeneralUtils.GetCostingType(Parameters);
            // Board footage already includes the plies, so the kBF case below does not multiply by
            // plies again.
            var footage = plies * WallUtils.GetMemberBoardFootage(matSel, length, out invCost, job, costMethodOverride);

            // Same rule as the linear footage of wall members: the stock length, unless
            // OverLengthDefault is set.
            float usedLength = invCost.OverLengthDefault ? length : invCost.StockLength;

            switch (invCost.Method)
            {
                case CostMethod.Lnft:
                case CostMethod.PlyLn:
                    // Linear pricing: the unit price is the item cost divided by
                    // TolInchToInternal, multiplied by the used length and the plies. For example,
                    // plies of 2 doubles the price of one piece.
                    row.PricePerCostMethod = invCost.ItemCost / (Units.TolInchToInternal);
                    row.PriceEach = usedLength * row.PricePerCostMethod * plies;
                    row.PricingMethod = "/Ln.Ft";
                    break;

                case CostMethod.kFt:
                    // The per-thousand rate is multiplied by 1000 here and divided by 1000 below.
                    // PriceEach therefore equals volume times item cost over the square of
                    // TolInchToInternal, times plies. The volume uses the full length, not the
                    // stock length.
                    row.PricePerCostMethod = invCost.ItemCost * 1000 / (float)System.Math.Pow(Units.TolInchToInternal, 2);
                    var volume = matSel.SelectedInstanceMaterial.ActualDepth * matSel.SelectedInstanceMaterial.ActualWidth * length / Units.TolInchToInternal;
                    row.PriceEach = volume * (row.PricePerCostMethod / 1000) * plies;
                    row.PricingMethod = "/kFt";
                    break;

                // Piece pricing ignores length and leaves PricePerCostMethod as it was.
                case CostMethod.FastenerPrice:
                case CostMethod.FastenerBoxPrice:
                    row.PriceEach = invCost.ItemCost * plies;
                    row.PricingMethod = "Piece";
                    break;

                case CostMethod.sqft:
                    // Area pricing multiplies the used length by the actual width of the selected
                    // material.
                    row.PricePerCostMethod = invCost.ItemCost / Units.TolInchToInternal;
                    row.PriceEach = usedLength * matSel.SelectedInstanceMaterial.ActualWidth * row.PricePerCostMethod * plies;
                    row.PricingMethod = "/Sq.Ft";
                    break;

                case CostMethod.kBF:
                    row.PricePerCostMethod = invCost.ItemCost * 1000 / (float)System.Math.Pow(Units.TolInchToInternal, 2);
                    // No plies factor here, because footage already carries it.
                    row.PriceEach = footage * (row.PricePerCostMethod / 1000);
                    row.PricingMethod = "/kBF";
                    break;

                // Any other method only sets the label; both price fields keep their earlier
                // values.
                default:
                    row.PricingMethod = "/kBF";
                    break;
            }
        }

        /// <summary>
        /// Fills the identity and type fields of a beam. The type fields come from the selected
        /// inventory material type.
        /// </summary>
        private void FillGeneralBeamInfo(IBeam beam, MemberMasterRow row)
        {
            row.ID = beam.ID;
            row.Label = ((IEntityLabel)beam).Label.Text;
            row.MFRefUnitID = (beam as IEntity).ContainedInReferenceUnit ? beam.ContainingReferenceUnit.ID : System.Guid.Empty;
            row.ParentID = ((object)beam.Parent as IEntity).ID;
            row.LevelID = beam.ContainingLevel.ID;
            // Plies is set for beams and accessories; wall member rows never assign it.
            row.Plies = beam.Ply;
            if (beam.DesignMemberType != null)
            {
                row.MemberTypeName = beam.DesignMemberType.ToString();
            }
            row.MemberTypeName = beam.Properties.Material.SelectedMaterialName;
            row.TypeEnum = beam.Properties.Material.SelectedInventoryMaterial.MaterialType;
            row.TypeID = (int)beam.Properties.Material.SelectedInventoryMaterial.MaterialType;
        }

        /// <summary>
        /// Fills the length, footage, dimensions and volumes of a beam.
        /// </summary>
        private void FillGeometricBeamInfo(IBeam beam, MemberMasterRow row)
        {
            var length = beam.GetLength();
            var depth = beam.GetMaterial().ActualDepth;
            var width = beam.GetMaterial().ActualWidth;

            row.Length = ConvertUtils.ConvertDistanceToReportInternal(units, length);
            InventoryCost invCost = null;
            var costingType = GeneralUtils.GetCostingType(Parameters);
            // Steel beams get no board footage and no inventory cost. invCost stays null, so the
            // footage fields and the stock length keep their defaults.
            if (beam.Properties.Material.SelectedInventoryMaterial.MaterialType != MaterialType.Steel)
            {
                var boardFootage = beam.Ply * WallUtils.GetMemberBoardFootage(beam.Properties.Material, length,
                    out invCost, beam.ContainingJob, costingType);

                // Overwrites invCost again, so the stock length below comes from this second
                // lookup.
                var boardFootageActual = beam.Ply * WallUtils.GetMemberBoardFootage_ActualLength(beam.Properties.Material, length,
                    out invCost, beam.ContainingJob, costingType);

                row.BoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootage);
                row.BoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units,
                                          boardFootageActual);
                row.NominalBoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units,
                                          boardFootageActual);
            }
            // Actual board footage is width times depth times length, divided by
            // TolInchToInternal, for a single ply.
            var actualBoardFootage = width *
                                    depth *
                                    length / Units.TolInchToInternal;
            row.ActualBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, actualBoardFootage);

            row.ActualLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, length);
            row.LinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, length);
            row.NominalLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, beam.GetLength());

            row.Depth = ConvertUtils.ConvertDistanceToReportInternal(units, depth);
            row.Height = ConvertUtils.ConvertDistanceToReportInternal(units, beam.TopHeight);
            // Thickness and Width both come from the beam width property, while Depth comes from
            // the material.
            row.Thickness = ConvertUtils.ConvertDistanceToReportInternal(units, beam.Properties.BeamWidth);
            row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, beam.Properties.BeamWidth);
            if (invCost != null)
            {
                row.StockLength = ConvertUtils.ConvertDistanceToReportInternal(units, invCost.StockLength);
            }


            float nominalVol;
            // No wall is passed for beams. The first result goes to NominalCubicVolume, and the
            // second, made with true, goes to CubicVolume.
            WallUtils.CalculateActualAndNominalVolumes(beam.Properties.Material, length, null, beam.ContainingJob,
                VolumeSetting.IsStockLengthUsedForActualVolumeCalculation, VolumeSetting.IsStockLengthUsedForNominalVolumeCalculation, VolumeSetting.IsRoundedNominalSizesUsedForNominalVolumeCalculation,
                out nominalVol);
            row.NominalCubicVolume = nominalVol;


            WallUtils.CalculateActualAndNominalVolumes(beam.Properties.Material, length, null, beam.ContainingJob,
                VolumeSetting.IsStockLengthUsedForActualVolumeCalculation, VolumeSetting.IsStockLengthUsedForNominalVolumeCalculation, VolumeSetting.IsRoundedNominalSizesUsedForNominalVolumeCalculation,
                out nominalVol, true);
            row.CubicVolume = nominalVol;

        }

        /// <summary>
        /// Fills the material fields and the precut flag of a beam. The part code again uses the
        /// row.Length set by FillGeometricBeamInfo.
        /// </summary>
        private void FillMaterialBeamInfo(IBeam beam, MemberMasterRow row)
        {
            row.MaterialID = beam.GetMaterial().ID;
            row.MaterialName = beam.Properties.Material.SelectedMaterialName;
            row.OriginalMaterialName = GeneralUtils.GetMaterialName(beam.Properties.Material.SelectedInstanceMaterial.InventoryMaterial);
            // MaterialType holds the runtime type name of the instance material, unlike wall
            // members, which use the material list type.
            row.MaterialType = beam.Properties.Material.SelectedInstanceMaterial.GetType().ToString();
            var length = beam.GetLength();
            // Precut is checked against the selected instance material, the beam length and the
            // list of inventory to consider.
            bool isPrecut = Daldaren.SuiteHelpers.Materials.IsPrecutInStock(beam.Properties.Material.SelectedInstanceMaterial, length, beam.Properties.Material.SelectedInventoryConsiderList, beam.FacilityAccessor);
            row.IsPrecut = isPrecut;
            row.PartCode = Daldaren.SuiteHelpers.Materials.GetPartCode(beam.Properties.Material.SelectedInventoryMaterial, beam.FacilityAccessor, row.Length);
        }

        /// <summary>
        /// Fills the identity and type fields of a floor truss accessory member from its parent
        /// accessory's properties.
        /// </summary>
        private void FillGeneralFloorTrussAccessoryInfo(IFloorTrussAccessoryMember accessory, MemberMasterRow row)
        {
            var props = accessory.ParentFloorTrussAccessory.AccessoryProperties;

            row.ID = accessory.ID;
            row.Label = accessory.GetLabel();
            row.MFRefUnitID = (accessory as IEntity).ContainedInReferenceUnit ? accessory.ContainingReferenceUnit.ID : System.Guid.Empty;
            row.ParentID = ((object) accessory.Parent as IEntity).ID;
            row.LevelID = accessory.ContainingLevel.ID;
            row.Plies = props.Ply;
            row.MemberTypeName = props.TypeOfAccessory.ToString();
            // TypeEnum gets the accessory type as text, while TypeID gets its numeric value.
            row.TypeEnum = props.TypeOfAccessory.ToString();
            row.TypeID = (int)props.TypeOfAccessory;
        }

        /// <summary>
        /// Fills the length, footage, dimensions and volumes of an accessory member. All lengths
        /// come from its reference edge.
        /// </summary>
        private void FillGeometricFloorTrussAccessoryInfo(IFloorTrussAccessoryMember accessory, MemberMasterRow row)
        {
            var props = accessory.ParentFloorTrussAccessory.AccessoryProperties;

            var length = accessory.ReferenceEdge.Length();
            var depth = props.CurrentMaterialList.SelectedInstanceMaterial.ActualDepth;
            var width = props.CurrentMaterialList.SelectedInstanceMaterial.ActualWidth;

            row.Length = ConvertUtils.ConvertDistanceToReportInternal(units, length);
            InventoryCost invCost = null;
            var costingType = GeneralUtils.GetCostingType(Parameters);
            // Board footage is multiplied by the parent's ply count, and the invCost from the
            // second lookup supplies StockLength.
            var boardFootage = props.Ply * WallUtils.GetMemberBoardFootage(props.CurrentMaterialList, length,
                out invCost, accessory.ContainingJob, costingType);

            var boardFootageActual = props.Ply * WallUtils.GetMemberBoardFootage_ActualLength(props.CurrentMaterialList, length,
                out invCost, accessory.ContainingJob, costingType);

            row.BoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootage);
            row.BoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units,
                                      boardFootageActual);
            row.NominalBoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units,
                                      boardFootageActual);

            var actualBoardFootage = width *
                                    depth *
                                    length / Units.TolInchToInternal;
            row.ActualBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, actualBoardFootage);

            row.ActualLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, length);
            row.LinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, length);
            row.NominalLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, length);

            row.Depth = ConvertUtils.ConvertDistanceToReportInternal(units, depth);
            row.Height = ConvertUtils.ConvertDistanceToReportInternal(units, accessory.TopHeight);
            // Thickness and Width both use the material's actual width.
            row.Thickness = ConvertUtils.ConvertDistanceToReportInternal(units, width);
            row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, width);
            row.StockLength = ConvertUtils.ConvertDistanceToReportInternal(units, invCost.StockLength);

            float nominalVol;
            // The wall is the nearest IWoodWall ancestor, or null when the accessory has none.
            WallUtils.CalculateActualAndNominalVolumes(props.CurrentMaterialList, length, accessory.FindParent(typeof(IWoodWall)) as IWoodWall, accessory.ContainingJob,
                VolumeSetting.IsStockLengthUsedForActualVolumeCalculation, VolumeSetting.IsStockLengthUsedForNominalVolumeCalculation, VolumeSetting.IsRoundedNominalSizesUsedForNominalVolumeCalculation,
                out nominalVol);
            row.NominalCubicVolume = nominalVol;


            WallUtils.CalculateActualAndNominalVolumes(props.CurrentMaterialList, length, accessory.FindParent(typeof(IWoodWall)) as IWoodWall, accessory.ContainingJob,
                VolumeSetting.IsStockLengthUsedForActualVolumeCalculation, VolumeSetting.IsStockLengthUsedForNominalVolumeCalculation, VolumeSetting.IsRoundedNominalSizesUsedForNominalVolumeCalculation,
                out nominalVol, true);
            row.CubicVolume = nominalVol;
        }
        /// <summary>
        /// Global system settings for the volume calculations, fetched on first read and kept for
        /// later reads.
        /// </summary>
        SystemSettings VolumeSetting
        {
            get
            {
                if (manVolumeSystemSetting == null)
                {
                    // The lookup key is the Id of a newly constructed SystemSettings instance.
                    var volumeSettingKey = new SystemSettings().Id;

                    var _manVolumeSettingBc = new ManagementGlobalSystemSettingBC();
                    var waterfallResult =
                        _manVolumeSettingBc.Get(volumeSettingKey, null);

                    // Only a SystemSettings result is cached. Any other result leaves the field
                    // null, so this read returns null and the next read tries the lookup again.
                    if (waterfallResult is SystemSettings)
                        manVolumeSystemSetting = waterfallResult as SystemSettings;
                }

                return manVolumeSystemSetting;
            }
        }

        /// <summary>
        /// Fills the material fields of an accessory member from the parent's current material
        /// list. The facility accessor for the part code comes from the containing job.
        /// </summary>
        private void FillMaterialFloorTrussAccessoryInfo(IFloorTrussAccessoryMember accessory, MemberMasterRow row)
        {
            var props = accessory.ParentFloorTrussAccessory.AccessoryProperties;

            row.MaterialID = props.CurrentMaterialList.SelectedInstanceMaterial.ID;
            row.MaterialName = props.CurrentMaterialList.SelectedMaterialName;
            row.OriginalMaterialName = GeneralUtils.GetMaterialName(props.CurrentMaterialList.SelectedInventoryMaterial);
            row.MaterialType = props.CurrentMaterialList.SelectedInstanceMaterial.GetType().ToString();
            row.PartCode = Daldaren.SuiteHelpers.Materials.GetPartCode(props.CurrentMaterialList.SelectedInventoryMaterial,
                accessory.ContainingJob.FacilityAccessor, row.Length);
        }

        /// <summary>
        /// Asks the wall for the member's cut list label. Returns an empty string when the member
        /// or the label is null.
        /// </summary>
        private string GetLabel(IDisplayInWallCutList wallMember, IWoodWall wall)
        {
            if (wallMember == null)
            {
                return string.Empty;
            }
            var _loadedLabel = wall.GetCutListMemberLabel(wallMember);
            return _loadedLabel ?? (string.Empty);
        }
    }
}
