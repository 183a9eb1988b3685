/*
 * Size is a protobuf-net message of eleven optional int fields in tags 1 to 9, 11 and 12: an id,
 * width/height and ndsWidth/ndsHeight pairs, min and max bounds, a materialID and a flag bit set.
 * Each sits in a nullable backing field, so an unset value reads as 0 but ShouldSerializeX keeps
 * it off the wire, and ResetX clears it again. The nested SizeFlag enum names the single bits that
 * can be ORed into flag.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace QuareNix
{
  [ProtoContract]
  public class Size : IExtensible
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
    public int width
    {
      get { return __pbn__width.GetValueOrDefault(); }
      set { __pbn__width = value; }
    }
    public bool ShouldSerializewidth() => __pbn__width != null;
    public void Resetwidth() => __pbn__width = null;
    private int? __pbn__width;

    [ProtoMember(3)]
    public int height
    {
      get { return __pbn__height.GetValueOrDefault(); }
      set { __pbn__height = value; }
    }
    public bool ShouldSerializeheight() => __pbn__height != null;
    public void Resetheight() => __pbn__height = null;
    private int? __pbn__height;

    [ProtoMember(4)]
    public int ndsWidth
    {
      get { return __pbn__ndsWidth.GetValueOrDefault(); }
      set { __pbn__ndsWidth = value; }
    }
    public bool ShouldSerializendsWidth() => __pbn__ndsWidth != null;
    public void ResetndsWidth() => __pbn__ndsWidth = null;
    private int? __pbn__ndsWidth;

    [ProtoMember(5)]
    public int ndsHeight
    {
      get { return __pbn__ndsHeight.GetValueOrDefault(); }
      set { __pbn__ndsHeight = value; }
    }
    public bool ShouldSerializendsHeight() => __pbn__ndsHeight != null;
    public void ResetndsHeight() => __pbn__ndsHeight = null;
    private int? __pbn__ndsHeight;

    /// <summary>
    /// minHeight, maxHeight, minWidth and maxWidth are independent fields. Nothing here checks that
    /// a min is at most its max, or that width and height fall between them.
    /// </summary>
    [ProtoMember(6)]
    public int minHeight
    {
      get { return __pbn__minHeight.GetValueOrDefault(); }
      set { __pbn__minHeight = value; }
    }
    public bool ShouldSerializeminHeight() => __pbn__minHeight != null;
    public void ResetminHeight() => __pbn__minHeight = null;
    private int? __pbn__minHeight;

    [ProtoMember(7)]
    public int maxHeight
    {
      get { return __pbn__maxHeight.GetValueOrDefault(); }
      set { __pbn__maxHeight = value; }
    }
    public bool ShouldSerializemaxHeight() => __pbn__maxHeight != null;
    public void ResetmaxHeight() => __pbn__maxHeight = null;
    private int? __pbn__maxHeight;

    [ProtoMember(8)]
    public int minWidth
    {
      get { return __pbn__minWidth.GetValueOrDefault(); }
      set { __pbn__minWidth = value; }
    }
    public bool ShouldSerializeminWidth() => __pbn__minWidth != null;
    public void ResetminWidth() => __pbn__minWidth = null;
    private int? __pbn__minWidth;

    [ProtoMember(9)]
    public int maxWidth
    {
      get { return __pbn__maxWidth.GetValueOrDefault(); }
      set { __pbn__maxWidth = value; }
    }
    public bool ShouldSerializemaxWidth() => __pbn__maxWidth != null;
    public void ResetmaxWidth() => __pbn__maxWidth = null;
    private int? __pbn__maxWidth;

    [ProtoMember(11)]
    public int materialID
    {
      get { return __pbn__materialID.GetValueOrDefault(); }
      set { __pbn__materialID = value; }
    }
    public bool ShouldSerializematerialID() => __pbn__materialID != null;
    public void ResetmaterialID() => __pbn__materialID = null;
    private int? __pbn__materialID;

    /// <summary>
    /// Declared as int rather than SizeFlag, so combining flags needs casts. For example,
    /// (int)(SIZE_FLAG_HEADER | SIZE_FLAG_DOUBLE) is stored as 2 + 8 = 10. Test a bit with (flag
    /// &amp; (int)SizeFlag.SIZE_FLAG_DOUBLE) != 0, which for 10 is 8 and so true.
    /// </summary>
    [ProtoMember(12)]
    public int flag
    {
      get { return __pbn__flag.GetValueOrDefault(); }
      set { __pbn__flag = value; }
    }
    public bool ShouldSerializeflag() => __pbn__flag != null;
    public void Resetflag() => __pbn__flag = null;
    private int? __pbn__flag;

    /// <summary>
    /// Seventeen single-bit members, bit 0 through bit 16, with values 1 through 65536. All of them
    /// set together gives 131071, well inside int range.
    /// </summary>
    [ProtoContract]
    public enum SizeFlag
    {
      SIZE_FLAG_NOTF = (1 << 0),
      SIZE_FLAG_HEADER = (1 << 1),
      SIZE_FLAG_JOIST = (1 << 2),
      SIZE_FLAG_DOUBLE = (1 << 3),
      SIZE_FLAG_TRIPLE = (1 << 4),
      SIZE_FLAG_QUAD = (1 << 5),
      SIZE_FLAG_CHORD2 = (1 << 6),
      SIZE_FLAG_DRY = (1 << 7),
      SIZE_FLAG_CCB = (1 << 8),
      SIZE_FLAG_CCC = (1 << 9),
      SIZE_FLAG_MS = (1 << 10),
      SIZE_FLAG_CBC = (1 << 11),
      SIZE_FLAG_HDC = (1 << 12),
      SIZE_FLAG_LGR = (1 << 13),
      SIZE_FLAG_NAILER = (1 << 14),
      SIZE_FLAG_HCA = (1 << 15),
      /// <summary>
      /// Highest bit in use is 16. New members up to 1 &lt;&lt; 30 still fit a positive int, while
      /// 1 &lt;&lt; 31 would make flag negative.
      /// </summary>
      SIZE_FLAG_PENT = (1 << 16),
    }
  }
}
