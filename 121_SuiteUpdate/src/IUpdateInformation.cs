/*
 * Declares read-only access to an update's suite version text, application Guid and data set
 * string.
 */
using System;

namespace SuiteUpdate
{
    public interface IUpdateInformation
    {
        string SuiteVersion
        {
            get;
        }
        Guid ApplicationGUID
        {
            get;
        }
        string DataSet
        {
            get;
        }
    }
}
