/*
 * AdjustData is a protobuf-net message of eight optional scalars in tags 1 to 8: six ints and two
 * floats. Each property wraps a nullable field, so presence and value are tracked separately. The
 * getter returns 0 while the field is unset. ShouldSerializeX tells protobuf-net to write the
 * field only once it has been assigned, and ResetX makes it absent again. An explicit 0 therefore
 * still goes on the wire, while a never-set field does not.
 */
using ProtoBuf;

namespace QuareNix
{
  [ProtoContract]
  public class AdjustData : IExtensible

  {
    /// <summary>
    /// Holds fields from the stream that this class does not declare. GetExtensionObject creates it
    /// on demand when createIfMissing is true, so those fields survive a read-and-write round trip.
    /// </summary>
    private IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [ProtoMember(1)]
    public int min
    {
      get { return __pbn__min.GetValueOrDefault(); }
      set { __pbn__min = value; }
    }
    public bool ShouldSerializemin() => __pbn__min != null;
    public void Resetmin() => __pbn__min = null;
    private int? __pbn__min;

    [ProtoMember(2)]
    public int max
    {
      get { return __pbn__max.GetValueOrDefault(); }
      set { __pbn__max = value; }
    }
    public bool ShouldSerializemax() => __pbn__max != null;
    public void Resetmax() => __pbn__max = null;
    private int? __pbn__max;

    /// <summary>
    /// Float, unlike the int members around it. Assigning 0.5f and serializing writes tag 3 as a
    /// 32-bit float rather than a varint.
    /// </summary>
    [ProtoMember(3)]
    public float dnAdj
    {
      get { return __pbn__dnAdj.GetValueOrDefault(); }
      set { __pbn__dnAdj = value; }
    }
    public bool ShouldSerializednAdj() => __pbn__dnAdj != null;
    public void ResetdnAdj() => __pbn__dnAdj = null;
    private float? __pbn__dnAdj;

    [ProtoMember(4)]
    public float upAdj
    {
      get { return __pbn__upAdj.GetValueOrDefault(); }
      set { __pbn__upAdj = value; }
    }
    public bool ShouldSerializeupAdj() => __pbn__upAdj != null;
    public void ResetupAdj() => __pbn__upAdj = null;
    private float? __pbn__upAdj;

    [ProtoMember(5)]
    public int dnMax
    {
      get { return __pbn__dnMax.GetValueOrDefault(); }
      set { __pbn__dnMax = value; }
    }
    public bool ShouldSerializednMax() => __pbn__dnMax != null;
    public void ResetdnMax() => __pbn__dnMax = null;
    private int? __pbn__dnMax;

    [ProtoMember(6)]
    public int upMax
    {
      get { return __pbn__upMax.GetValueOrDefault(); }
      set { __pbn__upMax = value; }
    }
    public bool ShouldSerializeupMax() => __pbn__upMax != null;
    public void ResetupMax() => __pbn__upMax = null;
    private int? __pbn__upMax;

    [ProtoMember(7)]
    public int dnMin
    {
      get { return __pbn__dnMin.GetValueOrDefault(); }
      set { __pbn__dnMin = value; }
    }
    public bool ShouldSerializednMin() => __pbn__dnMin != null;
    public void ResetdnMin() => __pbn__dnMin = null;
    private int? __pbn__dnMin;

    [ProtoMember(8)]
    public int upMin
    {
      get { return __pbn__upMin.GetValueOrDefault(); }
      set { __pbn__upMin = value; }
    }
    public bool ShouldSerializeupMin() => __pbn__upMin != null;
    public void ResetupMin() => __pbn__upMin = null;
    private int? __pbn__upMin;
  }
}
