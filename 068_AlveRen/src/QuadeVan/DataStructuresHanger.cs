/*
 * Declares three protobuf-net enumerations. In two of them each member's value equals the number
 * in its name; the third names three members at 0, 1 and 99. Serialized data holds these numbers,
 * so changing one changes what stored data means.
 */
namespace QuadeVan
{
    /// <summary>
    /// Values run 65 to 160, each equal to the suffix of its name, so (LoadDuration)115 is Load115.
    /// No member is 0, so default(LoadDuration) has no name.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"LoadDuration")]
    public enum LoadDuration   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Load65", Value=65)]
      Load65 = 65,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Load90", Value=90)]
      Load90 = 90,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Load100", Value=100)]
      Load100 = 100,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Load115", Value=115)]
      Load115 = 115,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Load125", Value=125)]
      Load125 = 125,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Load133", Value=133)]
      Load133 = 133,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Load160", Value=160)]
      Load160 = 160,
    }
  
    /// <summary>
    /// Members are 0, 1 and 99, and integers 2 to 98 have no name. The member at 0 is what an
    /// unassigned field holds.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"Manufacturer")]
    public enum Manufacturer   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Simpson", Value=0)]
      Simpson = 0,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Lormenix", Value=1)]
      Lormenix = 1,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Neutral", Value=99)]
      Neutral = 99,
    }
  
    /// <summary>
    /// Uses the same numbering as LoadDuration but has no 115 or 125. Casting Load125 to
    /// UpliftDuration therefore gives an unnamed value.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"UpliftDuration")]
    public enum UpliftDuration   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Uplift65", Value=65)]
      Uplift65 = 65,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Uplift90", Value=90)]
      Uplift90 = 90,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Uplift100", Value=100)]
      Uplift100 = 100,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Uplift133", Value=133)]
      Uplift133 = 133,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Uplift160", Value=160)]
      Uplift160 = 160,
    }
}
