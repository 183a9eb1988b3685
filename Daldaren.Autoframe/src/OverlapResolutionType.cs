// How a framing template resolves a new truss that overlaps an existing one, which no part declares:
// written from part 088's callers (the template's ApplyOverlapResolution expression yields one of them).
namespace Daldaren.Autoframe
{
    /// <summary>
    /// What the auto-frame does where a truss it creates overlaps a truss already there.
    /// </summary>
    public enum OverlapResolutionType
    {
        /// <summary>The existing overlapped truss is removed.</summary>
        RemoveExisting,
        /// <summary>The reference line is moved so that the trusses meet end to end.</summary>
        MoveReferenceLine,
        /// <summary>The truss's ends are adjusted to the run's start and end lines.</summary>
        AdjustLines
    }
}
