namespace LormeNix.Serialization.Truss
{
    public enum NumberOfWindDirections
    {
        /// <summary>
        /// 4 Direction per NCDS and per ASCE 7-98
        /// </summary>
        Four,
        /// <summary>
        /// 8 Direction design as per ASCE 7-98
        /// </summary>
        Eight
    }
}
