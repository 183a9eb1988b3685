/*
 * Adds no state of its own; the constructor forwards its three services to RestrictableViewModel,
 * passing the event aggregator last rather than first.
 */
using LormeNix.Projects.UI.Services;
using Prism.Events;

namespace LormeNix.Projects.UI.MultiFamily
{
   public class LevelSummaryViewModel : RestrictableViewModel, Foundation.UI.Interfaces.ICleanupable
   {
      public LevelSummaryViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService)
         : base(controller, structureService, eventAggregator)
      {
      }

      /// <summary>
      /// Releases nothing itself and only defers to the base cleanup.
      /// </summary>
      public override void Cleanup()
      {
         base.Cleanup();
      }
   }
}
