/*
 * Converts one assembly member record into a WUP output component made of a geometry template plus
 * any drill holes. The static GetComponent factories choose the kind of component, or return null
 * for members that produce none. The panel constructor sets the base record and reference segment,
 * picks a template, and then derives drill holes from round obstructions and lifting points; the
 * hole builders read the template's Z extent, so the template must exist first. Write emits the
 * template and then every drill hole. The Translate methods move only the template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Layers.Components.Processings;
using LormeNix.Production.Output.WUP.Layers.Components.Templates;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.WUP.Layers.Components
{
    public class WUPComponent : IWUPComponent
    {
        public const int DEFAULT_COMPONENT_INDEX = 0;

        public const int DEFAULT_SHEATHING_INDEX = 30;

        /// <summary>
        /// Supplies the marker, the bounds and the length. Those properties read it on each access,
        /// so they reflect any later Translate call.
        /// </summary>
        private IWUPTemplate _template;

        protected string _materialName;

        protected double _nominalThickness;

        protected double _nominalWidth;

        protected double _stockLength;

        private Guid? _panelId;

        /// <summary>
        /// Stays null for sheathing members and for the floor and plate-group constructors.
        /// Drill-hole positions are measured as distances from its start point.
        /// </summary>
        private LineSeg _refSeg;

        /// <summary>
        /// Starts as an empty list so that Write and LiftingPointsDrillHoles also work on
        /// components that never get any holes.
        /// </summary>
        private List<WUPMemberDrillHole> _drillHoles = new List<WUPMemberDrillHole>();

        private IOutputMemberRecord _baseRecord;

        public string Marker
        {
            get
            {
                return _template.Marker;
            }
        }

        public double MinX
        {
            get
            {
                return _template.MinX;
            }
        }

        public double MaxX
        {
            get
            {
                return _template.MaxX;
            }
        }

        public double MinY
        {
            get
            {
                return _template.MinY;
            }
        }

        public double MaxY
        {
            get
            {
                return _template.MaxY;
            }
        }

        public double MinZ
        {
            get
            {
                return _template.MinZ;
            }
        }

        public double MaxZ
        {
            get
            {
                return _template.MaxZ;
            }
        }

        public IOutputMemberRecord BaseRecord
        {
            get
            {
                return _baseRecord;
            }
            protected set
            {
                _baseRecord = value;
            }
        }

        public IWUPTemplate Template
        {
            get
            {
                return _template;
            }
            protected set
            {
                _template = value;
            }
        }

        public double Length
        {
            get
            {
                return _template.Length;
            }
        }

        public string MaterialName
        {
            get
            {
                return _materialName;
            }
        }

        public double NominalThickness
        {
            get
            {
                return _nominalThickness;
            }
        }

        public double NominalWidth
        {
            get
            {
                return _nominalWidth;
            }
        }

        public double StockLength
        {
            get
            {
                return _stockLength;
            }
        }

        public Guid? PanelId
        {
            get
            {
                return _panelId;
            }
        }

        public LineSeg RefSegment
        {
            get
            {
                return _refSeg;
            }
            protected set
            {
                _refSeg = value;
            }
        }

        /// <summary>
        /// True only when GetTemplate chose the angle template, meaning the member has non-zero
        /// angle cuts or is inclined.
        /// </summary>
        public bool IsAngle
        {
            get
            {
                return _template is WUPAngleComponentTemplate;
            }
        }

        public List<WUPMemberDrillHole> DrillHoles
        {
            get
            {
                return _drillHoles;
            }
            set
            {
                _drillHoles = value;
            }
        }

        /// <summary>
        /// Filters the shared _drillHoles list lazily on each enumeration, so holes added later or
        /// a replaced list are included.
        /// </summary>
        public IEnumerable<WUPMemberLiftingPointDrillHole> LiftingPointsDrillHoles
        {
            get
            {
                return _drillHoles.OfType<WUPMemberLiftingPointDrillHole>();
            }
        }

        public WUPComponent()
        {
        }

        /// <summary>
        /// The order of steps matters. _baseRecord and _refSeg must be set before the hole builders
        /// run, because they read BaseRecord and RefSegment. The template must be built before them
        /// as well, because they read its MaxZ and MinZ.
        /// </summary>
        public WUPComponent(IOutputMemberRecord memberRecord, Guid? panelId, WUPScheme scheme, List<IOutputAssemblyObstructionRecord> obstructionRecords, List<IOutputAssemblyObstructionRecord> liftingPoints)
        {
            _panelId = panelId;
            _baseRecord = memberRecord;
            // Sheathing gets no reference segment, so the template receives a null segment for it.
            if (!memberRecord.MemberIsOfType(WUPTypeSpecification.Sheathing))
            {
                PolygonN memberPolygon = MemberUtils.GetMemberPolygon(memberRecord, includeNotches: true);
                _refSeg = CommonUtils.GetRefSegment(memberPolygon, memberRecord.AssemblyPositionAngle);
            }

            _template = GetTemplate(memberRecord, scheme, isFloorMember: false, _refSeg);
            _materialName = memberRecord.MaterialName;
            _nominalThickness = memberRecord.NominalThickness;
            _nominalWidth = memberRecord.NominalWidth;
            // The member's overall length is mapped to a stock length through the scheme for this
            // material.
            _stockLength = WUPCommonHelper.GetAvailableStockLength(memberRecord.OverallLength, memberRecord.MaterialId.ToString(), scheme);
            CreateObstructionDrillHoles(obstructionRecords, scheme);
            CreateLiftingPointsDrillHoles(liftingPoints, scheme);
        }

        /// <summary>
        /// Builds a floor member. It uses the floor template, takes the stock length straight from
        /// the record, and creates no panel id, reference segment or drill holes.
        /// </summary>
        public WUPComponent(IOutputMemberRecord memberRecord, WUPScheme scheme)
        {
            _baseRecord = memberRecord;
            _template = GetTemplate(memberRecord, scheme, isFloorMember: true);
            _materialName = memberRecord.MaterialName;
            _nominalThickness = memberRecord.NominalThickness;
            _nominalWidth = memberRecord.NominalWidth;
            _stockLength = memberRecord.StockLength;
        }

        public WUPComponent(List<WUPPlateComponent> plates, WUPScheme scheme)
        {
            // Material data comes from the first plate's record. First throws
            // InvalidOperationException when plates is empty.
            IOutputMemberRecord record = plates.Select((WUPPlateComponent p) => p.BaseRecord).ToList().First();
            _materialName = record.MaterialName;
            _nominalThickness = record.NominalThickness;
            _nominalWidth = record.NominalWidth;
            // The length spans all the plates. For example, plates covering X 0–2400 and 2400–4800
            // give 4800 − 0 = 4800, and this value is passed to the stock-length lookup.
            double length = plates.Max((WUPPlateComponent p) => p.MaxX) - plates.Min((WUPPlateComponent p) => p.MinX);
            _stockLength = WUPCommonHelper.GetAvailableStockLength(length, record.MaterialId.ToString(), scheme);
        }

        public virtual void Write(WUPWriter writer)
        {
            // The angle template is told to reorder its polygon only when holes will follow it.
            // The flag must be set before _template.Write runs.
            if (_drillHoles.Count > 0 && _template is WUPAngleComponentTemplate wUPAngleComponentTemplate)
            {
                wUPAngleComponentTemplate.SetPolygonReorderingRequired();
            }

            _template.Write(writer);
            foreach (WUPMemberDrillHole drillHole in _drillHoles)
            {
                // Under any scheme version other than 0, Y-direction holes are written in the
                // circular format. All other holes use their normal Write.
                if (writer.Scheme.WUPVersion != 0 && drillHole.Direction == WUPDrillDirection.Y)
                {
                    drillHole.WritePAFCircular(writer);
                    continue;
                }

                drillHole.Write(writer);
            }
        }

        /// <summary>
        /// Only the template's geometry moves. The hole positions stored in _drillHoles are left
        /// unchanged.
        /// </summary>
        public virtual void TranslateX(double xAmount)
        {
            _template.TranslateX(xAmount);
        }

        public virtual void TranslateY(double yAmount)
        {
            _template.TranslateY(yAmount);
        }

        public virtual void TranslateZ(double zAmount)
        {
            _template.TranslateZ(zAmount);
        }

        public virtual void Translate(double xAmount, double yAmount, double zAmount)
        {
            _template.Translate(xAmount, yAmount, zAmount);
        }

        /// <summary>
        /// Wall and panel members use the angle template when either end has at least one angled
        /// cut. Floor members ignore cuts. Any inclined member uses the angle template whatever its
        /// kind.
        /// </summary>
        private IWUPTemplate GetTemplate(IOutputMemberRecord memberRecord, WUPScheme scheme, bool isFloorMember, LineSeg refSegment = null)
        {
            int materialIndex = WUPCommonHelper.GetMaterialIndex(scheme, memberRecord);
            // For example, with one angled start cut and no end cuts, maximumCut is 1. A non-floor
            // member then gets the angle template, while a non-inclined floor member gets the
            // plain one.
            int maximumCut = GetMaximumCut(memberRecord);
            if ((!isFloorMember && maximumCut >= 1) || WUPCommonHelper.IsMemberIncline(memberRecord))
            {
                return new WUPAngleComponentTemplate(memberRecord, materialIndex, isFloorMember, refSegment);
            }

            return new WUPComponentTemplate(memberRecord, materialIndex, isFloorMember);
        }

        /// <summary>
        /// Counts the angled cuts on the start face and on the end face separately and returns the
        /// larger count. For example, 1 start cut and 2 end cuts give 2.
        /// </summary>
        public int GetMaximumCut(IOutputMemberRecord memberRecord)
        {
            int num = memberRecord.PieceFeatures.OfType<IOutputCut>().Where((IOutputCut f) => f.Face == PieceFace.Start && IsCutFeature(f, memberRecord.IsFlat)).Count();
            int num2 = memberRecord.PieceFeatures.OfType<IOutputCut>().Where((IOutputCut f) => f.Face == PieceFace.End && IsCutFeature(f, memberRecord.IsFlat)).Count();
            return Math.Max(num, num2);
        }

        private bool IsCutFeature(IOutputPieceFeature pieceFeature, bool isFlatMember)
        {
            if (pieceFeature is IOutputCut outputCut)
            {
                // Flat members are judged by miter and all others by bevel. The cut counts only
                // when that angle is non-zero within Tolerance.Angle.
                double num = outputCut.Bevel;
                if (isFlatMember)
                {
                    num = outputCut.Miter;
                }

                if (NumericComparisonHelper.IsZero(num, Tolerance.Angle))
                {
                    return false;
                }

                return true;
            }

            // Features that are not IOutputCut never count as cuts.
            return false;
        }

        public void CreateObstructionDrillHoles(List<IOutputAssemblyObstructionRecord> obstructionRecords, WUPScheme scheme)
        {
            PolygonN memberPolygon = MemberUtils.GetMemberPolygon(_baseRecord, includeNotches: true);
            // Inflating the polygon by Tolerance.Distance lets an obstruction that only touches
            // the member's edge still register as intersecting.
            memberPolygon.Inflate(Tolerance.Distance, out var inflatedPolygon);
            foreach (IOutputAssemblyObstructionRecord obstructionRecord in obstructionRecords)
            {
                // Only round obstructions that pass the IsDrillHoleBOY check for this member can
                // become holes.
                if (obstructionRecord.Shape == ObstructionShape.RoundObstruction && WUPCommonHelper.IsDrillHoleBOY(obstructionRecord, _baseRecord))
                {
                    PolygonN obstructionPolygon = WUPGeometryHelper.GetObstructionPolygon(obstructionRecord);
                    if (inflatedPolygon.Intersect(obstructionPolygon))
                    {
                        // Inclined members place the hole from where the intersection segments
                        // cross the reference segment. Other members project the obstruction
                        // centre onto it.
                        if (WUPCommonHelper.IsMemberIncline(BaseRecord))
                        {
                            List<LineSeg> intersectLineSegments = WUPGeometryHelper.GetIntersectLineSegments(obstructionPolygon, memberPolygon);
                            // If the obstruction polygon and the member polygon produce no
                            // intersection segments, no hole is made.
                            if (intersectLineSegments.Count == 0)
                            {
                                continue;
                            }

                            List<FPoint> list = new List<FPoint>();
                            foreach (LineSeg item in intersectLineSegments)
                            {
                                FPoint p = default(FPoint);
                                item.Intersect(RefSegment, out p);
                                list.Add(p);
                            }

                            // The hole depth is the longest intersection segment.
                            double maxWUPLength = intersectLineSegments.Max((LineSeg s) => s.Length());
                            double obstructionDiameter = WUPGeometryHelper.GetObstructionDiameter(obstructionRecord);
                            FPoint fPoint = obstructionPolygon.Centre();
                            RefSegment.PerpPoint(fPoint);
                            double minWUPRefSegment = list.Min((FPoint p) => RefSegment.StartPoint.Distance(p));
                            // The hole's position along the reference segment is the midpoint of
                            // the nearest and farthest crossing points. For example, crossings at
                            // 100 and 140 from the start give 120.
                            double wUPRef = (list.Max((FPoint p) => RefSegment.StartPoint.Distance(p)) + minWUPRefSegment) / 2.0;
                            double zAxis = obstructionRecord.CenterPoint.Z;
                            // Under any scheme version other than 0, Z is measured from the
                            // opposite face. For example, with MaxZ 90, MinZ 0 and a centre Z of
                            // 20, the hole Z becomes 90 − 0 − 20 = 70.
                            if (scheme.WUPVersion != 0)
                            {
                                zAxis = _template.MaxZ - _template.MinZ - zAxis;
                            }

                            _drillHoles.Add(new WUPMemberDrillHole(WUPDrillDirection.Y, obstructionDiameter, maxWUPLength, wUPRef, 0.0, zAxis));
                        }
                        else
                        {
                            // Only intersection segments perpendicular to the reference segment,
                            // within Tolerance.Distance, count toward the hole depth. If there are
                            // none, the obstruction is skipped.
                            IEnumerable<LineSeg> enumerable = WUPGeometryHelper.GetIntersectLineSegments(obstructionPolygon, memberPolygon).Where((LineSeg s) => s.IsPerpendicular(RefSegment, Tolerance.Distance));
                            if (!enumerable.Any())
                            {
                                continue;
                            }

                            double maxWUPLength2 = enumerable.Max((LineSeg s) => s.Length());
                            double obstructionDiameter2 = WUPGeometryHelper.GetObstructionDiameter(obstructionRecord);
                            FPoint p2 = obstructionPolygon.Centre();
                            FPoint fPoint2 = RefSegment.PerpPoint(p2);
                            // The position is the distance from the start of the reference segment
                            // to the foot of the perpendicular dropped from the obstruction's
                            // centre.
                            double value = RefSegment.StartPoint.Distance(fPoint2);
                            double zAxis2 = obstructionRecord.CenterPoint.Z;
                            if (scheme.WUPVersion != 0)
                            {
                                zAxis2 = _template.MaxZ - _template.MinZ - zAxis2;
                            }

                            _drillHoles.Add(new WUPMemberDrillHole(WUPDrillDirection.Y, obstructionDiameter2, maxWUPLength2, value, 0.0, zAxis2));
                        }
                    }
                }
            }
        }

        private void CreateLiftingPointsDrillHoles(List<IOutputAssemblyObstructionRecord> liftingPoints, WUPScheme scheme)
        {
            IEnumerable<IOutputAssemblyObstructionRecord> enumerable = liftingPoints.Where((IOutputAssemblyObstructionRecord o) => o.Shape == ObstructionShape.RoundObstruction);
            // Returns before any polygon is computed when there are no round lifting points.
            if (!enumerable.Any())
            {
                return;
            }

            PolygonN memberPolygon = MemberUtils.GetMemberPolygon(_baseRecord, includeNotches: true);
            LineSeg wUPPerpRefSegment = WUPGeometryHelper.GetComponentPerpRefSegment(_baseRecord);
            foreach (IOutputAssemblyObstructionRecord item in enumerable)
            {
                // The centre is reduced to a 2D float point and must lie inside the member
                // polygon, including notches, within Tolerance.Distance. Otherwise it is skipped.
                FPoint fPoint = new FPoint((float)item.CenterPoint.X, (float)item.CenterPoint.Y);
                if (!memberPolygon.IsPointInside(fPoint, false, Tolerance.Distance))
                {
                    continue;
                }

                // The diameter is twice the radius. For example, a radius of 12.5 gives 25.
                double diameter = item.Radius * 2f;
                FPoint fPoint2 = RefSegment.PerpPoint(fPoint);
                double wUPRef = RefSegment.StartPoint.Distance(fPoint2);
                double zAxis = item.CenterPoint.Z;
                if (scheme.WUPVersion != 0)
                {
                    zAxis = _template.MaxZ - _template.MinZ - zAxis;
                }

                // Depth is the length of the component's perpendicular reference segment, not an
                // intersection length. The hole also keeps the projected foot point.
                WUPMemberLiftingPointDrillHole item2 = new WUPMemberLiftingPointDrillHole(fPoint2, WUPDrillDirection.Y, diameter, wUPPerpRefSegment.Length(), wUPRef, 0.0, zAxis);
                _drillHoles.Add(item2);
            }
        }

        /// <summary>
        /// Returns null for sheathing, decking and backing blocks, so callers must handle null. Top
        /// and bottom plates become WUPPlateComponent with the given plane. All other members
        /// become a base WUPComponent with obstruction and lifting-point holes.
        /// </summary>
        public static WUPComponent GetComponent(IOutputMemberRecord memberRecord, Guid? panelId, WUPScheme scheme, List<IOutputAssemblyObstructionRecord> obstructionRecords, List<IOutputAssemblyObstructionRecord> liftingPoints, int plane = 1)
        {
            if (memberRecord.MemberIsOfType(WUPTypeSpecification.Sheathing) || memberRecord.MemberIsOfType(WUPTypeSpecification.Decking) || memberRecord.MemberType == OutputMemberType.BackingBlock)
            {
                return null;
            }

            if (memberRecord.MemberIsOfType(WUPTypeSpecification.TopPlateAndVeryTopPlate) || memberRecord.MemberIsOfType(WUPTypeSpecification.BottomPlateAndVeryBottomPlate))
            {
                return new WUPPlateComponent(memberRecord, panelId, scheme, plane, obstructionRecords, liftingPoints);
            }

            return new WUPComponent(memberRecord, panelId, scheme, obstructionRecords, liftingPoints);
        }

        /// <summary>
        /// Floor overload: returns null for sheathing and decking. Unlike the panel overload it
        /// does not exclude backing blocks, and it always builds the floor-template constructor
        /// with no holes.
        /// </summary>
        public static WUPComponent GetComponent(IOutputMemberRecord memberRecord, WUPScheme scheme)
        {
            if (memberRecord.MemberIsOfType(WUPTypeSpecification.Sheathing) || memberRecord.MemberIsOfType(WUPTypeSpecification.Decking))
            {
                return null;
            }

            return new WUPComponent(memberRecord, scheme);
        }
    }
}
