using System;
using System.Collections.Generic;
using LormeNix.Defaults;

namespace LormeNix.Truss
{
    /// <summary>
    /// A List type object that holds a bunch of <c>HingeDetailInfo</c> objects
    /// </summary>
    [Serializable()]
    public class HingeDetailInfoList : ExtendedList<HingeDetailInfo>
    {
        #region Constructors

        /// <summary>
        /// The default constructor.
        /// </summary>
        public HingeDetailInfoList()
            : base()
        {
        }
        #endregion

    }
}
