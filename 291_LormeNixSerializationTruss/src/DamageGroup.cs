/*
 * Pairs an optional group id with damage and repair counts; the constructor accepts null for each
 * of the three values and stores them unchanged.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DamageGroup
{
    public int? Id { get; set; }
    public int? DamageCount { get; set; }
    public int? RepairCount { get; set; }
    public DamageGroup() { }
    public DamageGroup(int? id, int? damageCount, int? repairCount)
    {
        Id = id;
        DamageCount = damageCount;
        RepairCount = repairCount;
    }
}
