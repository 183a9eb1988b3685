using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

namespace LormeNix.Reporting.DesignerModel
{
    /// <summary>
    /// Delegate for sending visual design changed events back to the VS designer
    /// </summary>
    /// <param name="source">Design item that sent this event</param>
    /// <param name="e">Parameters</param>
    public delegate void DesignVisualChangedHandler(object source, EventArgs e);

    /// <summary>
    /// A design item placed on the canvas: its drawing commands plus position and size, all in
    /// points.
    /// </summary>
    public interface IVisualDesignItem
    {
        /// <summary>
        /// Event for handling visual design changes like 'size' and 'state'
        /// </summary>
        event DesignVisualChangedHandler DesignVisualChanged;

        /// <summary>
        /// Collection of drawing commands returned from the page processing service
        /// </summary>
        ICollection<DrawCommand> DrawingCommands { get; }

        /// <summary>
        /// Position of canvas in points
        /// </summary>
        double CanvasLeft { get; set; }

        /// <summary>
        ///  Position of canvas in points
        /// </summary>
        double CanvasTop { get; set; }

        /// <summary>
        /// Width of canvas in points
        /// </summary>
        double CanvasWidth { get; set; }

        /// <summary>
        /// Height of canvas in points
        /// </summary>
        double CanvasHeight { get; set; }
    }

}
