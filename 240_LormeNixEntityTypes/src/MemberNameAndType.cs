/*
 * Pairs a member name with its EntityTypeMember kind; both are set once by the constructor.
 */
using System;

namespace LormeNix.EntityTypes
{
    internal class MemberNameAndType
    {
        private readonly string _name = null;
        public string Name { get { return _name; } }

        /// <summary>
        /// The constructor always overwrites the None initializer.
        /// </summary>
        private readonly EntityTypeMember _type = EntityTypeMember.None;
        public EntityTypeMember Type { get { return _type; } }

        public MemberNameAndType(string name, EntityTypeMember type)
        {
            _name = name;
            _type = type;
        }
    }
}
