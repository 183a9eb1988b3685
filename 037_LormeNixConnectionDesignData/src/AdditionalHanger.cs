using LormeNix.ConnectionDesign.XmlDatabase;
using System;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// A store for Hanger with some Fixings
    /// </summary>
    public sealed class AdditionalHanger : XmlDatabaseObject
    {
        /// <summary>
        /// Guid.Empty in either ID means no hanger or no fixing has been chosen yet.
        /// </summary>
        private Guid _hangerID;
        private Guid _fixingID;
        private int _quantity;

        /// <summary>
        /// initialize constructor
        /// </summary>
        public AdditionalHanger()
        {
            _hangerID = Guid.Empty;
            _fixingID = Guid.Empty;
            // The default quantity is one fixing, not zero. The value constructor does not check
            // the quantity it is given.
            _quantity = 1;
        }

        /// <summary>
        /// value constructor creates object with values provided
        /// </summary>
        /// <param name="hangerID"></param>
        /// <param name="fixingID"></param>
        /// <param name="quantity"></param>
        public AdditionalHanger(Guid hangerID, Guid fixingID, int quantity)
        {
            _hangerID = hangerID;
            _fixingID = fixingID;
            _quantity = quantity;
        }

        /// <summary>
        /// The ID of the Hanger that this object wraps
        /// </summary>
        public Guid HangerID
        {
            get { return _hangerID; }
            set { _hangerID = value; }
        }

        /// <summary>
        /// The ID of the Fixing that this object wraps
        /// </summary>
        public Guid FixingID
        {
            get { return _fixingID; }
            set { _fixingID = value; }
        }

        /// <summary>
        /// The number of Fixings
        /// </summary>
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
    }
}
