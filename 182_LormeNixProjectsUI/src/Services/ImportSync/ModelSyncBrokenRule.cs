/*
 * Builds a broken rule with a fixed message key, the given error details and no attached
 * exception.
 */
using LormeNix.Foundation.Validation;
using System;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Services.ImportSync;
public sealed class ModelSyncBrokenRule : BrokenRule
{
    public ModelSyncBrokenRule(params string[] errorDetails)
        : base("SyncModel_ErrorSyncingMessage", (IEnumerable<string>)errorDetails, (Exception)null)
    {
    }
}
