using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A category of the applications materials are used for (beams, sheathing, ...), under a
    /// parent category or at the root.
    /// </summary>
    [Serializable]
    public class ApplicationCategory : CacheableEntity, IApplicationCategory
    {
        private readonly string _name;
        private readonly string _description;
        private readonly string _note;
        private readonly bool _isUserDefined;
        private readonly ApplicationCategory _parent;

        public ApplicationCategory(Guid id, string name, string description, string note, bool isUserDefined, ApplicationCategory parent)
            : base(id)
        {
            _name = name;
            _description = description;
            _note = note;
            _isUserDefined = isUserDefined;
            _parent = parent;
        }

        public string Name => _name;

        public string Description => _description;

        public string Note => _note;

        public bool IsUserDefined => _isUserDefined;

        public ApplicationCategory Parent => _parent;

        IApplicationCategory IApplicationCategory.ParentApplicationCategory => _parent;

        public string FullName => GetFullName(this);

        /// <summary>
        /// Joins the names from the root down with backslashes, e.g. parent "Walls" and child
        /// "Brick" give "Walls\Brick".
        /// </summary>
        public static string GetFullName(IApplicationCategory category)
        {
            var names = new List<string>();
            for (var current = category; current != null; current = current.ParentApplicationCategory)
            {
                names.Insert(0, current.Name);
            }
            return string.Join(@"\", names);
        }
    }
}
