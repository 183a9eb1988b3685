/*
 * Resource key plus parameters for a localized message, as ApplicationDatabaseException supplies.
 */
using System.Collections.Generic;

namespace LormeNix.Foundation.Core.Exceptions
{
    public interface ILocalizableException
    {
        string MessageResourceKey { get; }
        IEnumerable<string> MessageParameters { get; }

    }
}
