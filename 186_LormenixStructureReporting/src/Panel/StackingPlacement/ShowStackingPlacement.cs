using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;

using Daldaren.Shared.DisplayProperties;

namespace LormeNix.Structure.Reporting.Panel.StackingPlacement
{
    /// <summary>
    /// Custom Report Item to handle drawing the Stacking Placement
    /// </summary>
    public class ShowStackingPlacement : BaseCRI, ICriSettingsManager
    {
        /// <summary>
        /// Replaced by InitializeDrawingHelper on every non-design draw; the lazy getter below only
        /// covers access before that happens.
        /// </summary>
        private LormeNix.Structure.Reporting.Panel.Utils.CRIDrawingHelper drawingHelper;
        private Dictionary<string, object> settings;
        private List<CriSettingDefinition> settingDefns;

        private CRIDrawingHelper DrawingHelper
        {
            get
            {
                if (drawingHelper == null)
                {
                    // Zero-sized regions make this helper a placeholder so DC can be reached, for
                    // example by the finally block, before real sizes are known.
                    drawingHelper = new CRIDrawingHelper(new Rect(), new Rect(), 0, 0, 0, 0);
                }
                return drawingHelper;

            }
        }

        private DrawingContext DC
        {
            get
            {
                return DrawingHelper.DC;
            }
        }

        /// <summary>
        /// Unused by the drawing code here; the query class carries its own units.
        /// </summary>
        Units units = UnitsFactory.DefaultInstance;

        /// <summary>
        /// Creates the custom report item that draws the stacking placement
        /// </summary>
        public ShowStackingPlacement()
        {
            // Add a property for the data row
            Properties.Add("DataRow", new Property("=Fields!ThisRow.Value"));
            // The list stays empty, so GetSettingDefinitions offers no settings to customise.
            CreateSettingDefinitions();
        }

        void ICriSettingsManager.ApplySettings(Dictionary<string, object> newSettings)
        {
            // Replaces the whole dictionary; IsSettingOn reads from it and needs it set before
            // use.
            settings = newSettings;
        }

        string ICriSettingsManager.GetCriDescription()
        {
            return "Customize the stacking placement graphic";
        }

        List<CriSettingDefinition> ICriSettingsManager.GetSettingDefinitions()
        {
            return settingDefns;
        }

        private void CreateSettingDefinitions()
        {
            settingDefns = new List<CriSettingDefinition>();
        }

        /// <summary>
        /// Determine if a setting is "on".  A setting is considered "on" if it doesn't exist or it exists and is true
        /// </summary>
        /// <param name="settingString"></param>
        private bool IsSettingOn(string settingString)
        {
            object value;
            bool on = true;

            // A missing key counts as on; a present key must hold a bool or the cast throws.
            if (settings.TryGetValue(settingString, out value))
            {
                on = (bool)value;
            }

            return on;
        }

        private bool ShowUnstackedPanels
        {
            get
            {
                // Fixed at true, so the stacked-or-unstacked checks never exclude a panel from
                // bounds or drawing.
                return true;
            }
        }

        #region Designer Properties

        #region Designer Properties Class

        internal class DesignerProperties
        {
            private IDictionary<string, Property> properties;

            /// <summary>
            /// Designer Properties constructor to show the custom properties
            /// </summary>
            /// <param name="properties"></param>
            public DesignerProperties(IDictionary<string, Property> properties)
            {
                this.properties = properties;
            }

