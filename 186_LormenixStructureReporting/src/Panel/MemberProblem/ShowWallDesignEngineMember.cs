/*
 * Draws the wall design engine member graphic: a placeholder box at design time, and at run time
 * the ImageData primitives with the overall height and length dimensions shown or hidden by user
 * settings. It follows the same path as ShowMemberProblem but has no configuration check, so both
 * settings are always defined and always applied. The labels reuse the member report's height and
 * length label IDs, while the descriptions and category come from wall engine strings. The label
 * text is the key shared by definition, default and lookup.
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
    public class ShowWallDesignEngineMember : BaseMemberCRI
    {
        #region ctor

        public ShowWallDesignEngineMember()
            : base()
        {
            // Runs after the base constructor has registered ImageData, and fills settingDefns
            // before the dialog can ask for it.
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

            // At design time only the placeholder is drawn; ImageData and reportUnits are not
            // touched.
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
                // A null or non-PrimitiveBuffer value leaves the visual empty.
                PrimitiveBuffer pb = Properties["ImageData"].ActualValue as PrimitiveBuffer;
                
                if(pb != null) {

                    // reportUnits is null unless AcquireCriUnitsService ran before rendering.
                    PrimitiveRendererWPF renderer = new PrimitiveRendererWPF(width, height, reportUnits, 0, 0, false, 0f, false);
                    renderer.SetPrimitives(pb);

                    // Only these two dimension parts have their visibility set here. With no
                    // applied settings both are shown, since IsSettingOn treats a missing label as
                    // on.
                    renderer.SetVisibility(Types.MaskDetail(FamilyType.MemberProblems, ReportDrawingDimensionsID.DimensionHeight), ShowOverallHeight);
                    renderer.SetVisibility(Types.MaskDetail(FamilyType.MemberProblems, ReportDrawingDimensionsID.DimensionLength), ShowOverallLength);
                    renderer.Render(drawingContext, false);
                }
            }

            // Closing commits the drawing on both the design-time and the run-time path.
            drawingContext.Close();
            return drawingVisual;
        }

        #endregion BaseCRI overrides

        #region Custom Report Item methods

        public override string GetCriDescription()
        {
            return ReportStrings.Text(ReportStrings.ID.InternalWallEngineMemberReportConfigGraphicTitle);
        }

        #endregion Custom Report Item methods

        #region settings

        private void CreateSettingDefinitions()
        {
            settingDefns = new List<CriSettingDefinition>();
            // Both settings are grouped under this one category.
            string IdealContainerName = ReportStrings.Text(ReportStrings.ID.InternalWallEngineMemberReportConfigCategoriesDimension);
            // The default text comes from DefaultSettings, so true becomes "True". The indexer
            // throws if the label key is missing there.
            settingDefns.Add(new CriSettingDefinition(IdealContainerName,
                                                ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberHeightLabel),
                                                ReportStrings.Text(ReportStrings.ID.InternalWallEngineMemberReportConfigMemberHeightDesc),
                                                SettingValueType.Boolean,
                                                null,
                                                DefaultSettings[ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberHeightLabel)].ToString(),
                                                null));
            settingDefns.Add(new CriSettingDefinition(IdealContainerName,
                                                ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberLengthLabel),
                                                ReportStrings.Text(ReportStrings.ID.InternalWallEngineMemberReportConfigMemberLengthDesc),
                                                SettingValueType.Boolean,
                                                null,
                                                DefaultSettings[ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberLengthLabel)].ToString(),
                                                null));
        }

        private Dictionary<string, bool> defaultSettings;
        private Dictionary<string, bool> DefaultSettings
        {
            get
            {
                // Built on first use and keyed by label text. These keys must match the labels
                // used in CreateSettingDefinitions and in the Show properties, or the default
                // lookup throws.
                if (defaultSettings == null) {
                    defaultSettings = new Dictionary<string, bool>();
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberHeightLabel), true);
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberLengthLabel), true);
                }
                return defaultSettings;
            }
        }

        /// <summary>
        /// Reads the user value stored under the height label, the same key used for its definition
        /// and its default.
        /// </summary>
        private bool ShowOverallHeight { get { return IsSettingOn(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberHeightLabel)); } }
        private bool ShowOverallLength { get { return IsSettingOn(ReportStrings.Text(ReportStrings.ID.InternalMemberReportConfigMemberLengthLabel)); } }
        #endregion settings
    }
}
