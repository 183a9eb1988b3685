/*
 * Wraps a list of trusses with a version string and a list of untyped extra data for
 * serialization.
 */
#region Using Directives

using System.Collections.Generic;
using LormeNix.Serialization.Truss.Versioning;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of TrussList
    /// </summary>
    public sealed class TrussList
    {
        #region Properties

        /// <summary>
        /// Property initializers run before either constructor body. As a result, Version holds the
        /// current version string unless it is set afterwards, and the parameterless constructor
        /// yields empty, non-null lists.
        /// </summary>
        public string Version { get; set; } = VersionStrings.CurrentVersionString;
        public List<Truss> Trusses { get; set; } = new List<Truss>();
        public List<object> ExtraData { get; set; } = new List<object>();

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Parameterless instance constructor
        /// </summary>
        public TrussList()
        {
        }

        /// <summary>
        /// Constructor: TrussList
        /// </summary>
        public TrussList(List<Truss> trusses, List<object> extraData)
        {
            // These assignments replace the initial empty lists with the caller's lists, which may
            // be null.
            Trusses = trusses;
            ExtraData = extraData;
        }

        #endregion
    }
}
