namespace LormeNix.Serialization.Truss
{
    public enum NailLocFlagEnum
    {
        /// <summary>
        /// Zero is the default flag.
        /// </summary>
        NF_NONE = 0, // either removable or non-removable in TStud
        NF_NON_REMOVABLE = 1 // non-removable nails in TStud
    }
}
