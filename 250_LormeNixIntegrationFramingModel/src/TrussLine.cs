using System;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Adds a roof line type and its own Length to MemberPiece.
    /// </summary>
    [Serializable()]
    public class TrussLine : MemberPiece, ITrussLine
    {
        /// <summary>
        /// Roof line type
        /// </summary>
        public RoofLineType LineType { get; set; }

        /// <summary>
        /// Member line length
        /// </summary>
        public float Length { get; set; }
    }
}
