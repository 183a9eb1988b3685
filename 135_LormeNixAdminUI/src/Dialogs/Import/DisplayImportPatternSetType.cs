using LormeNix.Foundation.Utilities;
using System;

namespace LormeNix.Admin.UI.Dialogs.Import
{
    /// <summary>
    /// Object to used store an application selection list item of type SetTypes so that
    /// we have access to the localized name and item order.
    /// </summary>
    public class DisplayImportPatternSetType : ObservableObject
    {
        #region Fields

        private Guid _id;
        private string _name;
        /// <summary>
        /// DefaultNodeName, not Name, becomes the name of the container node added to the pattern.
        /// </summary>
        private string _defaultNodeName;
        private int _itemOrder;

        #endregion  // Fields

        #region Constructor

        /// <summary>
        /// Constructs a DisplayImportPatternSetType.
        /// </summary>
        /// <param name="id">Id of set type.</param>
        /// <param name="name">Localized name of set type.</param>
        /// <param name="defaultNodeName">Localized node name.</param>
        /// <param name="itemOrder">Item order.</param>
        public DisplayImportPatternSetType(Guid id, string name, string defaultNodeName, int itemOrder)
        {
            // All values are fixed at construction; the dialog rebuilds the whole collection on
            // every Initialize rather than updating entries.
            _id = id;
            _name = name;
            _defaultNodeName = defaultNodeName;
            // ItemOrder is the sort key of the set types list, so the list shows this order rather
            // than alphabetical order.
            _itemOrder = itemOrder;
        }

        #endregion  // Constructor

        #region Properties

        /// <summary>
        /// Gets the Id.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the localized Name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the localized node name.
        /// </summary>
        public string DefaultNodeName
        {
            get { return _defaultNodeName; }
        }

        /// <summary>
        /// Gets the ItemOrder.
        /// </summary>
        public int ItemOrder
        {
            get { return _itemOrder; }
        }

        #endregion  // Properties
    }
}
