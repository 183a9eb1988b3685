using System;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    /// <summary>
    /// The types a user-defined field value can have. Members have no explicit values, so append
    /// new ones at the end.
    /// </summary>
    public enum UserDefinedFieldDataType
    {
        Boolean,
        Currency,
        Date,
        Numeric,
        Length,
        Percentage,
        SelectionList,
        Text,
        Employee,
        Formula,
        Volume,
        Force,
        // The kinds of a facility, a company or another selection that the integration (part 153) hands on; appended.
        Facility,
        Company,
        Miscellaneous
    }
}
