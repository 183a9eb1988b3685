using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Serialization;

namespace Daldaren.Utilities
{
    /// <summary>
    /// A value of an enumeration whose members are read at run time (from the materials' categories):
    /// the members it holds (one for a named member, several for a combination), each its name and id.
    /// Two values are equal when they hold the same members. Each enumeration registers how it drops
    /// its members, and Reset makes all of them read their members again on next use.
    /// </summary>
    [Serializable]
    public abstract class BitFieldEnum
    {
        private static readonly List<Action> resetActions = new List<Action>();

        private BitFieldEnumMember[] _members;
        private string _suffix;

        protected BitFieldEnum()
        {
            _members = new BitFieldEnumMember[0];
        }

        protected BitFieldEnum(string name, Guid id, string suffix)
        {
            _members = new[] { new BitFieldEnumMember(name, id) };
            _suffix = suffix;
        }

        protected BitFieldEnum(IEnumerable<BitFieldEnumMember> values)
        {
            _members = values.ToArray();
        }

        public IEnumerable<BitFieldEnumMember> Members
        {
            get { return _members; }
        }

        public override bool Equals(object obj)
        {
            BitFieldEnum other = obj as BitFieldEnum;
            return other != null && other.GetType() == GetType()
                && new HashSet<Guid>(_members.Select(m => m.Id)).SetEquals(other._members.Select(m => m.Id));
        }

        public override int GetHashCode()
        {
            return _members.Aggregate(0, (hash, m) => hash ^ m.Id.GetHashCode());
        }

        /// <summary>
        /// The members' names (with the suffix of a named member).
        /// </summary>
        public override string ToString()
        {
            return string.Join(", ", _members.Select(m => m.Name)) + _suffix;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public static void RegisterReset(Action reset)
        {
            lock (resetActions)
                resetActions.Add(reset);
        }

        public static void Reset()
        {
            Action[] actions;
            lock (resetActions)
                actions = resetActions.ToArray();
            foreach (Action reset in actions)
                reset();
        }
    }

    /// <summary>
    /// The base of one run-time enumeration: its members are made from a name, id and suffix, or
    /// from the members read at run time.
    /// </summary>
    [Serializable]
    public abstract class BitFieldEnum<T> : BitFieldEnum
        where T : BitFieldEnum<T>
    {
        protected BitFieldEnum()
        {
        }

        protected BitFieldEnum(string name, Guid id, string suffix = null)
            : base(name, id, suffix)
        {
        }

        protected BitFieldEnum(IEnumerable<BitFieldEnumMember> values)
            : base(values)
        {
        }
    }
}
