using System;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// Tree node for an item whose label joins name, suffix and description.
    /// </summary>
    public class CompositeItemViewModel : ItemViewModel
    {
        public CompositeItemViewModel(Item item, TreeViewModel parent, Guid shellId)
            : base(item, parent)
        {
        }

        /// <summary>
        /// For example name "W1", suffix "A", description "Wall" gives "W1 A - Wall"; name and
        /// description both "W1" with no suffix gives "W1".
        /// </summary>
        public override string Label
        {
            get
            {
		        // if name is equal to description then just display names
                if (String.Equals(Item.Name, Item.Description))
                {
			        // if name suffix is empty or null just return name.
                    if(String.IsNullOrWhiteSpace(Item.NameSuffix))
                        return Item.Name;

			        // if name suffix is not null then return name and suffix. otherwise description should be empty or null
                    return FormatLabel(Item.Name, Item.NameSuffix, null);
                }

                return FormatLabel(Item.Name, Item.NameSuffix, Item.Description);
            }
        }

        /// <summary>
        /// A null second part is left out; trimming removes the spaces and dashes left when the
        /// last part is null or empty, e.g. "W1 A - " becomes "W1 A".
        /// </summary>
        protected string FormatLabel(object part1, object part2, object part3)
        {
            string label = part2 == null ? String.Format("{0} - {1}", part1, part3) : String.Format("{0} {1} - {2}", part1, part2, part3);
            return label.Trim(' ', '-');
        }

        /// <summary>
        /// Description and suffix are part of the label, so changes to them refresh it.
        /// </summary>
        protected override void OnItemPropertyChanged(string propertyName)
        {
            base.OnItemPropertyChanged(propertyName);
            if (propertyName == "Description")
            {
                OnLabelChanged();
            }
            if(propertyName == "NameSuffix")
            {
                OnLabelChanged();
            }
        }
    }
}
