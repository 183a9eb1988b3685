/*
 * Describes one joist hanger as a protobuf-net message tree: a root object holds four optional
 * sections for identity, dimensions, capacities and installation, and installation holds three
 * optional nailing records. Each class is a property bag. Its ProtoMember tags fix the wire field
 * numbers, and its DefaultValue attributes match the field initializers, so a value equal to its
 * default is left out when writing and comes back unchanged when reading. Every class implements
 * IExtensible, so fields it does not recognise are kept in its extension object instead of being
 * dropped, and can be written out again.
 */
using System;
using System.ComponentModel;

using ProtoBuf;

namespace QuadeVan
{
    /// <summary>
    /// The four section properties start null and stay null unless they are assigned or present in
    /// the incoming data, so code reading a deserialized instance must check each one before use.
    /// </summary>
    [ProtoContract]
    [Serializable]
    public class HangerModel : IExtensible
    {
        [ProtoContract]
        [Serializable]
        public class Identity : IExtensible
        {

            /// <summary>
            /// String fields start as empty strings, not null, to match DefaultValue(""), so an
            /// empty model or special is not written to the stream at all.
            /// </summary>
            private string _model = "";
            private string _special = "";
            /// <summary>
            /// Initialized to Manufacturer.Neutral to agree with the property's DefaultValue. If
            /// only one of the two changed, a Neutral value skipped on write would read back as
            /// whatever the initializer holds.
            /// </summary>
            private Manufacturer _manufacturer = Manufacturer.Neutral;
            private IExtension extensionObject;

            [ProtoMember(1)]
            [DefaultValue("")]
            public string model
            {
                get { return _model; }
                set { _model = value; }
            }



            [ProtoMember(2)]
            [DefaultValue("")]
            public string special
            {
                get { return _special; }
                set { _special = value; }
            }


            [ProtoMember(3)]
            [DefaultValue(Manufacturer.Neutral)]
            public Manufacturer manufacturer
            {
                get { return _manufacturer; }
                set { _manufacturer = value; }
            }

            /// <summary>
            /// Gives protobuf-net the lazily created store for unknown fields. With createIfMissing
            /// false, it returns null when no such fields were read.
            /// </summary>
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }


        [ProtoContract]
        [Serializable]
        public class Dimensions : IExtensible
        {
            /// <summary>
            /// Doubles start at 0.0, the declared default, so on the wire a zero dimension cannot
            /// be told apart from one that was never set.
            /// </summary>
            private double _seatLength;
            private double _width;
            private double _height;

            private IExtension extensionObject;

            [ProtoMember(1)]
            [DefaultValue(0.0)]
            public double seatLength
            {
                get { return _seatLength; }
                set { _seatLength = value; }
            }

            [ProtoMember(2)]
            [DefaultValue(0.0)]
            public double width
            {
                get { return _width; }
                set { _width = value; }
            }

            [ProtoMember(3)]
            [DefaultValue(0.0)]
            public double height
            {
                get { return _height; }
                set { _height = value; }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }


        [ProtoContract]
        [Serializable]
        public class Capacities : IExtensible
        {
            private double _maxLoad;
            private double _maxUplift;

            private IExtension extensionObject;

            /// <summary>
            /// Tags 14 and 15 are this message's wire identifiers even though they do not start at
            /// 1; they must stay as they are so data already written with them can still be read.
            /// </summary>
            [ProtoMember(14)]
            [DefaultValue(0.0)]
            public double maxLoad
            {
                get { return _maxLoad; }
                set { _maxLoad = value; }
            }

            [ProtoMember(15)]
            [DefaultValue(0.0)]
            public double maxUplift
            {
                get { return _maxUplift; }
                set { _maxUplift = value; }
            }


            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        }


        [ProtoContract]
        [Serializable]
        public class Nailing : IExtensible
        {
            private string _name = "";
            /// <summary>
            /// quantity starts at 0, matching DefaultValue(0), so a record whose quantity was
            /// omitted on write still reads back as 0.
            /// </summary>
            private int _quantity;

            private IExtension extensionObject;

            [ProtoMember(1)]
            [DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }

            [ProtoMember(2)]
            [DefaultValue(0)]
            public int quantity
            {
                get { return _quantity; }
                set { _quantity = value; }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        }



        [ProtoContract]
        [Serializable]
        public class Installation : IExtensible
        {
            /// <summary>
            /// Each Nailing reference is written as its own nested message. Assigning one object to
            /// two positions writes it twice and reads back two separate instances.
            /// </summary>
            private Nailing _topFlangeNails;
            private Nailing _headerNails;
            private Nailing _joistNails;
            private string _note = "";
            /// <summary>
            /// Defaults to false, so only a true value takes space in the stream.
            /// </summary>
            private bool _webstiffenerRequired;
            private int _installedCostIndex;

            private IExtension extensionObject;



            [ProtoMember(1)]
            [DefaultValue(null)]
            public Nailing topFlangeNails
            {
                get { return _topFlangeNails; }
                set { _topFlangeNails = value; }
            }


            [ProtoMember(2)]
            [DefaultValue(null)]
            public Nailing headerNails
            {
                get { return _headerNails; }
                set { _headerNails = value; }
            }


            [ProtoMember(3)]
            [DefaultValue(null)]
            public Nailing joistNails
            {
                get { return _joistNails; }
                set { _joistNails = value; }
            }


            [ProtoMember(11)]
            [DefaultValue("")]
            public string note
            {
                get { return _note; }
                set { _note = value; }
            }


            [ProtoMember(12)]
            [DefaultValue(false)]
            public bool webstiffenerRequired
            {
                get { return _webstiffenerRequired; }
                set { _webstiffenerRequired = value; }
            }

            /// <summary>
            /// Tag 21 comes after gaps following 3 and 12; a new member needs a tag not already
            /// used in this class.
            /// </summary>
            [ProtoMember(21)]
            [DefaultValue(0)]
            public int installedCostIndex
            {
                get { return _installedCostIndex; }
                set { _installedCostIndex = value; }
            }


            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        }



        private Identity _identity;
        private Dimensions _dimensions;
        private Capacities _capacities;
        private Installation _installation;


        private IExtension extensionObject;

        [ProtoMember(1)]
        [DefaultValue(null)]
        public Identity identity
        {
            get { return _identity; }
            set { _identity = value; }
        }

        [ProtoMember(2)]
        [DefaultValue(null)]
        public Dimensions dimensions
        {
            get { return _dimensions; }
            set { _dimensions = value; }
        }

        [ProtoMember(3)]
        [DefaultValue(null)]
        public Capacities capacities
        {
            get { return _capacities; }
            set { _capacities = value; }
        }

        [ProtoMember(4)]
        [DefaultValue(null)]
        public Installation installation
        {
            get { return _installation; }
            set { _installation = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }
}
