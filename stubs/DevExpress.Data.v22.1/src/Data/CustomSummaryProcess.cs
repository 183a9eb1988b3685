// Stand-in for DevExpress.Data.CustomSummaryProcess (DevExpress.Data.v22.1): the stage of a custom summary's calculation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data
{
    public enum CustomSummaryProcess
    {
        Start,
        Calculate,
        Finalize,
    }
}
