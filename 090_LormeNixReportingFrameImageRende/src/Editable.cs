using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    #region Editable Item base class

    /// <summary>
    /// Base for items that can be hit-tested and edited interactively. Edits are accepted only
    /// where the constraint and flags passed at construction allow them, and ResetEdits clears
    /// them.
    /// </summary>
    internal class Editable
    {
        #region Types

        /// <summary>
        /// Decides which position setter is allowed: Offsetable takes only an X offset, Movable
        /// takes a full delta, and Fixed throws from both setters.
        /// </summary>
        public enum MovementConstraint
        {
            Fixed,
            Offsetable,
            Movable
        }

        #endregion

        #region Fields

        private Editable.MovementConstraint _constraints;
        private bool _canDelete;
        private bool _canEditText;

        private string _interactiveId;
        private bool _isDeleted;
        private ArtefactType _interactiveType;
        private object _source;
        private int _zOrderIndex;

        /// <summary>
        /// A direction vector specifying the offset for movable interactive objects.
        /// </summary>
        /// <remarks>
        /// For offsetable objects the direction is constrained to be along the x-axis.
        /// </remarks>
        private Vector2 _movementDirection;
        private Vector2 _worldOrigin;
        private Vector2Collection _worldBounds;

        /// <summary>
        /// The replacement text set for the item, or null when the text has not been edited.
        /// </summary>
        private string _editedText;
        /// <summary>
        /// The positional adjustment applied to the item.
        /// </summary>
        private Vector2 _offsetDelta;
        #endregion

        #region Properties

        public ArtefactType InteractiveType
        {
            get { return _interactiveType; }
        }

        public string InteractiveId
        {
            get { return _interactiveId; }
            protected set { _interactiveId = value; }
        }

        public object Source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// Z order starts at -1 and is replaced only when the output context hands out an index, so
        /// an item counts as included only once a draw has assigned it a positive slot.
        /// </summary>
        public bool IsIncluded
        {
            get { return _zOrderIndex > 0; }
        }

        public bool CanDelete
        {
            get { return _canDelete; }
        }

        public bool CanEditText
        {
            get { return _canEditText; }
        }

        public MovementConstraint MovementConstraints
        {
            get { return _constraints; }
        }

        public Vector2 MovementDirection
        {
            get { return _movementDirection; }
            protected set { _movementDirection = value; }
        }

        public int ZOrder
        {
            get { return _zOrderIndex; }
        }

        public Vector2 WorldOrigin
        {
            get { return _worldOrigin; }
            protected set { _worldOrigin = value; }
        }

        public IList<Vector2> WorldBounds
        {
            get { return _worldBounds; }
        }

        #region  Edit Tracking Members

        /// <summary>
        /// Tests if any interactive modifications have been made.
        /// </summary>
        public bool IsEdited
        {
            get
            {
                // An Offsetable item only ever changes X, so a Y left in the delta does not count
                // as an edit. A Movable item counts with any non-empty delta.
                bool isOffsetDirty = (_constraints == MovementConstraint.Offsetable && _offsetDelta.X != 0.0d);
                bool isMoveDirty = (_constraints == MovementConstraint.Movable && !_offsetDelta.IsEmpty);
                bool isMoveOrOffsetDirty = isOffsetDirty || isMoveDirty;
                // Delete and text edits count only when the item allows them, so state copied or
                // set while the flag is off never marks the item as edited.
                bool isDeleteDirty = _canDelete && _isDeleted;
                bool isEditDirty = _canEditText && _editedText != null;

                return isMoveOrOffsetDirty || isDeleteDirty || isEditDirty;
            }
        }

        /// <summary>
        /// Accessor for the DeletedItem state.
        /// </summary>
        public bool IsDeleted
        {
            // When deletion is not allowed the setter ignores the value without throwing, unlike
            // the position and text setters.
            set { if (_canDelete) { _isDeleted = value; } }
            get { return _isDeleted; }
        }

        /// <summary>
        /// Applies a positional adjustment to the item of constrained to its horizontal axis only.
        /// </summary>
        public double InteractivePositionOffset
        {
            set
            {
                if (_constraints == MovementConstraint.Offsetable)
                {
                    // Only X is written, so an offset stays horizontal whatever value Y held
                    // before.
                    _offsetDelta.X = value;
                }
                else
                {
                    // Writing the offset on a Fixed or Movable item is a caller error.
                    throw new InvalidOperationException();
                }
            }
            get { return _offsetDelta.X; }
        }

        /// <summary>
        /// Applies a positional adjustment to the item.
        /// </summary>
        public Vector2 InteractivePositionDelta
        {
            set
            {
                if (_constraints == MovementConstraint.Movable)
                {
                    _offsetDelta = value;
                }
                else
                {
                    // Writing a full delta on a Fixed or Offsetable item is a caller error.
                    throw new InvalidOperationException();
                }
            }
            get { return _offsetDelta; }
        }

        /// <summary>
        /// Sets the replacement text for the inline text item.
        /// </summary>
        public string EditedText
        {
            set
            {
                if (_canEditText)
                {
                    // Null means unedited, so assigning null undoes a text edit.
                    _editedText = value;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            get { return _editedText; }
        }

        #endregion

        #endregion

        #region Construction

        /// <summary>
        /// Initialises a generic editable item.
        /// </summary>
        /// <param name="interactiveType">Controls which type of item will be identified when performing hit-tests.</param>
        /// <param name="movementConstraints">Controls how the item can be adjusted.</param>
        /// <param name="canDelete">Specifies if the item's <see cref="IsDeleted"/> property can be set.</param>
        /// <param name="canEditText">Specifies if the item's <see cref="EditedText"/> property can be set.</param>
        public Editable(ArtefactType interactiveType, Editable.MovementConstraint movementConstraints, bool canDelete, bool canEditText)
        {
            _interactiveType = interactiveType;
            _constraints = movementConstraints;
            _canDelete = canDelete;
            _canEditText = canEditText;

            _movementDirection = Vector2.XAxis;
            _worldOrigin = Vector2.Origin;
            _worldBounds = new Vector2Collection();
            // -1 makes IsIncluded false until Draw obtains a z order.
            _zOrderIndex = -1;

            // Starts with no edits, so IsEdited is false for a new item.
            ResetEdits();
        }

        /// <summary>
        /// Initialises a new editable item from an existing one.
        /// </summary>
        /// <param name="objectToClone">The existing item to clone.</param>
        protected Editable(Editable objectToClone)
        {
            _interactiveType = objectToClone._interactiveType;
            _constraints = objectToClone._constraints;
            _canDelete = objectToClone._canDelete;
            _canEditText = objectToClone._canEditText;
            _movementDirection = objectToClone._movementDirection;
            _source = objectToClone._source;
            _interactiveId = objectToClone._interactiveId;
            _zOrderIndex = objectToClone._zOrderIndex;
            _worldOrigin = objectToClone._worldOrigin;
            // The bounds get their own collection so that UpdateWorldBounds on the copy does not
            // clear or refill the source's list.
            _worldBounds = new Vector2Collection(objectToClone._worldBounds);

            // Clears the edit fields first, so only the edits the clone's flags allow are copied
            // below. A Fixed clone always ends with a zero delta.
            ResetEdits();

            if (_constraints != MovementConstraint.Fixed)
            {
                _offsetDelta = objectToClone._offsetDelta;
                _movementDirection = objectToClone._movementDirection;
            }
            if (_canDelete)
            {
                _isDeleted = objectToClone._isDeleted;
            }
            if (_canEditText)
            {
                _editedText = objectToClone._editedText;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Overrides must still call this so the item gets a z order and takes part in hit-testing.
        /// </summary>
        public virtual void Draw(OutputContext outputContext)
        {
            UpdateZOrder(outputContext);
        }

        /// <summary>
        /// Resets the edit state to the intialised value.
        /// </summary>
        /// <remarks>
        /// This method should be called at the start of every render to ensure that the
        /// interactive item is reset to its default state.
        /// </remarks>
        public void ResetEdits()
        {
            _isDeleted = false;
            _offsetDelta = Vector2.Origin;
            _editedText = null;
        }

        protected void UpdateWorldBounds(IEnumerable<Vector2> boundingPolygon, bool updateOrigin)
        {
            _worldBounds.Clear();
            _worldBounds.AddRange(boundingPolygon);
            // An empty polygon leaves the previous origin in place. Otherwise the origin becomes
            // the extents' X and ExtremeY. For example, extents X=2, Y=1, width 4, height 3 give
            // an origin of (2, 4) when ExtremeY is Y plus height.
            if (updateOrigin && _worldBounds.Count > 0)
            {
                Rectangle extents = _worldBounds.Extents;
                _worldOrigin = new Vector2(extents.X, extents.ExtremeY);
            }
        }

        protected void UpdateWorldBounds(Rectangle boundingRectangle, bool updateOrigin)
        {
            _worldBounds.Clear();
            // Corners are added in the order origin, (ExtremeX, Y), extreme, (X, ExtremeY), which
            // goes around the rectangle without crossing.
            _worldBounds.Add(boundingRectangle.Origin);
            _worldBounds.Add(boundingRectangle.ExtremeX, boundingRectangle.Y);
            _worldBounds.Add(boundingRectangle.Extreme);
            _worldBounds.Add(boundingRectangle.X, boundingRectangle.ExtremeY);
            if (updateOrigin)
            {
                _worldOrigin = new Vector2(boundingRectangle.X, boundingRectangle.ExtremeY);
            }
        }

        protected void UpdateZOrder(OutputContext outputContext)
        {
            int zOrder;
            // When no index is assigned the previous z order is kept, so a new item stays
            // excluded.
            if (outputContext.TryAssignZOrder(out zOrder))
            {
                _zOrderIndex = zOrder;
            }
        }

        #endregion
    }
    #endregion
}
