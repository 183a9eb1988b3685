/*
 * Constants is a protobuf-net message carrying an integer version, a Country location and a
 * Manufacturer vendor, plus nested enums for those choices and for BuildingCode. Like the other
 * messages, it keeps nullable backing fields. Unset values read as the enum's zero member while
 * ShouldSerializeX stays false.
 */
using ProtoBuf;
using System.ComponentModel;

namespace QuareNix
{
  [ProtoContract]
  public class Constants : IExtensible
  {
    private IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [ProtoMember(1)]
    public int version
    {
      get { return __pbn__version.GetValueOrDefault(); }
      set { __pbn__version = value; }
    }
    public bool ShouldSerializeversion() => __pbn__version != null;
    public void Resetversion() => __pbn__version = null;
    private int? __pbn__version;

    /// <summary>
    /// C_USA is the zero member of Country, so an unset location reads as C_USA, which agrees with
    /// the declared default.
    /// </summary>
    [ProtoMember(2)]
    [DefaultValue(Country.C_USA)]
    public Country location
    {
      get { return __pbn__location.GetValueOrDefault(); }
      set { __pbn__location = value; }
    }
    public bool ShouldSerializelocation() => __pbn__location != null;
    public void Resetlocation() => __pbn__location = null;
    private Country? __pbn__location;

    /// <summary>
    /// Unset reads as M_DALTATO, the zero member, which matches the declared default.
    /// </summary>
    [ProtoMember(3)]
    [DefaultValue(Manufacturer.M_DALTATO)]
    public Manufacturer vendor
    {
      get { return __pbn__vendor.GetValueOrDefault(); }
      set { __pbn__vendor = value; }
    }
    public bool ShouldSerializevendor() => __pbn__vendor != null;
    public void Resetvendor() => __pbn__vendor = null;
    private Manufacturer? __pbn__vendor;

    /// <summary>
    /// Members after an explicit value count up by one: the two after DALTATO_IBC_2012 are 21 and
    /// 22, and the two after DALTATO_NBCC_2010 are 41 and 42.
    /// </summary>
    [ProtoContract]
    public enum BuildingCode
    {
      DALTATO_IBC_2012 = 20,
      DALTATO_IBC_2015,
      DALTATO_IBC_2018,
      DALTATO_NBCC_2010 = 40,
      DALTATO_NBCC_2015,
      DALTATO_NBCC_2020,
    }

    [ProtoContract]
    public enum Country
    {
      C_USA,
      C_CANADA
    }

    [ProtoContract]
    public enum Manufacturer
    {
      M_DALTATO,
      M_USP,
      M_FASTENMASTER,

      /// <summary>
      /// M_DALTATO, M_USP and M_FASTENMASTER take 0, 1 and 2 implicitly, while this member is
      /// pinned at 99. Inserting a member above it shifts none of them, but reordering those three
      /// would change their stored values.
      /// </summary>
      M_COMMODITY = 99
    }
  }
}
