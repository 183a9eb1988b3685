using System;

namespace LormeNix.Integration.FramingModel.Implementation
{
    /// <summary>
    /// BOM information client model.  These types are meant to be used by clients that would like
    /// to bind to this data - perhaps a datagrid, or to save this information somewhere.  Other applications are 
    /// allowed to create instances of any of these message types, and after consuming them they
    /// are allowed to do whatever they want with them. 
    /// </summary>
    public class ConsolidationGroupBOM : IConsolidationGroup, IShoppingCartItem
    {
        /// <summary>
        /// Read-only values set once in the constructor; price and cost are stored as given and
        /// never derived from quantity or length.
        /// </summary>
        private Guid _id;
        private string _name;
        private string _partCode;
        private float _quantity;
        private float _actualLength;
        private float _totalPrice;
        private float _totalCost;
        private Guid _materialID;
        private Guid _applicationCategoryID;
        private string _note;

        #region IConsolidationGroup Members

        public Guid ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string PartCode
        {
            get { return _partCode; }
        }

        public float Quantity
        {
            get { return _quantity; }
        }

        public float ActualLength
        {
            get { return _actualLength; }
        }

        public float TotalPrice
        {
            get { return _totalPrice; }
        }

        public float TotalCost
        {
            get { return _totalCost; }
        }

        public Guid MaterialID
        {
            get { return _materialID; }
        }

        public Guid ApplicationCategoryID
        {
            get { return _applicationCategoryID; }
        }

        public string Note
        {
            get { return _note; }
        }

        #endregion

        /// <summary>
        /// Argument order is easy to mix up between the same-typed float and Guid parameters;
        /// nothing validates them.
        /// </summary>
        public ConsolidationGroupBOM(Guid id, string name, string partCode, float quantity, float actualLength, float totalPrice, float totalCost, Guid materialID, Guid applicationCategoryID, string note = null)
        {
            _id = id;
            _name = name;
            _partCode = partCode;
            _quantity = quantity;
            _actualLength = actualLength;
            _totalPrice = totalPrice;
            _totalCost = totalCost;
            _materialID = materialID;
            _applicationCategoryID = applicationCategoryID;
            _note = note;
        }
    }
}
