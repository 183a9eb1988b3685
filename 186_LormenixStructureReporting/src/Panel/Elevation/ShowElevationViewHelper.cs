/*
 * Renders one wall's elevation view into the drawing context of a CRIDrawingHelper, and measures
 * the area that rendering will cover. DrawElevation sets the layering. CAD objects and notes are
 * drawn first, then member fills, then dimensions, then labels. DetermineLogicalRegion repeats the
 * dimension filtering and bar placement without drawing, so a caller can size the page first.
 * Geometry arrives in internal units and goes through the static units instance into report units,
 * then through FromCartesian into drawing coordinates. Row points are used as they stand. Pens and
 * brushes are built lazily and frozen.
 */
using Daldaren.Entity;
using Daldaren.Entity.AutoDimension;
using Daldaren.Geometry;
using Daldaren.Interfaces.ReportViewer;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Structure.Reporting.Panel.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
// Both Daldaren.Geometry and WPF declare Transform; the callout clipping turns WPF points.
using Transform = System.Windows.Media.Transform;

namespace LormeNix.Structure.Reporting.Panel.Elevation
{
    public class ShowElevationViewHelper
    {
        /// <summary>
        /// Decides which members, dimensions and labels appear and whether fills are shaded. It is
        /// read on every call, except by the brush getters, which keep the value they first saw.
        /// </summary>
        private readonly ElevationViewDrawingSettings settings;
        /// <summary>
        /// Used only to format the measured length in dimension text; every coordinate conversion
        /// goes through the static units field instead.
        /// </summary>
        private LormeNix.Reporting.ReportEngine.Units.ICriUnitsService reportUnits;

        /// <summary>
        /// Source of the notes, callouts, CAD objects, header labels and manual dimensions. Only
        /// the two dimension passes test it for null; every other method uses it directly.
        /// </summary>
        private readonly IWoodWall wall;
        /// <summary>
        /// Only used to look up the dimension manager; when none is found, the dimension passes add
        /// and draw nothing.
        /// </summary>
        private readonly IJobPortalEx jobPortal;

        
        private ElevationViewDrawingSettings Settings => settings;
        private IWoodWall Wall => wall;
        private IJobPortalEx JobPortal => jobPortal;

        /// <summary>
        /// These fields are filled on first use by the getters below and frozen, so one immutable
        /// instance serves every draw call of this helper.
        /// </summary>
        private Pen _pen;
        private Pen _penDimension;
        private Pen _penLabel;
        private SolidColorBrush _brush;
        private SolidColorBrush _brushSheathing;
        private SolidColorBrush _brushBracing;
        private SolidColorBrush _brushShearPanel;

        /// <summary>
        /// Thin pen for member outlines, diagonals, leaders, note borders and CAD outlines.
        /// </summary>
        private Pen PenGeneral
        {
            get
            {
                if (_pen == null)
                {
                    _pen = new Pen(Brushes.Black, 0.15);
                    _pen.Freeze();
                }
                return _pen;
            }
        }

        /// <summary>
        /// Slightly heavier than the general pen; used for dimension lines and for bar-annotation
        /// labels.
        /// </summary>
        private Pen PenDimension
        {
            get
            {
                if (_penDimension == null)
                {
                    _penDimension = new Pen(Brushes.Black, 0.20);
                    _penDimension.Freeze();
                }
                return _penDimension;
            }
        }

        /// <summary>
        /// Same width as the dimension pen, but a separate instance used only for part and header
        /// label leaders.
        /// </summary>
        private Pen PenLabel
        {
            get
            {
                if (_penLabel == null)
                {
                    _penLabel = new Pen(Brushes.Black, 0.20);
                    _penLabel.Freeze();
                }
                return _penLabel;
            }
        }

        /// <summary>
        /// Fill for members that are not bracing, sheathing or shear panel. With ShowShading the
        /// fill is an opaque light grey; otherwise a default brush is used, which leaves the fill
        /// transparent. The setting is read once, so changing it later has no effect on this
        /// helper.
        /// </summary>
        private SolidColorBrush Brush
        {
            get
            {
                if (_brush == null)
                {
                    if (this.Settings.ShowShading)
                    {
                        _brush = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    }
                    else
                    {
                        _brush = new SolidColorBrush();
                    }
                    _brush.Freeze();
                }
                return _brush;
            }
        }
        /// <summary>
        /// Sheathing always gets an unfilled, transparent brush whatever the shading setting; its
        /// outline and diagonals carry the drawing.
        /// </summary>
        private SolidColorBrush BrushSheathing
        {
            get
            {
                if (_brushSheathing == null)
                {
                    _brushSheathing = new SolidColorBrush();
                    _brushSheathing.Freeze();
                }
                return _brushSheathing;
            }
        }
        /// <summary>
        /// With shading, an alpha of 90 out of 255 (about 35%) lets whatever lies behind the
        /// bracing show through. Without shading the fill is transparent.
        /// </summary>
        private SolidColorBrush BrushBracing
        {
            get
            {
                if (_brushBracing == null)
                {
                    if (this.Settings.ShowShading)
                    {
                        _brushBracing = new SolidColorBrush(Color.FromArgb(90, 192, 192, 192));
                    }
                    else
                    {
                        _brushBracing = new SolidColorBrush();
                    }
                    _brushBracing.Freeze();
                }
                return _brushBracing;
            }
        }
        /// <summary>
        /// Ignores ShowShading: shear panels are always a translucent grey with alpha 90, darker
        /// than the bracing grey.
        /// </summary>
        private SolidColorBrush BrushShearPanel
        {
            get
            {
                if (_brushShearPanel == null)
                {
                    _brushShearPanel = new SolidColorBrush(Color.FromArgb(90, 150, 150, 150));
                    _brushShearPanel.Freeze();
                }
                return _brushShearPanel;
            }
        }

        /// <summary>
        /// Only stores its arguments; nothing is validated, measured or drawn until one of the
        /// public methods is called.
        /// </summary>
        public ShowElevationViewHelper(IJobPortalEx portal, IWoodWall wallToDraw, ElevationViewDrawingSettings drawingSettings, LormeNix.Reporting.ReportEngine.Units.ICriUnitsService criUnits)
        {
            settings = drawingSettings;
            wall = wallToDraw;
            jobPortal = portal;
            reportUnits = criUnits;
        }

        /// <summary>
        /// The call order is the layering: later calls paint over earlier ones. The returned value
        /// is the lowest Y, in report units, of the elevation rectangle and every drawn dimension
        /// point. It is computed the same way as the bottomPlateShift of DetermineLogicalRegion for
        /// the same rows.
        /// </summary>
        public float DrawElevation(Utils.CRIDrawingHelper criDrawingHelper, IElevationViewDataRow[] rows)
        {
            DrawElevationView(criDrawingHelper, rows);
            float minY;
            // The region is recomputed here rather than passed in; it seeds the bounds that the
            // dimension pass widens to give minY.
            Rect elevationRect = DetermineElevationRegion(rows);
            DrawElevationDimensions(criDrawingHelper, elevationRect, rows, out minY);
            DrawElevationLabels(criDrawingHelper, rows);
            return minY;
        }

