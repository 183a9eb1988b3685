/*
 * Read-only description of an application category with its parent, substitution category, sort
 * type and two flags, all set once in the constructor. Same treats two categories as equal when
 * every exposed value matches.
 */
using System;

namespace LormeNix.Materials.Model
{
    public class ApplicationCategory
    {
        #region properties
        private readonly Guid _id;
        private readonly string _name;
        private readonly string _description;
        private readonly string _note;
        private readonly bool _isUserDefined;
        private readonly Guid _parent;
        private readonly Guid _subCatId;
        private readonly Byte _sortType;
        private readonly Boolean _validConsiderListRequired;

        public Guid Id => _id;
        public string Name => _name;
        public string Description => _description;
        public string Note => _note;
        public Boolean IsUserDefined => _isUserDefined;
        public Guid Parent => _parent;
        public Guid SubstitutionCategoryId => _subCatId;
        /// <summary>
        /// SortType is kept as a raw byte; nothing here limits its range.
        /// </summary>
        public Byte SortType => _sortType;
        public Boolean ValidConsiderListRequired => _validConsiderListRequired;

        #endregion

        #region constructors

        public ApplicationCategory(Guid id, String name, String description, String note, Boolean isUserDefined,
            Guid parent, Guid subCatId, Byte sortType, Boolean validConsiderListRequired)
        {
            _id = id;
            // Null texts are stored as empty strings, so Name, Description and Note never return
            // null. Same therefore sees null and empty as equal: a category built with note null
            // matches one built with note "".
            _name = name ?? String.Empty;
            _description = description ?? string.Empty;
            _note = note ?? string.Empty;
            _isUserDefined = isUserDefined;
            _parent = parent;
            _subCatId = subCatId;
            _sortType = sortType;
            _validConsiderListRequired = validConsiderListRequired;
        }
        #endregion

        public Boolean Same(ApplicationCategory item)
        {
            // A null item is not caught here and throws on the first property read.
            if(this == item)
                    return true;

            return Id == item.Id
                && Name == item.Name
                && Description == item.Description
                && Note == item.Note
                && IsUserDefined == item.IsUserDefined
                && Parent == item.Parent
                && SubstitutionCategoryId == item.SubstitutionCategoryId
                && SortType == item.SortType
                && ValidConsiderListRequired == item.ValidConsiderListRequired;

        }
    }
}
