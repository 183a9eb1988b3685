/*
 * Keeps a numbered group of entities and keeps the AssemblyGroupID of each wood wall member in
 * step with the group's number. The constructor, AddMember and the GroupID setter write the group
 * number into members, while RemoveMember and ClearMembers set it to 0, the value these methods
 * use for a member outside any group. Replacing the list through the Members setter changes no
 * member's ID. Serialization in both directions is handed to SerializeHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using System.Runtime.Serialization;
namespace Daldaren.Entity.Wall
{
    [Serializable]
    public class AssemblyGroup: IAssemblyGroup, IPersist, ISerializable
    {
        private int _groupID;
        private List<IEntity> _members = new List<IEntity>();

        public List<IEntity> Members
        {
            get { return _members; }
            set { _members = value; }
        }

        public int GroupID
        {
            get { return _groupID; }
            set
            {
                _groupID = value;
                // Changing the number after construction pushes it into every current wood wall
                // member, so their IDs keep matching the group.
                foreach (var wallMember in this.Members.OfType<IWoodWallMember>())
                {
                    wallMember.AssemblyGroupID = _groupID;
                }
            }
        }

        public AssemblyGroup(int groupID, List<IEntity> entites)
        {
            _groupID = groupID;
            // The caller's list is stored as is, not copied, so later changes to it by either side
            // are shared with this group.
            _members = entites;
            InitialiseGroupIdToGroupMembers(groupID, entites);
        }

        private void InitialiseGroupIdToGroupMembers(int groupId, List<IEntity> entites)
        {
            // Each entity is cast directly to WoodWallMember, so every entity passed in is
            // expected to be of that type, unlike AddMember, which checks the type first.
            foreach (var entity in entites)
            {
                ((WoodWallMember)entity).AssemblyGroupID = groupId;
            }
        }

        public void ClearMembers()
        {
            // IDs are reset before the list is emptied, because once it is cleared the group can
            // no longer reach its former members.
            foreach (var wallMember in this.Members.OfType<IWoodWallMember>())
            {
                wallMember.AssemblyGroupID = 0;
            }
            Members.Clear();
        }

		/// <summary>
		/// Method to add member to assembly group
		/// </summary>
		/// <param name="member">member to add to assembly group</param>
        public void AddMember(IEntity member)
        {
            var wallMember = member as IWoodWallMember;
            if (wallMember != null)
            {
                wallMember.AssemblyGroupID = GroupID;
            }

            Members.Add(member);
        }

		/// <summary>
		/// Method to remove member from assembly group
		/// </summary>
		/// <param name="member">member to remove from assembly group</param>
        public void RemoveMember(IEntity member)
        {
            var wallMember = member as IWoodWallMember;
            if (wallMember != null)
            {
                wallMember.AssemblyGroupID = 0;
            }

            Members.Remove(member);
        }
        #region Serialization

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private AssemblyGroup(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Method to get object data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion
    }
}
