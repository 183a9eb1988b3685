/*
 * ValidateFilter's outcomes: success, unavailable, unsupported field, operator or combination, bad
 * value, exception.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    public enum ExternalFilterValidationResult {
        NotAvailable,
        FilterOk,
        FieldNotSupported,
        OperatorNotSupported,
        CombinationNotSupported,
        BadValue,
        Exception
    }
}
