using System.Collections.Generic;
using LormeNix.Common.UI;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using System.Windows;

namespace LormeNix.Admin.UI.Security
{
  /// <summary>
  /// Starts the shared lock monitor when created and stops it on cleanup; a second open view shares
  /// the same monitor.
  /// </summary>
  public class EntityLocksViewModel : EmptyViewModel, ICleanupable
  {

    public EntityLocksViewModel() : base()
    {
      EntityLocksMonitor.Instance.Start();
    }

    public IList<DisplayEntityLock> CurrentEntityLocks 
    {
      get
      {
        return EntityLocksMonitor.Instance.CurrentEntityLocks;
      }
    }

    /// <summary>
    /// Stops the shared timer even if another view still shows the list.
    /// </summary>
    public void Cleanup()
    {
      EntityLocksMonitor.Instance.Stop();
    }
  }
}
