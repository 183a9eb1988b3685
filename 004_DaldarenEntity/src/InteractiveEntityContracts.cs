using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// The outlooker a user is about to place, drawn while the outlooker framing set is put in; the
    /// auto-frame helper (part 088) finds and removes these.
    /// </summary>
    public interface IInteractiveOutlookerEntity : IEntity
    {
    }

    /// <summary>
    /// The gap a user is about to fill, drawn while the fill-gaps set is put in; the auto-frame
    /// helper (part 088) finds and removes these.
    /// </summary>
    public interface IInteractiveFillGapEntity : IEntity
    {
    }

    /// <summary>
    /// The outlooker infill's blocking lines, which only the outlooker set's display switch names
    /// (328's type map marks the enumeration obsolete).
    /// </summary>
    [System.Flags]
    public enum OutlookerInfillBlockingLineID
    {
        OutlookerInfillBlocking = 0x00000001
    }
}
