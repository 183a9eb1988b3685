namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
  using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
  using System;

  /// <summary>
  /// One unit of work for the drivers: an assembly record and what must be fitted to it.
  /// </summary>
  [Serializable]
  public class OutputTaskItem : IOutputTaskItem
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputTaskItem()
    {
    }

    /// <summary>
    /// Constructs a new <see cref="OutputTaskItem"/> from another.
    /// </summary>
    /// <param name="taskItem">An <see cref="OutputTaskItem"/>.</param>
    public OutputTaskItem(OutputTaskItem taskItem)
    {
      ItemId = taskItem.ItemId;
      // The record clones itself through its own virtual Clone, so a derived record such as a
      // truss bundle record keeps its type and extra fields. Null stays null.
      AssemblyRecord = taskItem.AssemblyRecord?.Clone();
      Fitting = taskItem.Fitting;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// The identifier of the task item.
    /// </summary>
    public long ItemId { get; set; }

    /// <summary>
    /// The details of the assembly.
    /// </summary>
    public IOutputAssemblyRecord AssemblyRecord { get; set; }

    /// <summary>
    /// The details of what needs to be fit to the assembly.
    /// </summary>
    public FittingRequirement Fitting { get; set; }

    #endregion Properties

    /// <summary>
    /// Creates a deep copy of the current instance of this object.
    /// </summary>
    /// <returns>A deep clone of this <see cref="IOutputTaskItem"/>.</returns>
    public IOutputTaskItem Clone()
    {
      return new OutputTaskItem(this);
    }
  }
}
