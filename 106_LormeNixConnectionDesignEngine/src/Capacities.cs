using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Geometry;
using LormeNix.EntityType.Business;
using LormeNix.Geometry.Units;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.Business;
using LormeNix.Foundation.Units;
using LormeNix.ConnectionDesign.Interfaces;

namespace LormeNix.ConnectionDesign.Engine
{
    /// <summary>
    /// This class represents the forces that are available for a shape either to take on or to distribute 
    /// to other shapes.
    /// <code>
    ///                             Up
    ///                       o------V--------o
    ///                       |               |
    ///                       |               |
    ///                  Back | o--Front      |
    ///                       |               |
    ///                       o------∧--------o
    ///                             Down
    ///
    /// </code> 
    /// </summary>
    [XmlRepresentable]
    public class Capacities : ICapacities, ICloneable
    {
        #region private members

        /// <summary>
        /// Each direction is nullable so that "not set" can be told apart from a limit of 0; the
        /// float getters alone cannot tell the two apart.
        /// </summary>
        private float? _up;
        private float? _down;
        private float? _left;
        private float? _right;
        private float? _front;
        private float? _back;

        /// <summary>
        /// Created empty rather than null so readers can look up load cases without a null check,
        /// unless the setter later assigns null.
        /// </summary>
        private Dictionary<Guid, List<ReactionAttributeData>> _loadReactionLimits = new Dictionary<Guid, List<ReactionAttributeData>>();

        #endregion private members
        #region public members

        public Capacities()
        {

        }
        #region properties

        /// <summary>
        /// Property indicating if the capacity's Up limit is set.
        /// Unset has the same meaning as unlimited or nullable value in that this particular capacity will not participate
        /// </summary>
        public bool IsUpSet
        {
            // Only a setter call can make a direction set; nothing shown clears it back to unset
            // once assigned.
            get { return _up.HasValue; }
        }

        /// <summary>
        /// Property indicating if the capacity's Down limit is set.
        /// Unset has the same meaning as unlimited or nullable value in that this particular capacity will not participate
        /// </summary>
        public bool IsDownSet
        {
            get { return _down.HasValue; }
        }

        /// <summary>
        /// Property indicating if the capacity's Left limit is set.
        /// Unset has the same meaning as unlimited or nullable value in that this particular capacity will not participate
        /// </summary>
        public bool IsLeftSet
        {
            get { return _left.HasValue; }
        }

        /// <summary>
        /// Property indicating if the capacity's Right limit is set.
        /// Unset has the same meaning as unlimited or nullable value in that this particular capacity will not participate
        /// </summary>
        public bool IsRightSet
        {
            get { return _right.HasValue; }
        }

        /// <summary>
        /// Property indicating if the capacity's Front limit is set.
        /// Unset has the same meaning as unlimited or nullable value in that this particular capacity will not participate
        /// </summary>
        public bool IsFrontSet
        {
            get { return _front.HasValue; }
        }

        /// <summary>
        /// Property indicating if the capacity's Back limit is set.
        /// Unset has the same meaning as unlimited or nullable value in that this particular capacity will not participate
        /// </summary>
        public bool IsBackSet
        {
            get { return _back.HasValue; }
        }

        /// <summary>
        /// Strength of the connection when a positive/upwards force is applied.
        /// </summary>
        [XmlElement]
        public float Up
        {
            // An unset direction reads as 0f, so code that needs to skip unset limits must check
            // IsUpSet rather than compare against 0.
            get { return IsUpSet?_up.Value : 0f; }

            // Any assignment, including 0, marks the direction as set.
            set { _up = value; }
        }

        /// <summary>
        /// Strength of the connection when a negative/downward force is applied.
        /// </summary>
        [XmlElement]
        public float Down
        {
            get { return IsDownSet ? _down.Value : 0f; }

            set { _down = value; }
        }

        /// <summary>
        /// Strength of the connection when a negative/leftward force is applied.
        /// </summary>
        public float Left
        {
            // The same rule applies here: unset reads as 0f, and the IsLeftSet check is what
            // separates unset from a real zero.
            get { return IsLeftSet ? _left.Value : 0f; }

            // Unlike Up and Down, this property has no XmlElement attribute.
            set { _left = value; }
        }

        /// <summary>
        /// Strength of the connection when a positive/rightWard force is applied.
        /// </summary>
        public float Right
        {
            get { return IsRightSet ? _right.Value : 0f; }

            set { _right = value; }
        }

        /// <summary>
        /// Strength of the connection when a positive/Front force is applied.
        /// </summary>
        public float Front
        {
            get { return IsFrontSet ? _front.Value : 0f; }

            set { _front = value; }
        }

        /// <summary>
        /// Strength of the connection when a negative/Back force is applied.
        /// </summary>
        public float Back
        {
            get { return IsBackSet ? _back.Value : 0f; }

            set { _back = value; }
        }
        /// <summary>
        /// Collection of reaction limits by load case uid.
        /// </summary>
        public Dictionary<Guid,List<ReactionAttributeData>> LoadReactionLimits
        {
            // The live dictionary is returned, so callers that change it change this instance's
            // limits.
            get { return _loadReactionLimits; }

            // The assigned dictionary is kept by reference and may be null, which then breaks
            // readers that expect the empty default.
            set { _loadReactionLimits = value; }
        }

        #endregion properties
        #region methods

        /// <summary>
        /// MemberwiseClone copies the nullable direction values and the set or unset state of each
        /// one.
        /// </summary>
        public virtual Object Clone()
        {
            // The clone shares the same LoadReactionLimits dictionary and lists with the original,
            // so an edit to the limits through either object shows in both.
            return (Capacities)this.MemberwiseClone();
        }

        #endregion methods
        #endregion public members
    }
}
