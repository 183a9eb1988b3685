/*
 * Gives a read-only collection of factory-fit products that can be indexed and enumerated, and
 * cloned as a whole.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IFactoryFitProductCollection : IEnumerable<IFactoryFitProduct>, IEnumerable, ICloneable
    {
        IFactoryFitProduct this[int index]
        {
            get;
        }

        int Count
        {
            get;
        }
    }
}
