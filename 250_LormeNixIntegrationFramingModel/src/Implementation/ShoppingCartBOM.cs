/*
 * Implements a shopping cart as a serializable holder of a name, an id and its cart groups. All
 * three are fixed at construction and read through getters only.
 */
using System;
using System.Collections.Generic;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Integration.FramingModel.Implementation
{
    [Serializable]
    public class ShoppingCartBOM : IShoppingCart
    {
        private string _name;

        public string Name
        {
            get { return _name; }
        }
        private Guid _id;

        public Guid ID
        {
            get { return _id; }
        }
        private IEnumerable<IShoppingCartGroup> _cartGroups;

        public IEnumerable<IShoppingCartGroup> CartGroups
        {
            get { return _cartGroups; }
        }

        /// <summary>
        /// Stores the groups sequence as given, with no copy or null check. A lazy or later-changed
        /// sequence is therefore seen as it stands each time CartGroups is read.
        /// </summary>
        public ShoppingCartBOM(string name, Guid id, IEnumerable<IShoppingCartGroup> shoppingCartGroups)
        {
            this._name = name;
            this._id = id;
            this._cartGroups = shoppingCartGroups;
        }
    }
}
