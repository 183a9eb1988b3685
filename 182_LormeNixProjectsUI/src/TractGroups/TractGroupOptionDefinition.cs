/*
 * Holds a named tract group option with an elevation and a category that can be changed later,
 * while the name is fixed at construction.
 */
namespace LormeNix.Projects.UI.TractGroups
{
    public class TractGroupOptionDefinition
    {
        private readonly string _name;

        private Dialogs.Elevation _elevation;
        private LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem _category;

        /// <summary>
        /// Elevation and category stay at their defaults until set through the properties.
        /// </summary>
        public TractGroupOptionDefinition(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Chains to the name-only constructor, so the name is stored the same way in both.
        /// </summary>
        public TractGroupOptionDefinition(string name, Dialogs.Elevation elevation, LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem category) : this(name)
        {
            _elevation = elevation;
            _category = category;
        }

        public string Name
        {
            get { return _name; }
        }

        public Dialogs.Elevation Elevation
        {
            get { return _elevation; }
            set { _elevation = value; }
        }

        public LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem Category
        {
            get { return _category; }
            set { _category = value; }
        }
    }
}
