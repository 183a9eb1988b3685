using System;
using System.Collections.Generic;
using LormeNix.Common.ConfigurationBlockComponent.DataAccess;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.ConfigurationBlockComponent
{
    /// <summary>
    /// 	Configuration block item business component (Root type only)
    /// </summary>
    /// <typeparam name = "TEntity"></typeparam>
    public class ConfigurationBlockItemBC<TEntity> : RootEntityBC<TEntity> where TEntity : BaseEntity, IConfigurationBlockItem, ICacheable
    {

        /// <summary>
        /// 	Clone a configuration block with new organization
        /// </summary>
        /// <param name = "sourceBlock">Source block</param>
        /// <param name = "newBlock">Configuration Block with organization information</param>
        /// <returns>A list of broken rules; count = 0 for finished; count > 0 when duplicating errored out</returns>
        public IList<BrokenRule> CopyItemsToNewBlock(IConfigurationBlock sourceBlock, IConfigurationBlock newBlock)
        {
            // Looks up the ids of items whose parent is the source block, using the
            // ConfigurationBlock type as the parent kind.
            Guid[] ids = GetIdsByParent(typeof(ConfigurationBlock), sourceBlock.Id);
            
            //Get all configuration block items
            if (ids == null || ids.Length == 0) return new List<BrokenRule>();

            // Passes null dependent ids, so only the items found under the source block are
            // copied.
            return CopyItemsToNewBlock(newBlock, ids, null);
        }
        public IList<BrokenRule> CopyItemsToNewBlock(IConfigurationBlock newBlock, Guid[] entityGuids, Guid[] dependentEntityGuids)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                // If DAC is not a ConfigurationBlockItemDAC of this entity type, dac is null and
                // the call below throws; the catch turns that into a broken rule.
                ConfigurationBlockItemDAC<TEntity> dac = DAC as ConfigurationBlockItemDAC<TEntity>;
                if (dac.CopyBlockItemsToNewBlock(entityGuids, dependentEntityGuids, newBlock.Id) == false)
                {
                    // The rule name is "CopyFailed" followed by the entity type name, for example
                    // "CopyFailedSetting" for TEntity named Setting.
                    brokenRules.Add(new BrokenRule("CopyFailed" + typeof(TEntity).Name));
                }
            }
            catch (Exception e)
            {
                if (brokenRules == null)
                {
                    brokenRules = new List<BrokenRule>();
                }
                // Any exception is returned as a broken rule rather than thrown, so callers must
                // check the count.
                brokenRules.Add(HandleException(e));
            }
            return brokenRules;
        }
    }
}
