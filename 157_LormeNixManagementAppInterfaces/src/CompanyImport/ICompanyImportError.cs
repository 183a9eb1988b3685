/*
 * Reports one import problem: its type, an optional exception and optional extra text.
 */
using System;

namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    public interface ICompanyImportError
    {
        CompanyImportErrorType ErrorType { get; }
        Exception InnerException { get; }
        string AdditionalInformation { get; }
    }
}
