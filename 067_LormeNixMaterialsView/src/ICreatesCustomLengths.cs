/*
 * Implementers receive a stock-length usage type and a sequence of float lengths to create.
 */
using LormeNix.Materials.Common;
using System.Collections.Generic;

namespace LormeNix.Materials.View
{
    public interface ICreatesCustomLengths
    {
        void CreateCustomLengths(StockLengthUsageTypes usage, IEnumerable<float> lengths);
    }
}
