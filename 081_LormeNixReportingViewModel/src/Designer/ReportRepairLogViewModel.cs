/*
 * Turns a RepairLog model into display text for a repair result. The constructor picks resource
 * keys from two flags: whether the item is a block or a report, and whether the log has fatal
 * errors. It then looks up a title, a message and an action message, and caches them with the
 * log's message text. Most properties return those cached values, while AnyFatalErrors and
 * RdlErrorMessages read the model on every access.
 */
using System;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class ReportRepairLogViewModel : BaseViewModel
    {
        #region Private Fields
        
        // Key to access our title is "ReportRepairLogViewModel_ReportTitle" when no block
        // or "ReportRepairLogViewModel_BlockTitle" when block.
        private const string _titleKeyFormat = "ReportRepairLogViewModel_{0}Title";
        
        // Key to access our message is "ReportRepairLogViewModel_CorruptReport_RepairFailed" when not a block
        // and fatal errors or if a block and fatal errors ..."ReportRepairLogViewModel_CorruptBlock_RepairFailed"
        private const string _messageKeyFormat = "ReportRepairLogViewModel_Corrupt{0}_Repair{1}";

        // Keys for accessing resources
        private const string _reportKeyFragment = "Report";
        private const string _blockKeyFragment = "Block";
        private const string _failedKeyFragment = "Failed";
        private const string _succeededKeyFragment = "Succeeded";
        /// <summary>
        /// Appended to the finished message key to get the action text key, so each of the four
        /// message keys has an action counterpart.
        /// </summary>
        private const string _actionKeyFragment = "Action";
        
        // Our model
        private RepairLog _repairLog;
        
        // Members for exposed display properties
        private bool _isBlock;
        private string _title;
        private string _message;
        private string _actionMessage;
        private string _repairLogMessages;
        #endregion

        #region Constructor

        /// <summary>
        /// The repair log is dereferenced at once, so it must not be null; all cached display text
        /// is fixed here and is not rebuilt later.
        /// </summary>
        public ReportRepairLogViewModel(RepairLog repairLog, bool isBlock)
        {
            // Save the model
            _repairLog = repairLog;

            _isBlock = isBlock;
            
            // Pull out the message from the repair log.
            _repairLogMessages = _repairLog.GetRepairLogMessages();
            
            // Determine the text content
            string blockOrReport = isBlock ? _blockKeyFragment : _reportKeyFragment;
            string titleKey = string.Format(_titleKeyFormat, blockOrReport);   
            // AnyFatalErrors reads _repairLog, so the model must be stored before this line; for a
            // report with no fatal errors this yields
            // "ReportRepairLogViewModel_CorruptReport_RepairSucceeded".
            string messageKey = string.Format(_messageKeyFormat, 
                                              blockOrReport, 
                                              AnyFatalErrors ? _failedKeyFragment : _succeededKeyFragment);

            _title = ReportingResourceHelper.GetResourceString(titleKey);
            _message = ReportingResourceHelper.GetResourceString(messageKey);
            // For a block with fatal errors the key becomes
            // "ReportRepairLogViewModel_CorruptBlock_RepairFailedAction".
            _actionMessage = ReportingResourceHelper.GetResourceString(messageKey +_actionKeyFragment);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Not cached: each get asks the model, and the constructor uses it to choose between
        /// Failed and Succeeded.
        /// </summary>
        public bool AnyFatalErrors
        {
            get
            {
                return _repairLog.AnyFatal;
            }
        }
        public bool IsBlock
        {
            get
            {
                return _isBlock;
            }
        }
        public string Title
        {
            get
            {
                return _title;
            }
        }
        public string Message
        {
            get
            {
                return _message;
            }
        }
        public string ActionMessage
        {
            get
            {
                return _actionMessage;
            }
        }
        public string RepairLogMessages
        {
            get
            {
                return _repairLogMessages;
            }
        }
        /// <summary>
        /// Passed straight through from the model, unlike the text properties cached at
        /// construction.
        /// </summary>
        public string RdlErrorMessages
        {
            get
            {
                return _repairLog.RdlErrors;
            }
        }
        #endregion
    }
}
