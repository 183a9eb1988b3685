using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Entities;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Groups the bearings of one element by role: where it carries other elements and where it
    /// rests on them.
    /// </summary>
    internal class ConsolidatedBearings : IConsolidatedBearings
    {
        #region Fields

        /// <summary>
        /// Both lists are created once and returned directly, so callers fill and clear them in
        /// place and always get a non-null list.
        /// </summary>
        private List<IBearing> _asSupporter = new List<IBearing>();
        private List<IBearing> _asSupported = new List<IBearing>();

        #endregion

        #region IConsolidatedBearings

        /// <summary>
        /// List of bearings for elements supporting other elements.
        /// </summary>
        public List<IBearing> AsSupporter
        {
            get { return _asSupporter; }
        }

        /// <summary>
        /// List of bearings for elements supported by other elements
        /// </summary>
        public List<IBearing> AsSupported
        {
            get{ return _asSupported; }
        }

        #endregion
    }
}
