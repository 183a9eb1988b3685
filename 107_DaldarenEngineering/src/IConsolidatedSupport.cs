using System.Drawing;

// A member's support as its design report lists it (part 186), which no part holds: written from
// its callers.
namespace Daldaren.Engineering
{
    /// <summary>
    /// One support of a member after neighbouring supports are consolidated: where it bears (its
    /// points and its start and end along the member) and its id string, which marks a long
    /// support ("==&gt;") or supports combined into one ("++&gt;").
    /// </summary>
    public interface IConsolidatedSupport
    {
        string SupportIDString { get; }

        PointF[] Location { get; }

        float StartLocation { get; }

        float EndLocation { get; }
    }
}
