/*
 * Defines the item-level progress values (set in process, cutting and assembly started or
 * complete) as a closed set of static instances, each a fixed Guid and a name. Parse maps a
 * received Guid to its instance or null, and equality compares Ids only. These values have their
 * own Guids and their own type, so they never equal the same-named values of the group milestone
 * type.
 */
using System;

namespace LormeNix.IntegrationMessaging.Messages
{
    /// <summary>
    /// Integration Message Item Modification Type Guids are not meant for end user consumption.
    /// </summary>
    public sealed class ItemModificationType : IIntegrationType
    {
        // In case we ever need a mapping from guid or name to type without reflection.
        private ItemModificationType(Guid id, string name)
        {
            // The only place Id and Name are written; the private setters keep each shared
            // instance fixed after creation.
            Id = id;
            Name = name;
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }

        // Create all the Item Notification types that can currently be sent

        public static readonly ItemModificationType SetInProcess = new ItemModificationType(new Guid("e3fb5ff4-870c-410f-8eb4-12a55a7b8e21"), "Set In Process");
        public static readonly ItemModificationType CuttingStarted = new ItemModificationType(new Guid("67349b59-1e79-49a2-8d2b-87633b94515f"), "Cutting Started");
        public static readonly ItemModificationType CuttingComplete = new ItemModificationType(new Guid("ffb9e9e5-4ac9-473b-9573-c42e69bc1767"), "Cutting Complete");
        public static readonly ItemModificationType AssemblyStarted = new ItemModificationType(new Guid("814b4eb3-651a-4e79-938a-5629a03ae716"), "Assembly Started");
        public static readonly ItemModificationType AssemblyComplete = new ItemModificationType(new Guid("93af2ed7-e499-4310-85bc-9e0cad60a7da"), "Assembly Complete");

        /// <summary>
        /// Returns the matching shared field, or null for a Guid not listed; a new value added
        /// above needs a matching check here.
        /// </summary>
        public static ItemModificationType Parse(Guid id)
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
            // A value of another type with the same name fails this cast and compares unequal.
            var item = obj as ItemModificationType;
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

        public static bool operator ==(ItemModificationType lhs, ItemModificationType rhs)
        {
            // ReferenceEquals avoids re-entering this operator, which lhs == null would do.
            if (ReferenceEquals(lhs, null))
            {
                if (ReferenceEquals(rhs, null)) { return true; }
                return false;
            }
            return lhs.Equals(rhs);
        }

        public static bool operator !=(ItemModificationType lhs, ItemModificationType rhs)
        {
            return !(lhs == rhs);
        }
    }
}
