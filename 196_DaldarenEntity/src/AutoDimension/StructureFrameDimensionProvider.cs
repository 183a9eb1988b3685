using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Reporting.FrameImage;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;

namespace Daldaren.Entity.AutoDimension
{
    // The truss base's contract, which the frame dimension plug-in takes (not the entity's ITruss of Daldaren.Entity).
    using ITruss = LormeNix.TrussBase.ITruss;

    /// <summary>
    /// Builds frame diagrams for a truss and turns their wireframe dimensions into segment
    /// definitions.
    /// </summary>
    public class StructureFrameDimensionProvider
    {
        private ICriUnitsService _units;

        #region Lazy initialization singleton pattern

        private StructureFrameDimensionProvider()
        {
            
        }

        public static StructureFrameDimensionProvider Instance
        {
            get
            {
                // The instance is created only when the styles provider is available, so callers
                // must handle a null Instance. The lazy check takes no lock.
                if (_instance == null && FrameDimensionStylesProvider.IsAvailable)
                {
                    _instance = new StructureFrameDimensionProvider();
                }
                return _instance;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether all informations needed to generate frame dimensions are initialized
        /// </summary>
        public bool IsReportingInformationInitialized
        {
            get
            {
                // Every condition must hold: the styles instance, the provider plugin, at least
                // one diagram style, and a units service.
                if (FrameDimensionStylesProvider.Instance == null)
                {
                    return false;
                }

                bool isInitialized = true;
                isInitialized &= FrameDimensionInfoProviderFactory.CreateFrameDimensionInfoProvider() != null;

                var diagramStyles = FrameDimensionStylesProvider.Instance.DiagramStyles;
                isInitialized &= diagramStyles != null && diagramStyles.Any() && Units != null;
                return isInitialized;
            }
        }

        /// <summary>
        /// Collection of available <see cref="DiagramStyle"/>s
        /// </summary>
        private IEnumerable<DiagramStyle> DiagramStyles
        {
            get
            {
                if (IsReportingInformationInitialized)
                {
                    return FrameDimensionStylesProvider.Instance.DiagramStyles;
                }
                return Enumerable.Empty<DiagramStyle>();
            }
        }

        private ICriUnitsService Units
        {
            get
            {
                // A failed units-service creation is swallowed and retried on the next access,
                // because the field stays null.
                if (_units == null)
                {
                    try
                    {
                        _units = LormeNix.Reporting.ReportEngine.Units.UnitsManager.CreateUnitsService(Guid.Empty, Guid.Empty);
                    }
                    catch (Exception)
                    {
                        _units = null;
                    }
                }
                return _units;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Generates the dimensioning definition needed to draw Wireframe Dimensions in the Structure.
        /// </summary>
        /// <param name="truss">The truss with the Wireframe Dimensions.</param>
        /// <param name="style">The <see cref="FrameDimensionStyleInfo"/> used to generate the dimensioning definition.</param>
        /// <param name="offset">The offset from Suite to Structure.</param>
        /// <param name="allowedExtents">extent inside which we should use dimension points.</param>
        /// <returns>Segment Definition used to generate wireframe dimensions.</returns>
        public IEnumerable<DimensionSegmentDefinition> GenerateDimensionSegmentsDefinition(ITruss truss, FrameDimensionStyleInfo style, FPoint offset, FRect allowedExtents = null)
        {
            #region validation

            // Missing input or incomplete reporting setup yields an empty sequence rather than
            // null.
            if (truss == null || !IsReportingInformationInitialized)
            {
                return Enumerable.Empty<DimensionSegmentDefinition>();
            }

            #endregion

            var diagram = GenerateDiagram(truss, style);

            if (diagram == null)
            {
                return Enumerable.Empty<DimensionSegmentDefinition>();
            }

            return FrameDimensionHelper.CreateSegmentDefinitionsFromFrameDimensions(diagram, style, offset, allowedExtents);
        }

        /// <summary>
        /// Generates a dimension model.
        /// </summary>
        /// <param name="truss">The truss to generate the model for.</param>
        /// <param name="style">The <see cref="FrameDimensionStyleInfo"/> used to create the model.</param>
        /// <returns>A dimension model based on the truss and style information.</returns>
        private IDiagram GenerateDiagram(ITruss truss, FrameDimensionStyleInfo style)
        {
            Guid styleID = style == null ? Guid.Empty : style.ID;
            
            // With no style ID given, the last diagram style that has any dimension sets is used.
            if (styleID == Guid.Empty)
            {
                DiagramStyle diagramStyle = DiagramStyles.LastOrDefault(
                                    curStyle => curStyle.DimensionSets.Any());
                if (diagramStyle != null)
                {
                    styleID = diagramStyle.Id;
                }
            }

            // No usable style means no diagram, and the caller returns no segments.
            if (styleID == Guid.Empty)
            {
                return null;
            }

            IFrameDimensionInfo frameDimensionInfo = FrameDimensionHelper.GenerateFrameDimensionInfo(truss);

            if (frameDimensionInfo == null)
            {
                return null;
            }

            DiagramSelection diagramSelection = new DiagramSelection(DiagramFocus.Panel, frameDimensionInfo);

            
            IDiagram diagram = FrameImageDrawing.CreateDimensionModel(diagramSelection, Units, styleID, string.Empty, LormeNix.Reporting.Helper.Settings.FrameImageSettingsHelper.FrameImageSettings);
            
            return diagram;
        }

        #endregion

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static StructureFrameDimensionProvider _instance;
    }
}
