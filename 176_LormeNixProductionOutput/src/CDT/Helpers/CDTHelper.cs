/*
 * Works out a panel's reference origin from its framing members, moves floor panel geometry so the
 * lowest member extents sit at zero, and sorts members into groups by OutputMemberType. The floor
 * conversion builds one X/Y translation from the minimum X and Y of all members. It applies that
 * translation in place to the centre of gravity, the assembly features, the member outlines and
 * the edge side views. When the minimum Z is not zero, a second translation shifts the side-face
 * side views. Records are changed in place and put into new lists, so the caller's record comes
 * back modified. The type predicates all use MemberIsOfType and are combined by GetPanelOrigin and
 * IsOpeningHasCripples.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.PluginCommon;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.Helpers;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Output;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlImplementations;

namespace LormeNix.Production.Output.CDT.Helpers
{
    public partial class CDTHelper
    {
        public const string BEAMPOCKET = "Beampocket";
        public const string BEAMPOCKET_AND_DUMMY_BLOCK = "Beampocket+DM";
        public const string RECEPTACLE = "Receptacle";
        public const string DOOR_LABEL = "door";
        /// <summary>
        /// Values 0, 1 and 2 of the sheathing opening option; 2 defers to the opening's own
        /// setting.
        /// </summary>
        public const Int32 SHEET_OPENING_NO = 0;
        public const Int32 SHEET_OPENING_YES = 1;
        public const Int32 SHEET_OPENING_USE_OPENING_SETTING = 2;
        /// <summary>
        /// Courtesy cut kinds, numbered 0 to 3.
        /// </summary>
        public const Int32 COURTESY_NONE = 0;
        public const Int32 COURTESY_CIRCLE = 1;
        public const Int32 COURTESY_SLOT = 2;
        public const Int32 COURTESY_SAFETY = 3;
        public const Int32 DEFAULT_SHEATHING_INDEX = 0;
        /// <summary>
        /// Multiply radians by this to get degrees, e.g. Math.PI / 2 * RAD_TO_DEG = 90.
        /// </summary>
        public const double RAD_TO_DEG = 180.0 / Math.PI;
        public const double FIRST_WALL_LENGTH_MIN = 19.685; // 500 mm in inches
        public const double DEFAULT_MAXIMUM_OVERHANG = 12.2047; // 310 mm in inches
        /// <summary>
        /// Decimal places used when numbers are rounded for output.
        /// </summary>
        public const Int32 NUMBER_OF_DECIMALS = 2;
        public const string GLUE_LINE_IN_STRING = "Glue Line";

        /// <summary>
        /// Returns the lowest X and lowest Y of the members the scheme includes. Sheathing is set
        /// aside when any framing member exists, so boards that overhang the frame do not move the
        /// origin. Callers need at least one included member: when none exist, Min in the fallback
        /// branch throws on the empty sequence.
        /// </summary>
        public static Point2 GetPanelOrigin(IOutputWallPanelRecord panelRecord, CDTScheme scheme)
        {
            var members = panelRecord.GetAssemblyAllMemberList().Where(m => m.MemberIsOfType(scheme.IncludedMemberList));
            //Consider the contact points of framing-members which are not sheathings
            var frameMembers = members.Where(m => !IsSheathing(m));

            // Both stay 0.0 only if a branch below does not overwrite them; every branch does.
            double minX = 0.0, minY = 0.0;
            if (frameMembers.Any())
            {
                // With all attached plates included, every framing member counts. Otherwise extra
                // plates below the main bottom plate are removed first.
                if (scheme.IsIncludeAllAttachedPlates)
                {
                    minX = GetMinX(frameMembers, true, false);
                    minY = GetMinY(frameMembers, true, false);
                }
                else
                {
                    minX = GetMinX(frameMembers, true, true);
                    // The main bottom plate is the highest of the bottom plates, measured by their
                    // lowest Y. Any bottom plate or shear ledger whose lowest Y differs from it is
                    // dropped, and all other members are kept. Example: sole plates with bottoms
                    // at 0 and 1.5 give mainBottomPlateY 1.5, so the plate at 0 and a shear ledger
                    // at 0 no longer pull minY down. When there are no bottom plates, shear
                    // ledgers stay in.
                    var bottomPlates = frameMembers.Where(m => IsBottomPlate(m));
                    if (bottomPlates.Any())
                    {
                        double mainBottomPlateY = bottomPlates.Max(m => m.Points.Min(p => p.Y));
                        frameMembers = frameMembers.Where(m =>
                            (!IsBottomPlate(m) && !IsVeryBottomPlate(m)) ||
                            !NumericComparisonHelper.IsNotEqual(mainBottomPlateY, m.Points.Min(p => p.Y), Tolerance.Distance));
                    }
                    minY = GetMinY(frameMembers, true, true);
                }
            }
            else
            {
                // Fallback for panels with only sheathing: the raw minimum over all included
                // members, sheathing included.
                minX = members.Min(m => m.Points.Min(p => p.X));
                minY = members.Min(m => m.Points.Min(p => p.Y));
            }

            var originPoint = new Point2(minX, minY);
            return originPoint;
        }

        /// <summary>
        /// Moves the panel so that the minimum X and Y over all members become 0. Example: minX
        /// 10.5 and minY -2 move a point (12.5, 3) to (2, 5). Coordinates pass through float, so
        /// they lose double precision. The same record object is returned after it has been
        /// changed.
        /// </summary>
        public static IOutputFloorPanelRecord ConvertFloorToCDTDirection(OutputFloorPanelRecord floorPanelRecord, CDTValidator validator)
        {
            // Fetched once, so both passes below change the same member objects that MemberList is
            // set to.
            var assemblyMemberList = floorPanelRecord.GetAssemblyAllMemberList();

            var minX = GetMinX(floorPanelRecord.GetAssemblyAllMemberList(), false, true);
            var minY = GetMinY(floorPanelRecord.GetAssemblyAllMemberList(), false, true);

            FPoint translateOrigin = new FPoint((float)-minX, (float)-minY);
            Transform m_xform = new Transform();
            m_xform.Translate(translateOrigin);

            // Determine centerOfGravity
            floorPanelRecord.CenterOfGravity = ConvertPointToCDTDirection(floorPanelRecord.CenterOfGravity, m_xform);

            // Determine all AssemblyFeature for Nailing and Obstruction
            floorPanelRecord.AssemblyFeatures = ConvertFloorAssemblyFeatureToCDTDirection(floorPanelRecord.AssemblyFeatures, m_xform, validator);

            // Determine all memberList
            floorPanelRecord.MemberList = ConvertFloorMemberToCDTDirection(assemblyMemberList, m_xform);

            // Determine all memberList z coordinate
            var minZ = GetMinZ(assemblyMemberList, false, true);
            // A Z shift is made only when the lowest Z is off zero by more than the tolerance.
            // Otherwise the side-face views keep their coordinates.
            if (NumericComparisonHelper.IsNotEqual(minZ, 0.0, Tolerance.Distance))
            {
                // The shift is put in Y because this transform is applied only to side-face point
                // lists, whose second coordinate carries Z. Example: minZ 1.5 moves a side-face
                // point (4, 1.5) to (4, 0).
                FPoint translateOriginZ = new FPoint(0, (float)-minZ);
                Transform m_xformZ = new Transform();
                m_xformZ.Translate(translateOriginZ);
                // The first pass moved only edge views and this pass moves only side views, so no
                // view is shifted twice.
                floorPanelRecord.MemberList = ConvertFloorMemberToCDTDirectionZCoordinate(assemblyMemberList, m_xformZ);
            }

            return floorPanelRecord;
        }

        /// <summary>
        /// Translates nailing lines, opening holes and obstructions, and passes other features
        /// through unchanged. An obstruction with no polygon is not added to the result, so it is
        /// removed from the panel and a warning is sent instead.
        /// </summary>
        private static List<IOutputAssemblyFeature> ConvertFloorAssemblyFeatureToCDTDirection(IEnumerable<IOutputAssemblyFeature> assemblyFeatureList, Transform transform, CDTValidator validator)
        {
            var updated_AssemblyFeatures = new List<IOutputAssemblyFeature>();
            foreach (var assemblyFeature in assemblyFeatureList)
            {
                // The 2D transform drops Z, so both nail line ends get Z 0.0.
                if (assemblyFeature is OutputNailingLineRecord nailingLineFeature)
                {
                    var start = transform.TransformPoint(ConvertToFPoint(nailingLineFeature.NailLine.StartPoint));
                    var end = transform.TransformPoint(ConvertToFPoint(nailingLineFeature.NailLine.EndPoint));

                    Point3 startPoint, endPoint;

                    //order of start and end points is significant for nail line / cluster to approximate angle of nail
                    if (NumericComparisonHelper.IsGreaterThan(start.X, end.X, Tolerance.Distance))
                    {
                        startPoint = new Point3(end.X, end.Y, 0.0);
                        endPoint = new Point3(start.X, start.Y, 0.0);
                    }
                    else if (NumericComparisonHelper.IsEqual(start.X, end.X, Tolerance.Distance) &&
                             NumericComparisonHelper.IsGreaterThan(start.Y, end.Y, Tolerance.Distance))
                    {
                        startPoint = new Point3(end.X, end.Y, 0.0);
                        endPoint = new Point3(start.X, start.Y, 0.0);
                    }
                    else
                    {
                        startPoint = new Point3(start.X, start.Y, 0.0);
                        endPoint = new Point3(end.X, end.Y, 0.0);
                    }

                    nailingLineFeature.NailLine = new Line3(startPoint, endPoint);
                    updated_AssemblyFeatures.Add(nailingLineFeature);
                }
                else if (assemblyFeature is OutputOpeningHole openingHoleFeature)
                {
                    openingHoleFeature.CoordinateList =
                        ConvertPointsToCDTDirection(openingHoleFeature.CoordinateList, transform);
                    updated_AssemblyFeatures.Add(openingHoleFeature);
                }
                else if (assemblyFeature is OutputAssemblyObstructionRecord obstructionRecordFeature)
                {
                    if(IsNullOrEmpty(obstructionRecordFeature.Polygon))
                    {
                        validator.NotifyWarning("Obstruction record polygon information is missing.");
                    }
                    else
                    {
                        obstructionRecordFeature.Polygon = ConvertPointsToCDTDirection(obstructionRecordFeature.Polygon, transform);
                        // The centre point is moved only together with a polygon that exists.
                        obstructionRecordFeature.CenterPoint = ConvertPointToCDTDirection(obstructionRecordFeature.CenterPoint, transform);
                        updated_AssemblyFeatures.Add(obstructionRecordFeature);
                    }
                }
                else
                {
                    updated_AssemblyFeatures.Add(assemblyFeature);
                }
            }

            return updated_AssemblyFeatures;
        }

        /// <summary>
        /// Returns null when the point or the transform is null. Only X and Y are translated; Z is
        /// copied over.
        /// </summary>
        private static Point3 ConvertPointToCDTDirection(Point3 point, Transform transform)
        {
            if (point == null || transform == null)
            {
                return null;
            }

            var convertedPoint2 = new FPoint((float)point.X, (float)point.Y);
            var transformedPoint = transform.TransformPoint(convertedPoint2);
            return new Point3(transformedPoint.X, transformedPoint.Y, point.Z);
        }

        private static List<IOutputMemberRecord> ConvertFloorMemberToCDTDirection(IEnumerable<IOutputMemberRecord> memberRecordList, Transform transform)
        {
            var updateMemberRecordList = new List<IOutputMemberRecord>();

            // The cast in foreach means every element must be an OutputMemberRecord, or an
            // InvalidCastException is thrown.
            foreach (OutputMemberRecord memberRecord in memberRecordList)
            {
                memberRecord.Points = ConvertPointsToCDTDirection(memberRecord.Points, transform);
                memberRecord.SideViews = ConvertSideViewToCDTDirection(memberRecord.SideViews, transform);
                updateMemberRecordList.Add(memberRecord);
            }

            return updateMemberRecordList;
        }

        private static List<IOutputMemberRecord> ConvertFloorMemberToCDTDirectionZCoordinate(IEnumerable<IOutputMemberRecord> memberRecordList, Transform transform)
        {
            var updateMemberRecordList = new List<IOutputMemberRecord>();

            foreach (OutputMemberRecord memberRecord in memberRecordList)
            {
                memberRecord.SideViews = ConvertSideViewToCDTDirectionZCoordinate(memberRecord.SideViews, transform);
                updateMemberRecordList.Add(memberRecord);
            }

            return updateMemberRecordList;
        }

        /// <summary>
        /// Translates every point, except in a list of exactly two points. There only the first
        /// point is moved and the second is copied unchanged. Example: with shift (-10, -2), [(12,
        /// 3), (0, 5)] becomes [(2, 1), (0, 5)]. This rule holds for every caller, so a two-point
        /// polygon, opening or outline is treated the same way.
        /// </summary>
        private static List<Point2> ConvertPointsToCDTDirection(IEnumerable<Point2> pointList, Transform transform)
        {
            var updatedCoordinateList = new List<Point2>();
            foreach (var point in pointList)
            {
                var transfomedPoint = transform.TransformPoint(ConvertToFPoint(point));

                // Check if the point in the coordinateList is a Dowel
                if (pointList.Count() == 2)
                {
                    if (ReferenceEquals(point, pointList.First()))
                        updatedCoordinateList.Add(ConvertToPoint2(transfomedPoint));
                    else
                    {
                        updatedCoordinateList.Add(point);
                    }
                }
                else
                {
                    updatedCoordinateList.Add(ConvertToPoint2(transfomedPoint));
                }
            }

            return updatedCoordinateList;
        }

        private static List<ISideView> ConvertSideViewToCDTDirection(IEnumerable<ISideView> sideViewList, Transform transform)
        {
            var updatedSideViewList = new List<ISideView>();

            foreach (OutputSideView sideViewRecord in sideViewList)
            {
                // Only edge-face views get the X/Y shift here. Side-face views are left for the Z
                // pass.
                if (sideViewRecord.Face == (int)MemberFace.Edge)
                    sideViewRecord.PointList = ConvertPointsToCDTDirection(sideViewRecord.PointList, transform);

                updatedSideViewList.Add(sideViewRecord);
            }

            return updatedSideViewList;
        }

        private static List<ISideView> ConvertSideViewToCDTDirectionZCoordinate(IEnumerable<ISideView> sideViewList, Transform transform)
        {
            var updatedSideViewList = new List<ISideView>();

            foreach (OutputSideView sideViewRecord in sideViewList)
            {
                if (sideViewRecord.Face == (int)MemberFace.Side)
                    sideViewRecord.PointList = ConvertPointsToCDTDirection(sideViewRecord.PointList, transform);

                updatedSideViewList.Add(sideViewRecord);
            }

            return updatedSideViewList;
        }

        /// <summary>
        /// Each predicate builds a new candidate list and asks MemberIsOfType whether the member
        /// matches any type in it.
        /// </summary>
        public static bool IsSheathing(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.Sheathing,
                OutputMemberType.PanelSheathing,
                OutputMemberType.PanelPermanentSheathing,
            };
            return memberRecord.MemberIsOfType(candidateTypes);
        }

        /// <summary>
        /// Ledgers, shear ledgers and girders, the same types IsPlate adds to top and bottom
        /// plates.
        /// </summary>
        public static bool IsExcludedMember(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.Ledger,
                OutputMemberType.ShearLedger,
                OutputMemberType.PanelGirder,
                OutputMemberType.PanelGirderPermanentSheathing
            };
            return memberRecord.MemberIsOfType(candidateTypes);
        }

        public static bool IsPlate(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.ShearLedger,
                OutputMemberType.Ledger,
                OutputMemberType.PanelGirder,
                OutputMemberType.PanelGirderPermanentSheathing
            };
            // A member counts as a plate if it is a top plate or a sole/sill plate, or has one of
            // the ledger or girder types.
            return IsTopPlate(memberRecord) || IsBottomPlate(memberRecord) || memberRecord.MemberIsOfType(candidateTypes);
        }

        public static bool IsTopPlate(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.TopPlate,
            };
            return memberRecord.MemberIsOfType(candidateTypes);
        }

        /// <summary>
        /// Only Ledger counts here; the next predicate also accepts the two girder types.
        /// </summary>
        public static bool IsVeryTopPlate(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.Ledger,
            };
            return memberRecord.MemberIsOfType(candidateTypes);
        }

        public static bool IsVeryTopPlateOrOtherAbovePlate(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.Ledger,
                OutputMemberType.PanelGirder,
                OutputMemberType.PanelGirderPermanentSheathing,
            };
            return memberRecord.MemberIsOfType(candidateTypes);
        }

        public static bool IsBottomPlate(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.SoleOrSillPlate,
            };
            return memberRecord.MemberIsOfType(candidateTypes);
        }

        /// <summary>
        /// Only ShearLedger; GetPanelOrigin drops it together with lower bottom plates.
        /// </summary>
        public static bool IsVeryBottomPlate(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.ShearLedger,
            };
            return memberRecord.MemberIsOfType(candidateTypes);
        }

        public static bool IsJackStud(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.JackStud,
            };
            return memberRecord.MemberIsOfType(candidateTypes);
        }

        public static bool IsKingStud(IOutputMemberRecord memberRecord)
        {
            var candidateTypes = new List<OutputMemberType>
            {
                OutputMemberType.KingStud,
            };
            return memberRecord.MemberIsOfType(candidateTypes);
        }

        /// <summary>
        /// True when any member in the list is neither a jack stud nor a king stud. Null and empty
        /// lists both give false.
        /// </summary>
        public static bool IsOpeningHasCripples(IEnumerable<IOutputMemberRecord> verticalMemberList)
        {
            if (verticalMemberList == null)
            {
                return false;
            }
            return verticalMemberList.Any(m => !IsJackStud(m) && !IsKingStud(m));
        }
    }
}
