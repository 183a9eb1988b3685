using LormeNix.Geometry;

namespace LormeNix.Loading
{
    /// <summary>
    /// An interface that allows for reaction detail to be traversed across the framework.
    /// </summary>
    /// <remarks>
    /// This is a value container and interface together which provides everything needed about
    /// a modeled reaction.  Moved into Loading in TDE from ttr.
    /// </remarks>
    public interface IModeledReaction
    {
        #region Properties...

        /// <summary>
        /// Specifies the point in the framework where the reaction occurs.
        /// </summary>
        Point2D Location
        {
            // Unlike IModeledLoad, this interface has a single location rather than an array.
            get;
        }

        /// <summary>
        /// Gets the reaction value.
        /// </summary>
        float Reaction
        {
            // No sign convention is fixed by this interface.
            get;
        }

        /// <summary>
        /// Gets the LoadCaseComponent that would apply to this reaction.
        /// </summary>
        LoadCaseComponent TypeOfLoad
        {
            get;
        }

        /// <summary>
        /// Gets the LoadOrigin that would apply to this reaction.
        /// </summary>
        LoadOrigin Origin
        {
            get;
        }
        #endregion // Properties...
    }
}
