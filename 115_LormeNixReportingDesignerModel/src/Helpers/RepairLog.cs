/*
 * Collects repair messages produced while fixing up a report, with a sticky flag for whether any
 * was fatal and a snapshot of the engine log's accumulated errors.
 */
using System.Collections.Generic;
using System.Text;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    public class RepairLog
    {
        private List<string> _repairMessages;
        private bool _anyFatal;
        /// <summary>
        /// Null until UpdateRdlErrors is called.
        /// </summary>
        private string _rdlErrors;

        public RepairLog()
        {
            _repairMessages = new List<string>();
            _anyFatal = false;
        }

        /// <summary>
        /// Returns the live list, so callers can add messages without going through LogMessage and
        /// without affecting AnyFatal.
        /// </summary>
        public List<string> RepairMessages
        {
            get { return _repairMessages; }
        }

        public bool HasMessages
        {
            get 
            {
                return _repairMessages.Count > 0; 
            }
        }

        public bool AnyFatal
        {
            get 
            { 
                return _anyFatal; 
            }
        }

        public string RdlErrors
        {
            get 
            { 
                return _rdlErrors; 
            }
        }

        public void LogMessage(string repairMessage)
        {
            LogMessage(false, repairMessage);
        }

        public void LogMessage(bool isFatal, string repairMessage)
        {
            // OR-ing keeps the flag set once any fatal message arrives; later non-fatal messages
            // cannot clear it.
            _anyFatal |= isFatal;
            _repairMessages.Add(repairMessage);
        }

        /// <summary>
        /// Joins messages with newlines and no trailing newline; e.g. "a" and "b" become "a", a
        /// newline, then "b", and an empty log gives an empty string.
        /// </summary>
        public string GetRepairLogMessages()
        {
            if (_repairMessages.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                int lastRepairMessageIndex = _repairMessages.Count - 1;
                for (int messageIndex = 0; messageIndex <= lastRepairMessageIndex; messageIndex++)
                {
                    sb.Append(_repairMessages[messageIndex]);
                    if (messageIndex != lastRepairMessageIndex)
                    {
                        sb.AppendLine();
                    }
                }

                return sb.ToString();
            }
            return string.Empty;
        }

        internal void UpdateRdlErrors(ReportLog reportLog)
        {
            // Replaces any earlier snapshot rather than appending to it.
            _rdlErrors = reportLog.GetAccumulatedErrors();
        }
    }
}