            /// <summary>
            /// Gets or sets the current row
            /// </summary>
            [Category("Custom Properties")]
            [Description("Gets or sets current row")]
            public string DataRow
            {
                get
                {
                    return properties["DataRow"].CurrentDesignValue;
                }
                set
                {
                    properties["DataRow"].CurrentDesignValue = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Create a new instance of the DesignerProperties and hook up the events to this class
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        protected override object CreateDesignerProperties(IDictionary<string, Property> properties)
        {
            // Create the DesignerProperties sub-class, assigning the properties and handling the event
            DesignerProperties designerProperties = new ShowStackingPlacement.DesignerProperties(properties);
            return designerProperties;
        }

        #endregion

        /// <summary>
        /// Create custom drawing to be used for the graphic display
        /// </summary>
        /// <param name="width">The width for the media; this is the left edge margin to the right edge margin</param>
        /// <param name="height">The height for the media; this is the top edge margin to the bottom edge margin</param>
        /// <param name="horizontalResolution">the X resolution in dpi; ie dpmm (metric)</param>
        /// <param name="verticalResolution">Y resolution in dpi; ie dpmm (metric)</param>
        /// <param name="isDesignTime">true when run in Visual Studio (Designer), false when run via report</param>
        /// <returns>visual drawing to display</returns>
        protected override DrawingVisual CreateDrawingVisual(int width, int height,
                                                    double horizontalResolution, double verticalResolution,
                                                    bool isDesignTime)
        {
            // If we are running in the designer, we don't have access to any actual data
            // so don't bother drawing anything.
            //
            if (isDesignTime)
            {
                // An empty visual is returned without touching DrawingHelper, so no drawing
                // context is opened or closed.
                return new DrawingVisual();
            }

            drawingHelper = null;
            try
            {
                // Get the current row we are processing.
                //
                StackingPlacementRow currentRow = (Properties["DataRow"].ActualValue as StackingPlacementRow);

                // Every row in the table is gathered so panels on the same level outside this
                // bundle can be drawn as context.
                List<StackingPlacementRow> allRows = new List<StackingPlacementRow>(currentRow.ThisRow.Table.DataRows.Cast<StackingPlacementRow>());
                StackingPlacementRow[] allRowsArray = allRows.ToArray();

                // The helper must be rebuilt before ClearDrawing and any drawing, because the
                // logical region depends on this bundle and its level.
                InitializeDrawingHelper(allRowsArray, width, height, horizontalResolution, verticalResolution, currentRow.Bundle as IBundle);
                DrawingHelper.ClearDrawing();

                List<StackingPlacementRow> bundleRows = new List<StackingPlacementRow>();

                foreach (StackingPlacementRow row in allRows)
                {
                    // Rows are grouped by the bundle ID string; unbundled panels carry an empty
                    // ID, so an unbundled current row would group all unbundled panels together.
                    if (row.BundleUniqueID == currentRow.BundleUniqueID)
                        bundleRows.Add(row);
                }

                StackingPlacementRow[] bundleRowsArray = bundleRows.ToArray();

                // Drawing happens before the label so the label's white box sits on top of the
                // panels.
                DrawStackingPlacementView(bundleRowsArray, allRowsArray, currentRow.Bundle as IBundle);

                // Any failure here, for example a null Bundle, lands in the catch block and leaves
                // a partial drawing.
                DrawBundleLabel(((currentRow.Bundle as IBundle) as IEntityLabel).Label);
            }
            catch (Exception)
            {
                // ignore all errors while drawing
                //nop
            }
            finally
            {
                // Close the drawing context
                DC.Close();
            }

            // Returned even after an exception, so a failed draw yields whatever had been drawn up
            // to that point.
            return DrawingHelper.Visual;
        }

        /// <summary>
        ///     Initialize the CRIDrawingHelper with the physical region and the logical region.
        /// </summary>
        private void InitializeDrawingHelper(StackingPlacementRow[] rows, int width, int height,
                                             double horizontalResolution, double verticalResolution, IBundle currentBundle)
        {
            // Converts device units to 96-per-inch WPF units; at 300 dpi the factor is 0.32, so a
            // width of 1000 becomes 320.
            double inchesPerMillimeter = 96.0 / horizontalResolution;
            double inchesPerMillimeterY = 96.0 / verticalResolution;

            double physicalWidth = width * inchesPerMillimeter;
            double physicalHeight = height * inchesPerMillimeterY;

            Rect physicalRegion = new Rect(0, 0, physicalWidth, physicalHeight);

            // The logical region is what gets mapped into the physical rectangle, so it must cover
            // everything drawn.
            Rect logicalRegion = DetermineLogicalRegion(rows, currentBundle);

            drawingHelper = new CRIDrawingHelper(physicalRegion, logicalRegion, 0, 0, 0, 0);
        }

        private Rect DetermineLogicalRegion(StackingPlacementRow[] rows, IBundle currentBundle)
        {
            // Union with the bundle outline keeps the outline visible even if it reaches past
            // every panel on the level.
            Rect rect1 = DeterminePlanRegion(rows, currentBundle);

            float minX, maxX, minY, maxY;
            PolygonN currentbundlePoly = new PolygonN(currentBundle.PlanPolygon);
            currentbundlePoly.CalcBounds(out minX, out maxX, out minY, out maxY);
            Rect bundleBounds = new Rect(minX, minY, maxX - minX, maxY - minY);

            // An empty plan region unions to just the bundle bounds.
            return Rect.Union(rect1, bundleBounds);
        }

        private Rect DeterminePlanRegion(StackingPlacementRow[] rows, IBundle currentBundle)
        {
            Rect logicalRegion = Rect.Empty;

            foreach (StackingPlacementRow row in rows)
            {
                // Rows on the bundle's level or in the bundle itself count, so bundle panels on
                // another level still fit in view.
                if (row.WallContainedLevel.CompareTo(currentBundle.ContainingLevel.EntityName) == 0 ||
                    row.BundleName.CompareTo(currentBundle.EntityName) == 0)
                {
                    if (row.IsWallStacked || ShowUnstackedPanels)
                    {
                        // Placeholder and empty rows carry no points and would otherwise add a
                        // zero rect at the origin.
                        if (row.WallPlanPoints.Length != 0)
                        {
                            PolygonN polygon = new PolygonN();

                            foreach (Point pt in row.WallPlanPoints)
                            {
                                polygon.AddPoint(new FPoint((float)pt.X, (float)pt.Y));
                            }

                            float minX, maxX, minY, maxY;
                            // The Y bounds are set by CalcBounds anyway; this assignment is
                            // overwritten.
                            minY = 0;	// Stacking View is not concerned with the panel thickness (s)
                            polygon.CalcBounds(out minX, out maxX, out minY, out maxY);

                            Rect stackingRect = new Rect(minX, minY, maxX - minX, maxY - minY);
                            logicalRegion = Rect.Union(logicalRegion, stackingRect);
                        }
                    }
                }
            }

            return logicalRegion;
        }

        /// <summary>
        /// Draw the stacking placement view
        /// </summary>
        /// <param name="bundleRows">rows of the panels in the bundle</param>
        /// <param name="allRows">all rows of the report</param>
        /// <param name="bundle">the bundle to draw</param>
        private void DrawStackingPlacementView(StackingPlacementRow[] bundleRows, StackingPlacementRow[] allRows, IBundle bundle)
        {
            Pen polygonPen = new Pen(Brushes.Black, 0.05);

            // Frozen pens and brushes cannot change and can be shared during rendering.
            if (polygonPen.CanFreeze)
            {
                polygonPen.Freeze();
            }
            // Create a red brush for the bundle panels
            SolidColorBrush redBrush = new SolidColorBrush(Colors.Red);

            if (redBrush.CanFreeze)
            {
                redBrush.Freeze();
            }

            // Create a translucent brush for the stacked wall panels
            SolidColorBrush stackedbrush = new SolidColorBrush(Color.FromArgb(70, 250, 250, 250));

            if (stackedbrush.CanFreeze)
            {
                stackedbrush.Freeze();
            }

            // Create a translucent brush for the unstacked wall panels
            SolidColorBrush unstackedbrush = new SolidColorBrush(Color.FromArgb(70, 250, 250, 250));

            if (unstackedbrush.CanFreeze)
            {
                unstackedbrush.Freeze();
            }

            //Show all wall panels in the Level
            foreach (StackingPlacementRow row in allRows)
            {
                // Only the level filter applies here, unlike the region check, which also keeps
                // rows matched by bundle name.
                if (row.WallContainedLevel.CompareTo(bundle.ContainingLevel.EntityName) == 0)
                {
                    if (row.IsWallStacked || ShowUnstackedPanels)
                    {
                        PathGeometry geometry = new PathGeometry();
                        DrawingHelper.AddPolygon(geometry, row.WallPlanPoints);
                        SolidColorBrush currentbrush = row.IsWallStacked ? stackedbrush : unstackedbrush;
                        DC.DrawGeometry(currentbrush, polygonPen, geometry);
                    }
                }
            }

            //Draw the Wall Panels that are in the bundle
            foreach (StackingPlacementRow row in bundleRows)
            {
                PathGeometry geometry = new PathGeometry();
                DrawingHelper.AddPolygon(geometry, row.WallPlanPoints);
                DC.DrawGeometry(redBrush, polygonPen, geometry);
            }

            // Draw the Bundle
            PolygonN bundlePoly = new PolygonN(bundle.PlanPolygon);
            var pointArray = new Point[bundlePoly.Points.Length];
            for (int i = 0; i < bundlePoly.Points.Length; i++)
            {
                // The points are read through GetValue and cast; an element that is not an FPoint
                // gives null and throws.
                FPoint p = (bundlePoly.Points.GetValue(i) as FPoint);
                pointArray[i] = new Point(p.X, p.Y);
            }
            PathGeometry bundleGeometry = new PathGeometry();
            DrawingHelper.AddPolygon(bundleGeometry, pointArray);
            // The outline is filled red like the panels.
            DC.DrawGeometry(redBrush, polygonPen, bundleGeometry);

        }

        private void DrawBundleLabel(ILabel label)
        {
            Typeface typeface = new Typeface("Arial");

            Pen pen = new Pen(Brushes.Black, 0.06);
            if (pen.CanFreeze)
            {
                pen.Freeze();
            }

            Pen bgPen = new Pen(Brushes.White, 0.002);
            if (bgPen.CanFreeze)
            {
                bgPen.Freeze();
            }

            // Font size 1 is in logical plan units, so the text scales with the drawing.
            FormattedText labelText = new FormattedText(label.Text,
                                               System.Globalization.CultureInfo.CurrentCulture,
                                               FlowDirection.LeftToRight,
                                               typeface,
                                               1,
                                               Brushes.Black);

            labelText.TextAlignment = TextAlignment.Center;

            PolygonN textPolygon = new PolygonN(label.TextPoly);

            Point[] pointArray = new Point[4];
            // Despite its name this starts at the text polygon's bottom-left corner and is moved
            // below.
            Point topCenter = new Point(label.TextPoly.BottomLeft().X, label.TextPoly.BottomLeft().Y);

            var x = label.TextPoly.BottomLeft().X;
            var y = label.TextPoly.BottomLeft().Y;
            pointArray[0] = new Point(x, y);
            pointArray[1] = new Point(x, y + labelText.Height);
            // The box is twice the text width, so the centred text at X plus one width sits in its
            // middle.
            pointArray[2] = new Point(x + labelText.Width * 2, y + labelText.Height);
            pointArray[3] = new Point(x + labelText.Width * 2, y);

            PathGeometry leaderGeometry = new PathGeometry();
            DrawingHelper.AddPolygon(leaderGeometry, pointArray);

            // Create a brush with a background style color for the background
            //
            SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            if (brush.CanFreeze)
            {
                brush.Freeze();
            }
            DC.DrawGeometry(brush, bgPen, leaderGeometry);

            // With centre alignment, the draw point becomes the text's horizontal centre.
            topCenter.X = topCenter.X  + labelText.Width;
            topCenter.Y = topCenter.Y + labelText.Height;

            // FromCartesian flips the plan Y axis into screen coordinates; the box corners were
            // given in plan coordinates.
            DC.DrawText(labelText, DrawingHelper.FromCartesian(topCenter));

            Daldaren.Geometry.FPoint start = label.LeaderStartPt;
            Daldaren.Geometry.FPoint end = label.LeaderEndPt;
            var pt1 = DrawingHelper.FromCartesian(new System.Windows.Point(start.X, start.Y));
            var pt2 = DrawingHelper.FromCartesian(new System.Windows.Point(end.X, end.Y));
            DC.DrawLine(pen, pt1, pt2);

        }

    }
}
