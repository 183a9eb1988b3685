/*
 * Holds a bearing's rectangle and whether it prevents splitting, exposed read-only; the copy
 * constructor clones the rectangle, while the other constructor keeps the caller's instance.
 */
using LormeNix.Geometry;

namespace LormeNix.ConnectionDesign.Objects
{
    public class ConstructBearing
    {
        #region Fields

        private Rect2D _rect;
        private bool _preventsSplitting;

        #endregion

        #region Constructors

        public ConstructBearing( Rect2D rect, bool preventsSplitting )
        {
            _rect = rect;
            _preventsSplitting = preventsSplitting;
        }

        public ConstructBearing(ConstructBearing constructBearing)
        {
            // Cloning keeps the new bearing from sharing its rectangle with the source, so later
            // changes to one rectangle do not reach the other bearing.
            _rect = constructBearing.Rectangle.Clone() as Rect2D;
            _preventsSplitting = constructBearing.PreventsSplitting;
        }

        #endregion

        #region Properties

        public Rect2D Rectangle
        {
            get
            {
                return _rect;
            }
        }

        public bool PreventsSplitting
        {
            get
            {
                return _preventsSplitting;
            }
        }

        #endregion
    }
}
