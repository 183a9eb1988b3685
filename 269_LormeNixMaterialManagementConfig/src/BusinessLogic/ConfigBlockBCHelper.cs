/*
 * Connects configuration-block lifecycle requests to the costing-material stored procedures in
 * ConfigBlockDACHelper, using the data context handed to GetInstance. The two-block overload of
 * InitializingMMSObjectsForNewBlock works out whether the new block's organization lies below the
 * source block's organization, then passes that flag and both block ids to the Guid overload. The
 * Guid overload runs the copy and turns a failed copy into an exception, while the delete method
 * returns the procedure's success flag as it is.
 */
using System;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.ConfigurationBlocks.BusinessLogic
{
    /// <summary>
    /// Copies and removes the configuration block specific material data between the configuration block and
    /// the database layer.
    /// </summary>
    public class ConfigBlockBCHelper : ISupportsDataContext
   {
      #region Non-Public Members

      private IDataContext _dataContext;

      /// <summary>
      /// The constructor is private, so instances come only from GetInstance, which sets
      /// DataContext before the helper is returned.
      /// </summary>
      private ConfigBlockBCHelper()
      {
      }
      #endregion

      #region ISupportsDataContext Members

      public IDataContext DataContext
      {
         get { return _dataContext; }
         set { _dataContext = value; }
      }

      public virtual void Initialize()
      {
      }

      #endregion

      #region Methods
      public static ConfigBlockBCHelper GetInstance(IDataContext context)
      {
          return new ConfigBlockBCHelper()
                 {
                     DataContext = context
                 };
      }

      /// <summary>
      /// Returns true only when the delete procedure's return code is 0; errors thrown by the data
      /// layer are rethrown rather than turned into false.
      /// </summary>
      public bool DatabaseDeleteMaterialEntitiesInBlock(Guid blocksId)
      {
          return ConfigBlockDACHelper.ConfigBlock_DeleteCostingMaterials(DataContext, blocksId);
      }



      public void InitializingMMSObjectsForNewBlock(Guid newBlocksId, Guid copyingFromBlocksId, bool isCopyFromHigherOrganization)
      {
          // A nonzero return code from the copy procedure becomes an InvalidOperationException,
          // which callers such as the element BC turn into a broken rule.
          if (!ConfigBlockDACHelper.ConfigBlock_CopyCostingMaterials(DataContext, newBlocksId, copyingFromBlocksId))
              throw new InvalidOperationException("Copying the costing materials to the new configuration block failed.");
      }

      public void InitializingMMSObjectsForNewBlock(ConfigurationBlock newBlock, ConfigurationBlock copyingFromBlock)
      {
          // The direct cast throws InvalidCastException if the source block's Organization is not
          // the business-entity Organization type.
          bool isCopyFromHigherOrganization = CheckContained((Common.BusinessEntities.BusinessOrganizationConfiguration.Organization)copyingFromBlock.Organization, newBlock.OrganizationId);
          InitializingMMSObjectsForNewBlock(newBlock.Id, copyingFromBlock.Id, isCopyFromHigherOrganization);
      }

      /// <summary>
      /// Depth-first search of the whole child tree below parent; parent itself is never compared,
      /// so a block from the same organization yields false. Example: A has child B, B has child C;
      /// searching A for C checks B, recurses into B and matches C, returning true. A null
      /// ChildOrganizations is treated as a leaf.
      /// </summary>
      bool CheckContained(Common.BusinessEntities.BusinessOrganizationConfiguration.Organization parent, Guid id)
      {
          if (parent.ChildOrganizations != null)
          {
              foreach (var child in parent.ChildOrganizations)
              {
                  Common.BusinessEntities.BusinessOrganizationConfiguration.Organization busOrgChild = (Common.BusinessEntities.BusinessOrganizationConfiguration.Organization)child;
                  if (busOrgChild.Id == id)
                      return true;
                  if (CheckContained(busOrgChild, id))
                      return true;
              }
          }
          return false;
      }
      #endregion
   }
}
