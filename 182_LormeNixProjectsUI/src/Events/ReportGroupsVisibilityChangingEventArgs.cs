/*
 * Shell-scoped payload with the report-group visibility value; the flag is writable, so a
 * subscriber can change what later subscribers and the publisher see.
 */
using System;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ReportGroupsVisibilityChangingEventArgs : ShellAwareEventArgs
    {
        private bool _areReportGroupsVisible;

        public ReportGroupsVisibilityChangingEventArgs(bool areReportGroupsVisible, Guid shellId)
            : base(shellId)
        {
            _areReportGroupsVisible = areReportGroupsVisible;
        }

        public bool AreReportGroupsVisible
        {
            get { return _areReportGroupsVisible; }
            set { _areReportGroupsVisible = value; }
        }
    }
}
