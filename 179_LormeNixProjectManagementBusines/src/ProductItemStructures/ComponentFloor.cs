using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using PrecisionHelperTolerance = LormeNix.ProjectManagement.BusinessEntities.Shared.PrecisionHelper.PropertyType;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    ///     Contains members unique to floor trusses
    /// </summary>
    public sealed class ComponentFloor : ComponentRoofFloor
    {
        /// <summary>
        /// OverallHeight and FloorDepth share this one field, so setting either one changes the
        /// other.
        /// </summary>
        private double _flrDepthDim;
        private byte _leftEndConditionFg;
        private byte _rightEndConditionFg;
        /// <summary>
        /// The string fields start as empty rather than null, so the equality checks in
        /// CheckIfHasChanges compare text from the start.
        /// </summary>
        private string _posiStrutType = string.Empty;
        private string _trussEndDetails = string.Empty;
        private byte _topChordMembers;
        private byte _bottomChordMembers;

        /// <summary>
        ///     Creates a new instance
        /// </summary>
        public ComponentFloor()
        {
        }

        private ComponentFloor(ComponentFloor toCopy)
            : base(toCopy)
        {
        }

        #region "Public Properties"

        /// <summary>
        ///     The truss depthment height dimension
        /// </summary>
        public override double? OverallHeight
        {
            get
            {
                return _flrDepthDim;
            }
            set
            {
                // A null height is stored as 0.0, so reading OverallHeight never returns null and
                // cannot tell an unset height from a zero one.
                Set(ref _flrDepthDim, value ?? 0.0, "OverallHeight");
            }
        }

        /// <summary>
        ///     Gets or sets the device which gets placed within the truss.
        /// </summary>
        /// <value>The truss's posi strut type.</value>
        public string PosiStrutType
        {
            get
            {
                return _posiStrutType;
            }
            set
            {
                // The value goes through StandardizeString with a 255 limit before it is stored;
                // the change check compares the stored result, not the raw input.
                Set(ref _posiStrutType, value.StandardizeString(255), "PosiStrutType");
            }
        }

        /// <summary>
        ///     Gets or sets the depth
        /// </summary>
        /// <value> eg. -8.25 </value>
        public double FloorDepth
        {
            get
            {
                return _flrDepthDim;
            }
            set
            {
                // This writes the same field as OverallHeight but raises the change under the name
                // "FloorDepth".
                Set(ref _flrDepthDim, value, "FloorDepth");
            }
        }

        /// <summary>
        ///     Gets or sets the left end condition: 0 = member at end; 1 = panel at end; 2 = cantilevered over
        /// </summary>
        /// <value>The left end condition fg.</value>
        public byte LeftEndConditionFg
        {
            get
            {
                return _leftEndConditionFg;
            }
            set
            {
                Set(ref _leftEndConditionFg, value, "LeftEndConditionFg");
            }
        }

        /// <summary>
        ///     Gets or sets the right end condition: 0 = member at end; 1 = panel at end; 2 = cantilevered
        /// </summary>
        /// <value>The right end condition fg.</value>
        public byte RightEndConditionFg
        {
            get
            {
                return _rightEndConditionFg;
            }
            set
            {
                Set(ref _rightEndConditionFg, value, "RightEndConditionFg");
            }
        }

        /// <summary>
        ///     Gets or sets the truss end details.
        /// </summary>
        /// <value>The truss's end details.</value>
        public string TrussEndDetails
        {
            get
            {
                return _trussEndDetails;
            }
            set
            {
                Set(ref _trussEndDetails, value.StandardizeString(255), "TrussEndDetails");
            }
        }

        /// <summary>
        ///     Gets or sets the top chord members setting.
        /// </summary>
        /// <value>
        ///     The top chord members setting is represented a decimal type
        ///     where #.0 is the count or # of members, and .0# is the orientation.
        ///     <para />
        ///     Top Chord Members Besides Top Plate      0 - Not Defined  1 - 2-ply  2 - 3-ply  3 - 4-ply 4 - 5-ply  5 - 6-ply<para />
        ///     Top Chord Member Orientation                   0 - Not Defined  1 - Edge Standard 2 - Edge Reverse 3 - Flat Standard 4 - Flat Reverse<para />
        ///     Top Chord Members Besides Top Plate = Top Chord Members Besides Top Plate + ( Top Chord Members Besides Top Plate Orientation/10 )
        ///     <example>2 - 4-ply members with face up orientation are displayed as 3.3</example>
        /// </value>
        public byte TopChordMembers
        {
            get
            {
                return _topChordMembers;
            }
            set
            {
                Set(ref _topChordMembers, value, "TopChordMembers");
            }
        }

        /// <summary>
        ///     Gets or sets the bottom chord members setting.
        /// </summary>
        /// <value>
        ///     Bottom Chord Members Besides Bottom Plate      0 - Not Defined  1 - 2-ply  2 - 3-ply  3 - 4-ply 4 - 5-ply  5 - 6-ply                <para />
        ///     Bottom Chord Member Orientation                   0 - Not Defined  1 - Edge Standard 2 - Edge Reverse 3 - Flat Standard 4 - Flat Reverse <para />
        ///     Bottom Chord Members Besides Bottom Plate = Bottom Chord Members Besides Bottom Plate + ( Bottom Chord Members Besides Bottom Plate Orientation/10 )
        ///     <para />
        ///     <example>2-4-ply members with face up orientation are displayed as 3.3</example>
        /// </value>
        public byte BottomChordMembers
        {
            get
            {
                return _bottomChordMembers;
            }
            set
            {
                Set(ref _bottomChordMembers, value, "BottomChordMembers");
            }
        }

        ///<summary>
        /// Gets whether the manufacturer lumber orientation is supersedingly recognized as flat
        /// a call to get the structures orientation such as that stored in the <see cref="Structure.VeneerLumberOrientationFg"/>
        /// versus the <see cref="ComponentRoofFloor.LumberOrientationFg"/> which is a snapshot of the structures value at a given
        /// instance in time
        ///</summary>
        public override bool IsStandardLumberOrientation
        {
            get
            {
                // Floor trusses count flat lumber as the standard orientation, while ComponentRoof
                // counts edge lumber as standard.
                return LumberOrientationFg == LumberOrientation.Flat;
            }
        }
        #endregion

        /// <summary>
        /// The private copy constructor passes the source only to the base constructor, so the
        /// floor-only fields shown here are not set by it.
        /// </summary>
        public override object Clone()
        {
            return new ComponentFloor(this);
        }

        /// <summary>
        /// The base copy result is not checked, and this method always returns true.
        /// </summary>
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            base.CopyContentsTo(context, target);
            var t = (ComponentFloor)target;
            // While the flag is set, the setters below may copy values without raising
            // notifications; it is cleared at the end so later edits notify again.
            t._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);

            // Assigning through the setters runs StandardizeString again on the already
            // standardized strings.
            t.PosiStrutType = _posiStrutType;
            // FloorDepth is copied, and OverallHeight follows because both use the same field.
            t.FloorDepth = _flrDepthDim;
            t.LeftEndConditionFg = _leftEndConditionFg;
            t.RightEndConditionFg = _rightEndConditionFg;
            t.TrussEndDetails = _trussEndDetails;
            t.TopChordMembers = _topChordMembers;
            t.BottomChordMembers = _bottomChordMembers;

            // This is reset to false even if it was true before the copy began.
            t._ignoreChangeNotifications = false;
            return true;
        }

        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // A null result from the base is treated as no change, and the floor fields are
            // compared next.
            if (base.CheckIfHasChanges(context, target) ?? false) return true;

            var t = target as ComponentFloor;
            // If the target is not a ComponentFloor, only the base comparison counts and the
            // method reports no change.
            if (t != null)
            {
                if (_posiStrutType != t._posiStrutType) return true;
                // Depth is compared within the Regular tolerance, so tiny floating-point
                // differences do not count as a change; all other fields must match exactly.
                if (!PrecisionHelper.IsWithinTolerance(_flrDepthDim, t._flrDepthDim, PrecisionHelperTolerance.Regular)) return true;
                if (_leftEndConditionFg != t._leftEndConditionFg) return true;
                if (_rightEndConditionFg != t._rightEndConditionFg) return true;
                if (_trussEndDetails != t._trussEndDetails) return true;
                if (_topChordMembers != t._topChordMembers) return true;
                if (_bottomChordMembers != t._bottomChordMembers) return true;
            }

            return false;
        }
    }
}
