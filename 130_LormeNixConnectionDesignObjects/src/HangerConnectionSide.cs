/*
 * Sides or supports a hanger can connect on, with Unknown as zero.
 */
namespace LormeNix.ConnectionDesign.Objects
{
    public enum HangerConnectionSide
    {
    Unknown = 0,
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4,
        Front = 5,
        Back = 6,
        AuxSupporting = 7,
        /// <summary>
        /// Numbering continues from 7, so Both is 8 and SupportingMemberFace is 11.
        /// </summary>
        Both,
        MainSupporting,
        SupportingMemberEdge,
        SupportingMemberFace,
    };
}
