/*
 * Draws the member problem graphic in a report: a placeholder box at design time, and at run time
 * the ImageData primitives, with parts shown or hidden by the user's settings. The constructor
 * builds the setting definitions, whose defaults come from the DefaultSettings dictionary. At
 * render time the Show properties look up the same label strings through IsSettingOn. Only the Ofs
 * configuration gets setting definitions and per-part visibility; any other configuration gets an
 * empty definition list and only turns the wall line on. The label text from ReportStrings is the
 * key that links definition, default and lookup, so all three must use the same string IDs.
 */
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Geometry2D;
using Daldaren.Shared.GeometryTypes;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Integration;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.Drawing;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren;

namespace LormeNix.Structure.Reporting.Panel.MemberProblem
{
    public class ShowMemberProblem : BaseMemberCRI
    {
        #region ctor

        public ShowMemberProblem()
            : base()
        {
            // Runs after the base constructor, so settingDefns is ready before the dialog asks for
            // it through GetSettingDefinitions.
            CreateSettingDefinitions();
        }

        #endregion ctor

        #region BaseCRI overrides

        /// <summary>
        /// Gets a drawing visual to be presented on CRI objects.
        /// </summary>
        /// <returns>DrawingVisual instance.</returns>
        protected override DrawingVisual CreateDrawingVisual(int width, int height, double horizontalResolution, double verticalResolution, bool isDesignTime)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            // At design time a cornflower-blue box with the item description stands in for the
            // graphic, and ImageData is not read.
            if (isDesignTime)
            {
                // fill background
                drawingContext.DrawRectangle(Brushes.CornflowerBlue, null, new Rect(0, 0, width, height));

                // show what CRI are displayed
                FormattedText text = new FormattedText("[" + GetCriDescription() + " - Design]", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), /*size*/ 14, Brushes.Black);

