/*
 * Pairs a material identifier with its list of stock lengths. The parameterless constructor leaves
 * both null until they are set.
 */
using System.Collections.Generic;
namespace LormeNix.Production.Output.d2mBTL.Helpers
{
    public class MaterialCosting
    {
        private string _materialId;
        /// <summary>
        /// The list is kept by reference, so changes made to the list passed in also show in
        /// StockLengths.
        /// </summary>
        private List<StockLength> _stockLengths;

        public MaterialCosting()
        {

        }

        public MaterialCosting(string materialId, List<StockLength> lengths)
        {
            _materialId = materialId;
            _stockLengths = lengths;
        }

        public string MaterialId
        {
            get
            {
                return _materialId;
            }
            set
            {
                _materialId = value;
            }
        }

        public List<StockLength> StockLengths
        {
            get
            {
                return _stockLengths;
            }
            set
            {
                _stockLengths = value;
            }
        }
    }
}
