using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.Integration
{
  /// <summary>
  /// This class hold information coming from business entities that are not the Item (Top chord, Bottom chord, Cripple...)
  /// but are related to it and relevant for this application to know.
  /// </summary>
  public class ExtendedItemInformation
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the <see cref="ExtendedItemInformation"/> class.
    /// </summary>
    /// <param name="materialId">The material id.</param>
    /// <param name="materialCategoryId">The material category Id.</param>
    /// <param name="stockLength">Length of the stock.</param>
    /// <param name="usage">The usage.</param>
    /// <param name="pricing">The pricing information.</param>
    /// <param name="totalQuantity">The total quantity of pieces.</param>
    public ExtendedItemInformation(Guid? materialId, Guid? materialCategoryId, float? stockLength, string usage, Pricing pricing, int totalQuantity)
    #endregion
    {
      _materialId = materialId;
      _materialCategoryId = materialCategoryId;
      // A null stock length is stored as 0, so callers cannot tell a missing length from a real
      // zero.
      _stockLength = stockLength ?? 0;
      // A null or empty usage string becomes the enum's default value, while any other string is
      // parsed into StockLengthUsageTypes.
      _usage = !String.IsNullOrEmpty(usage) ? EnumHelper.Parse<StockLengthUsageTypes>(usage) : default(StockLengthUsageTypes);
      _pricing = pricing;
      _totalQuantity = totalQuantity;
    }

    #region Properties
    /// <summary>
    /// Gets the material id.
    /// </summary>
    /// <value>The material id.</value>
    public Guid? MaterialId
    {
      get { return _materialId; }
    }

    /// <summary>
    /// Gets the material category id.
    /// </summary>
    /// <value>The material category id.</value>
    public Guid? MaterialCategoryId
    {
      get { return _materialCategoryId; }
    }

    /// <summary>
    /// Gets the length of the stock.
    /// </summary>
    /// <value>The length of the stock.</value>
    public float StockLength
    {
      get { return _stockLength; }
    }

    /// <summary>
    /// Gets the usage.
    /// </summary>
    /// <value>The usage.</value>
    public StockLengthUsageTypes Usage
    {
      get { return _usage; }
    }

    /// <summary>
    /// Gets the pricing information.
    /// </summary>
    /// <value>The pricing.</value>
    public Pricing Pricing
    {
      get { return _pricing; }
    }

    /// <summary>
    /// Gets the total quantity of pieces.
    /// </summary>
    /// <value>The total quantity.</value>
    public int TotalQuantity
    {
      get { return _totalQuantity; }
    }
    #endregion

    #region Instance Variables
    private readonly Guid? _materialId;

    private readonly Guid? _materialCategoryId;

    private readonly float _stockLength;

    private readonly StockLengthUsageTypes _usage;

    private readonly Pricing _pricing;

    private readonly int _totalQuantity;
    #endregion
  }
}
