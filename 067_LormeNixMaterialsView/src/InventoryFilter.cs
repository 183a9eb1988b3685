/*
 * Represents the three inventory filter choices (all, active and inactive items) as singleton
 * objects whose Name is the matching combo box option text from the UI helpers. The static
 * constructor creates each instance once and collects them in a list for binding, and the static
 * properties return those same instances, so a selected filter can be compared by reference. No
 * filtering happens here; callers decide what each choice means for the data.
 */
using LormeNix.MaterialManagement.Resources;
using System.Collections.Generic;

namespace LormeNix.Materials.View
{
    public abstract class InventoryFilter
    {
        private readonly string _name;

        #region Singleton members.
        static readonly AllInventory _all;
        static readonly ActiveInventory _active;
        static readonly InactiveInventory _inactive;
        /// <summary>
        /// Filled only by the static constructor, in the order All, Active, Inactive, which is the
        /// order List yields.
        /// </summary>
        static InventoryFilter[] _list;
        #endregion

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The name is fixed at construction; the nested subclasses pass the combo box option text
        /// so the filter's Name matches what the combo box shows.
        /// </summary>
        public InventoryFilter(string name)
        {
            _name = name;
        }

        #region Methods
        static InventoryFilter()
        {
            _all = new AllInventory();
            _active = new ActiveInventory();
            _inactive = new InactiveInventory();
            _list = new InventoryFilter[]
                {
                    _all, 
                    _active,
                    _inactive
                };
        }

        public static AllInventory All
        {
            get { return _all; }
        }

        public static ActiveInventory Active
        {
            get { return _active; }
        }

        public static InactiveInventory Inactive
        {
            get { return _inactive; }
        }

        public static IEnumerable<InventoryFilter> List
        {
            get { return _list; }
        }
        #endregion

        #region Object Overriddes
        public class AllInventory : InventoryFilter
        {
            public AllInventory()
                : base(MaterialManagementUIHelpers.GetComboBoxOptionString(ComboBoxOptions.All))
            {
            }
        }

        public class ActiveInventory : InventoryFilter
        {
            public ActiveInventory()
                : base(MaterialManagementUIHelpers.GetComboBoxOptionString(ComboBoxOptions.Active))
            {
            }
        }

        public class InactiveInventory : InventoryFilter
        {
            public InactiveInventory()
                : base(MaterialManagementUIHelpers.GetComboBoxOptionString(ComboBoxOptions.Inactive))
            {
            }
        }
        #endregion
    }
}
