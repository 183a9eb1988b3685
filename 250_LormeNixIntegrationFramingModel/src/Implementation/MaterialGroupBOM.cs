using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel.Implementation
{
    /// <summary>
    /// BOM information client model.  These types are meant to be used by clients that would like
    /// to bind to this data - perhaps a datagrid, or to save this information somewhere.  Other applications are 
    /// allowed to create instances of any of these message types, and after consuming them they
    /// are allowed to do whatever they want with them. 
    /// </summary>
    [Serializable]
    public class MaterialGroupBOM : IMaterialGroup, IShoppingCartItem
    {
        /// <summary>
        /// Set only in the constructor and exposed read-only.
        /// </summary>
        private string _name;
        private Guid _id;
        private IEnumerable<IConsolidationGroup> _consolidationGroups;

        #region IMaterialGroup Members

        public string Name
        {
            get { return _name; }
        }

        public Guid ID
        {
            get { return _id; }
        }

        public IEnumerable<IConsolidationGroup> ConsolidationGroups
        {
            get { return _consolidationGroups; }
        }
        #endregion

        public MaterialGroupBOM(string name, Guid id, IEnumerable<IConsolidationGroup> consolidationGroups)
        {
            _name = name;
            _id = id;
            // The sequence is stored as given and not copied, so a lazy query is re-evaluated each
            // time it is enumerated.
            _consolidationGroups = consolidationGroups;
        }
    }
}
