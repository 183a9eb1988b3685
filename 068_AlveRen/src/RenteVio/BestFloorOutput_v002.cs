/*
 * Defines a protobuf-net result message for one product. It holds the product's ID and name, an
 * OCS value, a ply count, a list of sort orders, a critical joist tag, a critical control from
 * ControlValueDO.ComplianceTypeEnum and a percentage for that control. The scalars default to
 * zero, an empty string or CANTREINF and are left off the wire at those values. The nested
 * SortOrderEnum is declared between the fields but adds no field of its own.
 */
using System;
namespace RenteVio
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BestFloorOutput")]
  public partial class BestFloorOutput : global::ProtoBuf.IExtensible
  {
    private int _productID = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"productID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int productID
    {
      get { return _productID; }
      set { _productID = value; }
    }
    private string _productName = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"productName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string productName
    {
      get { return _productName; }
      set { _productName = value; }
    }
    /// <summary>
    /// Zero is omitted, so a reader sees 0.0 both when the writer sent zero and when it sent
    /// nothing.
    /// </summary>
    private double _OCS = default(double);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"OCS", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double OCS
    {
      get { return _OCS; }
      set { _OCS = value; }
    }
    private int _plies = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"plies", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int plies
    {
      get { return _plies; }
      set { _plies = value; }
    }
    /// <summary>
    /// Holds plain ints, not SortOrderEnum values, so the code does not restrict entries to 0
    /// through 3. Without IsPacked, each entry is written with its own tag, and an empty list
    /// writes nothing.
    /// </summary>
    private readonly List<int> _sortOrder = new List<int>();
    [global::ProtoBuf.ProtoMember(5, Name=@"sortOrder", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> sortOrder
    {
      get { return _sortOrder; }
    }

    /// <summary>
    /// Its members only name the numbers 0 to 3. Because sortOrder is a List&lt;int&gt;, callers
    /// convert with a cast; for example, (int)SortOrderEnum.SORT_BEST_VOLUME gives 1.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"SortOrderEnum")]
    public enum SortOrderEnum
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"SORT_BEST_DEPTH", Value=0)]
      SORT_BEST_DEPTH = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SORT_BEST_VOLUME", Value=1)]
      SORT_BEST_VOLUME = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SORT_BEST_CAPACITY", Value=2)]
      SORT_BEST_CAPACITY = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SORT_BEST_BCFV", Value=3)]
      SORT_BEST_BCFV = 3
    }

    private string _criticalJoistTag = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"criticalJoistTag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string criticalJoistTag
    {
      get { return _criticalJoistTag; }
      set { _criticalJoistTag = value; }
    }
    /// <summary>
    /// The default, CANTREINF, is omitted on the wire, so a reader gets this member whenever field
    /// 7 is absent.
    /// </summary>
    private ControlValueDO.ComplianceTypeEnum _criticalControlName = ControlValueDO.ComplianceTypeEnum.CANTREINF;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"criticalControlName", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ControlValueDO.ComplianceTypeEnum.CANTREINF)]
    public ControlValueDO.ComplianceTypeEnum criticalControlName
    {
      get { return _criticalControlName; }
      set { _criticalControlName = value; }
    }
    /// <summary>
    /// Stored as sent, with no range check. Zero is omitted like the other doubles.
    /// </summary>
    private double _percentageCriticalControl = default(double);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"percentageCriticalControl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double percentageCriticalControl
    {
      get { return _percentageCriticalControl; }
      set { _percentageCriticalControl = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
