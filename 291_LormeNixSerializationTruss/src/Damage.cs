/*
 * Holds one damage record as a set of optional parts: a DamageBase plus nullable detail objects,
 * any of which may be left unset.
 */
namespace LormeNix.Serialization.Truss;

public sealed class Damage
{
    public DamageBase? DamageBase { get; set; }
    public DamagePlate? DamagePlate { get; set; }
    public DamageNotch? DamageNotch { get; set; }
    public DamageHole? DamageHole { get; set; }
    public DamageBreak? DamageBreak { get; set; }
    public DamageSection? DamageSection { get; set; }
    public Damage() { }
    public Damage(DamageBase damageBase)
    {
        DamageBase = damageBase;
    }
}
