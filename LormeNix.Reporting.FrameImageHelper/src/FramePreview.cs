using System;
using System.Windows;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// A source of frames (a plug-in found beside the report windows) from which the frame image
    /// settings dialog takes its preview frame.
    /// </summary>
    public interface IFrameSelector
    {
        string DisplayName { get; }

        string Description { get; }

        /// <summary>The units set the selected frame is measured in; read after SelectFrame.</summary>
        Guid NativeUnitsSetId { get; }

        /// <summary>Lets the user choose a frame; null where none is chosen.</summary>
        IFrameDimensionInfo SelectFrame(Window owner);
    }

    /// <summary>Draws the preview of the frame image settings dialog in a diagram style.</summary>
    public interface IFramePreviewRenderer
    {
        /// <summary>Draws the selection into the output context; gives the items shown in the image.</summary>
        System.Collections.Generic.IEnumerable<FramePreviewItem> Render(FrameOutputContext outputContext, DiagramSelection selection, Guid diagramStyleId);
    }

    /// <summary>An item shown in a frame preview image, as a preview renderer reports it.</summary>
    public class FramePreviewItem
    {
    }

    /// <summary>Draws a member in a member image style, for the member image settings dialog.</summary>
    public interface IMemberPreviewRenderer
    {
        void DrawMember(FrameOutputContext outputContext, MemberSelection member);
    }

    /// <summary>An image output of a given kind over an area; WPF output leaves its drawing in WpfImage.</summary>
    public class ImageOutput : FrameRenderTarget
    {
        public ImageOutput(OutputMode outputMode, Rectangle outputArea)
        {
            OutputMode = outputMode;
            OutputArea = outputArea;
        }
    }
}
