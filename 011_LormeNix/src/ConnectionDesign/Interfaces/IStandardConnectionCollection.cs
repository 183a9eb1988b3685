/*
 * Gives a read-only collection of standard connections that can be indexed, enumerated and cloned;
 * IStandardConnectionOptions exposes one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IStandardConnectionCollection : IEnumerable<IStandardConnection>, IEnumerable, ICloneable
    {
        IStandardConnection this[int index]
        {
            get;
        }

        int Count
        {
            get;
        }
    }
}
