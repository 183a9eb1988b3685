/*
 * Stirrup is a protobuf-net message with an id, a name, an integer gage, two doubles thk and fes,
 * and a repeated integer list in tag 10. Each scalar and string uses a nullable backing field for
 * presence, and strings read as empty when unset. The notes list is get-only, so it is never null.
 */
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;

namespace QuareNix
{
  [ProtoContract]
  public class Stirrup : IExtensible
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

    [ProtoMember(5)]
    public int gage
    {
      get { return __pbn__gage.GetValueOrDefault(); }
      set { __pbn__gage = value; }
    }
    public bool ShouldSerializegage() => __pbn__gage != null;
    public void Resetgage() => __pbn__gage = null;
    private int? __pbn__gage;

    /// <summary>
    /// The declared default of 0d matches what GetValueOrDefault returns while unset. Reading an
    /// absent thk and reading an assigned 0 both give 0.0, and only ShouldSerializethk tells them
    /// apart; fes behaves the same way.
    /// </summary>
    [ProtoMember(6)]
    [DefaultValue(0d)]
    public double thk
    {
      get { return __pbn__thk.GetValueOrDefault(); }
      set { __pbn__thk = value; }
    }
    public bool ShouldSerializethk() => __pbn__thk != null;
    public void Resetthk() => __pbn__thk = null;
    private double? __pbn__thk;

    [ProtoMember(7)]
    [DefaultValue(0d)]
    public double fes
    {
      get { return __pbn__fes.GetValueOrDefault(); }
      set { __pbn__fes = value; }
    }
    public bool ShouldSerializefes() => __pbn__fes != null;
    public void Resetfes() => __pbn__fes = null;
    private double? __pbn__fes;

    /// <summary>
    /// Tags in this class are 1, 2, 5, 6, 7 and 10. Changing any of them would stop existing
    /// serialized data from mapping onto these members.
    /// </summary>
    [ProtoMember(10)]  public List<int>   notes   { get; } = new List<int>();
  }
}
