using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageRenderer;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImage
{
    /// <summary>
    /// The drawing front end of the frame image renderer, as the report items (part 123) and the
    /// structure's frame dimensions (part 196) call it: a frame drawn in a style, or laid out in a
    /// viewport as an interactive diagram (its dimensions movable, the user's edits kept as text).
    /// </summary>
    public static class FrameImageDrawing
    {
        /// <summary>Draws the selection into the output context's target in the style; true when it was drawn to scale.</summary>
        public static bool DrawFrameImage(DiagramSelection selection, FrameOutputContext outputContext, Guid styleId)
        {
            return FrameRenderer.DrawFrame(selection, outputContext, null, styleId);
        }

        /// <summary>The selection drawn in the viewport (its size and style), with the edits of the saved state.</summary>
        public static Drawing DrawInteractiveDrawing(DiagramSelection selection, Guid viewportId, ICriUnitsService units, string state, FrameSettings settings)
        {
            return CreateDiagram(selection, viewportId, units, state, settings).Draw();
        }

        /// <summary>The selection laid out in the viewport as an interactive diagram, with the edits of the saved state.</summary>
        public static IDiagram CreateInteractiveDrawing(DiagramSelection selection, Guid viewportId, ICriUnitsService units, string state, FrameSettings settings)
        {
            return CreateDiagram(selection, viewportId, units, state, settings);
        }

        /// <summary>
        /// The selection laid out in the style, in a viewport of the default size, as a diagram whose
        /// dimensions answer as wireframe dimensions.
        /// </summary>
        public static IDiagram CreateDimensionModel(DiagramSelection selection, ICriUnitsService units, Guid styleId, string overrideSettings, FrameSettings settings)
        {
            var viewport = new ViewportDefinition(settings);
            var target = new ImageOutput(OutputMode.Standard, new Rectangle(0.0, 0.0, viewport.WidthInWpfUnits, viewport.HeightInWpfUnits));
            return new InteractiveDiagram(selection, new FrameOutputContext(target, settings, units, overrideSettings, false), styleId, null);
        }

        private static InteractiveDiagram CreateDiagram(DiagramSelection selection, Guid viewportId, ICriUnitsService units, string state, FrameSettings settings)
        {
            SettingEntity entity;
            if (!settings.TryGetEntity(typeof(ViewportDefinition), viewportId, out entity))
            {
                throw new ArgumentException("No viewport of id " + viewportId, nameof(viewportId));
            }

            var viewport = (ViewportDefinition)entity;
            var target = new ImageOutput(OutputMode.Wpf, new Rectangle(0.0, 0.0, viewport.WidthInWpfUnits, viewport.HeightInWpfUnits));
            return new InteractiveDiagram(selection, new FrameOutputContext(target, settings, units, string.Empty, false), viewport.StyleId, state);
        }
    }
}
