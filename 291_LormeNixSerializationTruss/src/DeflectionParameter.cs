/*
 * Groups nineteen DeflectionConstant slots, one for each kind of structural element or condition,
 * so each can carry its own limits. Every slot is nullable and independent: a caller may fill some
 * and leave the rest null. The full constructor takes the slots in the same order as the property
 * declarations and assigns them one to one. Adding a slot therefore means changing the property
 * list, the parameter list and the assignments together.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DeflectionParameter
{
    /// <summary>
    /// Each slot holds a reference, and the constructor does not copy it, so two slots given the
    /// same object share it.
    /// </summary>
    public DeflectionConstant? TrussDeflectionConstant { get; set; }
    public DeflectionConstant? TopChordPanelDeflectionConstant { get; set; }
    public DeflectionConstant? BotChordPanelDeflectionConstant { get; set; }
    /// <summary>
    /// Cantilever and overhang also appear later in trafficable forms; these are separate slots,
    /// and none of them is read in place of another.
    /// </summary>
    public DeflectionConstant? CantileverDeflectionConstant { get; set; }
    public DeflectionConstant? OverhangDeflectionConstant { get; set; }
    public DeflectionConstant? WebDeflectionConstant { get; set; }
    public DeflectionConstant? CollarDeflectionConstant { get; set; }
    public DeflectionConstant? WallDeflectionConstant { get; set; }
    public DeflectionConstant? HorizontalDeflectionConstant { get; set; }
    public DeflectionConstant? ParapetEndVerticalDeflectionConstant { get; set; }
    public DeflectionConstant? CoveDeflectionConstant { get; set; }
    /// <summary>
    /// The wall plate, stud, lintel and trimmer slots are separate from the general wall slot
    /// above, and each is set on its own.
    /// </summary>
    public DeflectionConstant? WallPlateDeflectionConstant { get; set; }
    public DeflectionConstant? WallStudDeflectionConstant { get; set; }
    public DeflectionConstant? LintelDeflectionConstant { get; set; }
    public DeflectionConstant? WallTrimmerDeflectionConstant { get; set; }
    public DeflectionConstant? TrafficableCantileverDeflectionConstant { get; set; }
    public DeflectionConstant? TrafficableOverhangDeflectionConstant { get; set; }
    /// <summary>
    /// The floor joist slots come last here, and their constructor arguments also come last.
    /// </summary>
    public DeflectionConstant? FloorJoistDeflectionConstant { get; set; }
    public DeflectionConstant? FloorJoistCantileverDeflectionConstant { get; set; }
    public DeflectionParameter() { }
    /// <summary>
    /// All arguments share one type, so swapping two positional arguments still compiles; named
    /// arguments guard against that. Passing null for any argument leaves that slot unset.
    /// </summary>
    public DeflectionParameter(DeflectionConstant? trussDeflectionConstant, DeflectionConstant? topChordPanelDeflectionConstant
        , DeflectionConstant? botChordPanelDeflectionConstant, DeflectionConstant? cantileverDeflectionConstant
        , DeflectionConstant? overhangDeflectionConstant, DeflectionConstant? webDeflectionConstant
        , DeflectionConstant? collarDeflectionConstant, DeflectionConstant? wallDeflectionConstant
        , DeflectionConstant? horizontalDeflectionConstant, DeflectionConstant? parapetEndVerticalDeflectionConstant
        , DeflectionConstant? coveDeflectionConstant, DeflectionConstant? wallPlateDeflectionConstant
        , DeflectionConstant? wallStudDeflectionConstant, DeflectionConstant? lintelDeflectionConstant
        , DeflectionConstant? wallTrimmerDeflectionConstant, DeflectionConstant? trafficableCantileverDeflectionConstant
        , DeflectionConstant? trafficableOverhangDeflectionConstant, DeflectionConstant? floorJoistDeflectionConstant
        , DeflectionConstant? floorJoistCantileverDeflectionConstant)
    {
        TrussDeflectionConstant = trussDeflectionConstant;
        TopChordPanelDeflectionConstant = topChordPanelDeflectionConstant;
        BotChordPanelDeflectionConstant = botChordPanelDeflectionConstant;
        CantileverDeflectionConstant = cantileverDeflectionConstant;
        OverhangDeflectionConstant = overhangDeflectionConstant;
        WebDeflectionConstant = webDeflectionConstant;
        CollarDeflectionConstant = collarDeflectionConstant;
        WallDeflectionConstant = wallDeflectionConstant;
        HorizontalDeflectionConstant = horizontalDeflectionConstant;
        ParapetEndVerticalDeflectionConstant = parapetEndVerticalDeflectionConstant;
        CoveDeflectionConstant = coveDeflectionConstant;
        WallPlateDeflectionConstant = wallPlateDeflectionConstant;
        WallStudDeflectionConstant = wallStudDeflectionConstant;
        LintelDeflectionConstant = lintelDeflectionConstant;
        WallTrimmerDeflectionConstant = wallTrimmerDeflectionConstant;
        TrafficableCantileverDeflectionConstant = trafficableCantileverDeflectionConstant;
        TrafficableOverhangDeflectionConstant = trafficableOverhangDeflectionConstant;
        FloorJoistDeflectionConstant = floorJoistDeflectionConstant;
        FloorJoistCantileverDeflectionConstant = floorJoistCantileverDeflectionConstant;
    }
}
