using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Component for editing or inserting an <see cref="StockLengthOptimizationRule" />
    /// into the database.
    /// </summary>
    public sealed class StockLengthOptimizationRuleHandle : AccumulationRuleHandle
    {
        /// <summary>
        /// <see cref="AccumulationRuleHandle.RuleType" />
        /// </summary>
        public override AccumulationRuleType RuleType => AccumulationRuleType.StockLengthOptimization;

        /// <summary>
        /// <see cref="StockLengthOptimizationRule.Properties" />
        /// </summary>
        public PreconfiguredRuleProperties Properties
        {
            get => _properties;

            set
            {
                // Only a different instance counts as a change, even when its contents are equal.
                if (ReferenceEquals(value, _properties))
                    return;
                _properties = value;
                OnPropertyChanged(nameof(Properties));
            }
        }

        protected sealed override IAccumulationRuleProperties InterfaceProperties => Properties;

        PreconfiguredRuleProperties _properties;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public StockLengthOptimizationRuleHandle()
        {
            _properties = new PreconfiguredRuleProperties();
        }

        /// <summary>
        /// Used for copy semantics.
        /// </summary>
        public StockLengthOptimizationRuleHandle(string name, StockLengthOptimizationRuleHandle rule)
            : base(name, rule)
        {
            // Copies the properties so edits to the copy leave the source alone.
            _properties = new PreconfiguredRuleProperties(rule.Properties);
        }

        internal StockLengthOptimizationRuleHandle(IAccumulationRuleProvider provider)
            : base(provider)
        {
            // When the stored rule is some other type, the handle falls back to default
            // properties.
            _properties = Provider.AccumulationRule is StockLengthOptimizationRule rule
                              ? new PreconfiguredRuleProperties(rule.Properties)
                              : new PreconfiguredRuleProperties();
        }

        /// <summary>
        /// See <see cref="AccumulationRuleHandle.CreateRule" />
        /// </summary>
        /// <returns>An <see cref="StockLengthOptimizationRule" /> instance.</returns>
        protected override AccumulationRule CreateRule()
        {
            // Only id, name and sort order are passed to the stored rule; the properties are left
            // out.
            return new StockLengthOptimizationRule(Id, RuleName, SortOrder);
        }

        /// <summary>
        /// See <see cref="AccumulationRuleHandle.Copy" />
        /// </summary>
        /// <param name="name">The name to assign to the new <see cref="AccumulationRuleHandle" />.</param>
        /// <returns>A <see cref="AccumulationRuleHandle" />.</returns>
        public override AccumulationRuleHandle Copy(string name)
        {
            return new StockLengthOptimizationRuleHandle(name, this);
        }

        /// <summary>
        /// <see cref="AccumulationRuleHandle.Initialize()" />
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            Properties = new PreconfiguredRuleProperties();
        }

        /// <summary>
        /// See <see cref="AccumulationRuleHandle.Set" />
        /// </summary>
        public override void Set(AccumulationRule value)
        {
            base.Set(value);
            // The properties are copied from value; when value is null or of another type the
            // handle falls back to default properties.
            var rule = value as StockLengthOptimizationRule;
            Properties = rule == null ? new PreconfiguredRuleProperties() : new PreconfiguredRuleProperties(rule.Properties);
        }
    }
}
