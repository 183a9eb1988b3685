/*
 * Adjust is a protobuf-net message with an optional integer id in tag 1, nine optional nested
 * AdjustData messages in tags 2 to 10, and a repeated integer list in tag 20. The nullable field
 * behind id records whether it was ever assigned. An unset id reads as 0 but is not written, while
 * an id explicitly set to 0 is written.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace QuareNix
{
  [ProtoContract]
  public class Adjust : IExtensible

  {
    private IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [ProtoMember(1)]
    public int id
    {
      get { return __pbn__id.GetValueOrDefault(); }
      set { __pbn__id = value; }
    }
    public bool ShouldSerializeid() => __pbn__id != null;
    public void Resetid() => __pbn__id = null;
    private int? __pbn__id;

    [ProtoMember(2)]  public AdjustData sk    { get; set; }
    [ProtoMember(3)]  public AdjustData sld   { get; set; }
    [ProtoMember(4)]  public AdjustData slu   { get; set; }
    [ProtoMember(5)]  public AdjustData sldSk { get; set; }
    [ProtoMember(6)]  public AdjustData sluSk { get; set; }
    [ProtoMember(7)]  public AdjustData tfc   { get; set; }
    [ProtoMember(8)]  public AdjustData tfo   { get; set; }
    [ProtoMember(9)]  public AdjustData tfos  { get; set; }
    [ProtoMember(10)] public AdjustData tfsl  { get; set; }

    /// <summary>
    /// Get-only and created with the object, so it is never null; protobuf-net appends the values
    /// it reads into this list.
    /// </summary>
    [ProtoMember(20)] public List<int> notes { get; } = new List<int>();
  }
}
