using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// One configuration of a composite material: the selection list chosen for each application
    /// selection-list category, and the composite members it is built from.
    /// </summary>
    public class CompositeConfiguration
    {
        private readonly Guid _id;
        private readonly IDictionary<Guid, Guid> _selectionList;
        private readonly IEnumerable<Guid> _memberList;

        public Guid Id => _id;
        public IDictionary<Guid, Guid> SelectionList => _selectionList;
        public IEnumerable<Guid> MemberList => _memberList;

        public CompositeConfiguration(Guid id, IDictionary<Guid, Guid> selectionList, IEnumerable<Guid> memberList)
        {
            _id = id;
            _selectionList = selectionList;
            _memberList = memberList;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(CompositeConfiguration item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _selectionList.Count == item._selectionList.Count && !_selectionList.Except(item._selectionList).Any()
                && _memberList.SequenceEqual(item._memberList);
        }
    }
}
