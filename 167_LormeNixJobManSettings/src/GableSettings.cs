/*
 * Holds one group of gable stud settings: flow direction, stud spacing, minimum stud length and a
 * square-cut count. MemberwiseClone in Clone yields an independent copy because no member is a
 * reference. Copy overwrites all four values in place and does nothing for null or self.
 */
using LormeNix.Defaults.Interfaces;
using System;

namespace LormeNix.JobManSettings
{
    [Serializable]
    public class GableSettings : ICloneable, IGableSettings
    {
        public StudFlow StudFlowDirection
        {
            get => _studFlowDirection;
            set => _studFlowDirection = value;
        }

        public float StudSpacing
        {
            get => _studSpacing;
            set => _studSpacing = value;
        }

        public float MinimumStudLength
        {
            get => _minimumStudLength;
            set =>
                _minimumStudLength = value;
        }

        public int SquareCutGableStuds
        {
            get => _squareCutGableStuds;
            set => _squareCutGableStuds = value;
        }

        public GableSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Defaults are zero with LeftToRight flow. GableFillerSetting overrides only some of them
        /// for each group.
        /// </summary>
        public virtual void Initialize()
        {
            StudFlowDirection = StudFlow.LeftToRight;
            StudSpacing = 0.0f;
            MinimumStudLength = 0.0f;
            SquareCutGableStuds = 0;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public virtual void Copy(GableSettings from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;
            StudFlowDirection = from.StudFlowDirection;
            StudSpacing = from.StudSpacing;
            MinimumStudLength = from.MinimumStudLength;
            SquareCutGableStuds = from.SquareCutGableStuds;
        }


        /// <summary>
        /// Numeric cast into the interface's StudFlow enum, so both enums must keep matching
        /// values.
        /// </summary>
        LormeNix.Defaults.Interfaces.StudFlow IGableSettings.StudFlowDirection => (LormeNix.Defaults.Interfaces.StudFlow)_studFlowDirection;

        private StudFlow _studFlowDirection;
        private float _studSpacing;
        private float _minimumStudLength;
        private int _squareCutGableStuds;
    }
}
