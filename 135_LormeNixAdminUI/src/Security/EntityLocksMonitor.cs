/*
 * Keeps one shared list of soft-lock display rows and refreshes it on a timer. EntityLocksMonitor
 * owns a DispatcherTimer that ticks every 10 seconds. On each tick it reads all current locks from
 * LockHelper, wraps each in a DisplayEntityLock and replaces the contents of one long-lived
 * collection, so bound views see new rows without rebinding. Start refreshes once at once and then
 * enables the timer; Stop halts refreshing but leaves the last snapshot in place.
 * DisplayEntityLock does all its formatting in its constructor, so a row's values never change
 * after it is created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Threading;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Security
{
  public class DisplayEntityLock
  {
    private readonly string _lockedEntityIdList;
    private readonly string _lockedEntityType;
    private readonly string _lockInfo;
    private readonly string _lockInitiated;
    private readonly string _lastRefreshTime;
    private readonly string _lockOwnerLoginName;
    private readonly string _lockOwnerMachineName;
    private readonly int _lockOwnerProcessId;
    private readonly string _lockResult;
    private readonly string _lockOwnerShellId;
    private readonly string _lockCheckoutPath;
    private readonly string _lockedEntityName;

    public DisplayEntityLock(Infrastructure.SoftLocking.Entity.EntityLock entityLock)
    {
      _lockedEntityIdList = Infrastructure.DAC.DACHelper.BuildCommaDelimitedGuidString(entityLock.LockedEntityIdList);
      _lockedEntityType = entityLock.LockedEntityType;
      _lockInfo = entityLock.LockInfo;
      // Both times are converted to local time and formatted with the current culture when the row
      // is built; a row made earlier keeps its old text after a culture or time-zone change.
      _lockInitiated = entityLock.LockInitiated.ToLocalTime().ToString();
      _lastRefreshTime = entityLock.LastRefreshTime.ToLocalTime().ToString();
      _lockOwnerLoginName = entityLock.LockOwnerLoginName;
      _lockOwnerMachineName = entityLock.LockOwnerMachineName;
      _lockOwnerProcessId = entityLock.LockOwnerProcessId;
      _lockResult = GetLockResult(entityLock.LockResult);
      _lockOwnerShellId = entityLock.LockOwnerShellId;
      _lockCheckoutPath = entityLock.LockCheckoutPath;
      _lockedEntityName = entityLock.LockedEntityName;
    }

    public string LockedEntityIdList
    {
      get { return _lockedEntityIdList; }
    }

    public string LockedEntityType
    {
      get { return _lockedEntityType; }
    }

    public string LockInfo
    {
      get { return _lockInfo; }
    }

    public string LockInitiated
    {
      get { return _lockInitiated; }
    }

    public string LastRefreshTime
    {
      get { return _lastRefreshTime; }
    }

    public string LockOwnerLoginName
    {
      get { return _lockOwnerLoginName; }
    }

    public string LockOwnerMachineName
    {
      get { return _lockOwnerMachineName; }
    }

    public int LockOwnerProcessId
    {
      get { return _lockOwnerProcessId; }
    }

    public string LockResult
    {
      get { return _lockResult; }
    }

    public string LockOwnerShellId
    {
      get { return _lockOwnerShellId; }
    }

    public string LockCheckoutPath
    {
      get { return _lockCheckoutPath; }
    }

    public string LockedEntityName
    {
      get { return _lockedEntityName; }
    }

    /// <summary>
    /// Joins the display names of every enum member for which HasFlag is true, in Enum.GetValues
    /// order. For example, with members A and B set, the loop builds "A, B, " and the trim below
    /// gives "A, B"; when nothing matches, the result is an empty string.
    /// </summary>
    private string GetLockResult(Infrastructure.SoftLocking.Entity.LockResult lockResult)
    {
      Foundation.UI.Converters.EnumToDisplayConverter converter = new Foundation.UI.Converters.EnumToDisplayConverter();

      string lockResultString = string.Empty;
      foreach (Infrastructure.SoftLocking.Entity.LockResult value in Enum.GetValues(typeof(Infrastructure.SoftLocking.Entity.LockResult)))
      {
        if (lockResult.HasFlag(value))
        {
          lockResultString += $"{converter.Convert(value, typeof(string), typeof(Infrastructure.SoftLocking.Entity.LockResult), System.Globalization.CultureInfo.InvariantCulture)}, ";
        }
      }

      if (lockResultString.EndsWith(", "))
      {
        // LastIndexOf lands on the trailing separator even if a display name contains a comma,
        // because the appended ", " is always last.
        lockResultString = lockResultString.Remove(lockResultString.LastIndexOf(","), 2);
      }

      return lockResultString;
    }
  }

  public class EntityLocksMonitor
  {
    /// <summary>
    /// The instance is created by the static initializer, so its DispatcherTimer is bound to the
    /// dispatcher of the thread that first touches this class, and ticks run on that thread.
    /// </summary>
    private static EntityLocksMonitor _instance = new EntityLocksMonitor();
    private const int INTERVAL_SECONDS = 10;
    private EntityCollection<DisplayEntityLock> _entityLocks = null;
    private DispatcherTimer _timer = null;

    public static EntityLocksMonitor Instance
    {
      get
      {
        return _instance;
      }
    }

    private EntityLocksMonitor()
    {
      _entityLocks = new EntityCollection<DisplayEntityLock>();
      _timer = new DispatcherTimer();
      _timer.Interval = new TimeSpan(0, 0, INTERVAL_SECONDS);
      _timer.Tick += Timer_Tick;
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      // The new rows are built in a separate list before the shared collection is cleared, so if
      // LockHelper.GetEntityLocks throws, the previous snapshot stays intact instead of being left
      // empty.
      IList<DisplayEntityLock> displayEntityLocks = new List<DisplayEntityLock>();
      foreach (LormeNix.Infrastructure.SoftLocking.Entity.EntityLock entityLock in LockHelper.GetEntityLocks())
      {
        displayEntityLocks.Add(new DisplayEntityLock(entityLock));
      }
      _entityLocks.Clear();
      _entityLocks.AddRange(displayEntityLocks);
    }

    /// <summary>
    /// This is always the same collection instance; refreshes only replace its contents, so callers
    /// can keep and bind to the reference.
    /// </summary>
    public EntityCollection<DisplayEntityLock> CurrentEntityLocks
    {
      get { return _entityLocks; }
    }

    public void Start()
    {
      // Start does nothing while the timer is running; otherwise the direct refresh fills the list
      // at once instead of after the first 10-second interval.
      if (!_timer.IsEnabled)
      {
        Timer_Tick(this, new EventArgs());
        _timer.Start();
      }
    }

    public void Stop()
    {
      if (_timer.IsEnabled)
      {
        _timer.Stop();
      }
    }
  }
}
