/*
 * Supplies ActionContext.Empty as the only context for scheduling actions.
 */
using System.Collections.Generic;
using LormeNix.Management.Common.UI.Ribbons.Actions;

namespace LormeNix.Scheduling.UI
{
    public sealed class SchedulingActionContextProvider : IActionContextProvider
    {
        public ActionContext GetSingleContext()
        {
            return ActionContext.Empty;
        }

        /// <summary>
        /// Wraps the single context in a one-element array, so callers always get exactly one empty
        /// context.
        /// </summary>
        public IEnumerable<ActionContext> GetMultipleContexts()
        {
            return new[] { GetSingleContext() };
        }
    }
}
