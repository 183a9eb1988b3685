/*
 * Selects which member end gets an offset: none, left, right or both.
 */
using System;

namespace LormeNix.Truss
{
    [Serializable]
    public enum ApplyOffsetOnMemberEndEnum
    {
        None,
        Left_End,
        Right_End,
        Both_End
    }
}
