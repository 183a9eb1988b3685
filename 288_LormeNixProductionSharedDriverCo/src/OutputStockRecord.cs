namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
  using System;

  /// <summary>
  /// Stock length a member is cut from, and whether that stock arrives already cut.
  /// </summary>
  [Serializable]
  public class OutputStockRecord : IOutputStockRecord
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputStockRecord() 
    {
    }

    /// <summary>
    /// Constructs an <see cref="OutputStockRecord"/> by copying the parameters of another one.
    /// </summary>
    /// <param name="stockRecord">An <see cref="OutputStockRecord"/>.</param>
    public OutputStockRecord(IOutputStockRecord stockRecord)
    {
      // Takes the interface, so any IOutputStockRecord implementation can be copied into this
      // concrete type. Both fields are value types.
      StockLength = stockRecord.StockLength;
      IsPrecut = stockRecord.IsPrecut;
    }

    #endregion Constructor

    /// <summary>
    /// Gets or sets the length of the stock.
    /// </summary>
    public double StockLength { get; set; }

    /// <summary>
    /// Gets or sets whether the stock needs to be cut or not.
    /// </summary>
    public bool IsPrecut { get; set; }

    #region Methods

    /// <summary>
    /// Creates a deep copy of the current instance of this object.
    /// </summary>
    /// <returns>A deep clone of this <see cref="IOutputStockRecord"/>.</returns>
    public IOutputStockRecord Clone()
    {
      return new OutputStockRecord(this);
    }

    #endregion Methods
  }
}
