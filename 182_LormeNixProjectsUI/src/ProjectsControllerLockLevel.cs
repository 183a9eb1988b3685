using System;
using LormeNix.Management.Diagnostics;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// The lock of the level the shell is on (the counterpart of <c>UnlockLevel</c>).
    /// </summary>
    public sealed partial class ProjectsController
    {
        /// <summary>
        /// Locks the selected entity for editing. A held edit lock on the same entity is kept; a
        /// lock on another entity, or one that is not an edit lock, is released first. Returns
        /// whether the level now holds an edit lock; the status bar shows the lock's message.
        /// </summary>
        private bool LockLevel()
        {
            Log.Trace("ProjectsController.LockLevel|start|");
            var entity = _cachedSelectedObject as BaseEntity;
            if (entity == null || entity.Id == Guid.Empty)
            {
                UnlockLevel();
                return false;
            }

            if (_currentLevelLock != null)
            {
                if (_currentLevelLock.LockedEntityId == entity.Id && _currentLevelLock.IsEditLock)
                {
                    return true;
                }

                UnlockLevel();
            }

            _currentLevelLock = LockHelper.LockEntity(entity.Id, ShellId.ToString(), entity.GetType(), 1);
            if (_currentLevelLock == null)
            {
                DisplayMessageInStatusBar();
                return false;
            }

            _previousLockResult = _currentLevelLock.LockResult;
            _currentLevelLock.PropertyChanged += OnEntityLockPropertyChanged;
            DisplayMessageInStatusBar();
            Log.Debug("ProjectsController.LockLevel|Level locked|");
            return _currentLevelLock.IsEditLock;
        }
    }
}
