/*
 * Exposes a list of Result errors.
 */
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IExternalErrorHandler
    {
        List<Result> Errors { get; }

    }
}
