/*
 * HangerData is the root protobuf-net message: one Constants message in tag 1, and repeated Serie,
 * Note, Size, Adjust and Stirrup messages in tags 5, 10, 13, 14 and 15.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace QuareNix
{
  [ProtoContract]
  public class HangerData : IExtensible
  {
    private IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

#region Properties
    /// <summary>
    /// Null until assigned or read from the stream, whereas each list below is created up front and
    /// never null.
    /// </summary>
    [ProtoMember(1)]
    public Constants   constants { get; set; }
    [ProtoMember(5)]
    public List<Serie> serieColl { get; } = new List<Serie>();
    [ProtoMember(10)]
    public List<Note>  noteColl  { get; } = new List<Note>();
    [ProtoMember(13)]
    public List<Size>  sizeColl  { get; } = new List<Size>();
    [ProtoMember(14)]
    public List<Adjust>  adjustColl  { get; } = new List<Adjust>();
    [ProtoMember(15)]
    public List<Stirrup>  stirrupColl  { get; } = new List<Stirrup>();
#endregion
  }

}
