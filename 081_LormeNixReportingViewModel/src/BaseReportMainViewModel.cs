/*
 * Abstract main view model for the reporting screen. Subclasses supply the open document's name,
 * the open item's id and whether a report is open. They also implement opening and closing a
 * report definition and answering close queries. A PreviewHelper is created on first use and kept
 * afterwards. The constructor passes only the ribbon to BaseMainViewModel and does not use its
 * dispatcher argument.
 */
using LormeNix.Infrastructure.Entity;
using System.Windows.Threading;

namespace LormeNix.Reporting.ViewModel
{
    public abstract class BaseReportMainViewModel : BaseMainViewModel
    {
        #region Properties

        #region DynamicDocumentName

        public abstract string DynamicDocumentName { get; }
        #endregion DynamicDocumentName

        #region OpenItemId

        public abstract System.Guid? OpenItemId { get; }

        #endregion OpenItemId

        #region ReportOpen

        public abstract bool ReportOpen { get; }

        #endregion ReportOpen

        #endregion Properties

        #region Methods

        /// <summary>
        /// Receives the report entity and the initial categories; what the bool result means is
        /// left to the subclass.
        /// </summary>
        internal abstract bool OpenReportDefinition(BaseEntity report, System.Collections.Generic.IEnumerable<LormeNix.Infrastructure.Entity.BaseEntity> initialCategories);

        internal abstract void CloseReportDefinition();

        internal abstract bool QueryClose(bool allowCancel);

        #endregion Methods

        #region Preview Helper

        private PreviewHelper _previewHelper;

        /// <summary>
        /// Created on the first read; later reads return the same instance.
        /// </summary>
        public PreviewHelper PreviewHelper
        {
            get
            {
                if (_previewHelper == null)
                {
                    _previewHelper = new PreviewHelper();
                }

                return _previewHelper;
            }
        }

        #endregion //PreviewHelper

        #region Constructors

        /// <summary>
        ///       Constructor
        /// </summary>
        /// <param name="viewDispatcher"></param>
        /// <param name="mainRibbon"></param>
        public BaseReportMainViewModel(Dispatcher viewDispatcher, ActiproSoftware.Windows.Controls.Ribbon.Ribbon mainRibbon)
            : base(mainRibbon)
        {
        }

        #endregion Constructors
    }
}
