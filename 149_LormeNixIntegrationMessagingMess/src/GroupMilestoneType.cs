/*
 * Holds a fixed set of group milestone values, each pairing a Guid with a display name and exposed
 * as a static readonly instance. The constructor is private, so the five fields are the only
 * instances that can exist. Parse turns an incoming Guid back into one of them, and the equality
 * members compare by Id alone, so a parsed value equals its field.
 */
using System;

namespace LormeNix.IntegrationMessaging.Messages
{
    /// <summary>
    /// Integration Message Milestone Type Guids are not meant for end user consumption.
    /// </summary>
    public sealed class GroupMilestoneType : IIntegrationType
    {
        // In case we ever need a mapping from guid or name to type without reflection.
        private GroupMilestoneType(Guid id, string name)
        {
            // Id and Name have private setters and are assigned only here, so an instance keeps
            // the values it was built with.
            Id = id;
            Name = name;
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }

        // Create all the GroupMilestone types that can currently be sent

        public static readonly GroupMilestoneType SetInProcess = new GroupMilestoneType(new Guid("f92e9935-102e-474c-9c95-36f01944c979"), "Set In Process");
        public static readonly GroupMilestoneType CuttingStarted = new GroupMilestoneType(new Guid("8727fce6-b58d-45a2-9752-613ce5adfa68"), "Cutting Started");
        public static readonly GroupMilestoneType CuttingComplete = new GroupMilestoneType(new Guid("ac223cbc-fd7b-450b-99bf-6034e58b9ebb"), "Cutting Complete");
        public static readonly GroupMilestoneType AssemblyStarted = new GroupMilestoneType(new Guid("5a2ec296-c167-43e9-97ee-ab640da1aabb"), "Assembly Started");
        public static readonly GroupMilestoneType AssemblyComplete = new GroupMilestoneType(new Guid("411a2834-4746-4c4f-b025-9e24423d488b"), "Assembly Complete");

        /// <summary>
        /// Checks the fields in declaration order and returns the shared instance itself, so a
        /// match is also reference-equal to its field; an unknown Guid gives null, and a new
        /// milestone field needs its own line here.
        /// </summary>
        public static GroupMilestoneType Parse(Guid id)
        {
            if (SetInProcess.Id == id) { return SetInProcess; }
            if (CuttingStarted.Id == id) { return CuttingStarted; }
            if (CuttingComplete.Id == id) { return CuttingComplete; }
            if (AssemblyStarted.Id == id) { return AssemblyStarted; }
            if (AssemblyComplete.Id == id) { return AssemblyComplete; }
            return null;
        }

        public override bool Equals(object obj)
        {
            // Because the class is sealed, the as cast succeeds only for this exact type; other
            // types and null give false.
            var item = obj as GroupMilestoneType;
            if (item == null)
            {
                return false;
            }
            return Id.Equals(item.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static bool operator ==(GroupMilestoneType lhs, GroupMilestoneType rhs)
        {
            // ReferenceEquals is used because writing lhs == null here would call this operator
            // again and recurse without end.
            if (ReferenceEquals(lhs, null))
            {
                if (ReferenceEquals(rhs, null)) { return true; }
                return false;
            }
            return lhs.Equals(rhs);
        }

        public static bool operator !=(GroupMilestoneType lhs, GroupMilestoneType rhs)
        {
            return !(lhs == rhs);
        }
    }
}
