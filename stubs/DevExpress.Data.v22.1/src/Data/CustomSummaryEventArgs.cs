// Stand-in for DevExpress.Data.CustomSummaryEventArgs (DevExpress.Data.v22.1): one step of a custom summary: the row, its value and the running total.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data
{
    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryEventArgs(CustomSummaryProcess summaryProcess, object item, int rowHandle, object row, object fieldValue, int groupRowHandle, int groupLevel)
        {
            SummaryProcess = summaryProcess;
            Item = item;
            RowHandle = rowHandle;
            Row = row;
            FieldValue = fieldValue;
            GroupRowHandle = groupRowHandle;
            GroupLevel = groupLevel;
        }

        public CustomSummaryProcess SummaryProcess { get; }

        public object Item { get; }

        public int RowHandle { get; }

        public object Row { get; }

        public object FieldValue { get; }

        public int GroupRowHandle { get; }

        public int GroupLevel { get; }

        public bool IsGroupSummary => GroupRowHandle < 0 && GroupLevel >= 0;

        public bool IsTotalSummary => !IsGroupSummary;

        public object TotalValue { get; set; }

        public bool TotalValueReady { get; set; }
    }
}
