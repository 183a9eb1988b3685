using System;

namespace LormeNix.DesignData
{
    /// <summary>
    /// Part of previous design's design data.
    /// </summary>
    /// <remarks>
    /// This struct is used to store bracing information.  A single instance is stored in the analysis
    /// output and is used to render a design.  This information was stored by the command objects
    /// BRA, DSY and DSN.
    /// </remarks>
    [Serializable]
    public class BracingInfo
    {
        /// <summary>
        /// Public fields starting at zero, with no range checks.
        /// </summary>
        public int leftTop = 0;		// Left top bracing column
        public int leftBot = 0;		// Left bottom bracing column
        public int rightTop = 0;	// Right top bracing column
        public int rightBot = 0;	// Right bottom bracing column
        public float xs = 0;        // Start X-pos of bracing strip
        public float xe = 0;        // End and X-pos of bracing strip
        public int numLoadCases = 0;// Current number of analyzed load cases
    }
}
