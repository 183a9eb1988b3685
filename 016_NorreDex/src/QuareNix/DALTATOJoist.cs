/*
 * Protocol Buffers contracts, serialized with protobuf-net, for a list of joist products:
 * JoistData holds the JoistManufacturer records under field 1. Each scalar is kept in a nullable
 * backing field so presence is tracked apart from value. Getters return 0, an empty string or
 * SPECIE_UNKNOWN when a field is unset, and the matching ShouldSerialize method lets protobuf-net
 * write the field only if it was set. Both classes implement IExtensible, so unknown fields read
 * from the wire are kept in extensionData and written back out.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace QuareNix
{
    [ProtoContract]
    public class JoistManufacturer : IExtensible
    {
        private IExtension extensionData;
        private int? _id;
        private string _manufacturer;
        private string _serie;
        private string _product;
        private double? _depth;
        private double? _width;
        private double? _flangeDepth;
        private Specie? _specie;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        // Specie const
        [ProtoContract]
        public enum Specie
        {
            /// <summary>
            /// Enum values go on the wire as these integers, so the numbers must stay stable for
            /// stored data to decode to the same specie.
            /// </summary>
            SPECIE_UNKNOWN = 0,
            SPECIE_DF = 1,
            SPECIE_SPF = 2,
            SPECIE_SYP = 3,
            SPECIE_HF = 4,
            SPECIE_LSL = 5,
            SPECIE_LVL = 6,
            SPECIE_PSL = 7
        }

        /// <summary>
        /// The ProtoMember tag number is each field's identity on the wire, so renumbering or
        /// reusing a tag makes existing serialized data load into the wrong property.
        /// </summary>
        [ProtoMember(1)]
        public int id
        {
            get { return _id.GetValueOrDefault(); }
            set { _id = value; }
        }
        /// <summary>
        /// Assigning 0 still marks the id present and serializable; only Resetid returns it to the
        /// unset state.
        /// </summary>
        public bool ShouldSerializeid() { return _id.HasValue; }
        public void Resetid() { _id = null; }

        [ProtoMember(2)]
        [DefaultValue("")]
        public string manufacturer
        {
            // Reading never yields null: an absent manufacturer reads as an empty string, while
            // ShouldSerializemanufacturer still sees the null and skips the field.
            get { return _manufacturer ?? ""; }
            set { _manufacturer = value; }
        }
        public bool ShouldSerializemanufacturer() { return _manufacturer != null; }
        public void Resetmanufacturer() { _manufacturer = null; }

        [ProtoMember(3)]
        [DefaultValue("")]
        public string serie
        {
            get { return _serie ?? ""; }
            set { _serie = value; }
        }
        public bool ShouldSerializeserie() { return _serie != null; }
        public void Resetserie() { _serie = null; }

        [ProtoMember(4)]
        [DefaultValue("")]
        public string product
        {
            get { return _product ?? ""; }
            set { _product = value; }
        }
        public bool ShouldSerializeproduct() { return _product != null; }
        public void Resetproduct() { _product = null; }

        [ProtoMember(5)]
        public double depth
        {
            get { return _depth.GetValueOrDefault(); }
            set { _depth = value; }
        }
        public bool ShouldSerializedepth() { return _depth.HasValue; }
        public void Resetdepth() { _depth = null; }

        [ProtoMember(6)]
        public double width
        {
            get { return _width.GetValueOrDefault(); }
            set { _width = value; }
        }
        public bool ShouldSerializewidth() { return _width.HasValue; }
        public void Resetwidth() { _width = null; }

        [ProtoMember(7)]
        public double flangeDepth
        {
            get { return _flangeDepth.GetValueOrDefault(); }
            set { _flangeDepth = value; }
        }
        public bool ShouldSerializeflangeDepth() { return _flangeDepth.HasValue; }
        public void ResetflangeDepth() { _flangeDepth = null; }

        [ProtoMember(8, IsRequired= false)]
        [DefaultValue(Specie.SPECIE_UNKNOWN)]
        public Specie specie
        {
            get { return _specie.GetValueOrDefault(); }
            set { _specie = value; }
        }
        public bool ShouldSerializespecie() { return _specie.HasValue; }
        public void Resetspecie() { _specie = null; }
    }

    [ProtoContract]
    public class JoistData : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1)]
        public List<JoistManufacturer> joistColl { get; } = new List<JoistManufacturer>();
    }
}
