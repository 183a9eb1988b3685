/*
 * Nailing is a protobuf-net message of an integer quantity, an integer type and an Inclusion
 * state. Each is backed by a nullable field, so an assigned zero can be told apart from a value
 * that was never set.
 */
using ProtoBuf;
using System.ComponentModel;

namespace QuareNix
{
  [ProtoContract]
  public class Nailing : IExtensible 
  {
    private IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [ProtoMember(1)]
    public int quantity
    {
      get { return __pbn__quantity.GetValueOrDefault(); }
      set { __pbn__quantity = value; }
    }
    public bool ShouldSerializequantity() => __pbn__quantity != null;
    public void Resetquantity() => __pbn__quantity = null;
    private int? __pbn__quantity;

    /// <summary>
    /// Plain int rather than an enum, so any value round-trips without a range check.
    /// </summary>
    [ProtoMember(2)]
    public int type
    {
      get { return __pbn__type.GetValueOrDefault(); }
      set { __pbn__type = value; }
    }
    public bool ShouldSerializetype() => __pbn__type != null;
    public void Resettype() => __pbn__type = null;
    private int? __pbn__type;

    [ProtoMember(3)]
    [DefaultValue(Inclusion.NI_UNDETERMINED)]
    public Inclusion included
    {
      get { return __pbn__included.GetValueOrDefault(); }
      set { __pbn__included = value; }
    }
    public bool ShouldSerializeincluded() => __pbn__included != null;
    public void Resetincluded() => __pbn__included = null;
    private Inclusion? __pbn__included;

    /// <summary>
    /// NI_UNDETERMINED is 0, so an unset included reads as undetermined, matching its declared
    /// default; NI_YES is 1 and NI_NO is 2.
    /// </summary>
    [ProtoContract]
    public enum Inclusion
    {
      NI_UNDETERMINED,
      NI_YES,
      NI_NO,
    }
  }
}
