/*
 * Custom report item that draws a bundle elevation: panel outlines, sheets, openings, labels and
 * overall dimensions. The constructor binds DataRow to the row's ThisRow field and registers four
 * boolean settings. ApplySettings replaces the settings dictionary, and the Show* properties read
 * it, defaulting to true. CreateDrawingVisual loads the bundle's panel rows by ID, fits the union
 * of their bounds into the image with margins, then draws the dimensions and then each panel. A
 * new drawing helper is built for every render, and the drawing context is closed in finally even
 * after a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Globalization;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using Daldaren.Shared;
using Daldaren.Utilities.Round;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using Daldaren.Geometry;
using Daldaren.Quadric;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using Daldaren.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Structure.Reporting.DataSets;
using Daldaren.ServiceInterfaces.Settings;
using LormeNix.Structure.Reporting.DataSets.DataSet.BasePanel;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Structure.Reporting.Panel.Bundle
{
    public class ShowStacking : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
    {
        public ShowStacking()
            : base()
        {
            // The expression binds DataRow to the BundleRow that BundleQuery stores in its own
            // ThisRow field; CreateDrawingVisual casts its ActualValue back to BundleRow.
            this.Properties.Add("DataRow", new Property("=Fields!ThisRow.Value"));
            CreateSettingDefinitions();
        }

        #region Designer Code

        protected override object CreateDesignerProperties(IDictionary<string, BaseCRI.Property> properties)
        {
            return new DesignerProperties(properties);
        }

        internal class DesignerProperties
        {
            private IDictionary<string, BaseCRI.Property> properties;

            public DesignerProperties(IDictionary<string, BaseCRI.Property> properties)
            {
                this.properties = properties;
            }

            [System.ComponentModel.Category("Custom Properties")]
            [System.ComponentModel.Description("Gets or sets current row")]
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

        #endregion Designer Code


        private ICriUnitsService reportUnits;
        private CRIDrawingHelper drawingHelper;
        private Pen dimensionPen;

        /// <summary>
        /// Lazy fallback with empty rectangles and zero offsets. Because CreateDrawingVisual nulls
        /// the field first, this default is what DC and Visual use if InitializeDrawingHelper
        /// throws before assigning a real helper.
        /// </summary>
        private CRIDrawingHelper DrawingHelper { get { return drawingHelper ?? (drawingHelper = new CRIDrawingHelper(new Rect(), new Rect(), 0, 0, 0, 0)); } }
        private DrawingContext DC { get { return DrawingHelper.DC; } }
        /// <summary>
        /// A new Arial Typeface is created on every access.
        /// </summary>
        private Typeface TextTypeFace { get { return new Typeface("Arial"); } }
        private Pen DimensionPen
        {
            get
            {
                // Created on first use, then frozen and cached; a frozen WPF Freezable can't be
                // changed afterward.
                if (this.dimensionPen == null)
                {
                    // The value is converted from decimal inches into internal units, like the
                    // other sizes in this class.
                    float dimPenWidthMM = 0.20f;
                    float penWidth = UnitsAPI.ConvertToInternal(dimPenWidthMM, LengthMeasurementUnit.INCH_DECIMAL);
                    this.dimensionPen = new Pen(Brushes.Black, penWidth);
                    if (this.dimensionPen.CanFreeze)
                    {
                        this.dimensionPen.Freeze();
                    }
                }

                return this.dimensionPen;
            }
        }
        /// <summary>
        /// Gap between the bundle rectangle and its dimension lines: 10 decimal inches in internal
        /// units, recomputed on each access.
        /// </summary>
        private float DimensionShifter { get { return UnitsAPI.ConvertToInternal(10f, LengthMeasurementUnit.INCH_DECIMAL); } }

        /// <summary>
        /// Empty until ApplySettings is called, so every Show* property is true by default.
        /// </summary>
        private Dictionary<string, object> settings = new Dictionary<string, object>();
        private List<CriSettingDefinition> settingDefns = new List<CriSettingDefinition>();

        protected override DrawingVisual CreateDrawingVisual(int width, int height, double horizontalResolution, double verticalResolution, bool isDesignTime)
        {
            // At design time an empty visual is returned and no row data is touched.
            if (isDesignTime)
            {
                DrawingVisual dvCurrentDisplay = new DrawingVisual();
                return dvCurrentDisplay;
            }

            // Cleared so this render never reuses the previous row's scaling;
            // InitializeDrawingHelper assigns a fresh helper.
            drawingHelper = null;
            try
            {
                BundleRow row = (BundleRow)Properties["DataRow"].ActualValue;
                List<BundlePanelRow> panelsInBundle = new List<BundlePanelRow>();
                // Each associated row is cast to BundlePanelRow by the foreach; a failed cast
                // throws and is swallowed by the catch below.
                foreach (BundlePanelRow panelRow in PanelQuery.GetAssociatedRows(row.BundleUniqueID))
                {
                    panelsInBundle.Add(panelRow);
                }

                //Get the rectangle associated with the logical drawing.
                Rect bundle = InitializeDrawingHelper(row, panelsInBundle.ToArray(), width, height, horizontalResolution, verticalResolution);

                //Clear the drawing.
                DrawingHelper.ClearDrawing();

                //Draw the bundle.
                DrawBundleView(row, panelsInBundle.ToArray(), bundle);
            }
            catch (Exception)
            {
                //Do nothing here but this should prevent the application from crashing when something bad happened.
            }
            finally
            {
                // Runs on both the success and the failure path, so the helper's context is always
                // closed before Visual is returned.
                DC.Close();
            }
            // After a swallowed exception this holds whatever was drawn before the failure, or
            // nothing.
            return DrawingHelper.Visual;
        }

        #region Initialization Code

        /// <summary>
        /// Scales the device pixel size to 96-per-inch units; for example, width 300 at 300 dpi
        /// gives 96. The bundle's logical bounds are mapped into that area with margins of 20, 5,
        /// 30 and 20 decimal inches. The method returns the logical rectangle so the dimensions can
        /// be placed against it.
        /// </summary>
        private Rect InitializeDrawingHelper(BundleRow bundleRow, BundlePanelRow[] rowsInBundle, int width, int height, double horizontalResolution, double verticalResolution)
        {
            //Find the actual dimensions of the image we need to create.
            double imageWidth = width * (96 / horizontalResolution);
            double imageHeight = height * (96 / verticalResolution);
            Rect physicalRect = new Rect(0, 0, imageWidth, imageHeight);

            //Find out what the logical rectangle is build from the bundle information.
            Rect bundleRect = FindLogicalRectangle(bundleRow, rowsInBundle);

            //Create all the offset values.
            double leftOffset = UnitsAPI.ConvertToInternal(-20f, LengthMeasurementUnit.INCH_DECIMAL);
            double topOffset = UnitsAPI.ConvertToInternal(-5f, LengthMeasurementUnit.INCH_DECIMAL);
            double rightOffset = UnitsAPI.ConvertToInternal(30f, LengthMeasurementUnit.INCH_DECIMAL);
            double bottomOffset = UnitsAPI.ConvertToInternal(20f, LengthMeasurementUnit.INCH_DECIMAL);

            // The constructor takes the margins in the order left, right, top, bottom, not the
            // order in which they were declared above.
            drawingHelper = new CRIDrawingHelper(physicalRect, bundleRect, leftOffset, rightOffset, topOffset, bottomOffset);

            return bundleRect;
        }

        /// <summary>
        /// Unions the bounds of every panel elevation polygon and every sheet polygon. Union with
        /// Rect.Empty yields the other rectangle, and no panels gives Rect.Empty. Example: a panel
        /// spanning x 0–100, y 0–50 and a sheet spanning x 90–120, y 0–40 give x 0–120, y 0–50.
        /// </summary>
        private Rect FindLogicalRectangle(BundleRow bundleRow, BundlePanelRow[] rowsInBundle)
        {
            Rect bundleRect = Rect.Empty;
            for (int loop = 0; loop < rowsInBundle.Length; loop++)
            {
                BundlePanelRow panelRow = rowsInBundle.GetValue(loop) as BundlePanelRow;

                float minX, maxX, minY, maxY;

                // CalcBounds outputs minX, maxX, minY, maxY; the Rect is rebuilt from the minimums
                // plus the widths.
                ConvertUtils.ConvertPointsToPolygon(panelRow.BundleElevPoints).CalcBounds(out minX, out maxX, out minY, out maxY);
                Rect r = new Rect(minX, minY, maxX - minX, maxY - minY);
                bundleRect = Rect.Union(bundleRect, r);
                for (int count = 0; count < panelRow.BundleSheetPolygons.Length; count++)
                {
                    ConvertUtils.ConvertPointsToPolygon(panelRow.BundleSheetPolygons.GetValue(count) as Point[ ]).CalcBounds(out minX, out maxX, out minY, out maxY);
                    Rect r2 = new Rect(minX, minY, maxX - minX, maxY - minY);
                    bundleRect = Rect.Union(bundleRect, r2);
                }
            }

            return bundleRect;
        }
        #endregion Initialization Code

        #region Drawing Code

        /// <summary>
        /// Dimensions are drawn first and panels afterward in query order, so later panels paint
        /// over earlier ones and over any overlapping dimension.
        /// </summary>
        private void DrawBundleView(BundleRow bundleRow, BundlePanelRow[] rowsInBundle, Rect bundleRect)
        {
            if (ShowHeightDimension)
            {
                DrawVerticalDimension(bundleRow, bundleRect);
            }
            if (ShowWidthDimension)
            {
                DrawHorizontalDimension(bundleRow, bundleRect);
            }

            for (int panelNum = 0; panelNum < rowsInBundle.Length; panelNum++)
            {
                BundlePanelRow panel = rowsInBundle.GetValue(panelNum) as BundlePanelRow;
                DrawPanelInBundleView(panel);
            }
        }

        private void DrawPanelInBundleView(BundlePanelRow panelRow)
        {
            SolidColorBrush bgBrush;
            // Panels with board footage above the distance tolerance are filled yellow and the
            // rest green. Alpha 128 makes both half transparent, so shapes beneath stay visible.
            if (panelRow.BoardFootage > Units.ToleranceDistance)
            {
                bgBrush = new SolidColorBrush(Color.FromArgb(128, 255, 255, 0)); //Yellow.
            }
            else
            {
                bgBrush = new SolidColorBrush(Color.FromArgb(128, 0, 255, 0)); //Green.
            }
            if (bgBrush.CanFreeze)
            {
                bgBrush.Freeze();
            }

            //Draw the outline of the panel.
            float ontoPenSizeMM = 0.1f;
            // A new thin outline pen is built and frozen for each panel; it also outlines sheets
            // and openings.
            float ontoPenSize = UnitsAPI.ConvertToInternal(ontoPenSizeMM, LengthMeasurementUnit.INCH_DECIMAL);
            Pen ontoPen = new Pen(Brushes.Black, ontoPenSize);
            if (ontoPen.CanFreeze)
            {
                ontoPen.Freeze();
            }

            PathGeometry panelGeom = new PathGeometry();
            DrawingHelper.AddPolygon(panelGeom, panelRow.BundleElevPoints);

            DC.DrawGeometry(bgBrush, ontoPen, panelGeom);

            //Draw the sheets.
            panelGeom = new PathGeometry();
            Point[][] sheetPolys = panelRow.BundleSheetPolygons;
            for (int count = 0; count < sheetPolys.Length; count++)
            {
                DrawingHelper.AddPolygon(panelGeom, sheetPolys[count]);
            }

            DC.DrawGeometry(null, ontoPen, panelGeom);

            //Draw the openings
            Point[][] openingPolys = panelRow.BundleWallOpenings;
            //Colors for our openings.
            SolidColorBrush doorBrush = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)153, (byte)153));
            SolidColorBrush windowBrush = new SolidColorBrush(Color.FromArgb((byte)255, (byte)153, (byte)153, (byte)255));
            // Each opening gets its own geometry so it can take a fill by type.
            // BundleWallOpeningsTypes is read with the same index, so it must have at least as
            // many entries as the opening polygons.
            for (int count = 0; count < openingPolys.Length; count++)
            {
                panelGeom = new PathGeometry();
                DrawingHelper.AddPolygon(panelGeom, openingPolys[count]);
                //Opening type: 0 == Door, 1 == Window.
                if ((int)panelRow.BundleWallOpeningsTypes[count] == 0)
                {
                    DC.DrawGeometry(doorBrush, ontoPen, panelGeom);
                }
                else
                {
                    DC.DrawGeometry(windowBrush, ontoPen, panelGeom);
                }
            }

            // The label is drawn last, so its text sits above the fills and outlines.
            DrawLabel(panelRow);
        }

        private void DrawLabel(BundlePanelRow panelRow)
        {
            // Nothing is drawn when both labels and lengths are off.
            if(!ShowPanelLabels && !ShowPanelLengths)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();

            if(ShowPanelLabels)
            {
                sb.Append(panelRow.WallName);
            }

            // The length is added only when board footage is positive. With labels off, the text
            // begins with " (". Example: name W1 with labels and lengths on gives "W1 (" plus the
            // length text from reportUnits plus ")".
            if (ShowPanelLengths && panelRow.BoardFootage > 0)
            {
                sb.Append(" (" + ConvertUtils.ConvertDistance(panelRow.WallLength, reportUnits) + ")");
            }

            // Used as the font size: 2 decimal inches in internal units.
            float textSpace = UnitsAPI.ConvertToInternal(2f, LengthMeasurementUnit.INCH_DECIMAL);
            FormattedText ft = new FormattedText(sb.ToString(),
                                                    CultureInfo.CurrentCulture,
                                                    System.Windows.FlowDirection.LeftToRight,
                                                    TextTypeFace,
                                                    textSpace,
                                                    Brushes.Black);

            Point[] elevPoints = panelRow.BundleElevPoints;
            // Bounding box of the elevation points in logical, Cartesian coordinates;
            // FromCartesian converts the anchor point into drawing coordinates.
            Rect bounding = Rect.Empty;
            for (int count = 0; count < elevPoints.Length; count++)
            {
                bounding = Rect.Union(bounding, elevPoints[count]);
            }

            Point labelP = new Point();
            // Centered labels anchor at the horizontal midpoint. Both branches use Top + Height,
            // the largest Y of the elevation points.
            if (panelRow.IsBundleElevationLabelCentered)
            {
                ft.TextAlignment = TextAlignment.Center;
                labelP.X = bounding.Left + (bounding.Width / 2);
                labelP.Y = bounding.Top + bounding.Height;
            }
            else
            {
                ft.TextAlignment = TextAlignment.Left;
                // Left-aligned labels start 2.5 decimal inches in from the panel's left edge.
                labelP.X = bounding.Left + UnitsAPI.ConvertToInternal(2.5f, LengthMeasurementUnit.INCH_DECIMAL);
                labelP.Y = bounding.Top + bounding.Height;
            }

            DC.DrawText(ft, DrawingHelper.FromCartesian(labelP));
        }

        /// <summary>
        /// Places the line DimensionShifter to the left of the bundle bounds, running from Top to
        /// Bottom. The text is the row's BundleHeight, not the measured rectangle height.
        /// </summary>
        private void DrawVerticalDimension(BundleRow bundleRow, Rect rect)
        {
            float x = (float)rect.Left - DimensionShifter;
            float x2 = x; //Changed this to be the same as x so it is a perfect back dimension.
            float y = (float)rect.Top;
            float y2 = (float)rect.Bottom;

            FPoint p1 = new FPoint(x, y);
            FPoint p2 = new FPoint(x2, y2);

            DrawingHelper.DrawDimension(TextTypeFace,
                                        DimensionPen,
                                        ConvertUtils.ConvertDistance(bundleRow.BundleHeight, reportUnits),
                                        p1,
                                        p2,
                                        Daldaren.Shared.DisplayProperties.DimensionTextAlignment.Rotated_0Degrees);
        }

        /// <summary>
        /// Places the line DimensionShifter below rect.Top, the smallest logical Y, running from
        /// Left to Right. The text is the row's BundleWidth.
        /// </summary>
        private void DrawHorizontalDimension(BundleRow bundleRow, Rect rect)
        {
            float x = (float)rect.Left;
            float x2 = (float)rect.Right;
            float y = (float)rect.Top - DimensionShifter;
            float y2 = y; //Changed this to be the same as y so it is a perfect back dimension.

            FPoint p1 = new FPoint(x, y);
            FPoint p2 = new FPoint(x2, y2);

            DrawingHelper.DrawDimension(TextTypeFace,
                                        DimensionPen,
                                        ConvertUtils.ConvertDistance(bundleRow.BundleWidth, reportUnits),
                                        p1,
                                        p2,
                                        Daldaren.Shared.DisplayProperties.DimensionTextAlignment.Rotated_0Degrees);
        }

        #endregion Drawing Code

        /// <summary>
        /// Replaces the whole dictionary. Keys must match the setting names defined below, values
        /// must be booleans, and passing null makes later Show* reads throw.
        /// </summary>
        public void ApplySettings(Dictionary<string, object> settings)
        {
            this.settings = settings;
        }

        public string GetCriDescription()
        {
            return "Customize the bundle graphic.";
        }

        public List<CriSettingDefinition> GetSettingDefinitions()
        {
            return settingDefns;
        }

        /// <summary>
        /// Defines four boolean options, each defaulting to "True". The second argument is the key
        /// that the matching Show* property looks up.
        /// </summary>
        private void CreateSettingDefinitions()
        {
            settingDefns = new List<CriSettingDefinition>();

            string category = "Bundle Graphic Options";

            settingDefns.Add(new CriSettingDefinition(category,
                                                            "Dimension Overall Height",
                                                            "If checked on, the system will create a dimension for the Overall Height of the Bundle on the Bundle Graphic.",
                                                            SettingValueType.Boolean,
                                                            null,
                                                            "True",
                                                            null,
                                                            null));

            settingDefns.Add(new CriSettingDefinition(category,
                                                            "Dimension Overall Width",
                                                            "If checked on, the system will create a dimension for the Overall Width of the Bundle on the Bundle Graphic.",
                                                            SettingValueType.Boolean,
                                                            null,
                                                            "True",
                                                            null,
                                                            null));
            settingDefns.Add(new CriSettingDefinition(category,
                                                            "Show Panel Labels",
                                                            "If checked on, the system will draw the Panel Labels on each Panel within the Bundle Graphic.",
                                                            SettingValueType.Boolean,
                                                            null,
                                                            "True",
                                                            null,
                                                            null));

            settingDefns.Add(new CriSettingDefinition(category,
                                                            "Show Panel Length",
                                                            "If checked on, the system will append the Panel Length to the Panel Label drawn on the Bundle Graphic.",
                                                            SettingValueType.Boolean,
                                                            null,
                                                            "True",
                                                            null,
                                                            null));
        }

        /// <summary>
        /// A missing key counts as on, matching the declared defaults. A non-boolean value fails
        /// the unboxing cast with InvalidCastException.
        /// </summary>
        private bool IsSettingOn(string settingString)
        {
            object objSetting;
            bool setting = true;

            if (settings.TryGetValue(settingString, out objSetting))
            {
                setting = (bool)objSetting;
            }

            return setting;
        }

        private bool ShowPanelLabels { get { return IsSettingOn("Show Panel Labels"); } }
        private bool ShowPanelLengths { get { return IsSettingOn("Show Panel Length"); } }
        private bool ShowWidthDimension { get { return IsSettingOn("Dimension Overall Width"); } }
        private bool ShowHeightDimension { get { return IsSettingOn("Dimension Overall Height"); } }

        #region IUsesUnitsConversion Members

        /// <summary>
        /// Stores the service used to format dimension and length text; reportUnits stays null
        /// until this is called.
        /// </summary>
        void LormeNix.Reporting.ReportEngine.CustomReportItems.IUsesUnitsConversion.AcquireCriUnitsService(LormeNix.Reporting.ReportEngine.Units.ICriUnitsService criUnitsService)
        {
            this.reportUnits = criUnitsService;
        }

        #endregion
    }
}
