using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.Common;

namespace LormeNix.ProjectManagement.BusinessEntities.Integration
{
  /// <summary>
  /// This class hold information coming from business entities that are not the Piece
  /// but are related to it and relevant for this application to know
  /// </summary>
  public class ExtendedPieceInformation
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the <see cref="ExtendedPieceInformation"/> class.
    /// </summary>
    /// <param name="materialId">The material id.</param>
    /// <param name="materialCategoryId">The material category id.</param>
    /// <param name="usage">The usage.</param>
    /// <param name="baseUnitsType">Type of the base units.</param>
    /// <param name="manufacturingFacilityId">The manufacturing facility identifier.</param>
    /// <param name="costCategoryId">The cost category identifier.</param>
    public ExtendedPieceInformation(Guid? materialId, Guid? materialCategoryId, string usage, byte baseUnitsType, Guid? manufacturingFacilityId = null, Guid? costCategoryId = null)
    #endregion
    {
      // Every field is readonly and set only here, so an instance cannot change after it is built.
      // The facility and cost category ids stay null when callers leave out the optional
      // arguments.
      _materialId = materialId;
      _materialCategoryId = materialCategoryId;
      // A null or empty usage string becomes the enum's default value instead of being parsed. Any
      // other string goes to EnumHelper.Parse, so a value that matches no StockLengthUsageTypes
      // member is not turned into the default here.
      _usage = !String.IsNullOrEmpty(usage) ? EnumHelper.Parse<StockLengthUsageTypes>(usage) : default(StockLengthUsageTypes);
      _baseUnitsType = baseUnitsType;
      _manufacturingFacilityId = manufacturingFacilityId;
      _costCategoryId = costCategoryId;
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
    /// Gets the usage.
    /// </summary>
    /// <value>The usage.</value>
    public StockLengthUsageTypes Usage
    {
      get { return _usage; }
    }

    /// <summary>
    /// Gets the type of the base units.
    /// </summary>
    /// <value>The type of the base units.</value>
    public byte BaseUnitsType
    {
      get { return _baseUnitsType; }
    }

    /// <summary>
    /// Gets the manufacturing facility id.
    /// </summary>
    /// <value>The manufacturing facility id.</value>
    public Guid? ManufacturingFacilityId
    {
      get { return _manufacturingFacilityId; }
    }

    /// <summary>
    /// Gets the cost category id.
    /// </summary>
    public Guid? CostCategoryId
    {
      get { return _costCategoryId; }
    }
    #endregion

    #region Instance Variables
    private readonly Guid? _materialId;

    private readonly Guid? _materialCategoryId;

    private readonly StockLengthUsageTypes _usage;

    private readonly byte _baseUnitsType;

    private readonly Guid? _manufacturingFacilityId;

    /// <summary>
    /// cost category used to cost material price and labour price.
    /// </summary>
    private readonly Guid? _costCategoryId;
    #endregion
  }
}
