/*
 * Carries a short connection record as a protobuf-net message: a description string, emfID, a
 * connection type, capacity and ocSpacing, under field numbers 1 to 5. Properties are plain
 * get/set wrappers whose initializers match their [DefaultValue]. Fields the class does not
 * declare are kept through the explicit IExtensible hook.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AlveRen
{
  [global::System.Serializable, ProtoContract(Name = @"ConnectionInputData")]
  public class ConnectionInputData : global::ProtoBuf.IExtensible
  {
    private string _strDescription = "";
    /// <summary>
    /// Defaults to -1, and [DefaultValue(-1)] matches, so -1 is not written while 0 is. A missing
    /// emfID reads back as -1.
    /// </summary>
    private int _emfID = -1;

    [ProtoMember(1, IsRequired = false, Name = @"strDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string strDescription
    {
      get { return _strDescription; }
      set { _strDescription = value; }
    }

    [ProtoMember(2, IsRequired = false, Name = @"emfID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(-1)]
    public int emfID
    {
      get { return _emfID; }
      set { _emfID = value; }
    }

    /// <summary>
    /// This is field 3 here but field 6 in ConnectionInput. The two messages share property names,
    /// not field numbers, so one cannot be read as the other.
    /// </summary>
    private ConnectionTypeEnum _connectionType = AlveRen.ConnectionTypeEnum.NOCONNECTION;
    [ProtoMember(3, IsRequired = false, Name = @"connectionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(ConnectionTypeEnum.NOCONNECTION)]
    public ConnectionTypeEnum connectionType
    {
      get { return _connectionType; }
      set { _connectionType = value; }
    }

    private double _capacity = default(double);
    [ProtoMember(4, IsRequired = false, Name = @"capacity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(double))]
    public double capacity
    {
      get { return _capacity; }
      set { _capacity = value; }
    }

    private double _ocSpacing = default(double);
    [ProtoMember(5, IsRequired = false, Name = @"ocSpacing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(double))]
    public double ocSpacing
    {
      get { return _ocSpacing; }
      set { _ocSpacing = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

}
