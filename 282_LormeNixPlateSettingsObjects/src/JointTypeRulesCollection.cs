using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// The rules collection.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [PersistentlySerializable]
    sealed public class JointTypeRulesCollection : XmlSerializableBase
    {
        /// <summary>
        /// The rules.
        /// </summary>
        JointTypeRules[] _rules = new JointTypeRules[0];

        /// <summary>
        /// Gets or sets the rules.
        /// </summary>
        /// <value>
        /// The rules.
        /// </value>
        public JointTypeRules[] Rules
        {
            get
            {
                return _rules;
            }

            set
            {
                // Null becomes an empty array so the hook loops can always enumerate it.
                _rules = value ?? new JointTypeRules[0];
            }
        }

        /// <summary>
        /// Called when [before XML serialize].
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();
            // Forwards the hook to each rule set; null entries are skipped.
            foreach (JointTypeRules ob in _rules)
            {
                ob?.OnBeforeXmlSerialize();
            }
        }

        /// <summary>
        /// Called when [after XML deserialize].
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            foreach (JointTypeRules ob in _rules)
            {
                // Children are restored first, so the base hook runs on fully rebuilt rules.
                ob?.OnAfterXmlDeserialize();
            }

            base.OnAfterXmlDeserialize();
        }

        /// <summary>
        /// Called when [done XML serialization].
        /// </summary>
        public override void OnDoneXmlSerialization()
        {
            foreach (JointTypeRules ob in _rules)
            {
                // Lets each rule set release its temporary proxy lists after the XML pass.
                ob?.OnDoneXmlSerialization();
            }

            base.OnDoneXmlSerialization();
        }
    }
}
