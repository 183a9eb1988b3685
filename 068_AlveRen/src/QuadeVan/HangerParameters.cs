/*
 * Carries hanger parameters as protobuf-net contracts: a root HangerParameters with an optional
 * joist and header plus locale, duration, style and manufacturer choices. Joist and Header each
 * hold an optional Member that describes the piece by species, assembly, cross-section, quantity
 * and flange depth. On top of that, the joist holds load, uplift, slope and skew, and the header
 * holds its position and wall-sheathing details. Every nested enum gives explicit ProtoEnum
 * values, and these integers, not the member names or their order, are what go on the wire. No
 * class has behaviour: callers or a protobuf-net decode set each value, and unknown tags survive
 * in per-class extension storage.
 */
using ProtoBuf;

namespace QuadeVan
{
    [ProtoContract(Name = "HangerParameters")]
    [global::System.Serializable]
    public partial class HangerParameters : IExtensible
    {
        /// <summary>
        /// Serialized as its integer Value. Any is 0, so it is both the default and the one style
        /// that is never written.
        /// </summary>
        [ProtoContract(Name = @"Style")]
        public enum Style
        {
            [ProtoEnum(Name = @"Any", Value = 0)]
            Any = 0,

            [ProtoEnum(Name = @"FaceMount", Value = 1)]
            FaceMount = 1,

            [ProtoEnum(Name = @"TopFlange", Value = 2)]
            TopFlange = 2,
        }

        /// <summary>
        /// Locale values are pinned at 0 and 1 on the wire. Reordering the members is harmless as
        /// long as each keeps its Value, but changing a Value changes what stored messages mean.
        /// </summary>
        [ProtoContract(Name = @"Locale")]
        public enum Locale
        {
            [ProtoEnum(Name = @"US", Value = 0)]
            US = 0,

            [ProtoEnum(Name = @"CA", Value = 1)]
            CA = 1,
        }

