/*
 * Defines a protocol buffer message with the result for one support. It holds bearing lengths,
 * control and design reactions in both directions with their load-duration factors and controlling
 * combination names, crushing stresses, a pass flag, the nested Support, its location, the maximum
 * reaction and identifier bytes. Most numbers are floats written as 4-byte fixed values, and every
 * scalar is omitted when it equals its default, so zero and absent read alike. Fields unknown to
 * this contract are held in the extension object and written back on serialization.
 */
namespace AlveRen
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SupportSolution")]
  public class SupportSolution : global::ProtoBuf.IExtensible
  {
    public SupportSolution() {}
    
    /// <summary>
    /// This field has no initializer, so it starts at the C# default 0. That matches the
    /// DefaultValue attribute and keeps an omitted tag 1 reading as 0.
    /// </summary>
    private float _loadDurationFactor;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"loadDurationFactor", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float loadDurationFactor
    {
      get { return _loadDurationFactor; }
      set { _loadDurationFactor = value; }
    }
    /// <summary>
    /// bearingLengthRequired and bearingLengthWithWebStiffeners are separate tags 2 and 3, and
    /// nothing here relates them. Any rule between them is kept by the code that fills this
    /// message.
    /// </summary>
    private float _bearingLengthRequired;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"bearingLengthRequired", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float bearingLengthRequired
    {
      get { return _bearingLengthRequired; }
      set { _bearingLengthRequired = value; }
    }
    private float _bearingLengthWithWebStiffeners;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"bearingLengthWithWebStiffeners", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float bearingLengthWithWebStiffeners
    {
      get { return _bearingLengthWithWebStiffeners; }
      set { _bearingLengthWithWebStiffeners = value; }
    }
    private float _controlBearingLength;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"controlBearingLength", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float controlBearingLength
    {
      get { return _controlBearingLength; }
      set { _controlBearingLength = value; }
    }
    /// <summary>
    /// Reactions come in Neg and Pos pairs, each under its own tag. Nothing here checks their signs
    /// or their relative size.
    /// </summary>
    private float _controlReactionNeg;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"controlReactionNeg", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float controlReactionNeg
    {
      get { return _controlReactionNeg; }
      set { _controlReactionNeg = value; }
    }
    private float _controlReactionPos;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"controlReactionPos", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float controlReactionPos
    {
      get { return _controlReactionPos; }
      set { _controlReactionPos = value; }
    }
    private float _controlReactionWebStiffenerPos;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"controlReactionWebStiffenerPos", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float controlReactionWebStiffenerPos
    {
      get { return _controlReactionWebStiffenerPos; }
      set { _controlReactionWebStiffenerPos = value; }
    }
    private float _designReactionPos;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"designReactionPos", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float designReactionPos
    {
      get { return _designReactionPos; }
      set { _designReactionPos = value; }
    }
    private float _designReactionNeg;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"designReactionNeg", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float designReactionNeg
    {
      get { return _designReactionNeg; }
      set { _designReactionNeg = value; }
    }
    /// <summary>
    /// False is the default, so a passing result writes tag 10 and a failing one sends nothing. A
    /// message missing tag 10 reads as not passing.
    /// </summary>
    private bool _pass = default(bool);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"pass", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool pass
    {
      get { return _pass; }
      set { _pass = value; }
    }
    /// <summary>
    /// Strings default to empty, and an empty name is not written. A reader that finds tag 13
    /// absent keeps the empty initializer, so empty and missing look the same.
    /// </summary>
    private string _strDesignReactionPosControllingCombination = "";
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"strDesignReactionPosControllingCombination", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string strDesignReactionPosControllingCombination
    {
      get { return _strDesignReactionPosControllingCombination; }
      set { _strDesignReactionPosControllingCombination = value; }
    }
    private string _strDesignReactionNegControllingCombination = "";
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"strDesignReactionNegControllingCombination", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string strDesignReactionNegControllingCombination
    {
      get { return _strDesignReactionNegControllingCombination; }
      set { _strDesignReactionNegControllingCombination = value; }
    }
    /// <summary>
    /// Tags 11 and 12 are declared after 13 and 14. protobuf-net maps fields by tag number, so the
    /// order of declaration has no effect on the wire or on reading.
    /// </summary>
    private float _designReactionNegLoadDurationFactor;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"designReactionNegLoadDurationFactor", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float designReactionNegLoadDurationFactor
    {
      get { return _designReactionNegLoadDurationFactor; }
      set { _designReactionNegLoadDurationFactor = value; }
    }
    private float _designReactionPosLoadDurationFactor;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"designReactionPosLoadDurationFactor", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float designReactionPosLoadDurationFactor
    {
      get { return _designReactionPosLoadDurationFactor; }
      set { _designReactionPosLoadDurationFactor = value; }
    }
    /// <summary>
    /// The nested Support message sits under tag 15; it is null by default and is then not written.
    /// The setter stores the reference it is given, so this object shares whatever Support instance
    /// is assigned.
    /// </summary>
    private AlveRen.Support _support;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"support", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AlveRen.Support support
    {
      get { return _support; }
      set { _support = value; }
    }
    /// <summary>
    /// The location is stored as a float like the reaction values, and a location of zero is not
    /// written.
    /// </summary>
    private float _location;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"location", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float location
    {
      get { return _location; }
      set { _location = value; }
    }
    private string _strControllingCombination = "";
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"strControllingCombination", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string strControllingCombination
    {
      get { return _strControllingCombination; }
      set { _strControllingCombination = value; }
    }
    /// <summary>
    /// Only true is written for tag 18; false and absent read the same.
    /// </summary>
    private bool _squashBlockRequired = default(bool);
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"squashBlockRequired", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool squashBlockRequired
    {
      get { return _squashBlockRequired; }
      set { _squashBlockRequired = value; }
    }
    /// <summary>
    /// The control and design crushing stresses use tags 19 and 20 as floats. Like the reactions,
    /// each is omitted when zero.
    /// </summary>
    private float _controlCrushingStress;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"controlCrushingStress", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float controlCrushingStress
    {
      get { return _controlCrushingStress; }
      set { _controlCrushingStress = value; }
    }
    private float _designCrushingStress;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"designCrushingStress", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float designCrushingStress
    {
      get { return _designCrushingStress; }
      set { _designCrushingStress = value; }
    }
    /// <summary>
    /// Unlike most of the float fields, this one has an explicit default(float) initializer, which
    /// gives the same 0 as the uninitialized fields above.
    /// </summary>
    private float _maximumReaction = default(float);
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"maximumReaction", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float maximumReaction
    {
      get { return _maximumReaction; }
      set { _maximumReaction = value; }
    }
    /// <summary>
    /// GUID takes tag 29, which leaves 22 to 28 unused. A new field can take one of those or a
    /// higher number, but never 29 or any number already declared.
    /// </summary>
    private byte[] _GUID;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    /// <summary>
    /// On reading, protobuf-net's helper stores unknown tags here. The extension is created only
    /// when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
