/*
 * Holds ten on/off flags for which kinds of tags are shown, as a protobuf-net message. Every flag
 * starts true and carries [DefaultValue(true)], so only false flags are written. An instance with
 * everything visible serializes to an empty message, and reading an empty message shows every tag.
 * Fields the class does not declare are kept by the explicit IExtensible hook.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AlveRen
{
  [global::System.Serializable, ProtoContract(Name = @"TagVisibility")]
  public class TagVisibility : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Initializer and [DefaultValue] must stay true together. Changing the default to false would
    /// make stored messages, which omit true flags, read back as hidden.
    /// </summary>
    private bool _memberTagsVisible = true;
    [ProtoMember(1, IsRequired = false, Name = @"memberTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool memberTagsVisible
    {
      get { return _memberTagsVisible; }
      set { _memberTagsVisible = value; }
    }

    /// <summary>
    /// Hiding bearing tags stores field 2 as false, which takes two bytes on the wire; showing them
    /// stores nothing.
    /// </summary>
    private bool _bearingTagsVisible = true;
    [ProtoMember(2, IsRequired = false, Name = @"bearingTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool bearingTagsVisible
    {
      get { return _bearingTagsVisible; }
      set { _bearingTagsVisible = value; }
    }


    private bool _holeTagsVisible = true;
    [ProtoMember(3, IsRequired = false, Name = @"holeTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool holeTagsVisible
    {
      get { return _holeTagsVisible; }
      set { _holeTagsVisible = value; }
    }


    private bool _repairsTagsVisible = true;
    [ProtoMember(4, IsRequired = false, Name = @"repairsTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool repairsTagsVisible
    {
      get { return _repairsTagsVisible; }
      set { _repairsTagsVisible = value; }
    }


    private bool _reactionsTagsVisible = true;
    [ProtoMember(5, IsRequired = false, Name = @"reactionsTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool reactionsTagsVisible
    {
      get { return _reactionsTagsVisible; }
      set { _reactionsTagsVisible = value; }
    }


    /// <summary>
    /// loadTagsVisible follows the same rule: only false reaches the stream.
    /// </summary>
    private bool _loadTagsVisible = true;
    [ProtoMember(6, IsRequired = false, Name = @"loadTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool loadTagsVisible
    {
      get { return _loadTagsVisible; }
      set { _loadTagsVisible = value; }

    }

    private bool _webStiffenerTagsVisible = true;
    [ProtoMember(7, IsRequired = false, Name = @"webStiffenerTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool webStiffenerTagsVisible
    {
      get { return _webStiffenerTagsVisible; }
      set { _webStiffenerTagsVisible = value; }
    }



    private bool _squashBlockTagsVisible = true;
    [ProtoMember(8, IsRequired = false, Name = @"squashBlockTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool squashBlockTagsVisible
    {
      get { return _squashBlockTagsVisible; }
      set { _squashBlockTagsVisible = value; }
    }



    private bool _cantileverReinforcementTagsVisible = true;
    [ProtoMember(9, IsRequired = false, Name = @"cantileverReinforcementTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool cantileverReinforcementTagsVisible
    {
      get { return _cantileverReinforcementTagsVisible; }
      set { _cantileverReinforcementTagsVisible = value; }
    }

    /// <summary>
    /// Field numbers run 1 to 10 in declaration order. A new flag needs an unused number, and a
    /// true default if messages stored without it should show that tag.
    /// </summary>
    private bool _locationAnalysisTagsVisible = true;
    [ProtoMember(10, IsRequired = false, Name = @"locationAnalysisTagsVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(true)]
    public bool locationAnalysisTagsVisible
    {
      get { return _locationAnalysisTagsVisible; }
      set { _locationAnalysisTagsVisible = value; }
    }

    /// <summary>
    /// Stays null until protobuf-net meets a field it cannot map here. Then it holds that data so
    /// it is written back on the next serialization.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