        /// <summary>
        /// Measures, without drawing, the area covered by the elevation and its visible dimensions.
        /// It repeats the filter and Y placement of DrawElevationDimensions step for step, so a
        /// change to one pass must be mirrored in the other. bottomPlateShift receives the lowest Y
        /// of that combined set.
        /// </summary>
        public Rect DetermineLogicalRegion(IElevationViewDataRow[] rows, out float bottomPlateShift)
        {
            Rect result;
            float minX, maxX, maxY;
            float minY = 0;

            Rect elevationRect = DetermineElevationRegion(rows);

            // Adding two opposite corners of the elevation rectangle keeps the bounds at least
            // that large even when no dimension is added.
            var poly = new PolygonN();
            poly.AddPoint(new FPoint((float)elevationRect.Left, (float)elevationRect.Top));
            poly.AddPoint(new FPoint((float)elevationRect.Right, (float)elevationRect.Bottom));

            var dimManager = JobPortal.AllManagers.FindManager(typeof(IDimensionManager)) as IDimensionManager;
            if (dimManager != null && Wall != null)
            {
                // A fresh offset map for this pass. GetDimensionYLocations fills it as dimensions
                // are met, so the bar heights depend on the order of the dimensions.
                var barOffsets = new Dictionary<DimensionPurpose, float>();
                var dims = GetAllWallDimensions(Wall, dimManager, rows, out IAutoDimensionContainer autoDimProfile);
                foreach (IDimension dim in dims)
                {
                    if (this.Settings.IsDimensionShown(dim))
                    {
                        // Skips a dimension only when connectivity is forced and it touches no
                        // member. Because of short-circuiting, the connectivity test runs only in
                        // that forced case.
                        if (!(settings.ForceDimensionConnectivity && !DimensionConnectsToAMember(dim, autoDimProfile, rows)))
                        {
                            float startY, endY;
                            GetDimensionYLocations(dim, barOffsets, out startY, out endY);
                            // A bar annotation contributes the X extent of its label text at the
                            // single bar height. It adds no segment ends.
                            if (dim.IsBarAnnotation)
                            {
                                startY = ConvertUtils.ConvertDistanceToReportInternal(units, startY);

                                foreach (FPoint p in new PolygonN(dim.Label.TextPoly).Points)
                                {
                                    poly.AddPoint(new FPoint(ConvertUtils.ConvertDistanceToReportInternal(units, p.X), startY));
                                }
                            }
                            else
                            {
                                // X ends come from the dimension segment, while Y ends come from
                                // GetDimensionYLocations, so a bar level replaces the segment's
                                // own Y.
                                float startX = ConvertUtils.ConvertDistanceToReportInternal(units, dim.DimensionSegment.StartPoint.X);
                                float endX = ConvertUtils.ConvertDistanceToReportInternal(units, dim.DimensionSegment.EndPoint.X);
                                startY = ConvertUtils.ConvertDistanceToReportInternal(units, startY);
                                endY = ConvertUtils.ConvertDistanceToReportInternal(units, endY);

                                FPoint start = new FPoint(startX, startY);
                                FPoint end = new FPoint(endX, endY);



                                poly.AddPoint(start);
                                poly.AddPoint(end);
                            }
                        }
                    }
                }
            }

            poly.CalcBounds(out minX, out maxX, out minY, out maxY);
            Rect dimRect = new Rect(minX, minY, maxX - minX, maxY - minY);
            result = Rect.Union(elevationRect, dimRect);

            // Taken from the combined points, which include the elevation rectangle's corners, so
            // it is never greater than elevationRect.Top.
            bottomPlateShift = minY;

            return result;
        }

        /// <summary>
        /// Unions, row by row, the bounds of each member outline together with its label leader and
        /// label position, then adds the note/callout area and the CAD area. With no rows, notes or
        /// CAD objects the result stays Rect.Empty, because a union with Empty returns the other
        /// rectangle.
        /// </summary>
        private Rect DetermineElevationRegion(IElevationViewDataRow[] rows)
        {
            Rect result = Rect.Empty;

            #region Determine Size Of Elevation View
            float minX;
            float maxX;
            float minY = 0;
            float maxY;
            //First, find the minX, maxX, minY, and maxY from the row points (in cartesian).
            foreach (IElevationViewDataRow vr in rows)
            {
                PolygonN poly = new PolygonN();
                foreach (Point p in vr.ElevationPoints)
                {
                    FPoint fp = new FPoint((float)p.X, (float)p.Y);
                    poly.AddPoint(fp);
                }

                // Label geometry counts toward the region, so a label placed outside its member
                // still falls inside the bounds.
                foreach (Point p in vr.LabelLineSegment)
                {
                    poly.AddPoint(new FPoint((float)p.X, (float)p.Y));
                }

                foreach (Point p in vr.LabelLocation)
                {
                    poly.AddPoint(new FPoint((float)p.X, (float)p.Y));
                }

                poly.CalcBounds(out minX, out maxX, out minY, out maxY);
                Rect rect = new Rect(minX, minY, maxX - minX, maxY - minY);
                result = Rect.Union(result, rect);
            }

            // Both of these regions are converted to report units before they are unioned with the
            // row bounds.
            result = Rect.Union(DetermineDrawingNoteRegion(), result);
            result = Rect.Union(DetermineCADRegion(), result);
            #endregion

            return result;
        }

        /// <summary>
        /// CAD objects and notes are painted first, so member fills drawn afterwards cover any
        /// overlap. Each drawn row is filled according to its part type and outlined with the
        /// general pen. Sheathing, bracing and hatched rows then get diagonals.
        /// </summary>
        private void DrawElevationView(Utils.CRIDrawingHelper criDrawingHelper, IElevationViewDataRow[] rows)
        {
            DrawElevationCADObjects(criDrawingHelper);
            DrawElevationNotes(criDrawingHelper);
            foreach (IElevationViewDataRow vr in rows)
            {
                if (IsMemberDrawn(vr))
                {
                    // Equals compares the part type by value. Any type other than the three listed
                    // gets the general fill.
                    Brush brush = null;
                    if (Equals(vr.PartTypeEnum, MemberType.Bracing))
                    {
                        brush = BrushBracing;
                    }
                    else if (Equals(vr.PartTypeEnum, MemberType.SHEATHING))
                    {
                        brush = BrushSheathing;
                    }
                    else if (Equals(vr.PartTypeEnum, MemberType.ShearPanel))
                    {
                        brush = BrushShearPanel;
                    }
                    else
                    {
                        brush = Brush;
                    }

                    PathGeometry pg = new PathGeometry();
                    criDrawingHelper.AddPolygon(pg, vr.ElevationPoints);
                    criDrawingHelper.DC.DrawGeometry(brush, PenGeneral, pg);

                    // Sheathing and bracing get one diagonal, or two when the sheet is full. Other
                    // hatched rows are always treated as full, so a four-point outline gets the
                    // whole cross.
                    if (Equals(vr.PartTypeEnum, MemberType.SHEATHING) || Equals(vr.PartTypeEnum, MemberType.Bracing))
                    {
                        DrawSheathingDiagonals(criDrawingHelper, vr.ElevationPoints, vr.SheathingSheetFull, PenGeneral);
                    }
                    else if (vr.IsElevationHatched)
                    {
                        DrawSheathingDiagonals(criDrawingHelper, vr.ElevationPoints, true, PenGeneral);
                    }
                }
            }
        }

        /// <summary>
        /// Rows without sheathing info are always drawn; sheathing rows only when
        /// ShowSheathingMembers is set. The labels use the same test, so a hidden member also loses
        /// its label.
        /// </summary>
        private bool IsMemberDrawn(IElevationViewDataRow row)
        {
            return !row.RowContainsSheathingInfo || Settings.ShowSheathingMembers;
        }

