using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.Integration
{
  /// <summary>
  /// This class hold the information related to Group
  /// This information may be used to create the job information
  /// </summary>
  public class JobContainer
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="JobContainer"/> class.
    /// </summary>
    public JobContainer(GroupType groupType)
    #endregion
    {
      // The group type is fixed at construction and later decides whether Groups filters its
      // contents.
      _groupType = groupType;
      _groups = new List<GroupData>();
      // Items are keyed by id together with ItemType, so an item and a service with the same
      // numeric id are stored as separate entries.
      _extendedGroups = new Dictionary<long, ExtendedGroupInformation>();
      _extendedItems = new Dictionary<Tuple<long, ItemType>, ExtendedItemInformation>();
      _extendedPieces = new Dictionary<long, ExtendedPieceInformation>();
    }

    #region Properties
    /// <summary>
    /// Gets the type of the groups that were retrieved.
    /// </summary>
    /// <value>The type of the group.</value>
    public GroupType GroupType => _groupType;

    /// <summary>
    /// Gets the groups information
    /// </summary>
    public IEnumerable<GroupData> Groups
    {
      get
      {
        //Structure/Banding delivery only
        if (_groupType is GroupType.Delivery)
        {
          return _groups.Where(g => g.Packs.First().Items.Any());
        }

        // Every other group type returns the list as added, including empty groups.
        return _groups;
      }
    }

    #endregion

    /// <summary>
    /// Adds a group.
    /// </summary>
    /// <param name="group">The group.</param>
    public void AddGroup(GroupData group)
    {
      // There is no duplicate check, so adding the same group twice lists it twice.
      _groups.Add(group);
    }

    /// <summary>
    /// Adds the extended information for specified group.
    /// </summary>
    /// <param name="id">The group id.</param>
    /// <param name="orderTransactionDeliveryNotes">The order transaction delivery notes.</param>
    /// <param name="hideDelivery">if set to <c>true</c> [hide delivery].</param>
    /// <param name="companyProfilesId">The company profiles id.</param>
    /// <param name="jobCategoryId">The job category id.</param>
    public void AddExtendedGroupInformation(long id, string orderTransactionDeliveryNotes, bool hideDelivery, Guid companyProfilesId, Guid jobCategoryId)
    {
      // Dictionary.Add throws if the group id was already added. Unlike the item and piece adders,
      // this one does not skip duplicates.
      _extendedGroups.Add(id, new ExtendedGroupInformation(orderTransactionDeliveryNotes, hideDelivery, companyProfilesId, jobCategoryId));
    }

    /// <summary>
    /// Adds the extended information for item.
    /// </summary>
    /// <param name="id">The item id.</param>
    /// <param name="type">The type of item.</param>
    /// <param name="materialId">The material id.</param>
    /// <param name="materialCategoryId">The material category Id.</param>
    /// <param name="stockLength">Length of the stock.</param>
    /// <param name="usage">The usage.</param>
    /// <param name="pricing">The pricing information.</param>
    /// <param name="totalQuantity">The total quantity of pieces.</param>
    public void AddExtendedItemInformation(long id, ItemType type, Guid? materialId, Guid? materialCategoryId, float? stockLength, string usage, Pricing pricing, int totalQuantity)
    {
      var itemId = new Tuple<long, ItemType>(id, type);
      // The first entry for an id and type pair wins, and later calls with the same key are
      // ignored without any error.
      if (!_extendedItems.ContainsKey(itemId))
      {
        _extendedItems.Add(itemId, new ExtendedItemInformation(materialId, materialCategoryId, stockLength, usage, pricing, totalQuantity));
      }
    }

    /// <summary>
    /// Adds the extended information for piece.
    /// </summary>
    /// <param name="id">The piece id.</param>
    /// <param name="materialId">The piece material id.</param>
    /// <param name="materialCategoryId">The piece material category id.</param>
    /// <param name="usage">The usage.</param>
    /// <param name="basedUnitsType">Type of the based units.</param>
    /// <param name="manufacturingFacilityId">The manufacturing facility id.</param>
    /// <param name="costCategoryId">The cost category id.</param>
    public void AddExtendedPieceInformation(long id, Guid? materialId, Guid? materialCategoryId, string usage, byte basedUnitsType, Guid? manufacturingFacilityId = null, Guid? costCategoryId = null)
    {
      // The first entry for a piece id wins, and later duplicates are dropped without any error.
      if (!_extendedPieces.ContainsKey(id))
      {
        _extendedPieces.Add(id, new ExtendedPieceInformation(materialId, materialCategoryId, usage, basedUnitsType, manufacturingFacilityId, costCategoryId));
      }
    }

    /// <summary>
    /// Adds the extended information for specified service.
    /// </summary>
    /// <param name="id">The service id.</param>
    /// <param name="pricing">The pricing information.</param>
    /// <param name="totalQuantity">The total quantity of pieces.</param>
    public void AddExtendedServiceInformation(long id, Pricing pricing, int totalQuantity)
    {
      // Services carry no material, stock length or usage. Passing an empty usage string gives the
      // default usage. This uses Add, so a service id already present, including one added through
      // AddExtendedItemInformation with ItemType.Service, throws.
      _extendedItems.Add(new Tuple<long, ItemType>(id, ItemType.Service), new ExtendedItemInformation(null, null, null, string.Empty, pricing, totalQuantity));
    }

    /// <summary>
    /// Gets the extended group information.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    /// <returns>The extended group information.</returns>
    public ExtendedGroupInformation GetExtendedGroupInformation(long groupId)
    {
      // A missing id throws rather than returning null, so callers must have added the information
      // first.
      if (!_extendedGroups.TryGetValue(groupId, out var info))
      {
        throw new KeyNotFoundException("Extended group information was not found");
      }
      return info;
    }

    /// <summary>
    /// Gets the extended item information.
    /// </summary>
    /// <param name="itemId">The item id.</param>
    /// <param name="itemType">The type of item.</param>
    /// <returns>The extended item information.</returns>
    public ExtendedItemInformation GetExtendedItemInformation(long itemId, ItemType itemType)
    {
      // The lookup needs both the id and the same ItemType that was used when the entry was added.
      if (!_extendedItems.TryGetValue(new Tuple<long, ItemType>(itemId, itemType), out var info))
      {
        throw new KeyNotFoundException("Extended item information was not found");
      }
      return info;
    }

    /// <summary>
    /// Gets the extended piece information.
    /// </summary>
    /// <param name="pieceId">The piece id.</param>
    /// <returns>The extended piece information.</returns>
    public ExtendedPieceInformation GetExtendedPieceInformation(long pieceId)
    {
      if (!_extendedPieces.TryGetValue(pieceId, out var pieceInformation))
      {
        throw new KeyNotFoundException("Extended piece information was not found");
      }
      return pieceInformation;
    }

    #region Instance Variables

    /// <summary>
    /// This is the group type
    /// </summary>
    private readonly GroupType _groupType;
      
    /// <summary>
    /// This is the group information collection
    /// </summary>
    private readonly List<GroupData> _groups;

    /// <summary>
    /// Additional information about each group.
    /// </summary>
    private readonly Dictionary<long, ExtendedGroupInformation> _extendedGroups;

    /// <summary>
    /// Additional information about each item.
    /// </summary>
    private readonly Dictionary<Tuple<long, ItemType>, ExtendedItemInformation> _extendedItems;

    /// <summary>
    /// Additional information about each piece.
    /// </summary>
    private readonly Dictionary<long, ExtendedPieceInformation> _extendedPieces;
    #endregion
  }
}
