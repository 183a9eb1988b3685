/*
 * Handles the settings element of configuration blocks by delegating to SettingsBC on a shared
 * data context. Insert copies the parent block's settings into the new block and turns any
 * exception into a TechnicalException broken rule. Delete removes a block's settings through the
 * non-entity BC mapper. The merge and validation members do nothing and return null.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Common.ConfigurationBlocks.Logic
{
    public class SettingsConfigurationBlockElementBC : IConfigurationBlockElementBC
    {
        /// <summary>
        /// Starts as the default context; the setter replaces it and rejects null, so each
        /// SettingsBC created here uses the current value.
        /// </summary>
        private IDataContext _context = DataContextBuilder.DefaultContext;
        #region IBusinessController Members

        public IList<BrokenRule> Insert(IConfigurationBlock block, IConfigurationBlock parentBlock)
        {
            IList<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                var settingsBc = new SettingsBC { DataContext = DataContext };
                settingsBc.CopySettingsBlock(parentBlock.Id, block.Id);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so callers see a failure only through the
                // returned list, which is empty on success.
                brokenRules.Add(new BrokenRule("TechnicalException", null, ex));
            }
            return brokenRules;
        }
        public IList<BrokenRule> Delete(IConfigurationBlock block)
        {
            var settingsBc = NonEntityBCMapper.Instance.GetNonEntityBC(DataContext, typeof(SettingsBC).Name) as SettingsBC;
            // Unlike Insert, exceptions here are not caught, and null is returned instead of a
            // list.
            settingsBc.ExecuteNonEntityBCMethod(SettingsBC.CustomFunction.DeleteSettings, null, block.Id);
            return null;
        }

        public IList<BrokenRule> Merge(IConfigurationBlock source, IConfigurationBlock destination)
        {
            return null;
        }
        public IList<BrokenRule> Merge(IList<BaseEntity> insertedEntities, IList<BaseEntity> updatedEntities, IList<BaseEntity> deletedEntities)
        {
            return null;
        }
        public IList<BrokenRule> ValidateForDatabaseDelete(IConfigurationBlock block)
        {
            return null;
        }
        public IList<BrokenRule> ValidateForDatabaseInsert(IConfigurationBlock block)
        {
            return null;
        }

        public IDataContext DataContext
        {
            get
            {
                return _context;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("DataContext");
                _context = value;
            }
        }

        #endregion
    }
}