        /// <summary>
        /// Points are cartesian and are mapped with FromCartesian before drawing. Fewer than three
        /// points draw nothing. Exactly four draw the 0–2 diagonal, plus 1–3 for a full sheet. Any
        /// other count draws a single line from point 0 to a point roughly opposite it on the
        /// outline.
        /// </summary>
        private void DrawSheathingDiagonals(Utils.CRIDrawingHelper criDrawingHelper, Point[] elevationPts, bool isFullSheet, Pen pen)
        {
            if (elevationPts.Length < 3)
            {
                return;
            }
            if (elevationPts.Length == 4)
            {
                // If it's fast to find the center...
                Point p1 = criDrawingHelper.FromCartesian(elevationPts[0]);
                Point p2 = criDrawingHelper.FromCartesian(elevationPts[2]);
                criDrawingHelper.DC.DrawLine(pen, p1, p2);

                if (isFullSheet)
                {
                    p1 = criDrawingHelper.FromCartesian(elevationPts[1]);
                    p2 = criDrawingHelper.FromCartesian(elevationPts[3]);
                    criDrawingHelper.DC.DrawLine(pen, p1, p2);
                }
            }
            else
            {
                // The end point is the midpoint of the points at indices ceil(n/2) and floor(n/2).
                // Five points give 3 and 2, so the line ends midway between points 2 and 3. Six
                // points give 3 for both, so it ends on point 3. Three points end at the middle of
                // side 1–2.
                double x = 0;
                double y = 0;
                x = elevationPts[(int)System.Math.Ceiling(elevationPts.Length / 2d)].X;
                x += elevationPts[(int)System.Math.Floor(elevationPts.Length / 2d)].X;
                x /= 2;

                y = elevationPts[(int)System.Math.Ceiling(elevationPts.Length / 2d)].Y;
                y += elevationPts[(int)System.Math.Floor(elevationPts.Length / 2d)].Y;
                y /= 2;


                Point p1 = criDrawingHelper.FromCartesian(elevationPts[0]);
                Point p2 = new Point(x, y);
                p2 = criDrawingHelper.FromCartesian(p2);
                criDrawingHelper.DC.DrawLine(pen, p1, p2);
            }
        }

