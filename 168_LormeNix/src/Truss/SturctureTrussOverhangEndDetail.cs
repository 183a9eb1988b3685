using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss.Details;
using System;
using System.Linq;

namespace LormeNix.Truss
{
    [Serializable()]
    public class SturctureTrussOverhangEndDetail
    {
        #region Fields

        RoofOverhangEndDetailType overhangEndDetailType;
        Single verticalOffset;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Version 67
        /// overhang end detail properties
        /// </summary>
        public SturctureTrussOverhangEndDetail() { }

        #endregion Constructors

        #region Truss Properties

        /// <summary>
        /// Version 67
        /// the overhang end detail type
        /// </summary>
        public RoofOverhangEndDetailType OverhangEndDetailType
        {
            get { return overhangEndDetailType; }
            set { overhangEndDetailType = value; }
        }

        /// <summary>
        /// Version 67
        /// the vertical offset
        /// </summary>
        public Single VerticalOffset
        {
            get { return verticalOffset; }
            set { verticalOffset = value; }
        }

        #endregion Truss Properties

        #region Methods

        /// <summary>
        /// comapre the end details
        /// </summary>
        /// <param name="other">other overhang end detail</param>
        /// <returns>true if are same</returns>
        public bool AreSame(SturctureTrussOverhangEndDetail other)
        {
            if (this.OverhangEndDetailType != other.OverhangEndDetailType)
            {
                return false;
            }
            // The offsets count as equal when they are within 0.0001 of each other.
            if (Tolerance.Compare(this.verticalOffset, other.VerticalOffset, 0.0001) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copy over the from
        /// </summary>
        /// <param name="from">the source to copy from</param>
        public void Copy(SturctureTrussOverhangEndDetail from)
        {
            if (from == null || this == from)
            {
                return;
            }

            this.OverhangEndDetailType = from.OverhangEndDetailType;
            this.VerticalOffset = from.VerticalOffset;
        }

        #endregion Methods
    }
}
