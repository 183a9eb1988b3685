/*
 * Holds one lazily created, process-wide helper that loads the product basic data the first time
 * Product or Inventory is read, then serves both lists from that one cached object. Reset drops
 * the helper, so the next Instance call builds a new one and the data is read again.
 */
using System.Collections.Generic;

namespace QualaRio.Product
{
    internal class ProductDataHelper
    {
        private static ProductDataHelper _instance = null;
        private static readonly object padlock = new object();

        /// <summary>
        /// Cached result of the reader, shared by both properties and null until one of them is
        /// first read.
        /// </summary>
        private BCCalcProductBasicProto.BCCalcProductBasicData _product;

        internal static ProductDataHelper Instance
        {
            get
            {
                lock (padlock)
                {
                    if (_instance == null)
                    {
                        _instance = new ProductDataHelper();
                    }
                    return _instance;
                }
            }
        }

        public List<BCCalcProductBasicProto.BCProductData> Product
        {
            get
            {
                if (_product == null)
                    _product = ProductDataReaderNew.GetProductData();

                return _product.productDataList;
            }
        }

        public List<BCCalcProductBasicProto.BCInventorySchemeData> Inventory
        {
            get
            {
                if (_product == null)
                    _product = ProductDataReaderNew.GetProductData();

                return _product.inventorySchemeDataList;
            }
        }

        internal void Reset()
        {
            _instance = null;
        }
    }
}