        /// <summary>
        /// Tests whether either end of a dimension lies inside or on the outline of any row, within
        /// tolerance. An auto-dimension segment may stand in for the dimension's own: it must have
        /// the same purpose and length and match end to end, or be a parallel copy whose start lies
        /// on the perpendicular through the dimension's start. Returns false when rows is empty.
        /// </summary>
        private bool DimensionConnectsToAMember(IDimension dim, IAutoDimensionContainer autoDimProfile, IElevationViewDataRow[] rows)
        {
            LineSeg lineSeg = dim.DimensionSegment;
            foreach (AutoDimensionSegment autoDim in autoDimProfile.AutoDimProfile)
            {
                if (dim.Purpose == autoDim.Purpose)
                {
                    if (Math.Abs(dim.DimensionSegment.Length() - autoDim.DimensionSegment.Length()) < Units.ToleranceDistance)
                    {
                        // Direction is aligned on a copy, so start is compared with start even
                        // when the dimension runs the other way. The dimension's own segment is
                        // left as it is.
                        LineSeg tmpLineSeg = new LineSeg(dim.DimensionSegment);
                        autoDim.DimensionSegment.MakeSegmentsTheSameDir(ref tmpLineSeg);
                        if ((tmpLineSeg.StartPoint.Distance(autoDim.DimensionSegment.StartPoint) < Units.ToleranceDistance) &&
                             (tmpLineSeg.EndPoint.Distance(autoDim.DimensionSegment.EndPoint) < Units.ToleranceDistance))
                        {
                            lineSeg = autoDim.DimensionSegment;
                            break;
                        }
                        else if (tmpLineSeg.IsParallel(autoDim.DimensionSegment))
                        {
                            LineEq perpendicularForDim = new LineEq(tmpLineSeg).Perpendicular(tmpLineSeg.StartPoint);
                            if (perpendicularForDim.IsPointOn(autoDim.DimensionSegment.StartPoint))
                            {
                                lineSeg = autoDim.DimensionSegment;
                                break;
                            }
                        }
                    }
                }
            }
            // Matching works in internal units. Only the chosen segment's ends are converted, to
            // be compared with the row outlines, which are used without conversion.
            float dimStartX = ConvertUtils.ConvertDistanceToReportInternal(units, lineSeg.StartPoint.X);
            float dimEndX = ConvertUtils.ConvertDistanceToReportInternal(units, lineSeg.EndPoint.X);
            float dimStartY = ConvertUtils.ConvertDistanceToReportInternal(units, lineSeg.StartPoint.Y);
            float dimEndY = ConvertUtils.ConvertDistanceToReportInternal(units, lineSeg.EndPoint.Y);
            FPoint start = new FPoint(dimStartX, dimStartY);
            FPoint end = new FPoint(dimEndX, dimEndY);

            for (int i = 0; i < rows.Length; i++)
            {
                PolygonN elevationPolygon = ConvertUtils.ConvertPointsToPolygon(rows[i].ElevationPoints);
                if (elevationPolygon.IsPointInside(start, true, Units.ToleranceDistance) || elevationPolygon.IsPointInside(end, true, Units.ToleranceDistance))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws each shown dimension, applying the same filter and bar placement as
        /// DetermineLogicalRegion. Through minY it reports the lowest Y, in report units, of the
        /// elevation rectangle and all dimension points.
        /// </summary>
        private void DrawElevationDimensions(Utils.CRIDrawingHelper criDrawingHelper, Rect elevationRect, IElevationViewDataRow[] rows, out float minY)
        {
            float minX;
            float maxX;
            float maxY;
            minY = 0;

            // One Arial typeface serves every dimension text and bar label drawn in this pass.
            Typeface typeFace = new Typeface("Arial");


            //here is where the maxX, minX, minY, and maxY of the elevation need to be determined.  Load a poly.  This poly will
            //be the same size as the poly in the DetermineElevationRegion.  It will include the region dimensions.
            PolygonN poly = new PolygonN();
            poly.AddPoint(new FPoint((float)elevationRect.Left, (float)elevationRect.Top));
            poly.AddPoint(new FPoint((float)elevationRect.Right, (float)elevationRect.Bottom));


            var dimManager = JobPortal.AllManagers.FindManager(typeof(IDimensionManager)) as IDimensionManager;
            if (dimManager != null && Wall != null)
            {
                var barOffsets = new Dictionary<DimensionPurpose, float>();
                var dims = GetAllWallDimensions(Wall, dimManager, rows, out IAutoDimensionContainer autoDimProfile);

                foreach (IDimension dim in dims)
                {
                    if (this.Settings.IsDimensionShown(dim))
                    {
                        if (!(settings.ForceDimensionConnectivity && !DimensionConnectsToAMember(dim, autoDimProfile, rows)))
                        {
                            float startY, endY;
                            GetDimensionYLocations(dim, barOffsets, out startY, out endY);
                            if (dim.IsBarAnnotation)
                            {
                                // DrawLabel receives the bar Y before conversion, in internal
                                // units. The conversion below is only for the bounds.
                                criDrawingHelper.DrawLabel(dim.Label, startY, typeFace, PenDimension);

                                startY = ConvertUtils.ConvertDistanceToReportInternal(units, startY);

                                foreach (FPoint p in new PolygonN(dim.Label.TextPoly).Points)
                                {
                                    poly.AddPoint(new FPoint(ConvertUtils.ConvertDistanceToReportInternal(units, p.X), startY));
                                }
                            }
                            else
                            {
                                float startX = ConvertUtils.ConvertDistanceToReportInternal(units, dim.DimensionSegment.StartPoint.X);
                                float endX = ConvertUtils.ConvertDistanceToReportInternal(units, dim.DimensionSegment.EndPoint.X);
                                startY = ConvertUtils.ConvertDistanceToReportInternal(units, startY);
                                endY = ConvertUtils.ConvertDistanceToReportInternal(units, endY);

                                FPoint start = new FPoint(startX, startY);
                                FPoint end = new FPoint(endX, endY);
                                
                                poly.AddPoint(start);
                                poly.AddPoint(end);

                                // Squared dimensions get an "SQ: " prefix. The length is the
                                // straight distance between the converted ends, so start (0,0) and
                                // end (30,40) measure 50 before reportUnits formats it.
                                String prepend = dim.Purpose == DimensionPurpose.SquaredDimension ? "SQ: " : string.Empty;
                                float dist = start.Distance(end);
                                String finalString = String.Format("{0}{1}", prepend, ConvertUtils.ConvertDistance(dist, reportUnits));
                                // The cast requires the dimension's properties to derive from
                                // DimensionPropertiesBase; any other type throws
                                // InvalidCastException.
                                criDrawingHelper.DrawDimension(typeFace, PenDimension, finalString, start, end, ((DimensionPropertiesBase)dim.DimensionProps).TextAlignment);
                            }
                        }
                    }
                }
            }

            // CalcBounds overwrites minY; the 0 assigned at the top never reaches the caller.
            poly.CalcBounds(out minX, out maxX, out minY, out maxY);
        }

        /// <summary>
        /// Collects the dimensions of the wall's complete auto-dimension profile, then adds the
        /// wall's own dimensions that are not marked AutoManage. Auto-managed dimensions therefore
        /// reach the output only through the profile. The profile is also handed back for the
        /// connectivity test.
        /// </summary>
        private EntityCollection GetAllWallDimensions(IWoodWall wall, IDimensionManager dimManager, IElevationViewDataRow[] rows, out IAutoDimensionContainer autoDimProfile)
        {
            var output = new EntityCollection();

            autoDimProfile = dimManager.GetCompleteAutoDimensionForEntity(wall) as IAutoDimensionContainer;
            output.Add(EntityEnumerableUtilities.GetAllEntitiesOfType(autoDimProfile.Entities, typeof(IDimension), false));

            foreach (IDimension manualDimension in EntityEnumerableUtilities.GetAllEntitiesOfType(wall, typeof(IDimension), false))
            {
                if (!manualDimension.AutoManage)
                {
                    output.Add(manualDimension);
                }
            }

            return output;
        }

        /// <summary>
        /// Starts from the entity's own Ys. Only linear or bar annotations with the listed purposes
        /// are moved to a shared bar level per purpose, and they are then levelled so that endY
        /// equals startY.
        /// </summary>
        private void GetDimensionYLocations(IDimension dim, Dictionary<DimensionPurpose, float> barOffsets, out float startY, out float endY)
        {
            startY = dim.StartPoint.Y;
            endY = dim.EndPoint.Y;

            //Because the entity is only offset by a given amount of "bars", the Y location does
            //not necessarily equal the desired offset from the wall.  Correct for that here.
            if (dim.DimensionFormat == DimensionFormat.LinearAnnotation || dim.IsBarAnnotation)
            {
                switch (dim.Purpose)
                {
                    case DimensionPurpose.Overall_WallLayout:
                    case DimensionPurpose.Openings_WallLayout:
                    case DimensionPurpose.PostToPost_ViewLayout:
                    case DimensionPurpose.ConsolidatedOpenings_ViewLayout:
                    case DimensionPurpose.ConsolidatedOpenings:
                    case DimensionPurpose.Height_WallSection:
                    case DimensionPurpose.Overall_WallSection:
                        // The first dimension of a purpose fixes its bar Y; every later dimension
                        // of that purpose snaps to it.
                        if (barOffsets.ContainsKey(dim.Purpose))
                        {
                            startY = barOffsets[dim.Purpose];
                        }
                        else
                        {
                            // A new purpose whose Y lies within 2·T of an existing bar, with T
                            // being TolInchToInternal, moves beyond all bars: 6·T above the
                            // highest when it lies above the wall bottom, otherwise 6·T below the
                            // lowest. Example: bars at 100 and 120, a new Y of 101, the wall
                            // bottom at 0, and T ≥ 0.5: it moves to 120 + 6·T. The scan stops at
                            // the first clash.
                            foreach (float val in barOffsets.Values)
                            {
                                if (Math.Abs(val - startY) <= Daldaren.Shared.Units.TolInchToInternal * 2)
                                {
                                    float max = Single.NegativeInfinity;
                                    float min = Single.PositiveInfinity;
                                    foreach (float tmpVal in barOffsets.Values)
                                    {
                                        min = Math.Min(tmpVal, min);
                                        max = Math.Max(tmpVal, max);

                                    }

                                    if (startY > wall.BottomHeightLocal())
                                    {
                                        startY = max + Daldaren.Shared.Units.TolInchToInternal * 6;
                                    }
                                    else
                                    {
                                        startY = min - Daldaren.Shared.Units.TolInchToInternal * 6;
                                    }
                                    break;
                                }
                            }
                            // The Y is recorded even when it was not moved, so later dimensions of
                            // the same purpose and later purposes are checked against it.
                            barOffsets.Add(dim.Purpose, startY);
                        }
                        endY = startY;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Draws nothing unless ShowLabels is set. Part labels follow IsMemberDrawn. Header labels
        /// come from each IHeader entity, and those with empty text are skipped.
        /// </summary>
        private void DrawElevationLabels(Utils.CRIDrawingHelper criDrawingHelper, IElevationViewDataRow[] rows)
        {
            if (this.Settings.ShowLabels)
            {
                foreach (IElevationViewDataRow vr in rows)
                {
                    //needed in drawing part labels.
                    if (IsMemberDrawn(vr))
                    {
                        DrawElevationPartLabel(criDrawingHelper, vr);
                    }
                }

                foreach (IEntity window in wall.Entities.Filter(true, typeof(IHeader)))
                {
                    // The direct cast throws InvalidCastException if a header entity does not
                    // implement IContainsMultipleLabels.
                    foreach (ILabel label in ((IContainsMultipleLabels)window).GetLabelsForView(ViewType.Elevation))
                    {
                        if (label.Text.Length > 0)
                        {
                            // GetLabelInfo turns the label into leader points and a location,
                            // using the shared units instance. This is the same form the row
                            // labels already carry.
                            WallUtils.GetLabelInfo(label, units, out Point[] pp, out Point[] loc);
                            DrawElevationLabel(criDrawingHelper, label.Text, pp, loc);
                        }
                    }
                }
            }
        }


        private void DrawElevationPartLabel(Utils.CRIDrawingHelper criDrawingHelper, IElevationViewDataRow row)
        {
            DrawElevationLabel(criDrawingHelper, row.PartLabel, row.LabelLineSegment, row.LabelLocation);
        }

        /// <summary>
        /// The leader is drawn from the first two points only, and only when there are at least
        /// two. The text is drawn only when a location is given.
        /// </summary>
        private void DrawElevationLabel(Utils.CRIDrawingHelper criDrawingHelper, String labelText, Point[] leaderSegment, Point[] location)
        {
            Typeface typeFace = new Typeface("Arial");

            //process the leader line.
            if (leaderSegment.Length > 1)
            {
                Point[] mypoints = new Point[2];

                mypoints[0] = leaderSegment[0];
                mypoints[1] = leaderSegment[1];

                mypoints[0] = criDrawingHelper.FromCartesian(mypoints[0]);
                mypoints[1] = criDrawingHelper.FromCartesian(mypoints[1]);

                criDrawingHelper.DC.DrawLine(this.PenLabel, mypoints[0], mypoints[1]);
            }

            if (location.Length != 0)
            {
                // A fixed 4 mm text size, converted to internal units, is used for every label
                // whatever its source.
                float size = LormeNix.Foundation.Units.UnitsAPI.ConvertToInternal<LormeNix.Foundation.Units.LengthMeasurementUnit, float>(4f, LormeNix.Foundation.Units.LengthMeasurementUnit.Millimeter);
                FormattedText formattedText = new FormattedText(labelText, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeFace, size, Brushes.Black);
                formattedText.TextAlignment = TextAlignment.Left;
                // Before mapping, the anchor moves half the text width toward negative X and half
                // its height toward positive Y. DrawText then places the text's top-left corner at
                // the mapped point.
                Point pOffset = location[0];
                pOffset.X -= formattedText.Width / 2;
                pOffset.Y += formattedText.Height / 2;
                criDrawingHelper.DC.DrawText(formattedText, criDrawingHelper.FromCartesian(pOffset));
            }
        }

        /// <summary>
        /// Draws the drawing notes and then the annotation callouts, each with its chosen border
        /// sides, styled text and leaders. Each line of text is one FormattedText styled run by
        /// run. Every DrawingContext push is popped within the same iteration.
        /// </summary>
        private void DrawElevationNotes(Utils.CRIDrawingHelper criDrawingHelper)
        {
            foreach (IEntity entity in wall.Entities.Filter(true, typeof(DrawingNoteWrapper)))
            {
                DrawingNoteWrapper noteWrap = (DrawingNoteWrapper)entity;
                ITextBlock drawingNoteText = noteWrap.DataBlock;

                // A note without a text block is skipped whole, border and leaders included.
                if (drawingNoteText != null)
                {
                    DrawDrawingNoteBorder(noteWrap.Properties.BorderSegments, noteWrap.Border, criDrawingHelper);

                    float x = 0;
                    float y = 0;
                    TextAlignment justification = TextAlignment.Justify;

                    // Left anchors at Border[0], Right at Border[1] and Center at their midpoint.
                    // Any other style leaves the anchor at (0, 0) with Justify alignment.
                    switch (noteWrap.Properties.Justification)
                    {
                        case TextJustificationStyles.Left:
                            x = noteWrap.Border[0].X;
                            y = noteWrap.Border[0].Y;
                            justification = TextAlignment.Left;
                            break;

                        case TextJustificationStyles.Right:
                            x = noteWrap.Border[1].X;
                            y = noteWrap.Border[1].Y;
                            justification = TextAlignment.Right;
                            break;

                        case TextJustificationStyles.Center:
                            LineSeg mySeg = new LineSeg(noteWrap.Border[0], noteWrap.Border[1]);
                            x = mySeg.MidPoint.X;
                            y = mySeg.MidPoint.Y;
                            justification = TextAlignment.Center;
                            break;
                    }
                    // The anchor is converted from internal to report units; the rest of the
                    // note's layout works in report units.
                    float xValue = ConvertUtils.ConvertDistanceToReportInternal(units, x);
                    float yValue = ConvertUtils.ConvertDistanceToReportInternal(units, y);
                    // newY keeps the first line's Y, so every line of a note turns about the same
                    // centre and the lines rotate as one block. yValue moves down with each line.
                    float newY = yValue;

                    foreach (IEntity entityLine in drawingNoteText.Entities)
                    {
                        EntityBase entBase = (EntityBase)entityLine;
                        if (entBase is TextBlockCell)
                        {
                            TextBlockCell textLineBlockCell = entBase as TextBlockCell;

                            // Splits the tokens into lines at newline tokens. With tokens [A, B,
                            // NL, C], the first pass builds "AB", styles tokens 0–1 and sets
                            // indexEnd to 3. The second pass builds "C", styles token 3 and sets
                            // indexEnd to 5, which ends the loop.
                            int indexStart = 0;
                            while (indexStart < textLineBlockCell.TextTokens.Count)
                            {
                                string stringToDraw = string.Empty;
                                int indexEnd = 0;

                                for (int i = indexStart; i < textLineBlockCell.TextTokens.Count; ++i)
                                {
                                    HTMLTextFormatDetail ft = textLineBlockCell.TextTokens[i] as HTMLTextFormatDetail;
                                    if (ft.Text.CompareTo(Environment.NewLine) == 0)
                                    {
                                        indexEnd = i + 1;
                                        break;
                                    }
                                    else
                                    {
                                        stringToDraw += ft.Text;
                                    }
                                }

                                // With no newline left, Count + 1 makes the styling bound indexEnd
                                // - 1 equal Count, so all remaining tokens are styled and the
                                // outer loop ends.
                                if (indexEnd == 0)
                                    indexEnd = textLineBlockCell.TextTokens.Count + 1;


                                // An empty line draws nothing and does not move the following
                                // lines down.
                                if (stringToDraw.CompareTo(string.Empty) != 0)
                                {
                                    Typeface typeFace = new Typeface("Arial");
                                    // The text is built at size 1 and then re-sized run by run.
                                    // The run ranges line up with the string because both walks
                                    // cover the same tokens in the same order.
                                    FormattedText displayText = new FormattedText(stringToDraw, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeFace, 1, Brushes.Black);
                                    displayText.TextAlignment = justification;
                                    int currentStringIndex = 0;
                                    for (int textTokenIndex = indexStart; textTokenIndex < indexEnd - 1; ++textTokenIndex)
                                    {
                                        HTMLTextFormatDetail fti2 = textLineBlockCell.TextTokens[textTokenIndex] as HTMLTextFormatDetail;
                                        int length = fti2.Text.Length;
                                        // Token font sizes are in internal units and are converted
                                        // like any other distance.
                                        double fontSize = ConvertUtils.ConvertDistanceToReportInternal(units, fti2.FontSize);
                                        displayText.SetFontSize(fontSize, currentStringIndex, length);

                                        FontFamily fontFamily = new FontFamily(fti2.FontName);
                                        displayText.SetFontFamily(fontFamily, currentStringIndex, length);

                                        SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(fti2.Color.A, fti2.Color.R, fti2.Color.G, fti2.Color.B));
                                        brush.Freeze();
                                        displayText.SetForegroundBrush(brush, currentStringIndex, length);

                                        if ((fti2.Style & System.Drawing.FontStyle.Bold) != 0)
                                        {
                                            displayText.SetFontWeight(FontWeights.Bold, currentStringIndex, length);
                                        }
                                        if ((fti2.Style & System.Drawing.FontStyle.Italic) != 0)
                                        {
                                            displayText.SetFontStyle(FontStyles.Italic, currentStringIndex, length);
                                        }
                                        if ((fti2.Style & System.Drawing.FontStyle.Strikeout) != 0)
                                        {
                                            displayText.SetTextDecorations(TextDecorations.Strikethrough, currentStringIndex, length);
                                        }
                                        // A second SetTextDecorations on the same range replaces
                                        // the first, so when both flags are set the underline call
                                        // passes a collection holding both decorations.
                                        if ((fti2.Style & System.Drawing.FontStyle.Underline) != 0)
                                        {
                                            displayText.SetTextDecorations((fti2.Style & System.Drawing.FontStyle.Strikeout) != 0 ? new TextDecorationCollection(TextDecorations.Strikethrough.Concat(TextDecorations.Underline)) : TextDecorations.Underline, currentStringIndex, length);
                                        }
                                        currentStringIndex += length;
                                    }

                                    Point rotationCenter = new Point(xValue, newY);
                                    rotationCenter = criDrawingHelper.FromCartesian(rotationCenter);

                                    // Rotation is in radians, and 57.2957795 is 180/π. WPF turns
                                    // clockwise with Y pointing down, so 360 - angle turns the
                                    // text the opposite way. Rotation π/2 gives 90 and a transform
                                    // of 270.
                                    float angle = ((noteWrap.Properties.Rotation * 57.2957795f) % 360f);

                                    RotateTransform rotateTransform = new RotateTransform(360 - angle, rotationCenter.X, rotationCenter.Y);
                                    criDrawingHelper.DC.PushTransform(rotateTransform);

                                    Point cartesian = new Point(xValue, yValue);
                                    cartesian = criDrawingHelper.FromCartesian(cartesian);
                                    criDrawingHelper.DC.DrawText(displayText, cartesian);
                                    criDrawingHelper.DC.Pop();
                                    // Lines stack toward lower cartesian Y, each by the formatted
                                    // height of the line above.
                                    yValue -= (float)displayText.Height;
                                }

                                indexStart = indexEnd;
                            }
                        }
                    }

                    foreach (ILeader leader in noteWrap.Leaders)
                    {
                        // Leaders are in internal units; DrawSegment converts and maps them with
                        // the general pen.
                        DrawSegment(new LineSeg(leader.StartPt.Point2D(), leader.EndPt.Point2D()), criDrawingHelper);
                    }
                }
            }

            //Process Annotation Callouts
            foreach (IEntity anObj in EntityEnumerableUtilities.Filter(wall.Entities, true, typeof(IAnnotationTool)))
            {
                // For callouts, the border sides come from the text properties' border flags, and
                // the lines come already split and styled from GetReportInfo.
                IAnnotationTool calloutNote = (IAnnotationTool)anObj;
                DrawDrawingNoteBorder((Int32)calloutNote.TextProperties.Borders, calloutNote.Border, criDrawingHelper);

                List<TextLineDrawingHelper> drawingInfo = calloutNote.GetReportInfo();
                // Sum of the heights of the lines already drawn; it sets how far from the top edge
                // the next line sits.
                float heightOfLines = 0;
                //This rectangle clips the text according to the vertical alignment option (top, middle or bottom).
                Point upperLeft = new Point();
                Point bottomRight = new Point();
                bool clippingEnabled = false;
                // Besides returning the shift, this sets clippingEnabled when bottom-aligned text
                // is taller than the box.
                float verticalAlignmentAdjustment = CalculateVerticalAlignmentAdjustment(calloutNote.Border, calloutNote.TextProperties.TextAlignment, drawingInfo, ref clippingEnabled);
                if (clippingEnabled)
                {
                    // The clip corners are converted and mapped once per callout, in drawing
                    // coordinates and without rotation.
                    FPoint calloutUpperLeft = calloutNote.Border.TopLeft();
                    FPoint calloutBottomRight = calloutNote.Border.BottomRight();
                    float x = ConvertUtils.ConvertDistanceToReportInternal(units, calloutUpperLeft.X);
                    float y = ConvertUtils.ConvertDistanceToReportInternal(units, calloutUpperLeft.Y);
                    float xBottomX = ConvertUtils.ConvertDistanceToReportInternal(units, calloutBottomRight.X);
                    float yBottomY = ConvertUtils.ConvertDistanceToReportInternal(units, calloutBottomRight.Y);
                    upperLeft = new Point(x, y);
                    bottomRight = new Point(xBottomX, yBottomY);
                    upperLeft = criDrawingHelper.FromCartesian(upperLeft);
                    bottomRight = criDrawingHelper.FromCartesian(bottomRight);
                }

                foreach (TextLineDrawingHelper drawingHelper in drawingInfo)
                {
                    Typeface typeFace = new Typeface("Arial");
                    FormattedText displayText = new FormattedText(drawingHelper.LineText, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeFace, 1, Brushes.Black);
                    int currentStringIndex = 0;
                    foreach (TextStringDrawingHelper drawingStringHelper in drawingHelper.TextStrings)
                    {
                        int length = drawingStringHelper.Text.Length;
                        double fontSize = ConvertUtils.ConvertDistanceToReportInternal(units, drawingStringHelper.FontSize);
                        displayText.SetFontSize(fontSize, currentStringIndex, length);

                        FontFamily fontFamily = new FontFamily(drawingStringHelper.FontName);
                        displayText.SetFontFamily(fontFamily, currentStringIndex, length);

                        SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(drawingStringHelper.TextColor.A, drawingStringHelper.TextColor.R, drawingStringHelper.TextColor.G, drawingStringHelper.TextColor.B));
                        brush.Freeze();
                        displayText.SetForegroundBrush(brush, currentStringIndex, length);

                        if (drawingStringHelper.Bold)
                        {
                            displayText.SetFontWeight(FontWeights.Bold, currentStringIndex, length);
                        }
                        if (drawingStringHelper.Italic)
                        {
                            displayText.SetFontStyle(FontStyles.Italic, currentStringIndex, length);
                        }
                        if (drawingStringHelper.StrikeOut)
                        {
                            displayText.SetTextDecorations(TextDecorations.Strikethrough, currentStringIndex, length);
                        }
                        if (drawingStringHelper.Underlined)
                        {
                            displayText.SetTextDecorations(drawingStringHelper.StrikeOut ? new TextDecorationCollection(TextDecorations.Strikethrough.Concat(TextDecorations.Underline)) : TextDecorations.Underline, currentStringIndex, length);
                        }
                        currentStringIndex += length;
                    }

                    float x = 0f;
                    float y = 0f;
                    TextAlignment justification = TextAlignment.Justify;
                    // Each line sits on the border's first edge, Border[0] to Border[1], moved
                    // parallel by the lines above it plus the alignment shift.
                    LineSeg segmentToDrawOn = (new LineSeg(calloutNote.Border[0], calloutNote.Border[1])).ParallelDis(-heightOfLines - verticalAlignmentAdjustment);
                    switch (drawingHelper.Justification)
                    {
                        case TextJustificationStyles.Left:
                            x = segmentToDrawOn.StartPoint.X;
                            y = segmentToDrawOn.StartPoint.Y;
                            justification = TextAlignment.Left;
                            break;

                        case TextJustificationStyles.Right:
                            x = segmentToDrawOn.EndPoint.X;
                            y = segmentToDrawOn.EndPoint.Y;
                            justification = TextAlignment.Right;
                            break;

                        case TextJustificationStyles.Center:
                            x = segmentToDrawOn.MidPoint.X;
                            y = segmentToDrawOn.MidPoint.Y;
                            justification = TextAlignment.Center;
                            break;
                    }
                    displayText.TextAlignment = justification;
                    float xValue = ConvertUtils.ConvertDistanceToReportInternal(units, x);
                    float yValue = ConvertUtils.ConvertDistanceToReportInternal(units, y);

                    Point rotationCenter = new Point(xValue, yValue);
                    rotationCenter = criDrawingHelper.FromCartesian(rotationCenter);

                    float angle = ((drawingHelper.Rotation * 57.2957795f) % 360f);

                    // Remember: angle to rotate must have opposite sign.
                    RotateTransform rotateTransform = new RotateTransform(360 - angle, rotationCenter.X, rotationCenter.Y);
                    criDrawingHelper.DC.PushTransform(rotateTransform);

                    Point cartesian = new Point(xValue, yValue);
                    cartesian = criDrawingHelper.FromCartesian(cartesian);

                    if (clippingEnabled)
                    {
                        // Remember: angle must have opposite sign.  It will not de-rotate without it.
                        Transform result = new RotateTransform(angle - 360, rotationCenter.X, rotationCenter.Y);
                        // The clip is pushed after the rotation, so its corners are first turned
                        // back by the same angle. The pushed rotation then brings the clip onto
                        // the callout box.
                        Point p1 = result.Transform(upperLeft);
                        Point p2 = result.Transform(bottomRight);

                        RectangleGeometry rg = new RectangleGeometry(new Rect(p1, p2));
                        criDrawingHelper.DC.PushClip(rg);
                    }
                    criDrawingHelper.DC.DrawText(displayText, cartesian);
                    // Pops come in reverse order of the pushes: the clip first, then the rotation.
                    if (clippingEnabled)
                    {
                        criDrawingHelper.DC.Pop();
                    }

                    criDrawingHelper.DC.Pop();
                    heightOfLines += drawingHelper.Height;
                }

                // Unlike note leaders, callout leaders are found by filtering the callout's child
                // entities for ILeader.
                foreach (ILeader leader in EntityEnumerableUtilities.Filter<ILeader>(calloutNote.Entities, true))
                {
                    DrawSegment(new LineSeg(leader.StartPt.Point2D(), leader.EndPt.Point2D()), criDrawingHelper);
                }
            }
        }

        /// <summary>
        /// The zero alignment value gets no shift and no clipping. Otherwise the room is the length
        /// of the border's Start side, and the spare space is the room minus the summed line
        /// heights. Middle shifts by half the spare space only when it exceeds
        /// TolSixtyFourthInchToInternal. Bottom shifts by all of it, negative on overflow, and
        /// clips once the overflow exceeds that tolerance.
        /// </summary>
        private float CalculateVerticalAlignmentAdjustment(Daldaren.Geometry.Polygon4 border, AnnotationBubbleDialogProperties.AlignmentOptions textAlignment, List<TextLineDrawingHelper> textLinePrims, ref bool clippingEnabled)
        {
            float totalTextHeight = 0.0f;
            float verticalAlignmentAdjustment = 0.0f;
            clippingEnabled = false;      // Assume will not need clipping.

            if (textAlignment != 0)
            {
                foreach (TextLineDrawingHelper textLineInfo in textLinePrims)
                {
                    totalTextHeight += textLineInfo.Height;
                }
                float verticalSpacePermitted = border.GetSideSegment(Daldaren.Geometry.Polygon4.SideType.Start).Length();
                // Example: room 10 with lines totalling 6 gives 2 for Middle and 4 for Bottom.
                // Lines totalling 12 give 0 for Middle, and -2 with clipping for Bottom.
                float differenceInSpace = (float)(verticalSpacePermitted - totalTextHeight);
                if ((textAlignment == AnnotationBubbleDialogProperties.AlignmentOptions.Middle) && (differenceInSpace > Daldaren.Shared.Units.TolSixtyFourthInchToInternal))
                {
                    verticalAlignmentAdjustment = differenceInSpace / 2f;
                }
                if (textAlignment == AnnotationBubbleDialogProperties.AlignmentOptions.Bottom)
                {
                    verticalAlignmentAdjustment = differenceInSpace;
                    if (differenceInSpace + Daldaren.Shared.Units.TolSixtyFourthInchToInternal < 0)
                    {
                        clippingEnabled = true;
                    }
                }
            }
            return verticalAlignmentAdjustment;
        }

        /// <summary>
        /// Bounds, in report units, of every drawing note and callout: their border corners plus
        /// their leader ends. Borders are turned into report-unit points and rebuilt as polygons so
        /// that leader points can be added.
        /// </summary>
        private Rect DetermineDrawingNoteRegion()
        {
            #region Determine Size Of Elevation View
            Rect result = Rect.Empty;
            float minX;
            float maxX;
            float minY = 0;
            float maxY;

            foreach (IEntity anObj in wall.Entities.Filter(true, typeof(DrawingNoteWrapper)))
            {
                DrawingNoteWrapper noteWrap = (DrawingNoteWrapper)anObj;

                PolygonN poly = ConvertUtils.ConvertPointsToPolygon(ConvertUtils.ConvertPolygonToPoints(new PolygonN(noteWrap.Border), units));

                foreach (ILeader leader in noteWrap.Leaders)
                {
                    float leaderStartX = ConvertUtils.ConvertDistanceToReportInternal(units, leader.StartPt.X);
                    float leaderStartY = ConvertUtils.ConvertDistanceToReportInternal(units, leader.StartPt.Y);
                    float leaderEndX = ConvertUtils.ConvertDistanceToReportInternal(units, leader.EndPt.X);
                    float leaderEndY = ConvertUtils.ConvertDistanceToReportInternal(units, leader.EndPt.Y);

                    FPoint start = new FPoint(leaderStartX, leaderStartY);
                    FPoint end = new FPoint(leaderEndX, leaderEndY);

                    poly.AddPoint(start);
                    poly.AddPoint(end);
                }

                poly.CalcBounds(out minX, out maxX, out minY, out maxY);
                Rect rect = new Rect(minX, minY, maxX - minX, maxY - minY);
                result = Rect.Union(result, rect);
            }

            foreach (IEntity anObj in EntityEnumerableUtilities.Filter(wall.Entities, true, typeof(IAnnotationTool)))
            {
                IAnnotationTool calloutNote = (IAnnotationTool)anObj;

                PolygonN poly = ConvertUtils.ConvertPointsToPolygon(ConvertUtils.ConvertPolygonToPoints(new PolygonN(calloutNote.Border), units));

                foreach (ILeader leader in EntityEnumerableUtilities.Filter<ILeader>(calloutNote.Entities, true))
                {
                    float leaderStartX = ConvertUtils.ConvertDistanceToReportInternal(units, leader.StartPt.X);
                    float leaderStartY = ConvertUtils.ConvertDistanceToReportInternal(units, leader.StartPt.Y);
                    float leaderEndX = ConvertUtils.ConvertDistanceToReportInternal(units, leader.EndPt.X);
                    float leaderEndY = ConvertUtils.ConvertDistanceToReportInternal(units, leader.EndPt.Y);

                    FPoint start = new FPoint(leaderStartX, leaderStartY);
                    FPoint end = new FPoint(leaderEndX, leaderEndY);

                    poly.AddPoint(start);
                    poly.AddPoint(end);
                }
                poly.CalcBounds(out minX, out maxX, out minY, out maxY);
                Rect rect = new Rect(minX, minY, maxX - minX, maxY - minY);
                result = Rect.Union(result, rect);
            }
            #endregion

            return result;
        }

        /// <summary>
        /// selectedBorder is a bit mask of sides: 1 top, 2 left, 4 right, 8 bottom. For example, 9
        /// draws only the top and bottom edges, and 0 draws no border.
        /// </summary>
        void DrawDrawingNoteBorder(int selectedBorder, Polygon4 border, Utils.CRIDrawingHelper criDrawingHelper)
        {
            int borderSides = selectedBorder;
            if ((selectedBorder & 1) > 0)
            {
                LineSeg segment = new LineSeg(border.TopLeft(), border.TopRight());
                DrawSegment(segment, criDrawingHelper);
            }
            if ((borderSides & 2) > 0)
            {
                LineSeg segment = new LineSeg(border.BottomLeft(), border.TopLeft());
                DrawSegment(segment, criDrawingHelper);
            }
            if ((borderSides & 4) > 0)
            {
                LineSeg segment = new LineSeg(border.BottomRight(), border.TopRight());
                DrawSegment(segment, criDrawingHelper);
            }
            if ((borderSides & 8) > 0)
            {
                LineSeg segment = new LineSeg(border.BottomLeft(), border.BottomRight());
                DrawSegment(segment, criDrawingHelper);
            }
        }

        /// <summary>
        /// Converts a segment from internal to report units, maps it with FromCartesian and draws
        /// it with the general pen. Note and callout leaders and borders all go through here.
        /// </summary>
        private void DrawSegment(LineSeg segToDraw, Utils.CRIDrawingHelper criDrawingHelper)
        {
            float leaderStartX = ConvertUtils.ConvertDistanceToReportInternal(units, segToDraw.StartPoint.X);
            float leaderStartY = ConvertUtils.ConvertDistanceToReportInternal(units, segToDraw.StartPoint.Y);
            float leaderEndX = ConvertUtils.ConvertDistanceToReportInternal(units, segToDraw.EndPoint.X);
            float leaderEndY = ConvertUtils.ConvertDistanceToReportInternal(units, segToDraw.EndPoint.Y);
            Point start = new Point(leaderStartX, leaderStartY);
            Point end = new Point(leaderEndX, leaderEndY);

            start = criDrawingHelper.FromCartesian(start);
            end = criDrawingHelper.FromCartesian(end);
            criDrawingHelper.DC.DrawLine(PenGeneral, start, end);
        }

        /// <summary>
        /// Shared by all instances. Every conversion from internal to report units uses it,
        /// independent of reportUnits.
        /// </summary>
        private static readonly Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;

        /// <summary>
        /// The primitives the wall's CAD objects (its ICADTool entities, at any depth) draw in the
        /// elevation view, groups opened into their members. CAD objects that do not draw give none.
        /// </summary>
        private IEnumerable<Daldaren.Shared.DrawingPrimitives.Primitive> GetElevationCADPrimitives()
        {
            // The same report-context arguments go to every CAD object. The iterator is lazy and
            // runs again from scratch on each enumeration, which happens twice per DrawElevation:
            // once for the region and once to draw.
            var dbArgs = new DrawingBufferArgs(DrawingBufferContextFlags.Report, DrawingBufferViewStateFlags.None);
            foreach (IEntity entity in EntityEnumerableUtilities.Filter(wall.Entities, true, typeof(ICADTool)))
            {
                IDraw drawn = entity as IDraw;
                if (drawn == null)
                    continue;
                Daldaren.Shared.DrawingPrimitives.DrawingBuffer buffer = drawn.GetDrawingBuffer(ViewType.Elevation, dbArgs);
                if (buffer == null)
                    continue;
                foreach (Daldaren.Shared.DrawingPrimitives.Primitive primitive in FlattenCADPrimitives(buffer.Primitives))
                    yield return primitive;
            }
        }

        /// <summary>
        /// Depth-first and order-preserving: a group is replaced by its members, with nested groups
        /// to any depth. For example, [a, group(b, group(c)), d] yields a, b, c, d.
        /// </summary>
        private static IEnumerable<Daldaren.Shared.DrawingPrimitives.Primitive> FlattenCADPrimitives(Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer primitives)
        {
            foreach (Daldaren.Shared.DrawingPrimitives.Primitive primitive in primitives)
            {
                var group = primitive as Daldaren.Shared.DrawingPrimitives.GroupPrimitive;
                if (group == null)
                {
                    yield return primitive;
                    continue;
                }
                foreach (Daldaren.Shared.DrawingPrimitives.Primitive member in FlattenCADPrimitives(group.Primitives))
                    yield return member;
            }
        }

        /// <summary>
        /// Area covered by the wall's CAD objects in the elevation, converted to report units.
        /// Empty if the wall has none.
        /// </summary>
        private Rect DetermineCADRegion()
        {
            Rect result = Rect.Empty;
            foreach (Daldaren.Shared.DrawingPrimitives.Primitive primitive in GetElevationCADPrimitives())
            {
                // In System.Drawing, Top is Y and Bottom is Y plus Height, so they serve as the
                // minimum and maximum Y before conversion.
                System.Drawing.RectangleF bounds = primitive.WorldBounds();
                if (bounds.IsEmpty)
                    continue;
                float minX = ConvertUtils.ConvertDistanceToReportInternal(units, bounds.Left);
                float minY = ConvertUtils.ConvertDistanceToReportInternal(units, bounds.Top);
                float maxX = ConvertUtils.ConvertDistanceToReportInternal(units, bounds.Right);
                float maxY = ConvertUtils.ConvertDistanceToReportInternal(units, bounds.Bottom);
                result = Rect.Union(result, new Rect(minX, minY, maxX - minX, maxY - minY));
            }
            return result;
        }

        /// <summary>
        /// Draws the wall's CAD objects in the elevation with the general pen: their texts at their
        /// places and heights, every other primitive as its outline (closed where it forms a closed
        /// shape), converted to report units and mapped to drawing coordinates.
        /// </summary>
        private void DrawElevationCADObjects(Utils.CRIDrawingHelper criDrawingHelper)
        {
            foreach (Daldaren.Shared.DrawingPrimitives.Primitive primitive in GetElevationCADPrimitives())
            {
                var text = primitive as Daldaren.Shared.DrawingPrimitives.TextString;
                if (text != null)
                {
                    // Texts with no characters, or with a height that is not positive, are
                    // skipped. The height becomes the font size after conversion.
                    if (string.IsNullOrEmpty(text.Text) || text.Height <= 0)
                        continue;
                    float fontSize = ConvertUtils.ConvertDistanceToReportInternal(units, text.Height);
                    Point location = criDrawingHelper.FromCartesian(new Point(ConvertUtils.ConvertDistanceToReportInternal(units, text.Location.X), ConvertUtils.ConvertDistanceToReportInternal(units, text.Location.Y)));
                    // Falls back to Arial when the text names no font.
                    FormattedText formatted = new FormattedText(text.Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(string.IsNullOrEmpty(text.FontName) ? "Arial" : text.FontName), fontSize, Brushes.Black);
                    // The text's location is its baseline's start (its angle in degrees, counter-clockwise); WPF places text by its top and turns clockwise.
                    RotateTransform rotation = new RotateTransform(-text.Angle, location.X, location.Y);
                    criDrawingHelper.DC.PushTransform(rotation);
                    criDrawingHelper.DC.DrawText(formatted, new Point(location.X, location.Y - formatted.Baseline));
                    criDrawingHelper.DC.Pop();
                    continue;
                }

                bool closed;
                // ConvertToPoints gives the primitive as a chain of points and reports whether it
                // closes. Fewer than two points cannot form a line, so such primitives are
                // skipped.
                System.Drawing.PointF[] points = primitive.ConvertToPoints(out closed);
                if (points == null || points.Length < 2)
                    continue;
                PathFigure figure = new PathFigure();
                // Each point goes from internal to report units and then to drawing coordinates,
                // the same path as every other geometry in this class.
                figure.StartPoint = criDrawingHelper.FromCartesian(new Point(ConvertUtils.ConvertDistanceToReportInternal(units, points[0].X), ConvertUtils.ConvertDistanceToReportInternal(units, points[0].Y)));
                for (int i = 1; i < points.Length; i++)
                {
                    Point next = criDrawingHelper.FromCartesian(new Point(ConvertUtils.ConvertDistanceToReportInternal(units, points[i].X), ConvertUtils.ConvertDistanceToReportInternal(units, points[i].Y)));
                    figure.Segments.Add(new LineSegment(next, true));
                }
                figure.IsClosed = closed;
                PathGeometry geometry = new PathGeometry();
                geometry.Figures.Add(figure);
                // A null fill draws only the outline, even for closed shapes.
                criDrawingHelper.DC.DrawGeometry(null, PenGeneral, geometry);
            }
        }
    }
}
