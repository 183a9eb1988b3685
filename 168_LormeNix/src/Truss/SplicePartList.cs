/*
 * Serializable list of SpliceInfo entries, adding nothing to ExtendedList.
 */
using System;
using LormeNix.Defaults;

namespace LormeNix.Truss
{
    [System.Serializable ]
    public class SplicePartList : ExtendedList<SpliceInfo>
    {
    }
}
