using LormeNix.Reporting.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// A control that displays a drawing and is resizable
    /// </summary>
    public class ScaleDrawingControl : FrameworkElement
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="DisplayDrawing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayDrawingProperty =
            DependencyProperty.Register("DisplayDrawing", typeof(Drawing),
            typeof(ScaleDrawingControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="DisplayAreaChangedCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayAreaChangedCommandProperty =
            DependencyProperty.Register("DisplayAreaChangedCommand", typeof(ICommand), typeof(ScaleDrawingControl));

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ScaleDrawingControl class
        /// </summary>
        public ScaleDrawingControl()
        {
            // Initial size reporting waits for Loaded, because ActualWidth and ActualHeight are
            // still zero before layout has run.
            Loaded += ScaleDrawingControlLoaded;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the drawing to be displayed and redrawn when the control is resized
        /// </summary>
        public Drawing DisplayDrawing
        {
            get
            {
                return GetValue(DisplayDrawingProperty) as Drawing;
            }

            set
            {
                SetValue(DisplayDrawingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to call when the size of the control changes due to being resized
        /// </summary>
        public ICommand DisplayAreaChangedCommand
        {
            get
            {
                return GetValue(DisplayAreaChangedCommandProperty) as ICommand;
            }

            set
            {
                SetValue(DisplayAreaChangedCommandProperty, value);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// When the control is sized, reconfigure the presentation of the drawing
        /// </summary>
        /// <param name="sizeInfo">What has chnaged about the control</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // The base call runs first so that the layout state the command may read is already
            // updated.
            base.OnRenderSizeChanged(sizeInfo);

            // Every render size change is passed on, including shrinking to zero width or height;
            // the command decides whether to accept it through CanExecute.
            DoSizeChangedCommand(sizeInfo.NewSize);
        }


        /// <summary>
        /// Draws the drawing into the control, if there is one.
        /// </summary>
        /// <param name="drawingContext">Context for drawing into</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Nothing is drawn when DisplayDrawing is null, leaving the control blank rather than
            // throwing.
            base.OnRender(drawingContext);

            var drawing = DisplayDrawing;

            // The drawing is drawn at its own coordinates and is not scaled here; any fitting to
            // the new size is left to whoever handles DisplayAreaChangedCommand and supplies a new
            // drawing.
            if (drawing != null)
                drawingContext.DrawDrawing(drawing);
        }

        /// <summary>
        /// When loading, fire the DisplayAreaChangedCommand command
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The loaded event</param>
        private void ScaleDrawingControlLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed straight away so the initial size is reported only once, even if the
            // control is unloaded and loaded again; later sizes come through OnRenderSizeChanged.
            Loaded -= ScaleDrawingControlLoaded;

            // The laid-out size at load time, e.g. 300 x 200, is sent so the receiver has a
            // starting area before any resize happens.
            var size = new Size(this.ActualWidth, this.ActualHeight);

            DoSizeChangedCommand(size);
        }

        /// <summary>
        /// When the size of the control changes, execute the command
        /// </summary>
        /// <param name="newSize">The new size of the control</param>
        private void DoSizeChangedCommand(Size newSize)
        {
            // Read once into a local so the null check, CanExecute and Execute all act on the same
            // command instance.
            var displayAreaChangedCommand = DisplayAreaChangedCommand;

            // A missing command, or one that refuses this size, is skipped silently; the Size is
            // passed as the parameter to both calls.
            if ((displayAreaChangedCommand != null) && displayAreaChangedCommand.CanExecute(newSize))
                displayAreaChangedCommand.Execute(newSize);
        }


        #endregion
    }
}
