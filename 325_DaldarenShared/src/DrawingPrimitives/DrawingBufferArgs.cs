// In namespace Daldaren.ServiceInterfaces, where parts 193 and 204 name it (every other caller imports both).
using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Why a buffer is drawn (the context); None (Normal) is the usual drawing in a view.
    /// </summary>
    [Flags]
    public enum DrawingBufferContextFlags
    {
        None = 0,
        Include2DDataOnly = 1,
        ContentView = 2,
        Report = 4,
        ContextReportable = 8,
        RubberBandBuffering = 16,
        Trim = 32,
        // Part 204's truss header: a thumbnail, drawn the simpler way.
        Thumbnail = 64,
    }

    /// <summary>
    /// The view states whose primitives are left out of a buffer.
    /// </summary>
    [Flags]
    public enum DrawingBufferViewStateFlags
    {
        None = 0,
        Visible = 1,
    }

    /// <summary>
    /// What an entity is asked to draw into a view's drawing buffer; Default asks for its usual
    /// drawing.
    /// </summary>
    public class DrawingBufferArgs
    {
        public static DrawingBufferArgs Default
        {
            get { return new DrawingBufferArgs(); }
        }

        public DrawingBufferArgs()
        {
        }

        public DrawingBufferArgs(DrawingBufferContextFlags contexts, DrawingBufferViewStateFlags exclusionFlags)
        {
            DrawingFlags = contexts;
            ExclusionFlags = exclusionFlags;
        }

        /// <summary>
        /// Why the buffer is drawn.
        /// </summary>
        public DrawingBufferContextFlags DrawingFlags { get; private set; }

        /// <summary>
        /// The view states left out of the buffer.
        /// </summary>
        public DrawingBufferViewStateFlags ExclusionFlags { get; private set; }
    }
}
