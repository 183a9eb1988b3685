/*
 * Note is a protobuf-net message holding an integer id, two strings and a NoteType. The string
 * getters turn a null backing field into an empty string, so callers never see null.
 * ShouldSerializeX still tells an unset string from one set to empty.
 */
using ProtoBuf;
using System.ComponentModel;

namespace QuareNix
{
  [ProtoContract]
  public class Note : IExtensible 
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
    public string note
    {
      // Assigning null marks the field unset again, the same as Resetnote. Assigning "" keeps it
      // present, so it is written as an empty string.
      get { return __pbn__note ?? ""; }
      set { __pbn__note = value; }
    }
    public bool ShouldSerializenote() => __pbn__note != null;
    public void Resetnote() => __pbn__note = null;
    private string __pbn__note;

    [ProtoMember(3)]
    [DefaultValue("")]
    public string errorName
    {
      get { return __pbn__errorName ?? ""; }
      set { __pbn__errorName = value; }
    }
    public bool ShouldSerializeerrorName() => __pbn__errorName != null;
    public void ReseterrorName() => __pbn__errorName = null;
    private string __pbn__errorName;

    [ProtoMember(9)]
    [DefaultValue(NoteType.NT_UNIVERSAL)]
    public NoteType type
    {
      get { return __pbn__type.GetValueOrDefault(); }
      set { __pbn__type = value; }
    }
    public bool ShouldSerializetype() => __pbn__type != null;
    public void Resettype() => __pbn__type = null;
    private NoteType? __pbn__type;

    /// <summary>
    /// NT_UNIVERSAL through NT_ADJUST are 0 to 6, and NT_ERROR is pinned at 99. An unset type
    /// therefore reads as NT_UNIVERSAL, its declared default.
    /// </summary>
    [ProtoContract]
    public enum NoteType
    {
      NT_UNIVERSAL,
      NT_SERIE,
      NT_MODEL,
      NT_NAILING,
      NT_MATERIAL,
      NT_STIRRUP,
      NT_ADJUST,

      NT_ERROR = 99
    }
  }
}
