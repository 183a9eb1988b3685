using System;

namespace LormeNix.Truss
{
    /// <summary>
    /// "Selected status" of an item added to the joint drawing list for painting.
    /// </summary>
    [Serializable]
    public enum DrawStatus
    {
        /// <summary>
        /// Paint as part of an unselected truss.
        /// </summary>
        Plain,
        /// <summary>
        /// Paint in a highlighted color.
        /// </summary>
        Hilighted,
        /// <summary>
        /// Paint as being moved.
        /// </summary>
        Dragging
    }
}
