/*
 * A list of name-and-type pairs that projects one column into a new list on every property read.
 * The projections keep element order, so Names, Types and Values line up index for index.
 */
using System.Collections.Generic;

namespace LormeNix.EntityTypes
{
    internal class MemberNameAndTypeCollection : List<MemberNameAndType>
    {
        public List<string> Names
        {
            get
            {
                List<string> names = new List<string>();
                for (int i = 0; i < Count; ++i)
                {
                    names.Add(this[i].Name);
                }
                return names;
            }
        }

        public List<EntityTypeMember> Types
        {
            get
            {
                List<EntityTypeMember> types = new List<EntityTypeMember>();
                for (int i = 0; i < Count; ++i)
                {
                    types.Add(this[i].Type);
                }
                return types;
            }
        }

        /// <summary>
        /// Casts each member type to its underlying int. Changing a returned list does not change
        /// the collection.
        /// </summary>
        public List<int> Values
        {
            get
            {
                List<int> values = new List<int>();
                for (int i = 0; i < Count; ++i)
                {
                    values.Add((int) this[i].Type);
                }
                return values;
            }
        }
    }
}
