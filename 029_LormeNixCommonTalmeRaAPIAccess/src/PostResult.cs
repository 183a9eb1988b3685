using System;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    /// <summary>
    /// Generic class for returning result of a Post Action.
    /// </summary>
    internal class PostResult
    {
        /// <summary>
        /// Lower-case name matches the JSON key "success".
        /// </summary>
        public bool success { get; set; }
    }
}
