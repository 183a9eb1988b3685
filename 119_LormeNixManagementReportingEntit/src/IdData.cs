/*
 * Base class holding a Guid identifier that is set once by the constructor and exposed read-only
 * through Id.
 */
using System;

namespace LormeNix.Management.Reporting.Entities
{
    public class IdData
    {
        #region Properties

        public Guid Id
        {
            get { return _id; }
        }

        #endregion

        #region Constructor

        public IdData(Guid id)
        {
            _id = id;
        }

        #endregion

        #region Private Fields

        private Guid _id;

        #endregion
    }
}