        /// <summary>
        /// Joist and header start null and are skipped while null. A decoded instance may lack
        /// either one, so readers must check before use.
        /// </summary>
        private HangerParameters.Joist _joist = null;
        [ProtoMember(1, IsRequired = false, Name = @"joist", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public HangerParameters.Joist joist
        {
            get => _joist;
            set => _joist = value;
        }
        private HangerParameters.Header _header = null;
        [ProtoMember(2, IsRequired = false, Name = @"header", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public HangerParameters.Header header
        {
            get => _header;
            set => _header = value;
        }
        /// <summary>
        /// US is 0 and matches DefaultValue, so US is never written and an absent field decodes as
        /// US.
        /// </summary>
        private HangerParameters.Locale _locale = HangerParameters.Locale.US;
        [ProtoMember(11, IsRequired = false, Name = @"locale", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(HangerParameters.Locale.US)]
        public HangerParameters.Locale locale
        {
            get => _locale;
            set => _locale = value;
        }
        /// <summary>
        /// As with locale, the initializer and DefaultValue name the same member, so an omitted
        /// duration field reads back unchanged. If the two differed, a value equal to the attribute
        /// would be skipped on write and replaced by the initializer on read.
        /// </summary>
        private LoadDuration _loadDuration = LoadDuration.Load100;
        [ProtoMember(12, IsRequired = false, Name = @"loadDuration", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(LoadDuration.Load100)]
        public LoadDuration loadDuration
        {
            get => _loadDuration;
            set => _loadDuration = value;
        }
        /// <summary>
        /// Uplift duration follows the same rule, on tag 13.
        /// </summary>
        private UpliftDuration _upliftDuration = UpliftDuration.Uplift100;
        [ProtoMember(13, IsRequired = false, Name = @"upliftDuration", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(UpliftDuration.Uplift100)]
        public UpliftDuration upliftDuration
        {
            get => _upliftDuration;
            set => _upliftDuration = value;
        }
        /// <summary>
        /// Style defaults to Any. FaceMount and TopFlange are the only other values defined.
        /// </summary>
        private HangerParameters.Style _style = HangerParameters.Style.Any;
        [ProtoMember(21, IsRequired = false, Name = @"style", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(HangerParameters.Style.Any)]
        public HangerParameters.Style style
        {
            get => _style;
            set => _style = value;
        }
        /// <summary>
        /// The manufacturer default is also its DefaultValue, so a message that keeps the default
        /// carries no field 22.
        /// </summary>
        private Manufacturer _manufacturer = Manufacturer.Simpson;
        [ProtoMember(22, IsRequired = false, Name = @"manufacturer", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Manufacturer.Simpson)]
        public Manufacturer manufacturer
        {
            get => _manufacturer;
            set => _manufacturer = value;
        }
        /// <summary>
        /// Holds unrecognised fields from a decode so that a later encode writes them back. The
        /// library allocates it only when it asks for it.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [ProtoContract(Name = "Member")]
        [global::System.Serializable]
        public partial class Member : IExtensible
        {
#region Nested enumerations

            /// <summary>
            /// Species values jump from 4 to 10 for Steel. The numbers are the wire values, so a
            /// new species needs an unused number rather than just the next position.
            /// </summary>
            [ProtoContract(Name = @"MemberSpecies")]
            public enum MemberSpecies
            {
                [ProtoEnum(Name = @"DouglasFir", Value = 0)]
                DouglasFir = 0,

                [ProtoEnum(Name = @"HemlockFir", Value = 1)]
                HemlockFir = 1,

                [ProtoEnum(Name = @"SouthernPine", Value = 2)]
                SouthernPine = 2,

                [ProtoEnum(Name = @"SprucePineFir", Value = 3)]
                SprucePineFir = 3,

                [ProtoEnum(Name = @"DALTATO", Value = 4)]
                DALTATO = 4,

                [ProtoEnum(Name = @"Steel", Value = 10)]
                Steel = 10,

            }


            /// <summary>
            /// Assembly kind with values 0 through 4, defaulting to SawnLumber (0), which is never
            /// written.
            /// </summary>
            [ProtoContract(Name = @"MemberAssembly")]
            public enum MemberAssembly
            {
                [ProtoEnum(Name = @"SawnLumber", Value = 0)]
                SawnLumber = 0,

                [ProtoEnum(Name = @"LVL", Value = 1)]
                LVL = 1,

                [ProtoEnum(Name = @"LSL", Value = 2)]
                LSL = 2,

                [ProtoEnum(Name = @"IShape", Value = 3)]
                IShape = 3,

                [ProtoEnum(Name = @"Glulam", Value = 4)]
                Glulam = 4,
            }

#endregion


            /// <summary>
            /// Member is one type shared by Joist and Header. A freshly created Member is
            /// DouglasFir, SawnLumber, zero width and height, qty 1 and zero flange depth.
            /// </summary>
            private HangerParameters.Member.MemberSpecies _species = HangerParameters.Member.MemberSpecies.DouglasFir;
            [ProtoMember(1, IsRequired = false, Name = @"species", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(HangerParameters.Member.MemberSpecies.DouglasFir)]
            public HangerParameters.Member.MemberSpecies species
            {
                get => _species;
                set => _species = value;
            }
            private HangerParameters.Member.MemberAssembly _assembly = HangerParameters.Member.MemberAssembly.SawnLumber;
            [ProtoMember(2, IsRequired = false, Name = @"assembly", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(HangerParameters.Member.MemberAssembly.SawnLumber)]
            public HangerParameters.Member.MemberAssembly assembly
            {
                get => _assembly;
                set => _assembly = value;
            }
            /// <summary>
            /// Width and height default to 0.0 and are dropped from the output at that value. This
            /// code fixes no unit for them.
            /// </summary>
            private double _width = default(double);
            [ProtoMember(3, IsRequired = false, Name = @"width", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(double))]
            public double width
            {
                get => _width;
                set => _width = value;
            }
            private double _height = default(double);
            [ProtoMember(4, IsRequired = false, Name = @"height", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(double))]
            public double height
            {
                get => _height;
                set => _height = value;
            }
            /// <summary>
            /// qty starts at 1 rather than 0, and DefaultValue(1) matches it. For example, a
            /// quantity of 1 is omitted on write and restored by the initializer on read, while 0
            /// is written explicitly. Changing only one of the two would turn every omitted 1 into
            /// some other number.
            /// </summary>
            private int _qty = 1;
            [ProtoMember(5, IsRequired = false, Name = @"qty", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(1)]
            public int qty
            {
                get => _qty;
                set => _qty = value;
            }
            /// <summary>
            /// flangeDepth is stored for every assembly kind. Nothing here ties it to IShape or
            /// checks it against height.
            /// </summary>
            private double _flangeDepth = default(double);
            [ProtoMember(6, IsRequired = false, Name = @"flangeDepth", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(double))]
            public double flangeDepth
            {
                get => _flangeDepth;
                set => _flangeDepth = value;
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        [ProtoContract(Name = "Header")]
        [global::System.Serializable]
        public partial class Header : IExtensible
        {
#region Nested enumerations

            /// <summary>
            /// Position defaults to Beam (0). Nailer, Ledger and Wall are 1 to 3.
            /// </summary>
            [ProtoContract(Name = @"HeaderPosition")]
            public enum HeaderPosition
            {
                [ProtoEnum(Name = @"Beam", Value = 0)]
                Beam = 0,

                [ProtoEnum(Name = @"Nailer", Value = 1)]
                Nailer = 1,

                [ProtoEnum(Name = @"Ledger", Value = 2)]
                Ledger = 2,

                [ProtoEnum(Name = @"Wall", Value = 3)]
                Wall = 3
            }

            /// <summary>
            /// Both wall-sheathing enums begin with an Unknown member at 0, which is the field
            /// default. A header that never sets them therefore carries neither tag 11 nor tag 12.
            /// </summary>
            [ProtoContract(Name = @"WallSheathing")]
            public enum WallSheathing
            {
                [ProtoEnum(Name = @"WSUnknown", Value = 0)]
                WSUnknown = 0,

                [ProtoEnum(Name = @"DryWall", Value = 1)]
                DryWall = 1,

                [ProtoEnum(Name = @"Sheathing", Value = 2)]
                Sheathing = 2
            }


            [ProtoContract(Name = @"WallSheathingPosition")]
            public enum WallSheathingPosition
            {
                [ProtoEnum(Name = @"WSPUnknown", Value = 0)]
                WSPUnknown = 0,

                [ProtoEnum(Name = @"Flush", Value = 1)]
                Flush = 1,

                [ProtoEnum(Name = @"Gap", Value = 2)]
                Gap = 2
            }

#endregion

            /// <summary>
            /// The header's member is separate from the joist's. If one Member object is assigned
            /// to both, protobuf-net by default writes it twice, and after a round trip they are
            /// two distinct objects.
            /// </summary>
            private HangerParameters.Member _member = null;
            [ProtoMember(1, IsRequired = false, Name = @"member", DataFormat = DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public HangerParameters.Member member
            {
                get => _member;
                set => _member = value;
            }
            private HangerParameters.Header.HeaderPosition _position = HangerParameters.Header.HeaderPosition.Beam;
            [ProtoMember(2, IsRequired = false, Name = @"position", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(HangerParameters.Header.HeaderPosition.Beam)]
            public HangerParameters.Header.HeaderPosition position
            {
                get => _position;
                set => _position = value;
            }
            /// <summary>
            /// Sheathing uses tags 11 and 12. Tag numbers are wire identities and do not have to
            /// follow on from position's tag 2.
            /// </summary>
            private HangerParameters.Header.WallSheathing _wallsheathing = HangerParameters.Header.WallSheathing.WSUnknown;
            [ProtoMember(11, IsRequired = false, Name = @"wallsheathing", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(HangerParameters.Header.WallSheathing.WSUnknown)]
            public HangerParameters.Header.WallSheathing wallsheathing
            {
                get => _wallsheathing;
                set => _wallsheathing = value;
            }
            private HangerParameters.Header.WallSheathingPosition _wallsheathingposition = HangerParameters.Header.WallSheathingPosition.WSPUnknown;
            [ProtoMember(12, IsRequired = false, Name = @"wallsheathingposition", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(HangerParameters.Header.WallSheathingPosition.WSPUnknown)]
            public HangerParameters.Header.WallSheathingPosition wallsheathingposition
            {
                get => _wallsheathingposition;
                set => _wallsheathingposition = value;
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        [ProtoContract(Name = "Joist")]
        [global::System.Serializable]
        public partial class Joist : IExtensible
        {
            /// <summary>
            /// Skew and slope are each split into a direction enum and a numeric magnitude. Nothing
            /// here keeps the two consistent, so NoSkew with a nonzero skew value is accepted as
            /// is.
            /// </summary>
            [ProtoContract(Name = @"SkewType")]
            public enum SkewType
            {
                [ProtoEnum(Name = @"NoSkew", Value = 0)]
                NoSkew = 0,

                [ProtoEnum(Name = @"Left", Value = 1)]
                Left = 1,

                [ProtoEnum(Name = @"Right", Value = 2)]
                Right = 2
            }

            [ProtoContract(Name = @"SlopeType")]
            public enum SlopeType
            {
                [ProtoEnum(Name = @"NoSlope", Value = 0)]
                NoSlope = 0,

                [ProtoEnum(Name = @"Up", Value = 1)]
                Up = 1,

                [ProtoEnum(Name = @"Down", Value = 2)]
                Down = 2
            }

            private HangerParameters.Member _member = null;
            [ProtoMember(1, IsRequired = false, Name = @"member", DataFormat = DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public HangerParameters.Member member
            {
                get => _member;
                set => _member = value;
            }
            /// <summary>
            /// load and uplift are plain doubles that default to 0, so a zero load is not written.
            /// This code checks neither their sign nor their unit.
            /// </summary>
            private double _load = default(double);
            [ProtoMember(11, IsRequired = false, Name = @"load", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(double))]
            public double load
            {
                get => _load;
                set => _load = value;
            }
            private double _uplift = default(double);
            [ProtoMember(12, IsRequired = false, Name = @"uplift", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(double))]
            public double uplift
            {
                get => _uplift;
                set => _uplift = value;
            }
            private HangerParameters.Joist.SlopeType _slopeType = HangerParameters.Joist.SlopeType.NoSlope;
            [ProtoMember(21, IsRequired = false, Name = @"slopeType", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(HangerParameters.Joist.SlopeType.NoSlope)]
            public HangerParameters.Joist.SlopeType slopeType
            {
                get => _slopeType;
                set => _slopeType = value;
            }
            /// <summary>
            /// The slope magnitude is written only when nonzero, and an absent field reads back as
            /// 0 whatever slopeType says.
            /// </summary>
            private double _slope = default(double);
            [ProtoMember(22, IsRequired = false, Name = @"slope", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(double))]
            public double slope
            {
                get => _slope;
                set => _slope = value;
            }
            private HangerParameters.Joist.SkewType _skewType = HangerParameters.Joist.SkewType.NoSkew;
            [ProtoMember(23, IsRequired = false, Name = @"skewType", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(HangerParameters.Joist.SkewType.NoSkew)]
            public HangerParameters.Joist.SkewType skewType
            {
                get => _skewType;
                set => _skewType = value;
            }
            /// <summary>
            /// The skew magnitude follows the same rule as slope: 0 is omitted and restored on
            /// read, independent of skewType.
            /// </summary>
            private double _skew = default(double);
            [ProtoMember(24, IsRequired = false, Name = @"skew", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(double))]
            public double skew
            {
                get => _skew;
                set => _skew = value;
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

}
