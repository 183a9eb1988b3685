/*
 * Adds to product costing a stock length that is fixed at construction and read-only; cost, price
 * and method go to the base ProductCosting constructor.
 */
using System;

namespace Daldaren.Materials
{
    [Serializable]
    class StockLengthProductCosting : ProductCosting, IStockLengthProductCosting
    {
        private readonly float _length;

        internal StockLengthProductCosting(float cost, float unitCost, float price, float unitPrice, CostMethod costMethod, float length)
            : base(cost, unitCost, price, unitPrice, costMethod)
        {
            _length = length;
        }

        public float Length
        {
            get { return _length; }
        }
    }
}
