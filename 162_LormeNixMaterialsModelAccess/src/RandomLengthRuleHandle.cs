using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Component for editing or inserting an <see cref="RandomLengthRule" />
    /// into the database.
    /// </summary>
    public class RandomLengthRuleHandle : AccumulationRuleHandle
    {
        /// <summary>
        /// <see cref="AccumulationRuleHandle.RuleType" />
        /// </summary>
        public override AccumulationRuleType RuleType => AccumulationRuleType.RandomLength;

        /// <summary>
        /// <see cref="RandomLengthRule.Properties" />
        /// </summary>
        public LormeNix.Materials.Model.RandomLengthProperties Properties
        {
            get => _properties;

            set
            {
                // Compares with ==, so a new instance with the same contents may still count as a
                // change, depending on how the type defines ==.
                if (value == _properties)
                    return;
                _properties = value;
                OnPropertyChanged(nameof(Properties));
            }
        }

        protected sealed override IAccumulationRuleProperties InterfaceProperties => Properties;

        /// <summary>
        /// The handle owns its own copy of the properties; every constructor builds a new instance.
        /// </summary>
        LormeNix.Materials.Model.RandomLengthProperties _properties;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public RandomLengthRuleHandle()
        {
            _properties = new LormeNix.Materials.Model.RandomLengthProperties();
        }

        /// <summary>
        /// Used for copy semantics.
        /// </summary>
        public RandomLengthRuleHandle(string name, RandomLengthRuleHandle rule)
            : base(name, rule)
        {
            // Copies the properties so editing the copy leaves the source rule as it was.
            _properties = new LormeNix.Materials.Model.RandomLengthProperties(rule.Properties);
        }

        internal RandomLengthRuleHandle(IAccumulationRuleProvider provider)
            : base(provider)
        {
            // When the stored rule is some other type, the handle falls back to default
            // properties.
            _properties = Provider.AccumulationRule is RandomLengthRule rule
                              ? new LormeNix.Materials.Model.RandomLengthProperties(rule.Properties)
                              : new LormeNix.Materials.Model.RandomLengthProperties();
        }

        /// <summary>
        /// See <see cref="AccumulationRuleHandle.CreateRule" />
        /// </summary>
        /// <returns>An <see cref="RandomLengthRule" /> instance.</returns>
        protected override AccumulationRule CreateRule()
        {
            // The properties are passed along into the stored rule.
            return new RandomLengthRule(Id, RuleName, SortOrder, Properties);
        }

        /// <summary>
        /// See <see cref="AccumulationRuleHandle.Copy" />
        /// </summary>
        /// <param name="name">The name to assign to the new <see cref="AccumulationRuleHandle" />.</param>
        /// <returns>A <see cref="AccumulationRuleHandle" />.</returns>
        public override AccumulationRuleHandle Copy(string name)
        {
            return new RandomLengthRuleHandle(name, this);
        }

        /// <summary>
        /// <see cref="AccumulationRuleHandle.Initialize()" />
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            Properties = new LormeNix.Materials.Model.RandomLengthProperties();
        }

        /// <summary>
        /// See <see cref="AccumulationRuleHandle.Set" />
        /// </summary>
        public override void Set(AccumulationRule value)
        {
            base.Set(value);
            // The properties are copied from value; a null value or a rule of another type
            // gives defaults.
            var rule = value as RandomLengthRule;
            Properties = (rule == null ? new LormeNix.Materials.Model.RandomLengthProperties() : new LormeNix.Materials.Model.RandomLengthProperties(rule.Properties));
        }
    }
}
