using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The errors and warnings of one report: each is kept as a line that tells its severity
    /// (1 to 4 warnings, higher errors), and the highest severity seen is kept.
    /// </summary>
    public class ReportLog
    {
        private readonly List<string> _errorItems = new List<string>();

        public List<string> ErrorItems
        {
            get { return _errorItems; }
        }

        public int MaxSeverity { get; private set; }

        public void LogError(int severity, string message)
        {
            string format = EngineResourceHelper.GetResourceString("RDLEngine_ReportLog_Severity");
            _errorItems.Add(string.Format(CultureInfo.CurrentCulture, format, Convert.ToString(severity, CultureInfo.InvariantCulture), message));
            MaxSeverity = Math.Max(MaxSeverity, severity);
        }

        /// <summary>
        /// The entries logged so far as one text, a line each.
        /// </summary>
        public string GetAccumulatedErrors()
        {
            return string.Join(Environment.NewLine, _errorItems);
        }

        /// <summary>
        /// Takes over the entries of another log, such as the parse errors of a definition.
        /// </summary>
        internal void Add(ReportLog other)
        {
            if (other == null)
                return;
            _errorItems.AddRange(other.ErrorItems);
            MaxSeverity = Math.Max(MaxSeverity, other.MaxSeverity);
        }

        /// <summary>
        /// Takes over the entries of another log from the given index on.
        /// </summary>
        internal void Add(ReportLog other, int fromIndex)
        {
            if (other == null || fromIndex >= other.ErrorItems.Count)
                return;
            _errorItems.AddRange(other.ErrorItems.GetRange(fromIndex, other.ErrorItems.Count - fromIndex));
            MaxSeverity = Math.Max(MaxSeverity, other.MaxSeverity);
        }
    }
}
