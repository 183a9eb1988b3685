/*
 * Serie and Hanger are protobuf-net messages. A Serie has an id, a name, an ordered list of Hanger
 * messages and a repeated integer list. Each Hanger carries integer and string identifiers, a
 * double msrp, nested HangerModel and TrussModel messages, and its own integer list. Scalars and
 * strings use nullable backing fields to track presence, and strings read back as empty when
 * unset. The collections are get-only lists that protobuf-net appends into while reading.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace QuareNix
{
  [ProtoContract]
  public class Serie : IExtensible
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

    [ProtoMember(2)]
    [DefaultValue("")]
    public string name
    {
      get { return __pbn__name ?? ""; }
      set { __pbn__name = value; }
    }
    public bool ShouldSerializename() => __pbn__name != null;
    public void Resetname() => __pbn__name = null;
    private string __pbn__name;

    /// <summary>
    /// Tag 3 keeps Hanger messages in order. Each Hanger has its own serieId field, and adding a
    /// Hanger to this list does not set it.
    /// </summary>
    [ProtoMember(3)]   public List<Hanger> hangerColl  { get; } = new List<Hanger>();
    [ProtoMember(9)]   public List<int>    notes       { get; } = new List<int>();
  }

  /// <summary>
  /// Hanger's tags are 1 to 5, 7, 8 and 10 to 12, with notes (tag 10) declared last in source.
  /// protobuf-net matches members by tag number, so source order does not affect the wire format.
  /// </summary>
  [ProtoContract]
  public class Hanger : IExtensible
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

    [ProtoMember(2)]
    public int serieId
    {
      get { return __pbn__serieId.GetValueOrDefault(); }
      set { __pbn__serieId = value; }
    }
    public bool ShouldSerializeserieId() => __pbn__serieId != null;
    public void ResetserieId() => __pbn__serieId = null;
    private int? __pbn__serieId;

    [ProtoMember(3)]
    [DefaultValue("")]
    public string name
    {
      get { return __pbn__name ?? ""; }
      set { __pbn__name = value; }
    }
    public bool ShouldSerializename() => __pbn__name != null;
    public void Resetname() => __pbn__name = null;
    private string __pbn__name;

    [ProtoMember(4)]
    [DefaultValue("")]
    public string catalog
    {
      get { return __pbn__catalog ?? ""; }
      set { __pbn__catalog = value; }
    }
    public bool ShouldSerializecatalog() => __pbn__catalog != null;
    public void Resetcatalog() => __pbn__catalog = null;
    private string __pbn__catalog;

    /// <summary>
    /// Stored as a double. An unset msrp reads as 0.0 and is not written, while an assigned 0.0 is
    /// written.
    /// </summary>
    [ProtoMember(5)]
    public double msrp
    {
      get { return __pbn__msrp.GetValueOrDefault(); }
      set { __pbn__msrp = value; }
    }
    public bool ShouldSerializemsrp() => __pbn__msrp != null;
    public void Resetmsrp() => __pbn__msrp = null;
    private double? __pbn__msrp;

    /// <summary>
    /// Nested messages that stay null unless assigned or present in the data being read.
    /// </summary>
    [ProtoMember(7)]   public HangerModel hanger { get; set; }
    [ProtoMember(8)]   public TrussModel  truss  { get; set; }

    /// <summary>
    /// An ordinary string with no format check here; it reads as "" while unset.
    /// </summary>
    [ProtoMember(11)]
    [DefaultValue("")]
    public string guid
    {
      get { return __pbn__guid ?? ""; }
      set { __pbn__guid = value; }
    }
    public bool ShouldSerializeguid() => __pbn__guid != null;
    public void Resetguid() => __pbn__guid = null;
    private string __pbn__guid;

    [ProtoMember(12)]
    [DefaultValue("")]
    public string customId
    {
      get { return __pbn__customId ?? ""; }
      set { __pbn__customId = value; }
    }
    public bool ShouldSerializecustomId() => __pbn__customId != null;
    public void ResetcustomId() => __pbn__customId = null;
    private string __pbn__customId;

    [ProtoMember(10)]  public List<int>   notes   { get; } = new List<int>();
  }
}
