/*
 * Gadgets implementing this expose ribbon action contexts, singly or as a sequence.
 */
namespace LormeNix.Dashboard.UI
{
    using Management.Common.UI.Ribbons.Actions;
    using System.Collections.Generic;

    public interface IActionableGadget
    {
        ActionContext GetSingleContext();

        IEnumerable<ActionContext> GetMultipleContexts();
    }
}
