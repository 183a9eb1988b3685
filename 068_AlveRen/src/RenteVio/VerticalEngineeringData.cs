/*
 * Defines five protobuf-net messages of engineering numbers: a vertical data set of nineteen
 * doubles; span and bearing results, each keyed by an int index; a per-plane result; and a column
 * result that nests two plane results. Every scalar is optional with a zero default, so zeros are
 * omitted from the encoding and read back as zero from the field initial values. Tag numbers are
 * grouped with gaps, and the binary form holds only these numbers, so they must stay fixed. Each
 * type keeps unknown fields in an extension store for round trips.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace RenteVio
{
    /// <summary>
    /// Vertical Engineering Data
    /// </summary>
    [Serializable]
    [ProtoContract(Name=@"VerticalEngineeringData")]
    public class VerticalEngineeringData : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Ten backing fields for tags 1 to 10. Each starts at 0.0, matching its DefaultValue, so a
        /// freshly constructed object writes no bytes for them.
        /// </summary>
        private double _EccX;
        private double _EccY;
        private double _lex;
        private double _ley;
        private double _Kf;
        private double _Ke;
        private double _slendernessRatioX;
        private double _slendernessRatioY;
        private double _c;
        private double _KZ;

        /// <summary>
        /// Nine more backing fields, for tags 50 to 58, which also start at 0.0.
        /// </summary>
        private double _mE;
        private double _mEyy;
        private double _Exx05;
        private double _Eyy05;
        private double _Ixx;
        private double _Iyy;
        private double _Fcex;
        private double _Fcey;
        private double _Fbe;

        /// <summary>
        /// Unknown-field store; it stays null until GetExtensionObject is asked to create it.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        public VerticalEngineeringData() {
        }
        
        /// <summary>
        /// EccX and EccY take tags 1 and 2. Moving either to another number would make older
        /// encoded data land in the wrong property or end up in the extension store.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name=@"EccX", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double EccX
        {
            get { return _EccX; }
            set { _EccX = value; }
        }
        
        [ProtoMember(2, IsRequired = false, Name=@"EccY", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double EccY
        {
            get { return _EccY; }
            set { _EccY = value; }
        }
        
        /// <summary>
        /// The setters store the value as given, with no range check, so negative, NaN or infinite
        /// values are kept and encoded like any other double; this holds for every property in this
        /// file.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name=@"lex", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double lex
        {
            get { return _lex; }
            set { _lex = value; }
        }
        
        [ProtoMember(4, IsRequired = false, Name=@"ley", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double ley
        {
            get { return _ley; }
            set { _ley = value; }
        }
        
        /// <summary>
        /// Tags 5 and 6. Like every getter here, these return the stored field with no computation,
        /// so nothing in these types derives one value from another.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name=@"Kf", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Kf
        {
            get { return _Kf; }
            set { _Kf = value; }
        }
        
        [ProtoMember(6, IsRequired = false, Name=@"Ke", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Ke
        {
            get { return _Ke; }
            set { _Ke = value; }
        }
        
        /// <summary>
        /// slendernessRatioX and slendernessRatioY (tags 7 and 8) are stored values, not computed
        /// from lex, ley or the section members below; any consistency between them is up to the
        /// code that sets them.
        /// </summary>
        [ProtoMember(7, IsRequired = false, Name=@"slendernessRatioX", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double slendernessRatioX
        {
            get { return _slendernessRatioX; }
            set { _slendernessRatioX = value; }
        }
        
        [ProtoMember(8, IsRequired = false, Name=@"slendernessRatioY", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double slendernessRatioY
        {
            get { return _slendernessRatioY; }
            set { _slendernessRatioY = value; }
        }
        
        /// <summary>
        /// Tag 9. A zero here is never written, so a reader cannot tell a computed zero from a
        /// field the writer never set.
        /// </summary>
        [ProtoMember(9, IsRequired = false, Name=@"c", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double c
        {
            get { return _c; }
            set { _c = value; }
        }
        
        /// <summary>
        /// Tag 10 closes the first block. Tags 11 to 49 are unused by this message, so new fields
        /// can take them without touching existing tags.
        /// </summary>
        [ProtoMember(10, IsRequired = false, Name=@"KZ", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double KZ
        {
            get { return _KZ; }
            set { _KZ = value; }
        }

        /// <summary>
        /// Tag 50 starts the second block. Its Name is mE, as on HorizontalEngineeringData, but
        /// there mE is tag 1; the two are separate messages with their own tag spaces.
        /// </summary>
        [ProtoMember(50, IsRequired = false, Name=@"mE", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double mE
        {
            get { return _mE; }
            set { _mE = value; }
        }


        /// <summary>
        /// Tag 51 follows mE directly, so a new member placed between them in the source needs an
        /// unused number; renumbering 51 to 58 would break stored data.
        /// </summary>
        [ProtoMember(51, IsRequired = false, Name = @"mEyy", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double mEyy {
            get { return _mEyy; }
            set { _mEyy = value; }
        }

        /// <summary>
        /// Exx05 has the same name as a member of HorizontalEngineeringData but sits on tag 52
        /// instead of 5, so bytes from one type do not decode into the same-named property of the
        /// other.
        /// </summary>
        [ProtoMember(52, IsRequired = false, Name=@"Exx05", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Exx05
        {
            get { return _Exx05; }
            set { _Exx05 = value; }
        }
        
        [ProtoMember(53, IsRequired = false, Name=@"Eyy05", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Eyy05
        {
            get { return _Eyy05; }
            set { _Eyy05 = value; }
        }
        
        /// <summary>
        /// Ixx and Iyy are on tags 54 and 55. A tiny value such as 1e-12 is still written, because
        /// only an exact 0 equals the default.
        /// </summary>
        [ProtoMember(54, IsRequired = false, Name=@"Ixx", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Ixx
        {
            get { return _Ixx; }
            set { _Ixx = value; }
        }
        
        [ProtoMember(55, IsRequired = false, Name=@"Iyy", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Iyy
        {
            get { return _Iyy; }
            set { _Iyy = value; }
        }
        
        /// <summary>
        /// Fcex and Fcey (tags 56 and 57) are serialized separately, so one can be present in the
        /// data while the other reads back as 0.
        /// </summary>
        [ProtoMember(56, IsRequired = false, Name=@"Fcex", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Fcex
        {
            get { return _Fcex; }
            set { _Fcex = value; }
        }
        
        [ProtoMember(57, IsRequired = false, Name=@"Fcey", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Fcey
        {
            get { return _Fcey; }
            set { _Fcey = value; }
        }
        
        /// <summary>
        /// Fbe on tag 58 is the highest tag here; a new field must avoid 1 to 10 and 50 to 58.
        /// </summary>
        [ProtoMember(58, IsRequired = false, Name=@"Fbe", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Fbe
        {
            get { return _Fbe; }
            set { _Fbe = value; }
        }

        /// <summary>
        /// Lets protobuf-net keep tags it does not map, such as a field on tag 11 written by a
        /// wider contract, so re-encoding the object writes them back.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// EngineeringSpanResult
    /// </summary>
    [Serializable]
    [ProtoContract(Name=@"EngineeringSpanResult")]
    public class EngineeringSpanResult : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Only index is an int; the other twelve fields are doubles, and all start at zero, like
        /// their DefaultValue attributes.
        /// </summary>
        private int _index;
        private double _designSpanLength;
        private double _moment;
        private double _unbracedLengthPos;
        private double _unbracedLengthNeg;
        private double _shearLeft;
        private double _shearRight;
        private double _shearRedLeft;
        private double _shearRedRight;
        private double _deflectionTotal;
        private double _deflectionNeg;
        private double _deflectionLive;
        private double _deflectionLiveNeg;
        private ProtoBuf.IExtension extensionObject;

        public EngineeringSpanResult() {
        }
        
        /// <summary>
        /// Written as a varint on tag 1. An index of 0 is omitted and reads back as 0, while a
        /// negative index such as -1 costs ten bytes, because int32 varints are sign-extended to 64
        /// bits.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name=@"index", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }
        
        /// <summary>
        /// designSpanLength is tag 2. Tags 3 to 10 are unused, and the remaining members are
        /// grouped by tens: 11 to 13, 21 to 24 and 31 to 34.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name=@"designSpanLength", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double designSpanLength
        {
            get { return _designSpanLength; }
            set { _designSpanLength = value; }
        }
        
        /// <summary>
        /// Tags 11 to 13. moment and the two unbraced lengths are independent values; the setters
        /// enforce no relation between the Pos and Neg lengths.
        /// </summary>
        [ProtoMember(11, IsRequired = false, Name=@"moment", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double moment
        {
            get { return _moment; }
            set { _moment = value; }
        }
        
        [ProtoMember(12, IsRequired = false, Name=@"unbracedLengthPos", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double unbracedLengthPos
        {
            get { return _unbracedLengthPos; }
            set { _unbracedLengthPos = value; }
        }
        
        [ProtoMember(13, IsRequired = false, Name=@"unbracedLengthNeg", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double unbracedLengthNeg
        {
            get { return _unbracedLengthNeg; }
            set { _unbracedLengthNeg = value; }
        }
        
        /// <summary>
        /// Tags 21 to 24 hold left and right values as separate fields, so a result can carry a
        /// left shear while the right one stays 0 and is omitted.
        /// </summary>
        [ProtoMember(21, IsRequired = false, Name=@"shearLeft", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double shearLeft
        {
            get { return _shearLeft; }
            set { _shearLeft = value; }
        }
        
        [ProtoMember(22, IsRequired = false, Name=@"shearRight", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double shearRight
        {
            get { return _shearRight; }
            set { _shearRight = value; }
        }
        
        /// <summary>
        /// shearRedLeft and shearRedRight (tags 23 and 24) are stored beside shearLeft and
        /// shearRight and are not derived from them here.
        /// </summary>
        [ProtoMember(23, IsRequired = false, Name=@"shearRedLeft", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double shearRedLeft
        {
            get { return _shearRedLeft; }
            set { _shearRedLeft = value; }
        }
        
        [ProtoMember(24, IsRequired = false, Name=@"shearRedRight", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double shearRedRight
        {
            get { return _shearRedRight; }
            set { _shearRedRight = value; }
        }
        
        /// <summary>
        /// Tags 31 to 34 close the message; deflectionTotal and deflectionLive each have a Neg
        /// companion on the next tag number.
        /// </summary>
        [ProtoMember(31, IsRequired = false, Name=@"deflectionTotal", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double deflectionTotal
        {
            get { return _deflectionTotal; }
            set { _deflectionTotal = value; }
        }
        
        [ProtoMember(32, IsRequired = false, Name=@"deflectionNeg", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double deflectionNeg
        {
            get { return _deflectionNeg; }
            set { _deflectionNeg = value; }
        }
        
        [ProtoMember(33, IsRequired = false, Name=@"deflectionLive", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double deflectionLive
        {
            get { return _deflectionLive; }
            set { _deflectionLive = value; }
        }
        
        [ProtoMember(34, IsRequired = false, Name=@"deflectionLiveNeg", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double deflectionLiveNeg
        {
            get { return _deflectionLiveNeg; }
            set { _deflectionLiveNeg = value; }
        }

        /// <summary>
        /// Keeps unmapped tags, such as one in the unused 3 to 10 range, across a decode and
        /// re-encode.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// EngineeringBearingResult
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"EngineeringBearingResult")]
        public class EngineeringBearingResult : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Uses the same tag grouping as EngineeringSpanResult: index on 1, moment on 11, and
        /// reaction and uplift on 21 and 22.
        /// </summary>
        private int _index;
        private double _moment;
        private double _reaction;
        private double _uplift;
        private ProtoBuf.IExtension extensionObject;

        public EngineeringBearingResult() {
        }
        
        /// <summary>
        /// Tag 1 reads as 0 when absent, so a bearing at index 0 and one whose writer never set
        /// index decode the same.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name=@"index", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }
        
        [ProtoMember(11, IsRequired = false, Name=@"moment", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double moment
        {
            get { return _moment; }
            set { _moment = value; }
        }
        
        [ProtoMember(21, IsRequired = false, Name=@"reaction", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double reaction
        {
            get { return _reaction; }
            set { _reaction = value; }
        }
        
        /// <summary>
        /// uplift is stored apart from reaction: setting one never changes the other, and a zero
        /// uplift is not written.
        /// </summary>
        [ProtoMember(22, IsRequired = false, Name=@"uplift", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double uplift
        {
            get { return _uplift; }
            set { _uplift = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// EngineeringPlaneResult
    /// </summary>
    [Serializable]
    [ProtoContract(Name=@"EngineeringPlaneResult")]
        public class EngineeringPlaneResult : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Four doubles: three on tags 1 to 3 and combined on 11, leaving 4 to 10 unused.
        /// </summary>
        private double _bending;
        private double _shear;
        private double _deflection;
        private double _combined;
        private ProtoBuf.IExtension extensionObject;
        
        public EngineeringPlaneResult() {
        }
        
        [ProtoMember(1, IsRequired = false, Name=@"bending", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double bending
        {
            get { return _bending; }
            set { _bending = value; }
        }
        
        [ProtoMember(2, IsRequired = false, Name = @"shear", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double shear
        {
            get { return _shear; }
            set { _shear = value; }
        }
        
        [ProtoMember(3, IsRequired = false, Name=@"deflection", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double deflection
        {
            get { return _deflection; }
            set { _deflection = value; }
        }
        
        /// <summary>
        /// combined is stored, not calculated from bending, shear and deflection; reading it
        /// returns only what was last set or decoded.
        /// </summary>
        [ProtoMember(11, IsRequired = false, Name=@"combined", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double combined
        {
            get { return _combined; }
            set { _combined = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// EngineeringColumnResult
    /// </summary>
    [Serializable]
    [ProtoContract(Name=@"EngineeringColumnResult")]
        public class EngineeringColumnResult : ProtoBuf.IExtensible
    {
        /// <summary>
        /// The nested plane results start null, unlike the double fields, so frontback and
        /// leftright are absent until assigned.
        /// </summary>
        private EngineeringPlaneResult _frontback;
        private EngineeringPlaneResult _leftright;
        private double _reaction;
        private double _compression;
        private double _combined;
        private ProtoBuf.IExtension extensionObject;
        
        public EngineeringColumnResult() {
        }
        
        /// <summary>
        /// Encoded as a length-delimited nested message on tag 1. A null value writes nothing and a
        /// reader leaves it null, so code reading frontback.bending must check for null first.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name=@"frontback", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public EngineeringPlaneResult frontback
        {
            get { return _frontback; }
            set { _frontback = value; }
        }
        
        /// <summary>
        /// leftright is a separate EngineeringPlaneResult on tag 2 and can be present while
        /// frontback is null. Assigning one instance to both shares it in memory, but on the wire
        /// each is written as its own copy.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name=@"leftright", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public EngineeringPlaneResult leftright
        {
            get { return _leftright; }
            set { _leftright = value; }
        }
        
        /// <summary>
        /// reaction, compression and combined sit on tags 11 to 13, beside the two planes; combined
        /// here is a separate value from the combined field inside each plane.
        /// </summary>
        [ProtoMember(11, IsRequired = false, Name=@"reaction", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double reaction
        {
            get { return _reaction; }
            set { _reaction = value; }
        }
        
        [ProtoMember(12, IsRequired = false, Name=@"compression", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double compression
        {
            get { return _compression; }
            set { _compression = value; }
        }
        
        [ProtoMember(13, IsRequired = false, Name=@"combined", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double combined
        {
            get { return _combined; }
            set { _combined = value; }
        }

        /// <summary>
        /// Keeps unmapped tags so they survive a round trip through this column result.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
