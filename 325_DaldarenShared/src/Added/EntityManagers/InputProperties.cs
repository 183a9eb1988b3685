using Daldaren.Geometry;

// The arc and spline input contracts and the 3D interaction's event (written from part 190's
// callers; no part declares them). Members are added as callers are brought in.
namespace Daldaren.Shared
{
    /// <summary>
    /// The input of an arc: how it is given.
    /// </summary>
    public interface IArcInputProperties
    {
    }

    /// <summary>
    /// The grid of an arc's input.
    /// </summary>
    public interface IDisplayArcInputProperties
    {
    }

    /// <summary>
    /// The grid of a spline's input.
    /// </summary>
    public interface IDisplaySplineInputProperties
    {
    }

    /// <summary>
    /// A pick in a 3D view: the primitive under the cursor.
    /// </summary>
    public class UserInput3DInteractionEventArgs : System.EventArgs
    {
    }
}
