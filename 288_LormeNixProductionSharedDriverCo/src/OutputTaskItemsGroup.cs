namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.Common;
  using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Batch group of task items, processed in BatchGroupSequence order, with the productions to
  /// track.
  /// </summary>
  [Serializable]
  public class OutputTaskItemsGroup : IOutputTaskItemsGroup
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputTaskItemsGroup()
    {
    }

    /// <summary>
    /// Constructs a new <see cref="OutputTaskItemsGroup"/> from another.
    /// </summary>
    /// <param name="itemsGroup">An <see cref="OutputTaskItemsGroup"/>.</param>
    public OutputTaskItemsGroup(OutputTaskItemsGroup itemsGroup)
    {
      BatchGroupId = itemsGroup.BatchGroupId;
      BatchGroupSequence = itemsGroup.BatchGroupSequence;
      GroupName = itemsGroup.GroupName;
      // Each task item is cloned into a new list, so edits to the copied group do not reach the
      // source items. A null list stays null.
      TaskItemsList = itemsGroup.TaskItemsList?.Select(item => item.Clone()).ToList();
      GroupType = itemsGroup.GroupType;
      // Production entries are cloned the same way, each through its own Clone.
      ProductionList = itemsGroup.ProductionList?.Select(production => production.Clone()).ToList();
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// The identifier of the batch group relative to the batch.
    /// </summary>
    public int BatchGroupId { get; set; }

    /// <summary>
    /// The sequence of the group items to be processed.
    /// </summary>
    public int BatchGroupSequence { get; set; }

    /// <summary>
    /// The name of the group based on the task item group type.
    /// </summary>
    public string GroupName { get; set; }

    /// <summary>
    /// The list of task items.
    /// </summary>
    public IEnumerable<IOutputTaskItem> TaskItemsList { get; set; }

    /// <summary>
    /// The type of the group of task items.
    /// </summary>
    public TaskGroupType GroupType { get; set; }

    /// <summary>
    /// The list of productions to be tracked.
    /// </summary>
    public IEnumerable<IOutputProductionTracking> ProductionList { get; set; }

    #endregion Properties

    /// <summary>
    /// Creates a deep copy of the current instance of this object.
    /// </summary>
    /// <returns>A deep clone of this <see cref="IOutputTaskItemsGroup"/>.</returns>
    public IOutputTaskItemsGroup Clone()
    {
      return new OutputTaskItemsGroup(this);
    }
  }
}
