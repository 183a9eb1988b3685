/*
 * Offers a list of transaction statuses for a display trigger and tracks the one picked. It can
 * narrow that list to statuses flagged valid for production. The filter is applied each time
 * OTStatuses is read, and the constructor seeds the selection from that filtered view, so both see
 * the same list.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public class DisplayOTStatusTrigger : DisplayTrigger
    {
        #region Private Fields

        private TransactionStatusIdValuePair _oTStatus;
        private readonly IEnumerable<TransactionStatusIdValuePair> _oTStatuses = new List<TransactionStatusIdValuePair>();
        /// <summary>
        /// Fixed at construction, so the filter cannot be switched on or off later.
        /// </summary>
        private readonly bool _restrictStatusesToValidForProduction;

        #endregion

        #region Constructors

        /// <summary>
        /// Defaults the selection to the first status of the offered list, after any production
        /// filter is applied.
        /// </summary>
        public DisplayOTStatusTrigger(bool restrictStatusesToValidForProduction, IEnumerable<TransactionStatusIdValuePair> oTStatuses)
        {
            _oTStatuses = oTStatuses;
            _restrictStatusesToValidForProduction = restrictStatusesToValidForProduction;
            OTStatus = OTStatuses.FirstOrDefault();
        }

        public DisplayOTStatusTrigger(bool restrictStatusesToValidForProduction, IEnumerable<TransactionStatusIdValuePair> oTStatuses, TransactionStatusIdValuePair oTStatus)
            : this(restrictStatusesToValidForProduction, oTStatuses)
        {
            // Runs after the chained constructor's default and replaces it; the given status is
            // not checked against OTStatuses.
            OTStatus = oTStatus;
        }

        #endregion

        #region Public Properties

        public TransactionStatusIdValuePair OTStatus
        {
            get { return _oTStatus; }
            set
            {
                Set(ref _oTStatus, value, () => OTStatus);
            }
        }

        public IEnumerable<TransactionStatusIdValuePair> OTStatuses
        {
            get
            {
                if (_restrictStatusesToValidForProduction)
                {
                    // Deferred LINQ query, re-evaluated on every enumeration, so later changes to
                    // the source collection show up; a null source throws ArgumentNullException
                    // here, including from the constructor.
                    return _oTStatuses.Where(st => st.IsValidForProduction);
                }
                else
                {
                    return _oTStatuses;
                }
            }
        }

        #endregion
    }
}
