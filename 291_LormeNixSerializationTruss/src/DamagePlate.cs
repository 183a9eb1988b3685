/*
 * Records where plate damage sits and three plate damage types: one general type and one each for
 * the back and front. All four stay null until set.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DamagePlate
{
    public DAMAGE_LOCATION? PlateDamageLocation { get; set; }
    public PLATEDAMAGE_TYPE? PlateDamageType { get; set; }
    public PLATEDAMAGE_TYPE? BackPlateDamageType { get; set; }
    public PLATEDAMAGE_TYPE? FrontPlateDamageType { get; set; }
    public DamagePlate() { }

    /// <summary>
    /// The backDamageType and frontDamageType arguments are stored in BackPlateDamageType and
    /// FrontPlateDamageType.
    /// </summary>
    public DamagePlate(DAMAGE_LOCATION plateDamageLocation, PLATEDAMAGE_TYPE plateDamageType
        , PLATEDAMAGE_TYPE backDamageType, PLATEDAMAGE_TYPE frontDamageType)
    {
        PlateDamageLocation = plateDamageLocation;
        PlateDamageType = plateDamageType;
        BackPlateDamageType = backDamageType;
        FrontPlateDamageType = frontDamageType;
    }
}
