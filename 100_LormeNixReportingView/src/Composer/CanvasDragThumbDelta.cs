namespace LormeNix.Reporting.View.Composer
{
    using System;

    /// <summary>
    /// Describes the movement (delta) value for a canvas drag thumb.
    /// </summary>
    public class CanvasDragThumbDelta
    {
        /// <summary>
        /// The horizontal change in drag position.
        /// </summary>
        private double _horizontalChange;

        /// <summary>
        /// The vertical change in drag position.
        /// </summary>
        private double _verticalChange;

        /// <summary>
        /// The associated dragged object.
        /// </summary>
        private object _draggedObject;

        /// <summary>
        /// Gets the horizontal change in drag position.
        /// </summary>
        public double HorizontalChange
        {
            get { return _horizontalChange; }
        }

        /// <summary>
        /// Gets the vertical change in drag position.
        /// </summary>
        public double VerticalChange
        {
            get { return _verticalChange; }
        }

        /// <summary>
        /// Gets the associated dragged object.
        /// </summary>
        public object DraggedObject
        {
            get { return _draggedObject; }
        }

        /// <summary>
        /// Initializes an instance of this type.
        /// </summary>
        public CanvasDragThumbDelta(double xDelta, double yDelta, Object draggedObject)
        {
            // The values are stored once and exposed read-only, so an instance never changes after
            // construction.
            _horizontalChange = xDelta;
            _verticalChange = yDelta;
            _draggedObject = draggedObject;
        }

        #region ToString

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Both changes are shown with two decimals, e.g. 3.5 and -12 give "(3.50, -12.00)"
            // followed by the object text, or "(null)" when there is no dragged object.
            return string.Format("({0:F2}, {1:F2}) {2}", _horizontalChange, _verticalChange,
                 (_draggedObject == null ? "(null)" : _draggedObject.ToString())); 
        }

        #endregion
    }
}
