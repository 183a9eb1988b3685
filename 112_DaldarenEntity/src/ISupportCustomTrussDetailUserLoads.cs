using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// Methods for applying User Loads to segments in the proper way for
    /// custom Truss Details
    /// </summary>
    public interface ISupportCustomTrussDetailUserLoads
    {
        /// <summary>
        /// User Loads provided in the custom Truss Detail's Elevation view
        /// </summary>
        List<ElevationViewUserLoad> ElevationViewUserLoads { get; }

        /// <summary>
        /// Sets the User Load support.
        /// </summary>
        /// <param name="load">The load.</param>
        /// <param name="topChord">if set to <c>true</c> [top chord].</param>
        void SetUserLoadSupport(IUserLoad load, bool topChord);

        /// <summary>
        /// Gets the offset from the ohl reference segment when displaying
        /// </summary>
        /// <value>The offset from ohl reference segment.</value>
        Single OffsetFromOHLReferenceSegment { get; }

    }

}
