/*
 * Maps entity type IDs to lists of entity type members using two parallel lists, where the ID at
 * an index owns the member list at the same index. The Guid indexer reads and writes pairs through
 * a linear GetIndex search and appends a new pair when the ID is absent, so both lists grow
 * together. The lookup methods flatten member lists into new lists without duplicates. Copy
 * rebuilds the pairs from another map through the same indexer.
 */
using System;
using System.Collections.Generic;
using LormeNix.EntityTypes;

namespace LormeNix.ConnectionDesign.Objects
{
    [Serializable]
    public class EntityMemberTypeListGuidMap
    {
        /// <summary>
        /// Kept the same length as _entityTypeMemberLists, because every add and clear in this
        /// class changes both lists together.
        /// </summary>
        List<Guid> _entityTypeIDList;

        List<List<EntityTypeMember>> _entityTypeMemberLists;

        public EntityMemberTypeListGuidMap()
        {
            _entityTypeIDList = new List<Guid>();
            _entityTypeMemberLists = new List<List<EntityTypeMember>>();
        }

        public List<Guid> EntityTypeIDList { get { return _entityTypeIDList; } }
        public List<List<EntityTypeMember>> EntityTypeMemberLists { get { return _entityTypeMemberLists; } }

        /// <summary>
        /// Get returns null for an unknown ID. Set replaces the list of an existing ID or appends a
        /// new pair.
        /// </summary>
        public List<EntityTypeMember> this[Guid entityTypeGuid]
        {
            get { return GetEntityTypeMemberList(entityTypeGuid); }
            set { SetEntityTypeMemberList(entityTypeGuid, value); }
        }

        private List<EntityTypeMember> GetEntityTypeMemberList(Guid entityTypeGuid)
        {
            List<EntityTypeMember> entityTypeMembers = null;
            int index = GetIndex(entityTypeGuid);
            if ((0 <= index) && (index < _entityTypeMemberLists.Count))
            {
                entityTypeMembers = _entityTypeMemberLists[index];
            }
            return (entityTypeMembers);
        }

        private void SetEntityTypeMemberList(Guid entityTypeGuid, List<EntityTypeMember> entityTypeMemberList)
        {
            // A null list is ignored, so this path never stores a null entry.
            if (entityTypeMemberList != null)
            {
                int index = GetIndex(entityTypeGuid);
                if ((0 <= index) && (index < _entityTypeMemberLists.Count))
                {
                    _entityTypeMemberLists[index] = entityTypeMemberList;
                }
                else
                {
                    _entityTypeIDList.Add(entityTypeGuid);
                    _entityTypeMemberLists.Add(entityTypeMemberList);
                }
            }

        }

        /// <summary>
        /// Returns the first matching position, or -1 when the ID is not stored.
        /// </summary>
        private int GetIndex(Guid entityTypeGuid)
        {
            int index = -1;
            for (int i = 0; i < _entityTypeIDList.Count; i++)
            {
                if (_entityTypeIDList[i] == entityTypeGuid)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        public List<EntityTypeMember> GetAllEntityTypeMembers()
        {
            List<EntityTypeMember> typeMembers = new List<EntityTypeMember>();
            foreach (List<EntityTypeMember> memberList in _entityTypeMemberLists)
            {
                foreach (EntityTypeMember typeMember in memberList)
                {
                    // Contains uses the members' equality, so a member that sits in several lists
                    // appears once, at its first position.
                    if (!typeMembers.Contains(typeMember))
                    {
                        typeMembers.Add(typeMember);
                    }
                }
            }
            return typeMembers;
        }
        /// <summary>
        /// Collects the members of the requested IDs. It also removes from the caller's
        /// entityTypeGuids each stored ID whose list is null or empty. Requested IDs that are not
        /// stored stay in the list. Example: with A→[m1] and B→[] stored, a request of [A, B, C]
        /// returns [m1] and leaves the request as [A, C].
        /// </summary>
        public List<EntityTypeMember> GetEntityMemberTypes(List<Guid> entityTypeGuids)
        {
            List<EntityTypeMember> typeMembers = new List<EntityTypeMember>();
            List<Guid> toRemove = new List<Guid>();
            for (int i = 0; i < _entityTypeIDList.Count; i++)
            {
                Guid guid = _entityTypeIDList[i];
                bool validMemberFound = false;
                if (entityTypeGuids.Contains(guid))
                {
                    List<EntityTypeMember> memberList = _entityTypeMemberLists[i];
                    if (entityTypeGuids.Contains(guid) && memberList != null && memberList.Count > 0)
                    {
                        foreach (EntityTypeMember typeMember in memberList)
                        {
                            validMemberFound = true;
                            if (!typeMembers.Contains(typeMember))
                            {
                                typeMembers.Add(typeMember);
                            }
                        }
                    }
                }
                if (!validMemberFound)
                {
                    // Also reached for stored IDs that were not requested, and removing those
                    // below changes nothing.
                    toRemove.Add(guid);
                }

            }

            if (toRemove != null && toRemove.Count > 0)
            {
                foreach (Guid removal in toRemove)
                {
                    entityTypeGuids.Remove(removal);
                }
            }

            return typeMembers;
        }
        public List<EntityTypeMember> GetEntityMemberTypes(Guid entityTypeGuid)
        {
            List<EntityTypeMember> typeMembers = new List<EntityTypeMember>();
            // The result is a new list, empty for an unknown ID, so edits to it leave the map
            // unchanged.
            int index = _entityTypeIDList.IndexOf(entityTypeGuid);
            if ((0 <= index) && (index < _entityTypeMemberLists.Count))
            {
                typeMembers.AddRange(_entityTypeMemberLists[index]);
            }
            return typeMembers;
        }

        public void Clear()
        {
            _entityTypeIDList.Clear();
            _entityTypeMemberLists.Clear();
        }

        /// <summary>
        /// Gets an indication of whether or not this table is empty
        /// </summary>
        public bool IsEmpty()
        {
            bool empty = true;
            if (_entityTypeIDList != null && _entityTypeIDList.Count > 0)
            {
                empty = false;
            }
            return empty;
        }

        public void Copy(EntityMemberTypeListGuidMap from)
        {
            // Returning when this is from stops the clears below from wiping the source before it
            // is read.
            if (from == null || this == from)
            {
                return;
            }
            _entityTypeIDList.Clear();
            _entityTypeMemberLists.Clear();
            foreach (Guid entityTypeGuid in from.EntityTypeIDList)
            {
                // The setter stores the source's list object itself, so after the copy both maps
                // share each member list.
                this[entityTypeGuid] = from[entityTypeGuid];
            }
        }
    }
}
