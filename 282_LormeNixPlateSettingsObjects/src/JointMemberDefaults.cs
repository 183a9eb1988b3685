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
    /// The default values for joint branches for a specific joint type.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    sealed public class JointMemberDefaults : XmlSerializableBase, LormeNix.EngineeringApp.IJointMemberDefaults
    {
        /// <summary>
        /// Member defaults with no code (for the serializer).
        /// </summary>
        public JointMemberDefaults()
        {
        }

        /// <summary>
        /// Member defaults for the given member code (part 086's plate defaults copy them so).
        /// </summary>
        public JointMemberDefaults(string code)
        {
            _code = code;
        }

        // BE := 0320
        /// <summary>
        /// The code.
        /// </summary>
        private string _code;

        // BE := 0330
        /// <summary>
        /// The reduce grip area.
        /// </summary>
        private bool _reduceGripArea;

        // BE := 0341
        /// <summary>
        /// The perimeter violation preference.
        /// </summary>
        private int _perimeterViolationPreference;

        // BE := 0350
        /// <summary>
        /// The perimeter violation tolerance.
        /// </summary>
        private float _perimeterViolationTolerance;

        /// <summary>
        /// The minimum bites.
        /// </summary>
        IDictionary<string, int> _minimumBites = new Dictionary<string, int>();

        /// <summary>
        /// The minimum bites.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, int> MinimumBites
        {
            get
            {
                return _minimumBites;
            }
            set
            {
                // Null is replaced by an empty dictionary so the proxy conversion and callers
                // never see a null map.
                _minimumBites = value ?? new Dictionary<string, int>();
            }
        }

        /// <summary>
        /// The minimum bites proxy.
        /// </summary>
        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        [NonSerialized]
        // ReSharper disable once StyleCop.SA1306 - Underscore required for AddReference
        List<KVP<int>> _minimumBitesProxy;

        /// <summary>
        /// Gets or sets the minimum bites proxy.
        /// </summary>
        /// <value>
        /// The minimum bites proxy.
        /// </value>
        [XmlArray(ElementName = "MinimumBites")]
        [XmlArrayItem("Item")]
        public List<KVP<int>> MinimumBitesProxy
        {
            get
            {
                return _minimumBitesProxy;
            }

            set
            {
                _minimumBitesProxy = value;
            }
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code
        {
            get
            {
                return _code;
            }

            set
            {
                _code = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [reduce grip area].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [reduce grip area]; otherwise, <c>false</c>.
        /// </value>
        public bool ReduceGripArea
        {
            get
            {
                return _reduceGripArea;
            }

            set
            {
                _reduceGripArea = value;
            }
        }

        /// <summary>
        /// Gets or sets the perimeter violation preference.
        /// </summary>
        /// <value>
        /// The perimeter violation preference.
        /// </value>
        public int PerimeterViolationPreference
        {
            get
            {
                return _perimeterViolationPreference;
            }

            set
            {
                _perimeterViolationPreference = value;
            }
        }

        /// <summary>
        /// Gets or sets the perimeter violation tolerance.
        /// </summary>
        /// <value>
        /// The perimeter violation tolerance.
        /// </value>
        public float PerimeterViolationTolerance
        {
            get
            {
                return _perimeterViolationTolerance;
            }

            set
            {
                _perimeterViolationTolerance = value;
            }
        }

        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        /// <param name="context">The context.</param>
        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Make sure members are initialized.
            if (_minimumBites == null)
            {
                // Binary deserialization skips field initializers, so a stream without this field
                // leaves it null; routing null through the setter restores an empty dictionary.
                MinimumBites = null;
            }
        }

        /// <summary>
        /// Called when [before XML serialize].
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();
            // The dictionary is marked XmlIgnore, so its entries reach XML only through this
            // key/value list built just before writing.
            _minimumBitesProxy = XmlSerializationHelper.DictionaryToList<string, int>(_minimumBites);
        }

        /// <summary>
        /// Called when [after XML deserialize].
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            // Fills the existing dictionary from the proxy read from XML, and runs before the base
            // hook so that hook sees the restored entries.
            XmlSerializationHelper.ListToDictionary<string, int>(_minimumBitesProxy, _minimumBites);
            base.OnAfterXmlDeserialize();
        }

        public override void OnDoneXmlSerialization()
        {
            // The proxy is only needed while serializing; clearing it avoids a stale copy drifting
            // from the live dictionary.
            _minimumBitesProxy = null;
            base.OnDoneXmlSerialization();
        }
    }
}
