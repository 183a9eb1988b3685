using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.EngineeringApp;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using static LormeNix.EngineeringInterfaces.XmlSerializationHelper;
using OrientationsProxyList = System.Collections.Generic.List<LormeNix.PlateSettings.Objects.OrientationData>;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// The default values for joints of a specific joint or truss type.
    ///
    /// This is a port of the original plate settings "rules" which reside in
    /// the common infrastruction.
    ///
    /// Note that many of these VB6 and VB.NET objects used read-only
    /// properties in support of serialization. These same properties must be
    /// read/write for XML serialization support to work.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    sealed public class JointTypeDefaults : XmlSerializableBase, LormeNix.EngineeringApp.IJointTypeDefaults
    {
        /// <summary>
        /// Joint type defaults with no members (for the serializer).
        /// </summary>
        public JointTypeDefaults()
        {
        }

        /// <summary>
        /// Joint type defaults over the given members (part 086's plate defaults copy them so).
        /// </summary>
        public JointTypeDefaults(JointMemberDefaults[] members)
        {
            Member = members;
        }

        // BE: 0260
        /// <summary>
        /// The minimum plate sizes.
        /// </summary>
        IDictionary<string, int> _minimumPlateSizes = new Dictionary<string, int>();

        /// <summary>
        /// The minimum plate sizes.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, int> MinimumPlateSizes
        {
            get
            {
                return _minimumPlateSizes;
            }
            set
            {
                // Null becomes an empty dictionary so the proxy conversion never has to handle a
                // null source.
                _minimumPlateSizes = value ?? new Dictionary<string, int>();
            }
        }

        /// <summary>
        /// The minimum plate sizes.
        /// </summary>
        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        [NonSerialized]
        // ReSharper disable once StyleCop.SA1306
        List<KVP<int>> _minimumPlateSizesProxy;

        /// <summary>
        /// Gets or sets the minimum plate sizes.
        /// </summary>
        /// <value>
        /// The minimum plate sizes.
        /// </value>
        [XmlArray("MinimumPlateSizes")]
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

        // BE: 0270
        /// <summary>
        /// The member.
        /// </summary>
        JointMemberDefaults[] _member = new JointMemberDefaults[0];

        /// <summary>
        /// Gets or sets the member.
        /// </summary>
        /// <value>
        /// The member.
        /// </value>
        public JointMemberDefaults[] Member
        {
            get
            {
                return _member;
            }

            set
            {
                // Null becomes an empty array so the foreach loops in the XML hooks never need a
                // null check on the array itself.
                _member = value ?? new JointMemberDefaults[0];
            }
        }

        /// <summary>
        /// Gets the member.
        /// </summary>
        [XmlIgnore]
        IEnumerable<IJointMemberDefaults> IJointTypeDefaults.Member
        {
            get
            {
                // Arrays are covariant, so the member array is returned directly as the interface
                // sequence with no copy.
                return _member;
            }
        }

        // BE: 0280
        /// <summary>
        /// The orientations.
        /// </summary>
        IEnumerable<IOrientationData> _orientations = Enumerable.Empty<IOrientationData>();

        /// <summary>
        /// Gets or sets the orientations.
        /// </summary>
        /// <value>
        /// The orientations.
        /// </value>
        [XmlIgnore]
        public IEnumerable<IOrientationData> Orientations
        {
            get
            {
                return _orientations;
            }
            set
            {
                // Null becomes an empty sequence; the XML hooks enumerate this field and cast each
                // item.
                _orientations = value ?? Enumerable.Empty<IOrientationData>();
            }
        }

        /// <summary>
        /// The orientations.
        /// </summary>
        [NonSerialized]
        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        // ReSharper disable once StyleCop.SA1306
        OrientationsProxyList _orientationsProxy;

        /// <summary>
        /// Gets or sets the orientations.
        /// </summary>
        /// <value>
        /// The orientations.
        /// </value>
        [XmlArray("Orientations")]
        [XmlArrayItem("Item")]
        public List<OrientationData> OrientationsProxy
        {
            get
            {
                return _orientationsProxy;
            }
            set
            {
                _orientationsProxy = value;
            }
        }

        // BE: 0285
        /// <summary>
        /// The preferred plate types.
        /// </summary>
        IList<string> _preferredPlateTypes = new List<string>();

        /// <summary>
        /// Gets or sets the preferred plate types.
        /// </summary>
        /// <value>
        /// The preferred plate types.
        /// </value>
        [XmlIgnore]
        public IList<string> PreferredPlateTypes
        {
            get
            {
                return _preferredPlateTypes;
            }
            set
            {
                // Null becomes an empty list so the proxy copy before XML writing always has a
                // source.
                _preferredPlateTypes = value ?? new List<string>();
            }
        }

        /// <summary>
        /// Gets the preferred plate types.
        /// </summary>
        [XmlIgnore]
        IEnumerable<string> IJointTypeDefaults.PreferredPlateTypes
        {
            get
            {
                return _preferredPlateTypes;
            }
        }

        /// <summary>
        /// The preferred plate types proxy.
        /// </summary>
        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        [NonSerialized]
        // ReSharper disable once StyleCop.SA1306
        List<string> _preferredPlateTypesProxy;

        /// <summary>
        /// Gets or sets the preferred plate types proxy.
        /// </summary>
        /// <value>
        /// The preferred plate types proxy.
        /// </value>
        [XmlArray("PreferredPlateTypes")]
        [XmlArrayItem("Item")]
        public List<string> PreferredPlateTypesProxy
        {
            get
            {
                return _preferredPlateTypesProxy;
            }

            set
            {
                _preferredPlateTypesProxy = value;
            }
        }

        // BE := 0290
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

        // BE := 0300
        /// <summary>
        /// The allow perimeter violations.
        /// </summary>
        bool _allowPerimeterViolations;

        /// <summary>
        /// Gets or sets a value indicating whether [allow perimeter violations].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow perimeter violations]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowPerimeterViolations
        {
            get
            {
                return _allowPerimeterViolations;
            }

            set
            {
                _allowPerimeterViolations = value;
            }
        }

        // BE := 0310
        /// <summary>
        /// The i perim viol orient.  Perimeter violation orientation.
        /// </summary>
        int _iPerimViolOrient;

        /// <summary>
        /// Gets the i perimeter viol orient.
        /// </summary>
        public int iPerimViolOrient
        {
            get
            {
                return _iPerimViolOrient;
            }

            set
            {
                _iPerimViolOrient = value;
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
            if (_member == null)
            {
                // Binary deserialization skips field initializers, so each collection missing from
                // the stream is null here; routing null through its setter puts back the empty
                // default.
                Member = null;
            }

            if (_orientations == null)
            {
                Orientations = null;
            }

            if (_preferredPlateTypes == null)
            {
                PreferredPlateTypes = null;
            }

            if (_minimumPlateSizes == null)
            {
                MinimumPlateSizes = null;
            }
        }

        /// <summary>
        /// Called when [before serialize].
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();
            // Orientations, preferred plate types and plate sizes are XmlIgnore behind interface
            // types; they reach XML only through these concrete proxy lists.
            _minimumPlateSizesProxy = XmlSerializationHelper.DictionaryToList<string, int>(_minimumPlateSizes);
            // The cast requires every stored orientation to be an OrientationData; any other
            // IOrientationData implementation throws InvalidCastException here.
            _orientationsProxy = new OrientationsProxyList(_orientations.Cast<OrientationData>());
            _preferredPlateTypesProxy = new List<string>(_preferredPlateTypes);

            foreach (JointMemberDefaults ob in _member)
            {
                ob?.OnBeforeXmlSerialize();
            }

            // Runs after the proxy is built, so the orientation hooks cover exactly the items that
            // will be written.
            foreach (OrientationData orientation in _orientationsProxy)
            {
                orientation?.OnBeforeXmlSerialize();
            }
        }

        /// <summary>
        /// Called when [after deserialize].
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            // The proxy is null when the XML had no MinimumPlateSizes element; this call receives
            // that null proxy as it stands.
            XmlSerializationHelper.ListToDictionary<string, int>(_minimumPlateSizesProxy, _minimumPlateSizes);
            foreach (JointMemberDefaults ob in _member)
            {
                ob?.OnAfterXmlDeserialize();
            }

            // The orientations proxy stays null when the XML has no Orientations element, hence
            // the guard.
            if (_orientationsProxy != null)
            {
                foreach (OrientationData orientation in _orientationsProxy)
                {
                    orientation?.OnAfterXmlDeserialize();
                }
            }

            // A null proxy falls through the setters to empty collections, so a document lacking
            // these elements still yields non-null properties.
            Orientations = _orientationsProxy;
            PreferredPlateTypes = _preferredPlateTypesProxy;
            base.OnAfterXmlDeserialize();
        }

        /// <summary>
        /// Called when [done XML serialization].
        /// </summary>
        public override void OnDoneXmlSerialization()
        {
            // The orientation proxy is cleared only after its items are cleaned up, since the loop
            // below still needs it.
            _minimumPlateSizesProxy = null;
            _preferredPlateTypesProxy = null;
            foreach (JointMemberDefaults ob in _member)
            {
                ob?.OnDoneXmlSerialization();
            }

            if (_orientationsProxy != null)
            {
                foreach (OrientationData orientation in _orientationsProxy)
                {
                    orientation?.OnDoneXmlSerialization();
                }

                _orientationsProxy = null;
            }

            base.OnDoneXmlSerialization();
        }
    }
}
