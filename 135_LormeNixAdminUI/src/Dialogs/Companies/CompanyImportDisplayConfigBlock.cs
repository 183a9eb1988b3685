/*
 * Pairs a fixed id and display name with a selection flag whose changes raise property-change
 * notification through the base class's Set helper.
 */
namespace LormeNix.Admin.UI.Dialogs.Companies {
    using System;

    using LormeNix.Foundation.Utilities;

    public class CompanyImportDisplayConfigBlock : ObservableObject {
        private readonly Guid _id;
        private readonly string _name;
        private bool _isSelected;

        /// <summary>
        /// isSelected defaults to false, so an item starts unselected unless the caller passes
        /// true.
        /// </summary>
        public CompanyImportDisplayConfigBlock(Guid id, string name, bool isSelected = false) {
            _id = id;
            _name = name;
            _isSelected = isSelected;
        }

        public Guid Id { get { return _id; } }
        public string Name { get { return _name; } }

        public bool IsSelected {
            get { return _isSelected; }
            set { Set(ref _isSelected, value, "IsSelected"); }
        }
    }
}
