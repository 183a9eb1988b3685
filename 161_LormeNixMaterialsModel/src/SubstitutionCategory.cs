/*
 * Stores a fixed id and name for a substitution category, maps the id to a scheme enum when asked,
 * and compares categories by reference or by both fields.
 */
namespace LormeNix.Materials.Model
{
    public class SubstitutionCategory
	{
        // Instance data
        private readonly System.Guid _id;
        private readonly string _name;

        // Properties
        public System.Guid Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public SubstitutionSchemeCategory SubstitutionSchemeCategory
        {
            // The lookup runs again on every read and uses only the id.
            get { return SubstitutionSchemeCategoryLookup.ToEnum(_id); }
        }

        // Constructors
        public SubstitutionCategory(System.Guid id, string name)
        {
            _id = id;
            _name = name;
        }

        // Public methods
        public bool Same(SubstitutionCategory item)
        {
            // Reference comparison
            if (this == item)   // pointer comparison
            {
                return true;
            }

            // attribute comparison
            return (_id == item._id) & (_name == item._name);
        }
    }
}
