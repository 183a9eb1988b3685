using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// The loadable default values for different joint types.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [PersistentlySerializable]
    sealed public class JointTypeDefaultsCollection : XmlSerializableBase
    {
        /// <summary>
        /// The defaults.
        /// </summary>
        JointTypeDefaults[] _defaults = new JointTypeDefaults[0];

        /// <summary>
        /// Gets or sets the defaults.
        /// </summary>
        /// <value>
        /// The defaults.
        /// </value>
        public JointTypeDefaults[] Defaults
        {
            get
            {
                return _defaults;
            }

            set
            {
                // Null becomes an empty array so the hook loops below always have something to
                // enumerate.
                _defaults = value ?? new JointTypeDefaults[0];
            }
        }

        /// <summary>
        /// Called when [before XML serialize].
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();
            // Forwards each XML hook to every child; null entries are skipped rather than failing
            // the whole write.
            foreach (JointTypeDefaults ob in _defaults)
            {
                ob?.OnBeforeXmlSerialize();
            }
        }

        /// <summary>
        /// Called when [after XML deserialize].
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            // Children are restored before the base hook runs, so it sees fully rebuilt defaults.
            foreach (JointTypeDefaults ob in _defaults)
            {
                ob?.OnAfterXmlDeserialize();
            }

            base.OnAfterXmlDeserialize();
        }

        /// <summary>
        /// Called when [done XML serialization].
        /// </summary>
        public override void OnDoneXmlSerialization()
        {
            // Tells every child to drop its temporary proxy lists once the XML pass has finished.
            foreach (JointTypeDefaults ob in _defaults)
            {
                ob?.OnDoneXmlSerialization();
            }

            base.OnDoneXmlSerialization();
        }
    }
}
