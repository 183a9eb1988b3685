/*
 * Sort record for a composite item that also keeps its own name, name suffix and description, and
 * builds a display Name and a Reference string from them; it never has a parent item.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Sorting
{
    public class CompositeItemSortInfo : ItemSortInfo
    {
        readonly string _name;
        readonly string _nameSuffix;
        readonly string _description;

        /// <summary>
        /// A null, empty or whitespace suffix is ignored; name "Beam" with suffix "2" gives "Beam
        /// 2", while the base class still receives the bare name.
        /// </summary>
        public string Name
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(_nameSuffix))
                {
                    return _name + " " + _nameSuffix;
                }

                return _name;
            }
        }

        public string Description
        {
            get { return _description; }
        }

        public override string Reference
        {
            get { return CombineReferenceParts(Name, _description); }
        }

        public CompositeItemSortInfo(Guid projectId, Guid structureId, Guid? parentSetId, Guid itemId, int sortIndex, long createdTime, string name, string description, long projectDbId, long structureDbId, long? parentSetDbId, long itemDbId, SortOwnerType ownerType, string nameSuffix)
            : base(projectId, structureId, parentSetId, null, itemId, ownerType, sortIndex, createdTime, name, projectDbId, structureDbId, parentSetDbId, null, itemDbId)
        {
            _name = name;
            _nameSuffix = nameSuffix;
            _description = description;
        }
    }
}
