/*
 * Implements a shopping cart group as a serializable holder of a name, an id and its material
 * groups. All three are fixed at construction and read through getters only.
 */
using System;
using System.Collections.Generic;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Integration.FramingModel.Implementation
{
    [Serializable]
    public class ShoppingCartGroupBOM : IShoppingCartGroup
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

        private IEnumerable<IMaterialGroup> _materialGroups;
        public IEnumerable<IMaterialGroup> MaterialGroups
        {
            get { return _materialGroups; }
        }

        /// <summary>
        /// Stores the material groups sequence as given, with no copy or null check. A lazy or
        /// later-changed sequence is therefore seen as it stands each time MaterialGroups is read.
        /// </summary>
        public ShoppingCartGroupBOM(string name, Guid id, IEnumerable<IMaterialGroup> materialGroups)
        {
            this._name = name;
            this._id = id;
            this._materialGroups = materialGroups;
        }
    }
}
