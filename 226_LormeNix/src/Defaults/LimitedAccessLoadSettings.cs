/*
 * Holds four load settings: a load value, a minimum height and width, and a flag for applying the
 * load to a full panel. The parameterless constructor zeroes them through Initialize, and the
 * four-argument one does the same before overwriting each value. Clone and Copy both duplicate all
 * four values; the class does not override Equals, so comparisons between instances are by
 * reference.
 */
using System;

namespace LormeNix.Defaults
{
    [Serializable]
    public class LimitedAccessLoadSettings : ICloneable
    {
        public double MinimumHeight
        {
            get
            {
                return _minHeight;
            }
            set
            {
                _minHeight = value;
            }
        }

        public double MinimumWidth
        {
            get
            {
                return _minWidth;
            }
            set
            {
                _minWidth = value;
            }
        }

        public double Load
        {
            get
            {
                return _load;
            }
            set
            {
                _load = value;
            }
        }

        public bool IsApplyToFullPanel
        {
            get
            {
                return _isApplyToFullPanel;
            }
            set
            {
                _isApplyToFullPanel = value;
            }
        }

        public LimitedAccessLoadSettings()
        {
            Initialize();
        }

        public LimitedAccessLoadSettings(double load, double height, double minWidth, bool fullPanel)
        {
            // Initialize runs first, then all four values are replaced, so the result depends only
            // on the arguments; height sets MinimumHeight.
            Initialize();
            Load = load;
            MinimumHeight = height;
            MinimumWidth = minWidth;
            IsApplyToFullPanel = fullPanel;
        }

        public virtual void Initialize()
        {
            MinimumHeight = 0.0;
            MinimumWidth = 0.0;
            Load = 0.0;
            IsApplyToFullPanel = false;
        }
        #region ICloneable Members

        /// <summary>
        /// All fields are doubles and a bool, so MemberwiseClone yields a fully independent copy.
        /// </summary>
        public virtual object Clone()
        {
            // this is a simple copy which in turn will perform a swallow copy of an entire object
            // if these objects become more complicated you should evaluate the use of cloneable
            return this.MemberwiseClone();
        }
        #endregion

        public virtual void Copy(LimitedAccessLoadSettings from)
        {
            // No == overload exists here, so this compares references and returns early only when
            // copying an instance onto itself.
            if (from == null || this == from)
            {
                return;
            }

            MinimumHeight = from.MinimumHeight;
            MinimumWidth = from.MinimumWidth;
            Load = from.Load;
            IsApplyToFullPanel = from.IsApplyToFullPanel;
        }

        private bool _isApplyToFullPanel;
        private double _load;
        private double _minHeight;
        private double _minWidth;


    }


}
