/*
 * Holds one constraint on a joint as a type, a range kind, a float limit and an active flag; a new
 * instance starts as None, NoLimit, 0 and inactive.
 */
using System;

namespace LormeNix.Analogs
{
    [Serializable]
    public class JointConstraint : ICloneable
    {
        #region Constructor(s)

        public JointConstraint()
        {
            Initialize();
        }

        public JointConstraint(JointConstraint from)
        {
            // Initialize is not called here, so when from is null the fields keep their language
            // defaults instead of the values Initialize sets.
            Copy(from);
        }
        #endregion

        #region Initializers

        public virtual void Initialize()
        {
            JointConstraintType = JointConstraintType.None;
            JointConstraintRange = JointConstraintRange.NoLimit;
            Limit = 0;
            IsActive = false;
        }
        #endregion

        #region Private Fields
        private JointConstraintType _jointConstraintType;
        private JointConstraintRange _jointConstraintRange;
        private float _limit;
        private bool _isActive;

        #endregion

        #region Properties
        public JointConstraintType JointConstraintType
        {
            get { return _jointConstraintType; }
            set { _jointConstraintType = value; }
        }

        public JointConstraintRange JointConstraintRange
        {
            get { return _jointConstraintRange; }
            set { _jointConstraintRange = value; }
        }

        public float Limit
        {
            get { return _limit; }
            set { _limit = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        #endregion

        #region Public Operators

        public virtual void Copy(JointConstraint from)
        {
            // A null source or self copy leaves this constraint unchanged.
            if (from == null || this == from)
                return;

            JointConstraintType = from.JointConstraintType;
            JointConstraintRange = from.JointConstraintRange;
            Limit = from.Limit;
            IsActive = from.IsActive;
        }

        public virtual object Clone()
        {
            // Copies the four field values into a new object of the same runtime type.
            return (MemberwiseClone());
        }

        #endregion
    }
}
