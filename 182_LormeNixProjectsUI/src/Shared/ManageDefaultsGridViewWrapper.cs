/*
 * Wraps a Structure for a defaults grid, taking its export path, its model path and a soft lock on
 * its parent when constructed. The two path properties can be edited and notify listeners only
 * when their value actually changes. The checked-out state is read once when constructed and used
 * for the remote path, while IsStructureCheckedOut asks the manager again on every read.
 */
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using System;

namespace LormeNix.Projects.UI.Shared
{
  public class ManageDefaultsGridViewWrapper : Notifiable
  {
    private readonly Structure _structure;
    private string _exportDirectoryPath;
    private string _modelDirectoryPath;
    /// <summary>
    /// Lock taken for the structure's parent id, not the structure itself, and never refreshed.
    /// </summary>
    private Infrastructure.SoftLocking.Entity.EntityLock _currentLevelLock;
    private readonly bool _isStructureCheckedOut;

    public ManageDefaultsGridViewWrapper(Structure structure)
    {
      _currentLevelLock = LockHelper.GetEntityLock(new System.Collections.Generic.List<Guid>()
        {
          structure.ParentId,
        });
      _structure = structure;
      _exportDirectoryPath = structure.ExportPath.FullPath;

      if (structure.HasModel)
      {
        // Runs only when HasModel is true; otherwise the model path stays null.
        _modelDirectoryPath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FullPath;
      }
      _isStructureCheckedOut = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().IsStructureCheckedOut(_structure, true);
    }

    public Structure Structure => _structure;

    public string ExportDirectoryPath
    {
      get => _exportDirectoryPath;
      set
      {
        // Assigning an equal string raises no PropertyChanged event.
        if (_exportDirectoryPath != value)
        {
          _exportDirectoryPath = value;
          OnPropertyChanged(nameof(ExportDirectoryPath));
        }
      }
    }

    public bool RemotePathVisible => _currentLevelLock.IsLockOwnerCurrentUser;
    /// <summary>
    /// Null when not checked out at construction, even if the lock holds a checkout path.
    /// </summary>
    public string RemoteDirectoryPath => !_isStructureCheckedOut ? null : _currentLevelLock.LockCheckoutPath;
    /// <summary>
    /// Queried fresh on each read, so it can differ from the snapshot behind RemoteDirectoryPath.
    /// </summary>
    public bool IsStructureCheckedOut => ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().IsStructureCheckedOut(_structure, true);

    public string ModelDirectoryPath
    {
      get => _modelDirectoryPath;
      set
      {
        if (_modelDirectoryPath != value)
        {
          _modelDirectoryPath = value;
          OnPropertyChanged(nameof(ModelDirectoryPath));
        }
      }
    }
  }
}
