using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.EngineeringApp;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;
using static LormeNix.EngineeringInterfaces.XmlSerializationHelper;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// The default values for joints of a specific joint or truss type.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    sealed public class JointTypeRules : XmlSerializableBase, LormeNix.EngineeringApp.IJointTypeRules
    {
        /// <summary>
        /// The minimum plate sizes.
        /// </summary>
        IDictionary<string, int> _minimumPlateSizes = new Dictionary<string, int>();

        /// <summary>
        /// Gets or sets the minimum plate sizes.
        /// </summary>
        /// <value>
        /// The minimum plate sizes.
        /// </value>
        [XmlIgnore]
        public IDictionary<string, int> MinimumPlateSizes
        {
            get
            {
                return _minimumPlateSizes;
            }
            set
            {
                // Null becomes an empty dictionary so the proxy conversion always has a source.
                _minimumPlateSizes = value ?? new Dictionary<string, int>();
            }
        }

        /// <summary>
        /// The minimum plate sizes.
        /// </summary>
        [NonSerialized]
        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        List<KVP<int>> _minimumPlateSizesProxy;

        /// <summary>
        /// Gets or sets the minimum plate sizes.
        /// </summary>
        /// <value>
        /// The minimum plate sizes.
        /// </value>
        [XmlArray(ElementName = "MinimumPlateSizes")]
        [XmlArrayItem("Item")]
        public List<KVP<int>> MinimumPlateSizesProxy
        {
            get
            {
                return _minimumPlateSizesProxy;
            }

            set
            {
                _minimumPlateSizesProxy = value;
            }
        }

        /// <summary>
        /// The allow asymmetric y.
        /// </summary>
        bool _allowAsymmetricY;

        /// <summary>
        /// Gets or sets a value indicating whether [allow asymmetric y].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow asymmetric y]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowAsymmetricY
        {
            get
            {
                return _allowAsymmetricY;
            }

            set
            {
                _allowAsymmetricY = value;
            }
        }

        /// <summary>
        /// The allow asymmetric x.
        /// </summary>
        bool _allowAsymmetricX;

        /// <summary>
        /// Gets or sets a value indicating whether [allow asymmetric x].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow asymmetric x]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowAsymmetricX
        {
            get
            {
                return _allowAsymmetricX;
            }

            set
            {
                _allowAsymmetricX = value;
            }
        }

        /// <summary>
        /// The apply chord bite.
        /// </summary>
        bool _applyChordBite;

        /// <summary>
        /// Gets or sets a value indicating whether [apply chord bite].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [apply chord bite]; otherwise, <c>false</c>.
        /// </value>
        public bool ApplyChordBite
        {
            get
            {
                return _applyChordBite;
            }

            set
            {
                _applyChordBite = value;
            }
        }

        /// <summary>
        /// The description.
        /// </summary>
        string _description;

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// The name.
        /// </summary>
        string _name;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// The acronym.
        /// </summary>
        string _acronym;

        /// <summary>
        /// Gets or sets the acronym.
        /// </summary>
        /// <value>
        /// The acronym.
        /// </value>
        public string Acronym
        {
            get
            {
                return _acronym;
            }

            set
            {
                _acronym = value;
            }
        }

        /// <summary>
        /// The include moments.
        /// </summary>
        short _includeMoments;

        /// <summary>
        /// Gets or sets the include moments.
        /// </summary>
        /// <value>
        /// The include moments.
        /// </value>
        public short IncludeMoments
        {
            get
            {
                return _includeMoments;
            }

            set
            {
                _includeMoments = value;
            }
        }

        /// <summary>
        /// The joint member rules.
        /// </summary>
        JointMemberRules[] _jointMemberRules = new JointMemberRules[0];

        /// <summary>
        /// Gets or sets the joint member rules.
        /// </summary>
        /// <value>
        /// The joint member rules.
        /// </value>
        public JointMemberRules[] Members
        {
            get
            {
                return _jointMemberRules;
            }

            set
            {
                // Null becomes an empty array so the hook loops can enumerate without a null
                // check.
                _jointMemberRules = value ?? new JointMemberRules[0];
            }
        }

        /// <summary>
        /// Gets the joint member rules.
        /// </summary>
        IEnumerable<IJointMemberRules> IJointTypeRules.Members
        {
            get
            {
                // Array covariance lets the concrete rule array serve as the interface sequence
                // without copying.
                return _jointMemberRules;
            }
        }

        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        /// <param name="context">The context.</param>
        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Make sure members are properly initialized.
            if (_minimumPlateSizes == null)
            {
                // Binary deserialization skips field initializers; each null field missing from
                // the stream is reset to its empty default through the setter.
                MinimumPlateSizes = null;
            }

            if (_jointMemberRules == null)
            {
                Members = null;
            }
        }

        /// <summary>
        /// Called when [before XML serialize].
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();
            // The XmlIgnore dictionary is written only through this list, so it must be rebuilt
            // before each XML write.
            _minimumPlateSizesProxy = XmlSerializationHelper.DictionaryToList<string, int>(_minimumPlateSizes);
            foreach (JointMemberRules ob in _jointMemberRules)
            {
                ob?.OnBeforeXmlSerialize();
            }
        }

        /// <summary>
        /// Called when [after XML deserialize].
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            // The dictionary and member rules are restored before the base hook, so it sees
            // completed data.
            XmlSerializationHelper.ListToDictionary<string, int>(_minimumPlateSizesProxy, _minimumPlateSizes);
            foreach (JointMemberRules ob in _jointMemberRules)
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
            // Drops the temporary list and lets each member rule drop its own.
            _minimumPlateSizesProxy = null;
            foreach (JointMemberRules ob in _jointMemberRules)
            {
                ob?.OnDoneXmlSerialization();
            }

            base.OnDoneXmlSerialization();
        }
    }
}
