using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using PrecisionHelperTolerance = LormeNix.ProjectManagement.BusinessEntities.Shared.PrecisionHelper.PropertyType;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    ///     Contains members unique to attic trusses
    /// </summary>
    [Serializable]
    public sealed class ComponentRoof : ComponentRoofFloor
    {
        /// <summary>
        /// OverallHeight and TrussHeight share this one field, so setting either one changes the
        /// other.
        /// </summary>
        private double _trsHeightDim;
        private double _atticRoomWidthDim;
        private double _atticRoomHeightDim;
        private byte _screwQty;
        private byte _outsideGableStudPly;
        private byte _pitchBreaks;
        private byte _pitchBreaksTop;
        private byte _pitchBreaksBottom;
        private byte _chordSegments;
        private byte _chordSegmentsTop;
        private byte _chordSegmentsBottom;
        private byte _endVerticalQty;

        /// <summary>
        ///     Creates a new instance.
        /// </summary>
        public ComponentRoof()
        {
        }

        private ComponentRoof(ComponentRoof toCopy)
            : base(toCopy)
        {
        }

        #region "Public Properties"

        /// <summary>
        ///     The truss overall height dimension
        /// </summary>
        public override double? OverallHeight
        {
            get
            {
                return _trsHeightDim;
            }
            set
            {
                // A null height is stored as 0.0, so OverallHeight never returns null for a roof.
                Set(ref _trsHeightDim, value ?? 0.0, "OverallHeight");
            }
        }

        /// <summary>
        ///     Gets or sets the height of the truss.
        /// </summary>
        /// <value>The height of the truss.</value>
        public double TrussHeight
        {
            get
            {
                return _trsHeightDim;
            }
            set
            {
                // This writes the same field as OverallHeight but raises the change under the name
                // "TrussHeight".
                Set(ref _trsHeightDim, value, "TrussHeight");
            }
        }

        /// <summary>
        ///     Gets or sets the width of the attic room.
        /// </summary>
        /// <value>The width of the attic room.</value>
        public double AtticRoomWidthDim
        {
            get
            {
                return _atticRoomWidthDim;
            }
            set
            {
                Set(ref _atticRoomWidthDim, value, "AtticRoomWidthDim");
            }
        }

        /// <summary>
        ///     Gets or sets the height of the attic room.
        /// </summary>
        /// <value>The height of the attic room.</value>
        public double AtticRoomHeightDim
        {
            get
            {
                return _atticRoomHeightDim;
            }
            set
            {
                Set(ref _atticRoomHeightDim, value, "AtticRoomHeightDim");
            }
        }

        /// <summary>
        ///     Gets or sets the screw qty.
        /// </summary>
        /// <value>The screw qty.</value>
        public byte ScrewQty
        {
            get
            {
                return _screwQty;
            }
            set
            {
                Set(ref _screwQty, value, "ScrewQty");
            }
        }

        /// <summary>
        ///     Gets or sets the outside gable stud ply.
        /// </summary>
        /// <value>The outside gable stud ply.</value>
        public byte OutsideGableStudPly
        {
            get
            {
                return _outsideGableStudPly;
            }
            set
            {
                Set(ref _outsideGableStudPly, value, "OutsideGableStudPly");
            }
        }

        ///<summary>
        /// Gets or sets the number of Pitch breaks on the truss
        ///</summary>
        public byte PitchBreaks
        {
            get
            {
                return _pitchBreaks;
            }
            set
            {
                Set(ref _pitchBreaks, value, "PitchBreaks");
            }
        }

        /// <summary>
        ///     Gets the number of pitch breaks on the truss Top chord
        /// </summary>
        public byte PitchBreaksTop
        {
            get
            {
                return _pitchBreaksTop;
            }
            set
            {
                Set(ref _pitchBreaksTop, value, "PitchBreaksTop");
            }
        }

        /// <summary>
        ///     Gets the number of pitch breaks on the truss Bottom chord
        /// </summary>
        public byte PitchBreaksBottom
        {
            get
            {
                return _pitchBreaksBottom;
            }
            set
            {
                Set(ref _pitchBreaksBottom, value, "PitchBreaksBottom");
            }
        }

        /// <summary>
        ///     Gets or sets the number of web chords on a symmetrical truss
        /// </summary>
        public byte ChordSegments
        {
            get
            {
                return _chordSegments;
            }
            set
            {
                Set(ref _chordSegments, value, "ChordSegments");
            }
        }

        ///<summary>
        /// Gets or sets the number of web chords on the Top chord of the truss
        ///</summary>
        public byte ChordSegmentsTop
        {
            get
            {
                return _chordSegmentsTop;
            }
            set
            {
                Set(ref _chordSegmentsTop, value, "ChordSegmentsTop");
            }
        }

        /// <summary>
        ///     Gets the number of web chords on the non symmetrical truss Bottom chord
        /// </summary>
        public byte ChordSegmentsBottom
        {
            get
            {
                return _chordSegmentsBottom;
            }
            set
            {
                Set(ref _chordSegmentsBottom, value, "ChordSegmentsBottom");
            }
        }

        /// <summary>
        ///     Gets the number of End vertical members in a cantilever
        /// </summary>
        public byte EndVerticalQty
        {
            get
            {
                return _endVerticalQty;
            }
            set
            {
                Set(ref _endVerticalQty, value, "EndVerticalQty");
            }
        }

        ///<summary>
        /// Gets whether the manufacturer lumber orientation is supersedingly recognized as edge
        /// a call to get the structures orientation such as that stored in the <see cref="Structure.VeneerLumberOrientationFg"/>
        /// versus the <see cref="ComponentRoofFloor.LumberOrientationFg"/> which is a snapshot of the structures value at a given
        /// instance in time
        ///</summary>
        public override bool IsStandardLumberOrientation
        {
            get
            {
                // Roof trusses count edge lumber as the standard orientation, which is the
                // opposite of ComponentFloor.
                return LumberOrientationFg == LumberOrientation.Edge;
            }
        }
        #endregion

        /// <summary>
        /// The private copy constructor only calls the base constructor, so the roof-only fields
        /// are not set by it.
        /// </summary>
        public override object Clone()
        {
            return new ComponentRoof(this);
        }

        #region "Protected Methods"

        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            base.CopyContentsTo(context, target);
            var t = (ComponentRoof)target;
            // While the flag is set, the setters below may copy values without raising
            // notifications; it is cleared afterwards so later edits notify again.
            t._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);

            // TrussHeight is copied, and OverallHeight follows because both use the same field.
            t.TrussHeight = _trsHeightDim;
            t.AtticRoomWidthDim = _atticRoomWidthDim;
            t.AtticRoomHeightDim = _atticRoomHeightDim;
            t.ScrewQty = _screwQty;
            t.OutsideGableStudPly = _outsideGableStudPly;
            t.PitchBreaks = _pitchBreaks;
            t.PitchBreaksTop = _pitchBreaksTop;
            t.PitchBreaksBottom = _pitchBreaksBottom;
            t.ChordSegments = _chordSegments;
            t.ChordSegmentsTop = _chordSegmentsTop;
            t.ChordSegmentsBottom = _chordSegmentsBottom;
            t.EndVerticalQty = _endVerticalQty;

            t._ignoreChangeNotifications = false;
            // This always returns true, whatever the base copy returned.
            return true;
        }

        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // A null result from the base is treated as no change, and the roof fields are
            // compared next.
            if (base.CheckIfHasChanges(context, target) ?? false) return true;

            var t = target as ComponentRoof;
            // If the target is not a ComponentRoof, no roof field is compared and the method
            // reports no change.
            if (t != null)
            {
                // The three dimensions are compared within the Regular tolerance; the byte counts
                // below must match exactly.
                if (!PrecisionHelper.IsWithinTolerance(_trsHeightDim, t._trsHeightDim, PrecisionHelperTolerance.Regular)) return true;
                if (!PrecisionHelper.IsWithinTolerance(_atticRoomWidthDim, t._atticRoomWidthDim, PrecisionHelperTolerance.Regular)) return true;
                if (!PrecisionHelper.IsWithinTolerance(_atticRoomHeightDim, t._atticRoomHeightDim, PrecisionHelperTolerance.Regular)) return true;
                if (_screwQty != t._screwQty) return true;
                if (_outsideGableStudPly != t._outsideGableStudPly) return true;
                if (_pitchBreaks != t._pitchBreaks) return true;
                if (_pitchBreaksTop != t._pitchBreaksTop) return true;
                if (_pitchBreaksBottom != t._pitchBreaksBottom) return true;
                if (_chordSegments != t._chordSegments) return true;
                if (_chordSegmentsBottom != t._chordSegmentsBottom) return true;
                if (_chordSegmentsTop != t._chordSegmentsTop) return true;

                if (_endVerticalQty != t._endVerticalQty) return true;
            }

            return false;
        }
        #endregion
    }
}
