using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    /// <summary>
    /// Piece of material cost information
    /// </summary>
    public class MaterialPieceCost
    {
        #region Private Members

        /// <summary>
        /// Cost, price, unit cost and unit price start at -1 so that a value never set can be told
        /// apart from a real zero cost; readers should treat negative values as not yet calculated.
        /// </summary>
        float _stockLength;
        float _cost = -1.0f;
        float _price = -1.0f;
        Usage _costingUsage;
        /// <summary>
        /// The units type starts as Undefined until a costing result sets it.
        /// </summary>
        CostingUnitBaseType _basedUnitsType = CostingUnitBaseType.Undefined;
        float _unitCost = -1.0f;
        float _unitPrice = -1.0f;

        #endregion

        #region Constructors
        public MaterialPieceCost()
        {
        }

        /// <summary>
        /// Initializes a new MaterialPieceCost instance.
        /// </summary>
        /// <param name="pieceCost"></param>
        public MaterialPieceCost(MaterialPieceCost pieceCost)
        {
            // A null source is rejected rather than producing an instance with default -1 values.
            if (pieceCost == null)
            {
                throw new ArgumentNullException("pieceCost");
            }
            _stockLength = pieceCost.StockLength;
            _cost = pieceCost.Cost;
            _price = pieceCost.Price;
            _costingUsage = pieceCost.CostingUsage;
            _basedUnitsType = pieceCost.BasedUnitsType;
            // Unit cost and unit price are read from the source fields directly; the other values
            // are copied through their properties, and both give the same values here.
            _unitCost = pieceCost._unitCost;
            _unitPrice = pieceCost._unitPrice;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets or sets the length of stock material in decimal foot.
        /// </summary>
        public float StockLength
        {
            get
            {
                return _stockLength;
            }
            set
            {
                _stockLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the costing usage value.
        /// </summary>
        public Usage CostingUsage
        {
            get
            {
                return _costingUsage;
            }
            set
            {
                _costingUsage = value;
            }
        }

        /// <summary>
        /// Gets or sets the costA piece of material.
        /// </summary>
        public float Cost
        {
            get
            {
                return _cost;
            }
            set
            {
                _cost = value;
            }
        }

        /// <summary>
        /// Gets or sets the price of a price of material.
        /// </summary>
        public float Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
            }
        }

        ///  <summary>
        ///  Gets or sets Costing Units.
        ///  </summary>
        public CostingUnitBaseType BasedUnitsType
        {
            get
            {
                return _basedUnitsType;
            }
            set
            {
                _basedUnitsType = value;
            }
        }

        /// <summary>
        /// Gets or sets the based unit.
        /// </summary>
        public CostingUnitBaseType BasedUnit
        {
            // BasedUnit and BasedUnitsType read and write the same field, so setting either one
            // changes both.
            get
            {
                return _basedUnitsType;
            }
            set
            {
                _basedUnitsType = value;
            }
        }

        /// <summary>
        /// Gets or sets the unit cost.
        /// </summary>
        public float UnitCost
        {
            get
            {
                return _unitCost;
            }
            set
            {
                _unitCost = value;
            }
        }

        /// <summary>
        /// Gets or sets the unit price.
        /// </summary>
        public float UnitPrice
        {
            get
            {
                return _unitPrice;
            }
            set
            {
                _unitPrice = value;
            }
        }

        #endregion

    }
}
