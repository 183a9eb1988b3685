using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Component for editing or inserting an <see cref="RangeRule" />
    /// into the database.
    /// </summary>
    public class RangeRuleHandle : AccumulationRuleHandle
    {
        /// <summary>
        /// <see cref="AccumulationRuleHandle.RuleType" />
        /// </summary>
        public override AccumulationRuleType RuleType => AccumulationRuleType.Range;

        /// <summary>
        /// <see cref="RangeRule.Properties" />
        /// </summary>
        public RangeProperties Properties
        {
            get => _properties;

            set
            {
                // Compares with ==, so what counts as a change depends on how RangeProperties
                // defines ==.
                if (value == _properties)
                    return;
                _properties = value;
                OnPropertyChanged(nameof(Properties));
            }
        }

        protected sealed override IAccumulationRuleProperties InterfaceProperties => Properties;

        RangeProperties _properties;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public RangeRuleHandle()
        {
            _properties = new RangeProperties();
        }

        /// <summary>
        /// Used for copy semantics.
        /// </summary>
        public RangeRuleHandle(string name, RangeRuleHandle rule)
            : base(name, rule)
        {
            // Copies the properties so editing the copy leaves the source rule as it was.
            _properties = new RangeProperties(rule.Properties);
        }

        internal RangeRuleHandle(IAccumulationRuleProvider provider)
            : base(provider)
        {
            // When the stored rule is some other type, the handle falls back to default
            // properties.
            _properties = Provider.AccumulationRule is RangeRule rule
                              ? new RangeProperties(rule.Properties)
                              : new RangeProperties();
        }

        /// <summary>
        /// See <see cref="AccumulationRuleHandle.CreateRule" />
        /// </summary>
        /// <returns>An <see cref="RangeRule" /> instance.</returns>
        protected override AccumulationRule CreateRule()
        {
            return new RangeRule(Id, RuleName, SortOrder, Properties);
        }

        /// <summary>
        /// See <see cref="AccumulationRuleHandle.Copy" />
        /// </summary>
        /// <param name="name">The name to assign to the new <see cref="AccumulationRuleHandle" />.</param>
        /// <returns>A <see cref="AccumulationRuleHandle" />.</returns>
        public override AccumulationRuleHandle Copy(string name)
        {
            return new RangeRuleHandle(name, this);
        }

        /// <summary>
        /// <see cref="AccumulationRuleHandle.Initialize()" />
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            Properties = new RangeProperties();
        }

        /// <summary>
        /// See <see cref="AccumulationRuleHandle.Set" />
        /// </summary>
        public override void Set(AccumulationRule value)
        {
            base.Set(value);
            // The properties are copied from value; defaults are used when value is null or
            // not a range rule.
            var rule = value as RangeRule;
            Properties = (rule == null ? new RangeProperties() : new RangeProperties(rule.Properties));
        }
    }
}
