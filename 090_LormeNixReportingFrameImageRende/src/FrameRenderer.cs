using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.Resources;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.SystemHelper.Diagnostics;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using System.Windows;
using System.Resources;
using System.Windows.Media;
using Settings = LormeNix.Reporting.FrameImageHelper.Settings;

namespace LormeNix.Reporting.FrameImageRenderer
{
    public static class FrameRenderer
    {
        /// <summary>
        /// Forwards information to rendering method call.
        /// </summary>
        /// <param name="selection">Details about the items selection, for highlighting on a diagram.</param>
        /// <param name="outputContext">Context to setup the output device the frame drawing will be render on.</param>
        /// <param name="log">Optional debugging information about the location 
        /// where important steps were called during rendering.</param>
        /// <param name="styleId">The style (Open Waffle or Connector Plate style truss)</param>
        /// <returns>Renders the frame in the specified output device.</returns>
        public static bool DrawFrame(
                    DiagramSelection selection,
                    FrameOutputContext outputContext,
                    ILogStream log,
                    Guid styleId)
        {
            bool isDrawnToScale = false;
            // Created before the try block so the finally can log its state even when rendering
            // throws.
            Diagram diagram = new Diagram(selection, outputContext, log, styleId);

            FrameSettings imageSettings = (FrameSettings)outputContext.ImageSettings;
            try
            {
                // Only WPF output is produced. For any other mode nothing is drawn and the method
                // returns false.
                if (outputContext.RenderTarget.OutputMode == OutputMode.Wpf)
                {
                    DrawingVisual imageVisual = new DrawingVisual();

                    using (DrawingContext drawingContext = imageVisual.RenderOpen())
                    {
                        Rectangle outputArea = outputContext.RenderTarget.OutputArea;
                        BaseWpfGraphicsContext wpfDeviceContext;
                        Rect renderRect = new Rect(outputArea.X, outputArea.Y, outputArea.Width, outputArea.Height);

                        // The clip is pushed before drawing and popped after it, so every
                        // primitive, including dimensions and callouts, is limited to the output
                        // area.
                        if (isClipped)
                        {
                            drawingContext.PushClip(new RectangleGeometry(renderRect));
                        }
                        // Passing renderRect lets the context cull against the output area.
                        // Without it the context gets no output area.
                        if (isCulled)
                        {
                            wpfDeviceContext = new BaseWpfGraphicsContext(drawingContext, renderRect);
                        }
                        else
                        {
                            wpfDeviceContext = new BaseWpfGraphicsContext(drawingContext);
                        }

                        if (outputContext.ClipOutputPrimitives)
                        {
                            wpfDeviceContext.ClipPrimitives = true;
                        }

                        isDrawnToScale = Render(selection, diagram, wpfDeviceContext, outputArea);

                        if (isClipped)
                        {
                            drawingContext.Pop();
                        }
                    }

                    Drawing image = imageVisual.Drawing;
                    // Freezing makes the drawing read-only, so it can be shared with the render
                    // target and used from other threads.
                    image.Freeze();
                    outputContext.RenderTarget.WpfImage = image; // write to the ImageSource hidden element.
                }
            }
            finally
            {
                // Logging runs in finally, so the state is still dumped after a failed render.
                DumpDiagnosticState(diagram, log, imageSettings.DiagnosticOutput);
            }
            return isDrawnToScale;
        }

        /// <summary>
        /// Dispatches the rendering to the appropriate frame/blowup rendering method.
        /// </summary>
        /// <param name="selection">Overal information about what a users selected as a rendering topic.</param>
        /// <param name="diagram">A Diagram object which contains components of what will make up the drawing.</param>
        /// <param name="deviceContext">An output context specific where a single component will be rendered.</param>
        /// <param name="outputArea">Total drawing area where all the components will be rendered.</param>
        /// <returns>What scale the drawing was rendered to.</returns>
        private static bool Render(
                    DiagramSelection selection,
                    Diagram diagram,
                    ISimpleGraphicsContext deviceContext,
                    Rectangle outputArea)
        {
            // Saved dimension data from an earlier render must be cleared before each render, or
            // stale positions would carry over into this one.
            DimPoint.ResetSavedDrawingData();
            switch (selection.Focus)
            {
                case DiagramFocus.Diagram:
                case DiagramFocus.SavedCloseupsOnTrussDue2Resizing:
                    diagram.DrawTrussPlot(deviceContext);
                    break;
                case DiagramFocus.LeftBearingBlowupPanelAndTruss:
                    // All blowup and stack focuses pass an empty rectangle.
                    diagram.DrawBlowup(deviceContext, new Rectangle());
                    break;
                case DiagramFocus.RightBearingBlowupPanelAndTruss:
                    diagram.DrawBlowup(deviceContext, new Rectangle());
                    break;
                case DiagramFocus.JointBlowupPanelAndTruss:
                    diagram.DrawBlowup(deviceContext, new Rectangle());
                    break;
                case DiagramFocus.Stack:
                    diagram.DrawStack(deviceContext, new Rectangle());
                    break;
                default:
                    // An unrecognised focus draws nothing and reports the drawing as not to scale.
                    return false;
            }
            LormeNix.Reporting.Utilities.MathHelper.Size diagramSize = diagram.DiagramSizeInPoints;
            // Reports success only when the diagram produced a positive size in both dimensions.
            return (diagramSize.Height > 0.0 && diagramSize.Width > 0.0);
        }

        /// <summary>
        /// Gets a string from the Frame Image Renderer resource manager based on the key passed to it.
        /// </summary>
        /// <param name="key">Token to be looked up and may then be returned a string value corresponds to this parameter.</param>
        /// <returns>The display value or description (e.g. display name for a commond within a Combo Box associated with the requested key.)</returns>
        internal static string GetResourceString(string key)
        {
            return FrameImageResourceHelper.GetResourceString(key);
        }

        /// <summary>
        /// Checks to see if diagram and log have been properly initialized, then call 
        /// appropriate Diagram member function to log the diagnostic information.
        /// </summary>
        /// <param name="diagram">Drawing object to be logged.</param>
        /// <param name="log">Contains output stream and log options.</param>
        /// <param name="options">Controls which parts of the log will be rendered.</param>
        private static void DumpDiagnosticState(
                    Diagram diagram,
                    ILogStream log,
                    Settings.LoggingOptions options)
        {
            // The null check on diagram is needed because this runs from finally, and a null log
            // turns logging off.
            if (diagram != null && log != null)
            {
                Log output = new Log(log, options);
                output.LogState(diagram);
            }
        }

        #region Class Data

        /// <summary>
        /// Main clipping to enable/disable clipping over all drawing (not just truss components or panels), which does include dims and callouts.
        /// </summary>
        private static readonly bool isClipped = true;
        /// <summary>
        /// escape hatch to disable culling if needed.  Culling is enabled by default.
        /// </summary>
        private static readonly bool isCulled = true;
        #endregion
    }
}
