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
  /// Starts the shared lock monitor when created and stops it when the last open view is cleaned up;
  /// a second open view shares the same monitor.
  /// </summary>
  public class EntityLocksViewModel : EmptyViewModel, ICleanupable
  {
    private static readonly object openViewsLock = new object();
    private static int openViews;

    public EntityLocksViewModel() : base()
    {
      lock (openViewsLock)
      {
        openViews++;
        EntityLocksMonitor.Instance.Start();
      }
    }

    public IList<DisplayEntityLock> CurrentEntityLocks 
    {
      get
      {
        return EntityLocksMonitor.Instance.CurrentEntityLocks;
      }
    }

    /// <summary>
    /// Stops the shared timer once no other view still shows the list.
    /// </summary>
    public void Cleanup()
    {
      lock (openViewsLock)
      {
        if (openViews > 0)
        {
          openViews--;
        }
        if (openViews == 0)
        {
          EntityLocksMonitor.Instance.Stop();
        }
      }
    }
  }
}
