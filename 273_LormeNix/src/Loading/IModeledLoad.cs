using System;
using LormeNix.Geometry;

namespace LormeNix.Loading
{
    /// <summary>
    /// A modeled load...a data container which provides information about the load and its components.
    /// </summary>
    /// <remarks>
    /// This is a value container and interface together which provides everything needed about
    /// a modeled load.  Moved into Loading in TDE from ttr.
    /// </remarks>
    public interface IModeledLoad
    {
        #region Properties...

        /// <summary>
        /// Gets the total load, combining vertical and lateral load components
        /// </summary>
        float TotalLoad
        {
            // Read-only contract. Implementations decide how the vertical and lateral parts are
            // combined.
            get;
        }

        /// <summary>
        /// Gets the vertical load, summing vertical load components.
        /// </summary>
        float VerticalLoad
        {
            get;
        }

        /// <summary>
        /// Gets whether or not the load is concentrated (as opposed to a distributed load).
        /// </summary>
        bool IsConcentratedLoad
        {
            get;
        }

        /// <summary>
        /// returns the load applied. If it is a concentrated load the array will contain
        /// vertical and horizontal loads, each of which is a value.  And UI to the
        /// contrary, (I had been adding these) horizontal load is in the same sign
        /// convention as the axis being used.  In the old TrussDesigner, be sure to
        /// negate the horizontal load before returning it.
        /// If it is a distributed load, there will be two pairs
        /// of load components, one for each endpoint of the distribution.
        /// the hx & hy are in the same sign convention as the axis being used.
        /// If asking for the right most endPoint (the non-zero distance), negate
        /// the horizontal component.
        /// </summary>
        float[] Load
        {
            // Holds two values for a concentrated load and four, two per end, for a distributed
            // load. Check IsConcentratedLoad before indexing past 1.
            get;
        }

        /// <summary>
        /// Returns the location that the load is being applied
        /// For a concentrated load, this is the only point at which the
        /// load is being applied. For a distributed load,
        /// this is the left-most endpoint.
        /// </summary>
        Point2D[] Location
        {
            // For a distributed load, only the left end is described here as the location.
            get;
        }

        /// <summary>
        /// Returns the refactored load case type.
        /// </summary>
        LoadCaseComponent TypeLoad
        {
            get;
        }

        /// <summary>
        /// Generic wrapper property which wraps both the application direction and load application type
        /// </summary>
        LoadApplicationDirection LoadDirection
        {
            get;
        }

        /// <summary>
        /// Returns the human readable load source name
        /// </summary>
        string LoadSource
        {
            get;
        }

        /// <summary>
        /// Gets the unique identifier for this Load source
        /// </summary>
        Guid LoadSourceID
        {
            get;
        }

        /// <summary>
        /// Gets this as an enumeration value 
        /// </summary>
        LoadOrigin LoadOrigin
        {
            get;
        }

        /// <summary>
        /// Gets the text of a human-readable load note.
        /// </summary>
        string UserLoadNote
        {
            get;
        }

        /// <summary>
        /// Gets the actual load name as the user typed it.
        /// </summary>
        string UserLoadName
        {
            get;
        }

        /// <summary>
        /// Gets the actual load identifier.
        /// </summary>
        Guid UserLoadID
        {
            // Kept apart from LoadSourceID, so a user load and its source are identified
            // separately.
            get;
        }
        #endregion
    }
}
