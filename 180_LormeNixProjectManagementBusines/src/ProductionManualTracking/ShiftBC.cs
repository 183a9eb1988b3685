/*
 * Entity logic for shifts that adds nothing to RootEntityBC's behavior.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductionManualTracking
{
  public class ShiftBC : RootEntityBC<Shift>
  {
  }
}
