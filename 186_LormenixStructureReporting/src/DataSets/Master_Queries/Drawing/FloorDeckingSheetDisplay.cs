/*
 * Renders a decking sheet as a report graphic: at design time it draws a labelled placeholder, and
 * at run time it draws the sheet's dimensioned outline through a WPF primitive renderer. The
 * report engine supplies three things: the bound data row through the "DataRow" property, user
 * settings through ApplySettings, and a units service through AcquireCriUnitsService. The setting
 * definitions built in the constructor describe two on/off switches and a scale dropdown. At
 * render time those values decide which outline masks are visible and which scale the renderer
 * uses. The nested DesignerProperties class exposes the same "DataRow" property entry for editing
 * in the designer dialog.
 */
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Settings;
using LormeNix.Structure.Reporting.DataSets.Utils;
using LormeNix.Structure.Reporting.Drawing;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using Daldaren;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries.Drawing
{
    /// <summary>
    /// Visual representation of a Decking Sheet object
    /// </summary>
    internal class FloorDeckingSheetDisplay : BaseCRI, LormeNix.Reporting.ReportEngine.CustomReportItems.ICriSettingsManager, LormeNix.Reporting.ReportEngine.CustomReportItems.IUsesUnitsConversion
    {

        /// <summary>
        /// Current settings
        /// </summary>
        System.Collections.Generic.Dictionary<string, object> settings = null;
        /// <summary>
        /// Current setting definitions
        /// </summary>
        List<LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition> settingDefns = null;
        /// <summary>
        /// Dictionary of the default user settings
        /// </summary>
        Dictionary<string, bool> defaultSettings = null;
        /// <summary>
        /// Set only by AcquireCriUnitsService; until the engine calls it, this stays null and
        /// CreateDrawingVisual passes null to the renderer.
        /// </summary>
        private LormeNix.Reporting.ReportEngine.Units.ICriUnitsService reportUnits;


        /// <summary>
        /// Registers the data-row binding and builds the setting definitions, so
        /// GetSettingDefinitions has a list to return as soon as the object exists.
        /// </summary>
        public FloorDeckingSheetDisplay()
        {
            // The report expression binds this property to the row's ThisRow field. At run time
            // CreateDrawingVisual reads its ActualValue back as an IDeckingSheetViewDataRow.
            Properties.Add("DataRow", new BaseCRI.Property("=Fields!ThisRow.Value"));

            // Create setting definitions for dropdown in Report Builder
            CreateSettingDefinitions();
        }


        #region ICriSettingsManager Members

        //--------------------------------------------------------------------
        void ICriSettingsManager.ApplySettings(System.Collections.Generic.Dictionary<string, object> newSettings)
        {
            // Keeps the caller's dictionary as given. IsSettingOn and the scale lookup read it at
            // render time, so settings applied after construction still take effect.
            this.settings = newSettings;
        }

        //--------------------------------------------------------------------
        string ICriSettingsManager.GetCriDescription()
        {
            return "Customize the elevation graphic.";
        }

        //--------------------------------------------------------------------
        List<LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingDefinition> ICriSettingsManager.GetSettingDefinitions()
        {
            return this.settingDefns;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Defines the setting definitions for configuring client side
        /// settings 
        /// </summary>
        void CreateSettingDefinitions()
        {
            // Recreated on each call, so the list always holds exactly the three definitions added
            // below, in order: edges, intra-panel sheets, scale.
            settingDefns = new List<CriSettingDefinition>();

            string decksheetEdgesKey = ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Help_DecksheetEdges);
            string intraPanelSheetsKey = ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Help_IntraPanelSheets);

            // The default value comes from DefaultSettings, keyed by the header text, and
            // bool.ToString turns true into "True".
            CriSettingDefinition cSettingDefn = new CriSettingDefinition(decksheetEdgesKey, ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_DecksheetEdges), ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Desc_DecksheetEdges), // What to display in the dropdown.
            LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_DecksheetEdges)].ToString(), null, null);
            settingDefns.Add(cSettingDefn);

            cSettingDefn = new CriSettingDefinition(intraPanelSheetsKey, ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_IntraPanelSheets), ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Desc_IntraPanelSheets), // What to display in the dropdown.
            LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Boolean, null, DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_IntraPanelSheets)].ToString(), null, null);
            settingDefns.Add(cSettingDefn);

            // Offers the scale choices 9 through 18 as strings, with "9" as the default.
            // CreateDrawingVisual later parses the chosen string with int.Parse.
            List<string> scaleValues = new List<string> { "9", "10", "11", "12", "13", "14", "15", "16", "17", "18" };
            cSettingDefn = new CriSettingDefinition(intraPanelSheetsKey, ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_Scale), ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Desc_Scale), // What to display in the dropdown.
            LormeNix.Reporting.ReportEngine.Integration.SettingValueType.Enumeration, scaleValues, "9", null, null);
            settingDefns.Add(cSettingDefn);
        }


        Dictionary<string, bool> DefaultSettings
        {
            get
            {
                // Built lazily on first read. CreateSettingDefinitions, called from the
                // constructor, is what first triggers it; both entries default to true.
                if (defaultSettings == null)
                    {
                    defaultSettings = new Dictionary<string, bool>();

                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_DecksheetEdges), true);
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_IntraPanelSheets), true);
                    }
                return defaultSettings;
            }
        }

        /// <summary>
        /// Determines if a setting is currently turned on
        /// </summary>
        bool IsSettingOn(string settingString)
        {
            // A setting counts as on unless it was both applied and found. With null settings or a
            // missing key, the result is true, which matches DefaultSettings.
            bool retValue = true;
            object obj;
            if (this.settings != null && this.settings.TryGetValue(settingString, out obj))
            {
                // An unboxing cast, so the stored value must be a boxed bool; a string such as
                // "True" would throw InvalidCastException.
                retValue = (bool)obj;
            }
            return retValue;
        }


        #endregion

        protected override object CreateDesignerProperties(IDictionary<string, Property> properties)
        {
            return new DesignerProperties(properties);
        }

        /// <summary>
        /// Selects the 24-inch rather than the 36-inch default tolerance used when drawing the
        /// sheet polygon.
        /// </summary>
        public bool IsForApRegion => ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);

        protected override DrawingVisual CreateDrawingVisual(int width, int height, double horizontalResolution, double verticalResolution, bool isDesignTime)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            // Everything drawn through dc becomes the visual's content only once dc.Close runs at
            // the end of the method.
            DrawingContext dc = drawingVisual.RenderOpen();

            if (isDesignTime)
            {
                #region ************ at design time: draw rectangle with description of the CRI ************
                // The placeholder fills the whole item area and puts a 14-point Arial label 10
                // pixels in from the top-left.
                dc.DrawRectangle(Brushes.CornflowerBlue, null, new Rect(0, 0, width, height));
                FormattedText ft = new FormattedText("[Decking Sheet - Design]", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 14, Brushes.Black);
                dc.DrawText(ft, new Point(10, 10));
                #endregion
            }
            else
            {
                #region ************ at run time: render the decking sheet graphic ************

                // The bound row serves mainly as a key: every row in its table that shares its
                // DeckingSheetUniqueID is gathered below.
                IDeckingSheetViewDataRow cevDR = Properties["DataRow"].ActualValue as IDeckingSheetViewDataRow;
                var deckingSheetViewList = new List<IDeckingSheetViewDataRow>();

                // Scans the entire table. For example, if three rows share the bound row's sheet
                // ID, drs holds those three in table order.
                foreach (IDeckingSheetViewDataRow row in cevDR.ThisRow.Table.DataRows)
                {
                    if (row.DeckingSheetUniqueID == cevDR.DeckingSheetUniqueID)
                    {
                        deckingSheetViewList.Add(row);
                    }
                }

                IDeckingSheetViewDataRow[] drs = deckingSheetViewList.ToArray();

                // Get the deck

                IDeckingSheet deckingSheet = drs[0].DeckingSheetObj as IDeckingSheet;
                // The sheet object, the portal and the maximum dimensions are all taken from the
                // first matching row, drs[0].
                IJobPortalEx portalEx = drs[0].Portal as IJobPortalEx;

                // drawArgs is built here, but nothing later in this method reads it.
                DrawingBufferArgs drawArgs = new DrawingBufferArgs(DrawingBufferContextFlags.Trim, DrawingBufferViewStateFlags.Visible);
                // One group primitive, named after the sheet entity and its ID, collects
                // everything the sheet draws; ret wraps it as the renderer's input.
                GroupPrimitive buffer = new GroupPrimitive(deckingSheet.EntityName, deckingSheet.ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);
                PrimitiveBuffer ret = new PrimitiveBuffer();
                ret.Add(buffer);

                // The outline mask and the outside-icon mask are the two that SetVisibilities
                // later ties to user settings.
                Mask sheetOutline = Types.MaskDetail(FamilyType.TBD, AnnotationToolLineID.DeckingSheetOutline);
                Mask iconOutline = Types.MaskDetail(FamilyType.TBD, AnnotationToolLineID.DeckingSheetOutsideIconOutline);
                Mask cadOutside = Types.MaskDetail(FamilyType.TBD, AnnotationToolLineID.DeckingSheetOutsideIconOutline);
                Mask cadInside = Types.MaskDetail(FamilyType.TBD, AnnotationToolLineID.DeckingSheetOutsideIconOutline);

                // Default tolerance for a floor deck is 24 inches in the AP region, otherwise 36 inches
                float defaultTolerance = IsForApRegion ? Units.TolTwentyFourInchToInternal : Units.TolThirtySixInchToInternal;

                // The maximum sheet width and length from the row are passed into the polygon
                // drawing together with the tolerance.
                float sheetMaxWidth = drs[0].DeckingSheetMaxWidth;
                float sheetMaxLength = drs[0].DeckingSheetMaxLength;

                // Fills buffer with the sheet's outline primitives and dimensions. Both out
                // results are discarded because only the drawn primitives are needed.
                deckingSheet.DrawDimensionedSheetPolygon(buffer, sheetOutline, iconOutline, cadOutside, cadInside, defaultTolerance, true, sheetMaxWidth, sheetMaxLength, out _, out _, true);

                // Reads the chosen scale by its header text. For example, a selection of "12"
                // becomes 12, which is the fourth constructor argument of the renderer.
                int settingValue = int.Parse(
                    (string)CriSettingsHelper.GetSettingValue(ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_Scale), this.settings, this.settingDefns));

                var primitiveRenderer = new PrimitiveRendererWPF(width, height, reportUnits);
                primitiveRenderer = new PrimitiveRendererWPF(width, height, reportUnits, settingValue, 30, false, 0f, true);
                // The primitives go in first, then every mask is hidden, and only afterwards are
                // the two setting-driven masks re-enabled. Reversing the last two steps would
                // leave the graphic blank.
                primitiveRenderer.SetPrimitives(ret);
                TurnOffDefaultSwitches(ret, primitiveRenderer);
                // Fixed black lines over a transparent fill make the sheet draw as a plain black
                // outline, whatever colours the primitives carry.
                primitiveRenderer.LineColorMode = PrimitiveRendererWPF.ColorType.FixedColors;
                primitiveRenderer.FixedLineColor = System.Drawing.Color.Black;
                primitiveRenderer.FillColorMode = PrimitiveRendererWPF.ColorType.FixedColors;
                primitiveRenderer.FixedFillColor = System.Drawing.Color.Transparent;
                // Uses IsSettingOn, so with no settings applied both masks become visible again.
                SetVisibilities(primitiveRenderer, portalEx);
                primitiveRenderer.Render(dc, true);
                #endregion
            }

            // Closing the context commits the drawing to drawingVisual in both the design-time and
            // run-time branches.
            dc.Close();

            return drawingVisual;
        }

        private void TurnOffDefaultSwitches(PrimitiveBuffer buffer, PrimitiveRendererWPF renderer)
        {
            // FlattenPrimitives walks the nested group, so every mask found anywhere in the buffer
            // is switched off, not just the top-level group's.
            foreach (Primitive p in PrimitiveBuffer.FlattenPrimitives(buffer))
                renderer.SetVisibility(p.Mask, false);
        }

        private void SetVisibilities(PrimitiveRendererWPF primitiveRenderer, IJobPortalEx portal)
        {
            // The "decksheet edges" setting controls the outside-icon outline mask, and the
            // "intra-panel sheets" setting controls the sheet outline mask.
            primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.TBD, AnnotationToolLineID.DeckingSheetOutsideIconOutline),
                IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_DecksheetEdges)));

            primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.TBD, AnnotationToolLineID.DeckingSheetOutline),
                IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorDeckingSheetDisplay_Header_IntraPanelSheets)));
        }

        #region IUsesUnitsConversionMembers
        void IUsesUnitsConversion.AcquireCriUnitsService(ICriUnitsService criUnitsService)
        {
            // Stores the engine's units service for the next render; each call replaces the
            // previous one.
            this.reportUnits = criUnitsService;
        }

        #endregion


        #region ********** deisgner properties dialog class ***********
        /// <summary>
        /// Properties shown in the designer dialog
        /// </summary>
        internal class DesignerProperties
        {
            private System.Collections.Generic.IDictionary<string, LormeNix.Structure.Reporting.Panel.CRIUtil.BaseCRI.Property> properties;

            public DesignerProperties(System.Collections.Generic.IDictionary<string, Property> properties)
            {
                // Holds the CRI's own property dictionary, so changes made in the designer act on
                // the same "DataRow" entry the constructor added.
                this.properties = properties;
            }

            [System.ComponentModel.Category("Custom Properties"), System.ComponentModel.Description("Gets or sets current row")]
            public string DataRow
            {
                // Reads and writes the design-time expression, not the evaluated ActualValue used
                // at run time.
                get { return this.properties["DataRow"].CurrentDesignValue; }
                set { this.properties["DataRow"].CurrentDesignValue = value; }
            }
        }
        #endregion
    }
}
