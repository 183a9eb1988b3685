using System;
using System.Data.SqlTypes;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A substitution rule at its place in a block's substitution category: rules sort by their
    /// order, and an inactive one is skipped.
    /// </summary>
    [Serializable]
    public class BlockSubstitutionRule : CacheableEntity, IComparable<BlockSubstitutionRule>
    {
        private readonly Guid _blockSubstitutionCategoriesId;
        private readonly Guid _substitutionRulesId;
        private readonly bool _isActive;
        private readonly int _order;
        private readonly Guid _configurationBlockId;

        public BlockSubstitutionRule(Guid id, Guid blockSubstitutionCategoriesId, Guid substitutionRulesId, bool isActive, int order, Guid configurationBlockId, SqlBinary timestamp)
            : base(id)
        {
            _blockSubstitutionCategoriesId = blockSubstitutionCategoriesId;
            _substitutionRulesId = substitutionRulesId;
            _isActive = isActive;
            _order = order;
            _configurationBlockId = configurationBlockId;
            TimeStamp = timestamp;
        }

        public Guid BlockSubstitutionCategoriesId => _blockSubstitutionCategoriesId;

        public Guid SubstitutionRulesID => _substitutionRulesId;

        public bool IsActive => _isActive;

        public int Order => _order;

        public Guid ConfigurationBlockId => _configurationBlockId;

        public IConfigurationBlock ConfigurationBlock { get; set; }

        public SubstitutionRule SubstitutionRule { get; set; }

        public int CompareTo(BlockSubstitutionRule other) => other == null ? 1 : _order.CompareTo(other._order);
    }
}
