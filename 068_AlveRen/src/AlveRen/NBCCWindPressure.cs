/*
 * Two protobuf-net message contracts hold the data of a wall front/back pressure calculation.
 * WallFrontBackPressureCalculationNBCC carries location IDs and names, height, coefficient values
 * and a pressure. WallFrontBackPressureCalculationUS carries wind speed, occupancy, exposure and
 * mean roof height, with two nested enums for the choices. Neither class computes anything:
 * callers set the values and read them back after a serialization round trip. Each property wraps
 * a backing field under a fixed field number, and each class keeps an extension object so that
 * fields it does not declare are kept when a message is read and written again.
 */
using System;
using BCCalcProductEnumProto;
using AlveRen;

namespace AlveRen
{
    /// <summary>
    /// Serializable also lets the class go through .NET runtime serialization. The ProtoContract
    /// Name is the message name in the schema, so renaming the C# class does not change that name.
    /// </summary>
    [Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"WallFrontBackPressureCalculationNBCC")]
    public class WallFrontBackPressureCalculationNBCC : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor when reading, so
        /// the field initializers below are what a message that omits those fields yields.
        /// </summary>
        public WallFrontBackPressureCalculationNBCC() { }

        private int _provinceID;

        /// <summary>
        /// Field numbers 1 to 15 are the wire identity of the members. Renumbering or reusing one
        /// makes previously written data load into the wrong property. The DefaultValue of 0 tells
        /// protobuf-net which value is implied when the field is absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"provinceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int provinceID
        {
            get { return _provinceID; }
            set { _provinceID = value; }
        }

        /// <summary>
        /// String fields start empty to agree with their DefaultValue attribute, so an omitted
        /// field reads back as empty rather than null.
        /// </summary>
        private string _provinceName = "";

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"provinceName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string provinceName
        {
            get { return _provinceName; }
            set { _provinceName = value; }
        }

        private int _cityID;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"cityID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int cityID
        {
            get { return _cityID; }
            set { _cityID = value; }
        }

        private string _cityName = "";

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"cityName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string cityName
        {
            get { return _cityName; }
            set { _cityName = value; }
        }

        private double _height;

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"height", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double height
        {
            get { return _height; }
            set { _height = value; }
        }

        private double _q1Over50_Pa;

        /// <summary>
        /// q1Over50_Pa is a double while q1Over50_psf at field 8 is a string. Nothing in this class
        /// converts one into the other, so callers must keep both in step.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"q1Over50_Pa", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double q1Over50_Pa
        {
            get { return _q1Over50_Pa; }
            set { _q1Over50_Pa = value; }
        }

        private string _terrain = "";

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"terrain", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string terrain
        {
            get { return _terrain; }
            set { _terrain = value; }
        }

        private string _q1Over50_psf = "";

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"q1Over50_psf", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string q1Over50_psf
        {
            get { return _q1Over50_psf; }
            set { _q1Over50_psf = value; }
        }

        private double _Ce;

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"Ce", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double Ce
        {
            get { return _Ce; }
            set { _Ce = value; }
        }

        private double _Cei;

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"Cei", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double Cei
        {
            get { return _Cei; }
            set { _Cei = value; }
        }

        private double _CgeCpe;

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"CgeCpe", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double CgeCpe
        {
            get { return _CgeCpe; }
            set { _CgeCpe = value; }
        }

        private double _CgiCpi;

        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"CgiCpi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double CgiCpi
        {
            get { return _CgiCpi; }
            set { _CgiCpi = value; }
        }

        private double _pressure;

        /// <summary>
        /// pressure and strPressure at field 14 are stored separately. Setting one never updates
        /// the other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"pressure", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double pressure
        {
            get { return _pressure; }
            set { _pressure = value; }
        }

        private string _strPressure = "";

        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"strPressure", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string strPressure
        {
            get { return _strPressure; }
            set { _strPressure = value; }
        }

        /// <summary>
        /// The explicit default(bool) initializer equals the DefaultValue attribute, so an omitted
        /// field reads back as false. Nothing in this class reads the flag.
        /// </summary>
        private bool _isConsidered = default(bool);

        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"isConsidered", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isConsidered
        {
            get { return _isConsidered; }
            set { _isConsidered = value; }
        }
        /// <summary>
        /// Stays null until GetExtensionObject is called with createIfMissing true. protobuf-net
        /// keeps unrecognised fields here so they can be written back out.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// This is an explicit interface implementation, so it can be reached only through
        /// IExtensible. It passes the field by ref so that Extensible.GetExtensionObject can create
        /// and store the object on first use.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }

    /// <summary>
    /// This is the US counterpart: speed and roof height are kept as unparsed strings, and
    /// occupancy and exposure use the nested enums.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"WallFrontBackPressureCalculationUS")]
    public class WallFrontBackPressureCalculationUS : global::ProtoBuf.IExtensible
    {
        public WallFrontBackPressureCalculationUS() { }

        private string _basicWindSpeed = "";

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"basicWindSpeed", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string basicWindSpeed
        {
            get { return _basicWindSpeed; }
            set { _basicWindSpeed = value; }
        }

        /// <summary>
        /// The initializer must stay equal to DefaultValue. For example, if occupancy is II the
        /// writer may omit field 2, and the reader's new instance starts at II again, so the value
        /// survives. If the initializer were I, a saved II would come back as I.
        /// </summary>
        private WallFrontBackPressureCalculationUS.OccupancyEnum _occupancy = AlveRen.WallFrontBackPressureCalculationUS.OccupancyEnum.II;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"occupancy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(AlveRen.WallFrontBackPressureCalculationUS.OccupancyEnum.II)]
        public AlveRen.WallFrontBackPressureCalculationUS.OccupancyEnum occupancy
        {
            get { return _occupancy; }
            set { _occupancy = value; }
        }

        /// <summary>
        /// B is 0, which is also default(ExposureEnum), so here the initializer and the enum's own
        /// default agree.
        /// </summary>
        private WallFrontBackPressureCalculationUS.ExposureEnum _exposure = AlveRen.WallFrontBackPressureCalculationUS.ExposureEnum.B;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"exposure", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(AlveRen.WallFrontBackPressureCalculationUS.ExposureEnum.B)]
        public AlveRen.WallFrontBackPressureCalculationUS.ExposureEnum exposure
        {
            get { return _exposure; }
            set { _exposure = value; }
        }

        /// <summary>
        /// This is a string like basicWindSpeed. This class does no parsing or unit handling.
        /// </summary>
        private string _meanRoofHeight = "";

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"meanRoofHeight", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string meanRoofHeight
        {
            get { return _meanRoofHeight; }
            set { _meanRoofHeight = value; }
        }

        /// <summary>
        /// This is the same flag as in the NBCC class, with DefaultValue spelled false rather than
        /// default(bool).
        /// </summary>
        private bool _isConsidered;

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"isConsidered", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool isConsidered
        {
            get { return _isConsidered; }
            set { _isConsidered = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::ProtoBuf.ProtoContract(Name = @"OccupancyEnum")]
        public enum OccupancyEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"I", Value = 0)]
            I = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"II", Value = 1)]
            II = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"III", Value = 2)]
            III = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"IV", Value = 3)]
            IV = 3,
        }

        /// <summary>
        /// B, C and D map to 0, 1 and 2. An unset exposure reads as B.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"ExposureEnum")]
        public enum ExposureEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"B", Value = 0)]
            B = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"C", Value = 1)]
            C = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"D", Value = 2)]
            D = 2,
        }
    }
}
