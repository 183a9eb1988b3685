using System;
using System.Linq;

namespace LormeNix.Truss
{
    [Serializable()]
    public class SturctureTrussOverhangEndDetails
    {
        #region Fields

        SturctureTrussOverhangEndDetail leftOverhangDetail;
        SturctureTrussOverhangEndDetail rightOverhangDetail;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Version 67
        /// Initializes a end detail for the overhang ends.
        /// </summary>
        public SturctureTrussOverhangEndDetails()
        {
            this.leftOverhangDetail = new SturctureTrussOverhangEndDetail();
            this.rightOverhangDetail = new SturctureTrussOverhangEndDetail();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Version 67
        /// Gets or sets the details for the Overhang end on the left.
        /// </summary>
        public SturctureTrussOverhangEndDetail LeftOverhangDetail
        {
            get { return leftOverhangDetail; }
            set { leftOverhangDetail = value; }
        }

        /// <summary>
        /// Version 67
        /// Gets or sets the details for the Overhang end on the right.
        /// </summary>
        public SturctureTrussOverhangEndDetail RightOverhangDetail
        {
            get { return rightOverhangDetail; }
            set { rightOverhangDetail = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Version 67
        /// Sees if both end details are the same.
        /// </summary>
        /// <param name="other">the other end details to check with.</param>
        /// <returns>true if both end details are the same.</returns>
        public bool AreSame(SturctureTrussOverhangEndDetails other)
        {
            if (!this.leftOverhangDetail.AreSame(other.LeftOverhangDetail))
            {
                return false;
            }
            if (!this.rightOverhangDetail.AreSame(other.RightOverhangDetail))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Version 67
        /// Copy from a another end details.
        /// </summary>
        /// <param name="from">the end details to copy from.</param>
        public void Copy(SturctureTrussOverhangEndDetails from)
        {
            if (from == null || this == from)
            {
                return;
            }
            // Replaces both details with fresh objects rather than copying into the existing ones,
            // so any detail object a caller still holds is left untouched.
            this.leftOverhangDetail = new SturctureTrussOverhangEndDetail();
            this.rightOverhangDetail = new SturctureTrussOverhangEndDetail();
            this.LeftOverhangDetail.Copy(from.LeftOverhangDetail);
            this.RightOverhangDetail.Copy(from.RightOverhangDetail);
        }

        #endregion Methods
    }
}
