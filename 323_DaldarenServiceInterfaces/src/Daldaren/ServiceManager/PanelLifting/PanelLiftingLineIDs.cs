// The lines of a panel's lifting marks that part 186's floor panel report switches on and off:
// written from that caller, with only the lines it names. Each line's value is its switch bit
// (see Types.MaskDetail), so each enumeration counts from 0.
namespace Daldaren.ServiceManager.PanelLifting
{
    /// <summary>The lines of a panel's centre of gravity marker: its cross.</summary>
    public enum CenterOfGravityLineID
    {
        Cross1
    }

    /// <summary>The lines of a lifting point marker: a square and two lines.</summary>
    public enum LiftingPointLineID
    {
        Square,
        Line1,
        Line2
    }
}
