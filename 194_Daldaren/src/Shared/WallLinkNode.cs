/*
 * Identifies a wall link by the linked entity's ID and whether it attaches to the entity's bottom,
 * and compares nodes by those two values; the sloped flag is stored but ignored by equality and
 * hashing.
 */
using System;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Interfaces;

namespace Daldaren.Shared
{
    [Serializable]
    public class WallLinkNode
    {
        private Guid _id;
        public Guid ID { get { return _id; } }

        private bool _isLinkToBottomOfEntity;
        public bool IsLinkToBottomOfEntity { get { return _isLinkToBottomOfEntity; } }

        private bool _isObjectSloped;
        public bool IsObjectSloped { get { return _isObjectSloped; } }

        public WallLinkNode(IAllowWallLink link, bool isLinkToBottomOfReference, bool isSloped)
		{
			// The link must also implement IEntityID, or this cast throws InvalidCastException.
			_id = ((IEntityID)link).ID;
            _isLinkToBottomOfEntity = isLinkToBottomOfReference;
            _isObjectSloped = isSloped;
		}


        public override bool Equals(object obj)
        {
            Boolean equal = false;
            WallLinkNode node = obj as WallLinkNode;
            if (node != null)
            {
                if ((this._id == node._id) && (this._isLinkToBottomOfEntity == node._isLinkToBottomOfEntity))
                {
                    equal = true;
                }
            }
            return equal;
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal nodes get equal hashes as
            // dictionary or set keys.
            return _id.GetHashCode() ^ _isLinkToBottomOfEntity.GetHashCode();
        }

        public static bool operator ==(WallLinkNode obj1, WallLinkNode obj2)
        {
            // Casting to object keeps these null checks from calling this operator again; two
            // nulls are equal, and null against a node is not.
            if (((object)obj1) != null)
                return obj1.Equals(obj2);
            else
                return ((object)obj2) == null ? true : false;
        }

        public static bool operator !=(WallLinkNode obj1, WallLinkNode obj2)
        {
            return !(obj1 == obj2);
        }
    }
}
