/*
 * Wraps a substitution category as an immutable value identified by its Guid. The id and display
 * name come from the caller, and the scheme category is derived from the id once, at construction.
 * Equality and hashing use only the id, so these handles can serve as dictionary keys or be
 * matched across lists.
 */
using System;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    // Category of a substitution group.
    /// </summary>
    public sealed class SubstitutionCategoryHandle : HandleBase
    {
        readonly Guid _id;
        readonly string _name;
        readonly SubstitutionSchemeCategory _schemeCategory;

        /// <summary>
        /// Get a unique id.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Get localized category name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        public SubstitutionSchemeCategory SubstitutionSchemeCategory
        {
            get { return _schemeCategory; }
        }

        public SubstitutionCategoryHandle(Guid id, string name)
        {
            _id = id;
            _name = name;
            // This is computed once here. The id is readonly, so this value cannot fall out of
            // step with it.
            _schemeCategory = SubstitutionSchemeCategoryLookup.ToEnum(_id);
        }

        public override bool Equals(object obj)
        {
            SubstitutionCategoryHandle instance = obj as SubstitutionCategoryHandle;
            if (instance == null)
                return false;
            return _id.Equals(instance._id);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
