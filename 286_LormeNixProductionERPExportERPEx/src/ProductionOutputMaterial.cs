/*
 * Holds one exported material line. Raw entries pair it with a count, and consolidated entries
 * carry a summed Quantity, a combined description and a part code. StockLength, UnitOfMeasure,
 * Description and Quantity are set through the base class Set helper, with the property named by a
 * lambda. MaterialsId and PartCode assign their fields directly and do not go through that helper.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Production.ERPExport.ERPExportManager
{
    public class ProductionOutputMaterial : ObservableObject
    {
        private string _description;
        private decimal _quantity;
        private string _partCode;
        private CostingUnitBaseType _unitOfMeasure;
        private decimal _stockLength;
        /// <summary>
        /// Guid.Empty means the line has no material definition, and consolidation then groups it
        /// by description and length.
        /// </summary>
        private Guid _materialsId;

        public Guid MaterialsId
        {
            get { return _materialsId; } set { _materialsId = value; }
        }

        public decimal StockLength
        {
            get { return _stockLength; }
            set { Set(ref _stockLength, value, () => StockLength); }
        }

        public CostingUnitBaseType UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set { Set(ref _unitOfMeasure, value, () => UnitOfMeasure); }
        }

        public string Description
        {
            get { return _description; }
            set { Set(ref _description, value, () => Description); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { Set(ref _quantity, value, () => Quantity); }
        }

        /// <summary>
        /// Null for lines without a material id, and empty when no part code matches the length.
        /// </summary>
        public string PartCode
        {
            get
            {
                return _partCode;
            }
            set
            {
                _partCode = value;
            }
        }       
    }
}
