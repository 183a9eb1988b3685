/*
 * Adds to IExternalAction an action that is run with CustomActionData.
 */
using LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
    public interface ICustomExternalAction : IExternalAction
    {
        void ExecuteCustomAction(CustomActionData data);
    }
}