                drawingContext.DrawText(text, new Point(10, 10));
            }
            else
            {
                // If ImageData holds null or anything other than a PrimitiveBuffer, nothing is
                // drawn and the visual comes back empty.
                PrimitiveBuffer pb = Properties["ImageData"].ActualValue as PrimitiveBuffer;
                
                if(pb != null) {

                    // Draws at the full width and height of the item and converts with
                    // reportUnits, which is null unless AcquireCriUnitsService was called first.
                    PrimitiveRendererWPF renderer = new PrimitiveRendererWPF(width, height, reportUnits, 0, 0, false, 0f, false);
                    renderer.SetPrimitives(pb);

                    // Under Ofs each of the five drawing parts follows its own setting. A setting
                    // never applied counts as on, so all five are shown until the user turns one
                    // off.
                    if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Ofs))
                    {
                        renderer.SetVisibility(Types.MaskDetail(FamilyType.MemberProblems, ReportDrawingLoadID.ReportDrawingLoad), ShowLoadDiagram);
                        renderer.SetVisibility(Types.MaskDetail(FamilyType.MemberProblems, ReportDrawingDimensionsID.DimensionHeight), ShowOverallHeight);
                        renderer.SetVisibility(Types.MaskDetail(FamilyType.MemberProblems, ReportDrawingDimensionsID.DimensionLength), ShowOverallLength);
                        // The bearing label controls bearing-to-bearing and the stud label
                        // controls bearing-to-end, the same pairing used in
                        // CreateSettingDefinitions.
                        renderer.SetVisibility(Types.MaskDetail(FamilyType.MemberProblems, ReportDrawingDimensionsID.DimensionBearingToBearing), ShowBearingToBearing);
                        renderer.SetVisibility(Types.MaskDetail(FamilyType.MemberProblems, ReportDrawingDimensionsID.DimensionBearingToEnd), ShowBearingToEnd);
                    }
                    else
                    {
                        // Outside Ofs only the wall line visibility is set, always to true; no
                        // setting is consulted.
                        renderer.SetVisibility(Types.MaskDetail(FamilyType.Wall, Daldaren.Entity.FastenerRergionLineID.WallLine), true);
                    }
                    // Visibility for every part is set before Render is called.
                    renderer.Render(drawingContext, false);
                }
            }

            // Closing the context commits what was drawn to the visual. It runs on every path,
            // including when nothing was drawn.
            drawingContext.Close();
            return drawingVisual;
        }

        #endregion BaseCRI overrides

        #region Custom Report Item methods

        /// <summary>
        /// gets a short description of the CRI to be displayed in the viewer designer's ToolBox.
        /// </summary>
        /// <returns>The description as a string.</returns>
        public override string GetCriDescription()
        {
            // This text also appears in the design-time placeholder box, so changing it changes
            // the canvas as well.
            if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Ofs))
            {
                return ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigGraphicTitle);
            }
            else {
                return "Customize the member report graphic.";
            }
        }

        #endregion Custom Report Item methods

        #region settings

        private void CreateSettingDefinitions()
        {
            // Always starts a new list, so outside Ofs the dialog receives an empty list rather
            // than null.
            settingDefns = new List<CriSettingDefinition>();
            if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Ofs))
            {
                string IdealContainerName = ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigCategoriesTitle);
                // Each definition is a Boolean setting grouped under a category name. Its default
                // is the matching DefaultSettings entry turned to text, so true becomes "True";
                // the indexer throws if that label key is absent.
                settingDefns.Add(new CriSettingDefinition(IdealContainerName,
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigLoadDiagramLabel),
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigLoadDiagramDesc),
                                                    SettingValueType.Boolean,
                                                    null,
                                                    DefaultSettings[ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigLoadDiagramLabel)].ToString(),
                                                    null));
                // The remaining four settings share the dimensions category.
                IdealContainerName = ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigCategoriesDimensionsTitle);
                settingDefns.Add(new CriSettingDefinition(IdealContainerName,
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberHeightLabel),
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberHeightDesc),
                                                    SettingValueType.Boolean,
                                                    null,
                                                    DefaultSettings[ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberHeightLabel)].ToString(),
                                                    null));
                settingDefns.Add(new CriSettingDefinition(IdealContainerName,
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberLengthLabel),
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberLengthDesc),
                                                    SettingValueType.Boolean,
                                                    null,
                                                    DefaultSettings[ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberLengthLabel)].ToString(),
                                                    null));
                settingDefns.Add(new CriSettingDefinition(IdealContainerName,
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigBearingLabel),
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigBearingDesc),
                                                    SettingValueType.Boolean,
                                                    null,
                                                    DefaultSettings[ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigBearingLabel)].ToString(),
                                                    null));
                settingDefns.Add(new CriSettingDefinition(IdealContainerName,
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigStudLabel),
                                                    ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigStudDesc),
                                                    SettingValueType.Boolean,
                                                    null,
                                                    DefaultSettings[ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigStudLabel)].ToString(),
                                                    null));
            }            
        }

        private Dictionary<string, bool> defaultSettings;
        private Dictionary<string, bool> DefaultSettings
        {
            get
            {
                // Built once, on first use. Keys are the localized label texts; if two labels
                // produced the same text, Add would throw ArgumentException.
                if (defaultSettings == null) {
                    defaultSettings = new Dictionary<string, bool>();
                    // All defaults are true, which agrees with IsSettingOn treating an unset label
                    // as on.
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigLoadDiagramLabel), true);
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberHeightLabel), true);
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberLengthLabel), true);
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigBearingLabel), true);
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigStudLabel), true);
                }
                return defaultSettings;
            }
        }

        /// <summary>
        /// Each flag reads the user value stored under the same label text used for its definition
        /// and its default.
        /// </summary>
        private bool ShowLoadDiagram { get { return IsSettingOn(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigLoadDiagramLabel)); } }
        private bool ShowOverallHeight { get { return IsSettingOn(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberHeightLabel)); } }
        private bool ShowOverallLength { get { return IsSettingOn(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberLengthLabel)); } }
        private bool ShowBearingToBearing { get { return IsSettingOn(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigBearingLabel)); } }
        private bool ShowBearingToEnd { get { return IsSettingOn(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigStudLabel)); } }
        #endregion settings
    }
}
