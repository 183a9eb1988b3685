/*
 * Holds the settings of a moving load: a base load case name, uniform and point load values, the
 * spacing of two point loads, a load length, begin and end locations, a move distance, flags, an
 * apply option and two user-defined DOL values. The constructor runs Initialize for the defaults.
 * Clone makes a memberwise copy, and Copy overwrites this instance property by property from
 * another one. There is no equality override, so comparisons use reference identity.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Loading
{
    [Serializable]
    public class MovingLoad : ICloneable
    {
        private string baseLoadCaseName;
        private double uniformLoad;
        private double pointLoad;
        private double distBetweenTwoPntLoads;
        private double loadLength;
        private double beginLoc;
        private double endLoc;
        private double moveDistance;
        /// <summary>
        /// Initialize sets this to true, so a new moving load counts as live unless a caller
        /// changes it.
        /// </summary>
        private bool liveLoad;
        private MovingLoadApplyEnum movingLoadApplyOption;
        private bool isPointLoad;
        private bool isPointLoadPair;
        /// <summary>
        /// Initialize does not touch this field or userDefinedNailDOL. A new object holds 0 in
        /// both, but calling Initialize again keeps whatever values they had.
        /// </summary>
        private double userDefinedDryLumberDOL;
        private double userDefinedNailDOL;

        public MovingLoad()
        {
            Initialize();
        }

        #region Methods

        /// <summary>
        /// It is virtual and called from the constructor, so an override runs before a derived
        /// constructor's own body. The apply option defaults to OnTopChordOnly and both point-load
        /// flags default to false.
        /// </summary>
        public virtual void Initialize()
        {
            BaseLoadCaseName = "";
            UniformLoad = 0;
            PointLoad = 0;
            DistBetweenTwoPntLoads = 0;
            LoadLength = 0;
            BeginLoc = 0;
            EndLoc = 0;
            MoveDistance = 0;
            LiveLoad = true;
            MovingLoadApplyOption = MovingLoadApplyEnum.OnTopChordOnly;
            IsPointLoad = false;
            IsPointLoadPair = false;
        }

        #endregion Methods

        #region Properties

        public string BaseLoadCaseName
        {
            get
            {
                return baseLoadCaseName;
            }
            set
            {
                baseLoadCaseName = value;
            }
        }

        public double UniformLoad
        {
            get
            {
                return uniformLoad;
            }
            set
            {
                uniformLoad = value;
            }
        }

        public double PointLoad
        {
            get
            {
                return pointLoad;
            }
            set
            {
                pointLoad = value;
            }
        }

        public double LoadLength
        {
            get
            {
                return loadLength;
            }
            set
            {
                loadLength = value;
            }
        }

        public double BeginLoc
        {
            get
            {
                return beginLoc;
            }
            set
            {
                beginLoc = value;
            }
        }

        public double EndLoc
        {
            get
            {
                return endLoc;
            }
            set
            {
                endLoc = value;
            }
        }

        public double MoveDistance
        {
            get
            {
                return moveDistance;
            }
            set
            {
                moveDistance = value;
            }
        }

        public bool LiveLoad
        {
            get
            {
                return liveLoad;
            }
            set
            {
                liveLoad = value;
            }
        }

        public MovingLoadApplyEnum MovingLoadApplyOption
        {
            get
            {
                return movingLoadApplyOption;
            }
            set
            {
                movingLoadApplyOption = value;
            }
        }

        public bool IsPointLoad
        {
            get
            {
                return isPointLoad;
            }
            set
            {
                isPointLoad = value;
            }
        }

        public bool IsPointLoadPair
        {
            get
            {
                return isPointLoadPair;
            }
            set
            {
                isPointLoadPair = value;
            }
        }

        public double DistBetweenTwoPntLoads
        {
            get
            {
                return distBetweenTwoPntLoads;
            }
            set
            {
                distBetweenTwoPntLoads = value;
            }
        }

        public double UserDefinedDryLumberDOL
        {
            get
            {
                return userDefinedDryLumberDOL;
            }
            set
            {
                userDefinedDryLumberDOL = value;
            }
        }

        public double UserDefinedNailDOL
        {
            get
            {
                return userDefinedNailDOL;
            }
            set
            {
                userDefinedNailDOL = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Every field is a value type or a string, and strings cannot be changed, so the clone can
        /// be modified without touching the source.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        public virtual void Copy(MovingLoad from)
        {
            // A null source or the object itself leaves everything unchanged.
            if (from == null || (System.Object.ReferenceEquals(this, from)))
            {
                return;
            }
            // Copies all fourteen properties, including the two DOL values that Initialize leaves
            // alone, so after Copy this object matches the source in every field.
            this.BaseLoadCaseName = from.BaseLoadCaseName;
            this.UniformLoad = from.UniformLoad;
            this.PointLoad = from.PointLoad;
            this.DistBetweenTwoPntLoads = from.DistBetweenTwoPntLoads;
            this.LoadLength = from.LoadLength;
            this.BeginLoc = from.BeginLoc;
            this.EndLoc = from.EndLoc;
            this.MoveDistance = from.MoveDistance;
            this.LiveLoad = from.LiveLoad;
            this.MovingLoadApplyOption = from.MovingLoadApplyOption;
            this.IsPointLoad = from.IsPointLoad;
            this.IsPointLoadPair = from.IsPointLoadPair;
            this.UserDefinedDryLumberDOL = from.UserDefinedDryLumberDOL;
            this.UserDefinedNailDOL = from.UserDefinedNailDOL;
        }
    }

}
