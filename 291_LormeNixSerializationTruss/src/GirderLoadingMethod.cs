namespace LormeNix.Serialization.Truss
{
    public enum GirderLoadingMethod
    {
        /// <summary>
        /// Stored codes 5 and 6 are never given a member here.
        /// </summary>
        None = 0,
        Layout = 1,
        SpecialLoads = 2,
        SpecialLoadsLayout = 3,
        ManualLayoutGirder = 4, //This is the code for "Layout loads"
        TrueGirder = 7, //the enum value 5 and 6 have been used in ARP so must not be the same as ARP.
        LoadsOnlyLayoutGirder = 8,
        LayoutLoadsGirder = 9,
        /// <summary>
        /// 16 is a separate bit above every method code (all 9 or less), so it can be OR'd onto a
        /// method, for example 16 | 7 = 23, and masked off again.
        /// </summary>
        DropTopKindOfGirder = 16, //Additional flag of loading method, not the loading method itself
    }
}
