/*
 * Validates a filter expression, operator and value list, returning an
 * ExternalFilterValidationResult plus an out error message.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    public interface IExternalFilterValidation {
        ExternalFilterValidationResult ValidateFilter (string filterExpression, FilterOperatorEnum filterOperator, IList<Object> filterValues, out string errorMessage);
    }
}
