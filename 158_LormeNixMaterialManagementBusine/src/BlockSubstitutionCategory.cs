using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A substitution category as a configuration block uses it: whether stock is checked, and the
    /// block's substitution rules of the category in their order.
    /// </summary>
    [Serializable]
    public class BlockSubstitutionCategory : CacheableEntity
    {
        private readonly Guid _substitutionCategoriesId;
        private readonly Guid _configurationBlockId;
        private readonly bool _isCheckStock;
        private readonly List<BlockSubstitutionRule> _blockSubstitutionRules = new List<BlockSubstitutionRule>();

        public BlockSubstitutionCategory(Guid id, Guid substitutionCategoriesId, Guid configurationBlockId, bool isCheckStock, SqlBinary timestamp)
            : base(id)
        {
            _substitutionCategoriesId = substitutionCategoriesId;
            _configurationBlockId = configurationBlockId;
            _isCheckStock = isCheckStock;
            TimeStamp = timestamp;
        }

        public Guid SubstitutionCategoriesId => _substitutionCategoriesId;

        public Guid ConfigurationBlockId => _configurationBlockId;

        public bool IsCheckStock => _isCheckStock;

        public IConfigurationBlock ConfigurationBlock { get; set; }

        public SubstitutionCategory SubstitutionCategory { get; set; }

        /// <summary>
        /// The live list of the category's rules in the block.
        /// </summary>
        public List<BlockSubstitutionRule> GetBlockSubstitutionRules() => _blockSubstitutionRules;
    }
}
