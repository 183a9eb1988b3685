using System.Collections.Generic;

// Entity contracts the member problem and truss reports of part 186 test their members for, which
// no part declares: written from their callers, with only the members read.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A member that may be input as a roof joist: the roof plane it carries (the member problem
    /// report takes the balanced snow load of that plane's snow zone).
    /// </summary>
    public interface IAllowRoofJoist
    {
        /// <summary>The plane the member supports, or null.</summary>
        IPlane SupportedPlane { get; }
    }

    /// <summary>
    /// A member that carries planes (the member problem report takes the highest mean plane height
    /// of their pressure zones).
    /// </summary>
    public interface ISupportedPlanes
    {
        List<IPlane> SupportedPlanes { get; }
    }

    /// <summary>
    /// A truss that a piggyback plane may be input on: its height with the piggyback it carries
    /// (the truss report's overall height).
    /// </summary>
    public interface IAllowPiggybackPlaneInput
    {
        float EntityHeight { get; }
    }
}
