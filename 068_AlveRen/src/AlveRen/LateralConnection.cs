/*
 * Describes a lateral connection as a protobuf-net message: a name held as raw bytes, a total
 * strength, a minimum length and a type. Each is a get/set wrapper over a field with a matching
 * default, and fields left at their defaults are not written.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AlveRen
{
  [global::System.Serializable, ProtoContract(Name = @"LateralConnection")]
  public class LateralConnection : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The name is a byte array, not a string. It is written as a length-prefixed bytes field and
    /// left out while null, so readers get null back for an unset name and must handle it.
    /// </summary>
    private byte[] _sName = null;
    [ProtoMember(1, IsRequired = false, Name = @"sName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    public byte[] sName
    {
      get { return _sName; }
      set { _sName = value; }
    }

    private double _dTotalStrength = default(double);
    [ProtoMember(2, IsRequired = false, Name = @"dTotalStrength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(double))]
    public double dTotalStrength
    {
      get { return _dTotalStrength; }
      set { _dTotalStrength = value; }
    }

    private double _dMinimumLength = default(double);
    [ProtoMember(3, IsRequired = false, Name = @"dMinimumLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(double))]
    public double dMinimumLength
    {
      get { return _dMinimumLength; }
      set { _dMinimumLength = value; }
    }

    /// <summary>
    /// NAILS is the unwritten default; any other type value is stored.
    /// </summary>
    private LateralConnectionTypeEnum _type = LateralConnectionTypeEnum.NAILS;
    [ProtoMember(4, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(LateralConnectionTypeEnum.NAILS)]
    public LateralConnectionTypeEnum type
    {
      get { return _type; }
      set { _type = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
