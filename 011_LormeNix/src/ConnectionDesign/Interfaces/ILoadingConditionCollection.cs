/*
 * Gives a read-only collection of loading conditions that can be indexed, enumerated and cloned;
 * IStandardConnectionOptions exposes one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface ILoadingConditionCollection : IEnumerable<ILoadingCondition>, IEnumerable, ICloneable
    {
        ILoadingCondition this[int index]
        {
            get;
        }

        int Count
        {
            get;
        }
    }
}
