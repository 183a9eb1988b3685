/*
 * Gives a read-only collection of product type usages that can be indexed, enumerated and cloned;
 * IConnectionDesignOptions exposes one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IProductTypeUsageCollection : IEnumerable<IProductTypeUsage>, IEnumerable, ICloneable
    {
        IProductTypeUsage this[int index]
        {
            get;
        }

        int Count
        {
            get;
        }
    }
}
