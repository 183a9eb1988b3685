using System;

namespace LormeNix.DesignData
{
    /// <summary>
    /// Part of previous design's design data.
    /// </summary>
    [Serializable]
    public class Eliminator
    {
        /// <summary>
        /// Public fields with no checks, so callers keep the counts and strings consistent with
        /// each other.
        /// </summary>
        public int totalLines = 0;
        public int singleCount = 0;			// Number of single lines in the eliminator
        public int doubleCount = 0;			// Number of double lines in the eliminator
        public string singleString = null;  // String of the nodes connected by single lines
        public string doubleString = null;  // String of the nodes connected by double lines
        public string summary = null;		// Summary of defined eliminators.
    }
}
