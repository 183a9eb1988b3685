using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Defines an interactive element that doesn't perform an interactive task itself,
    /// but surfaces other interactive elements that it encompasses through the
    /// <see cref="P:LormeNix.Reporting.FrameImageRenderer.PassiveInteractive.InteractiveId"/> property.
    /// </summary>
    internal abstract class PassiveInteractive
    {
        /// <summary>
        /// Instances start with an empty id, an empty bounds list, the origin at zero and a ZOrder
        /// of -1, which counts as not included.
        /// </summary>
        private string _interactiveId;
        private ArtefactType _interactiveType;
        private Vector2 _worldOrigin;
        private Vector2Collection _worldBounds;
        private int _zOrder;
        private object _source;


        /// <summary>
        /// Instructs the object to draw itself relative to the output context provided.
        /// </summary>
        /// <param name="outputContext">
        /// The output context relative to which the drawing operation is performed, containing
        /// details necessary to perform said drawing operation.
        /// </param>
        public abstract void Draw(OutputContext outputContext);

        /// <summary>
        /// Gets or sets the unique identifier that is associated with this object. This
        /// value is derived from the actual interactive element it represents in the physical
        /// world of the drawing.
        /// </summary>
        public string InteractiveId
        {
            get { return _interactiveId; }
            set { _interactiveId = value; }
        }

        /// <summary>
        /// Gets the type of interactive element represented by this instance.
        /// </summary>
        public ArtefactType ItemType
        {
            get { return _interactiveType; }
        }

        /// <summary>
        /// Gets whether or not this particular interactive element has been included
        /// in the current frame image.
        /// </summary>
        public bool IsIncluded
        {
            // Only a positive ZOrder counts as included, so both the initial -1 and a zero order
            // mean excluded.
            get { return _zOrder > 0; }
        }

        /// <summary>
        /// Gets the origin of this object in world coordinates.
        /// </summary>
        public Vector2 WorldOrigin
        {
            get { return _worldOrigin; }
            protected set { _worldOrigin = value; }
        }

        /// <summary>
        /// Gets the unit bounds of this object in world coordinates, based on its
        /// real origin.
        /// </summary>
        public IList<Vector2> WorldUnitBounds
        {
            // Returns the live collection, not a copy, so callers can modify the stored bounds.
            get { return _worldBounds; }
        }

        /// <summary>
        /// Gets or sets the Z-order (or calculation order) of this object in the
        /// current frame image.
        /// </summary>
        public int ZOrder
        {
            get { return _zOrder; }
            set { _zOrder = value; }
        }

        /// <summary>
        /// Gets or sets an object that is the source for this class type.
        /// </summary>
        public object Source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PassiveInteractive"/> class.
        /// </summary>
        /// <param name="objectType">
        /// The type of interactive element this object represents.
        /// </param>
        public PassiveInteractive(ArtefactType objectType)
        {
            _interactiveId = string.Empty;
            _interactiveType = objectType;
            _worldOrigin = Vector2.Origin;
            _worldBounds = new Vector2Collection();
            _zOrder = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PassiveInteractive"/> class.
        /// </summary>
        /// <param name="rhs">
        /// A reference object whose properties will be copied to this
        /// newly created object instance.
        /// </param>
        protected PassiveInteractive(PassiveInteractive rhs)
        {
            _interactiveId = rhs._interactiveId;
            _interactiveType = rhs._interactiveType;
            _worldOrigin = rhs._worldOrigin;
            // The bounds list is copied so the two instances never share it; the source object is
            // shared by reference.
            _worldBounds = new Vector2Collection(rhs._worldBounds);
            _zOrder = rhs._zOrder;
            _source = rhs._source;
        }


        /// <summary>
        /// Updates the <see cref="ZOrder"/> property based on the <see cref="PassiveInteractive"/>
        /// instances assigned to the <see cref="OutputContext"/>.
        /// </summary>
        /// <param name="outputContext">
        /// The output context used to calculate the Z-order of the <see cref="PassiveInteractive"/>
        /// instances.
        /// </param>
        protected void UpdateZOrder(OutputContext outputContext)
        {
            int zOrder;
            // The previous order is kept when the context assigns none, so an element never drawn
            // stays at -1 and is excluded.
            if (outputContext.TryAssignZOrder(out zOrder))
            {
                _zOrder = zOrder;
            }
        }

        /// <summary>
        /// Updates the world bounds for this passive interactive element. Optionally updates
        /// its origin, based on the origin established by the drawing.
        /// </summary>
        /// <param name="bounds">
        /// The non-axis-aligned (true geometric) bounds of this interactive element in world
        /// coordinates.
        /// </param>
        /// <param name="updateOrigin">
        /// <b>true</b> if the origin of this interactive element is derived from the bounds;
        /// otherwise <b>false</b>.
        /// </param>
        protected void UpdateWorldBounds(IEnumerable<Vector2> bounds, bool updateOrigin = false)
        {
            // The bounds are replaced, not appended to.
            _worldBounds.Clear();
            _worldBounds.AddRange(bounds);

            // The origin is left unchanged when the bounds are empty, because extents cannot be
            // taken from no points.
            if (updateOrigin && _worldBounds.Count > 0)
            {
                var boundsRectangle = _worldBounds.Extents;
                // The origin is the minimum X with the maximum Y of the bounds. For a rectangle at
                // X 2, Y 3 with width 4 and height 5, the origin is (2, 8).
                _worldOrigin = new Vector2(boundsRectangle.X, boundsRectangle.ExtremeY);
            }
        }

        /// <summary>
        /// Updates the world bounds for this passive interactive element, given the centre
        /// of the ellipse and the X and Y radii. The origin is set to the centre and the
        /// bounds hold the extreme corner given by the absolute radii.
        /// </summary>
        protected void UpdateWorldBounds(Vector2 ellipseCentre, double radiusX, double radiusY)
        {
            // Only one point is stored, the corner at the centre plus the absolute radii. For
            // centre (10, 10) with radii -3 and 4, that point is (13, 14). Whatever reads the
            // bounds must treat a single point as an ellipse corner relative to the origin.
            _worldBounds.Clear();
            _worldOrigin = ellipseCentre;
            // Math.Abs stops negative radii from placing the corner below or to the left of the
            // centre.
            _worldBounds.Add(ellipseCentre.X + Math.Abs(radiusX), ellipseCentre.Y + Math.Abs(radiusY));
        }

        /// <summary>
        /// Updates the world bounds for this passive interactive element, given the bounds
        /// rectangle. This method sets the bounds of this interactive element to the four
        /// corners of the rectangle passed in. Optionally updates the origin to the corner
        /// at the minimum X and maximum Y.
        /// </summary>
        /// <param name="bounds">
        /// The axis-aligned bounds rectangle of this interactive element in world coordinates.
        /// </param>
        /// <param name="updateOrigin">
        /// <b>true</b> if the origin of this interactive element is derived from the bounds;
        /// otherwise <b>false</b>.
        /// </param>
        protected void UpdateWorldBounds(Rectangle bounds, bool updateOrigin)
        {
            _worldBounds.Clear();
            // The corners are added in order: origin, then along X, then the opposite corner, then
            // along Y, so they form a closed loop without a diagonal.
            _worldBounds.Add(bounds.Origin);
            _worldBounds.Add(bounds.ExtremeX, bounds.Origin.Y);
            _worldBounds.Add(bounds.Extreme);
            _worldBounds.Add(bounds.Origin.X, bounds.ExtremeY);

            if (updateOrigin)
            {
                // Matches the convention of the point-list overload: minimum X with maximum Y.
                _worldOrigin = new Vector2(bounds.X, bounds.ExtremeY);
            }
        }

        /// <summary>
        /// Updates the interactive type for this interactive element, which is derived at
        /// time of creation. Ensures that construction time ordering constraints are
        /// respected.
        /// </summary>
        /// <param name="artefactType">
        /// The updated artefact type, which is defined by the underlying source object.
        /// </param>
        protected void UpdateInteractiveType(ArtefactType artefactType)
        {
            _interactiveType = artefactType;
        }
    }
}
