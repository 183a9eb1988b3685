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
    sealed public class JointMemberRules : XmlSerializableBase, LormeNix.EngineeringApp.IJointMemberRules
    {

        // BE := 0400
        /// <summary>
        /// The compression factors.
        /// </summary>
        // ReSharper disable once StyleCop.SA1306
        ForceAndCoverageFactors _compressionFactors;

        /// <summary>
        /// The minimum bites.
        /// </summary>
        IDictionary<string, int> _minimumBites = new Dictionary<string, int>();

        /// <summary>
        /// Gets or sets the minimum bites.
        /// </summary>
        /// <value>
        /// The minimum bites.
        /// </value>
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
        // ReSharper disable once StyleCop.SA1306
        [NonSerialized]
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

        // BE := 0400
        /// <summary>
        /// Gets or sets the compression factors.
        /// </summary>
        /// <value>
        /// The compression factors.
        /// </value>
        public ForceAndCoverageFactors CompressionFactors
        {
            get
            {
                return _compressionFactors;
            }

            set
            {
                _compressionFactors = value;
            }
        }

        /// <summary>
        /// Gets the compression factors.
        /// </summary>
        [XmlIgnore]
        IForceAndCoverageFactors IJointMemberRules.CompressionFactors
        {
            get
            {
                // The explicit interface exposes the concrete factors as the read-only interface
                // type; the public property stays settable for XML.
                return _compressionFactors;
            }
        }

        // BE := 0410
        /// <summary>
        /// Gets or sets the grip routine number.
        /// </summary>
        /// <value>
        /// The grip routine number.
        /// </value>
        public short GripRoutineNumber
        {
            get
            {
                return _gripRoutineNumber;
            }

            set
            {
                _gripRoutineNumber = value;
            }
        }

        // BE := 0410
        /// <summary>
        /// The grip routine number.
        /// </summary>
        short _gripRoutineNumber;

        // BE := 0420
        /// <summary>
        /// Gets or sets the member code.
        /// </summary>
        /// <value>
        /// The member code.
        /// </value>
        public string MemberCode
        {
            get
            {
                return _memberCode;
            }

            set
            {
                _memberCode = value;
            }
        }

        // BE := 0420
        /// <summary>
        /// The member code.
        /// </summary>
        string _memberCode;

        // BE := 0430
        /// <summary>
        /// Gets or sets the metal routine number.
        /// </summary>
        /// <value>
        /// The metal routine number.
        /// </value>
        public short MetalRoutineNumber
        {
            get
            {
                return _metalRoutineNumber;
            }

            set
            {
                _metalRoutineNumber = value;
            }
        }

        // BE := 0430
        /// <summary>
        /// The metal routine number.
        /// </summary>
        short _metalRoutineNumber;

        // BE := 0440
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

        // BE := 0440
        /// <summary>
        /// The reduce grip area.
        /// </summary>
        bool _reduceGripArea;

        // BE := 0450
        /// <summary>
        /// Gets or sets the setup routine number.
        /// </summary>
        /// <value>
        /// The setup routine number.
        /// </value>
        public short SetupRoutineNumber
        {
            get
            {
                return _setupRoutineNumber;
            }

            set
            {
                _setupRoutineNumber = value;
            }
        }

        // BE := 0450
        /// <summary>
        /// The setup routine number.
        /// </summary>
        short _setupRoutineNumber;

        // BE := 0460
        /// <summary>
        /// Gets or sets the tension factors.
        /// </summary>
        /// <value>
        /// The tension factors.
        /// </value>
        public ForceAndCoverageFactors TensionFactors
        {
            get
            {
                return _tensionFactors;
            }

            set
            {
                _tensionFactors = value;
            }
        }

        /// <summary>
        /// Gets the tension factors.
        /// </summary>
        [XmlIgnore]
        IForceAndCoverageFactors IJointMemberRules.TensionFactors
        {
            get
            {
                return _tensionFactors;
            }
        }

        // BE := 0460
        /// <summary>
        /// The tension factors.
        /// </summary>
        ForceAndCoverageFactors _tensionFactors;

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
                // Binary deserialization skips field initializers, so a missing field would stay
                // null; the setter puts back an empty dictionary.
                MinimumBites = null;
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
            _minimumBitesProxy = XmlSerializationHelper.DictionaryToList<string, int>(_minimumBites);
            // The factors are optional and may be null, so the nested hooks are called only when
            // an instance exists.
            _compressionFactors?.OnBeforeXmlSerialize();
            _tensionFactors?.OnBeforeXmlSerialize();
        }

        /// <summary>
        /// Called when [after XML deserialize].
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            // The dictionary must be restored from the proxy before the nested factors and the
            // base hook run, so they see complete data.
            XmlSerializationHelper.ListToDictionary<string, int>(_minimumBitesProxy, _minimumBites);
            _compressionFactors?.OnAfterXmlDeserialize();
            _tensionFactors?.OnAfterXmlDeserialize();
            base.OnAfterXmlDeserialize();
        }

        /// <summary>
        /// Called when [done XML serialization].
        /// </summary>
        public override void OnDoneXmlSerialization()
        {
            // Drops the temporary list; the nested factors get the same cleanup so no object keeps
            // serialization-only state.
            _minimumBitesProxy = null;
            _compressionFactors?.OnDoneXmlSerialization();
            _tensionFactors?.OnDoneXmlSerialization();
            base.OnDoneXmlSerialization();
        }
    }
}
