/*
 * Carries the fields shared by damage records. Every property is nullable, so an empty instance is
 * valid, and the full constructor fills all of them at once.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DamageBase
{
    public DAMAGE_TYPE? DamageType { get; set; }
    public List<Point2D>? Polygon { get; set; }
    /// <summary>
    /// Stored apart from Polygon, and nothing here keeps it equal to the list's count.
    /// </summary>
    public int? NumOfPtsInPolygon { get; set; }
    public bool? IsRepair { get; set; }
    public bool? CanBeCovered { get; set; }
    public int? DamageGroupId { get; set; }
    public Guid? DamageId { get; set; }
    public bool? IsCustomRepair { get; set; }
    public Member? ReferenceLineMem { get; set; }
    public bool? RepairNeeded { get; set; }
    public List<string>? FailureNotes { get; set; }
    public DamageBase()
    {
    }
    /// <summary>
    /// Assigns each argument directly, so the lists and the member passed in are shared with the
    /// caller, not copied.
    /// </summary>
    public DamageBase(DAMAGE_TYPE damageType, List<Point2D> polygon, int numOfPtsInPolygon, bool isRepair
        , bool canBeCovered, int damageGroupId, Guid damageId, bool isCustomRepair, Member referenceLineMem
        , bool repairNeeded, List<string> failureNotes)
    {
        DamageType = damageType;
        Polygon = polygon;
        NumOfPtsInPolygon = numOfPtsInPolygon;
        IsRepair = isRepair;
        CanBeCovered = canBeCovered;
        DamageGroupId = damageGroupId;
        DamageId = damageId;
        IsCustomRepair = isCustomRepair;
        ReferenceLineMem = referenceLineMem;
        RepairNeeded = repairNeeded;
        FailureNotes = failureNotes;
    }
}
