/*
 * An indexed, countable and cloneable sequence of connection constructs that callers cannot add
 * to.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IConnectionConstructCollection : IEnumerable<IConnectionConstruct>, ICloneable
    {
        IConnectionConstruct this[int index] { get; }
        int Count { get; }
    }
}
