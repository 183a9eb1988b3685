/*
 * Gives servicing periods the inherited root entity business logic and adds nothing.
 */
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.ProjectManagement.BusinessLogic.Scheduling
{
    public class ServicingPeriodBC : Infrastructure.BC.RootEntityBC<ServicingPeriod>
    {
    }
}
