/*
 * Exposes a read-only sequence of registered email addresses as strings.
 */
using System.Collections.Generic;

namespace LormeNix.Admin.UI.Dialogs
{
    public interface IRegisteredEmails
    {
        IEnumerable<string> RegisteredEmails { get; }
    }
}
