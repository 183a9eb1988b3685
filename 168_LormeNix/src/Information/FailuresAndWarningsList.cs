/*
 * Sorted map from integer keys to design result messages, ordered by key.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Information
{
    [Serializable]
    public class FailuresAndWarningsList : SortedList<int, DesignResultMessage>
    {
    }
}
