using System;

namespace LormeNix.IntegrationMessaging.Messages
{
    /// <summary>
    /// Integration Message Type Guids are not meant for end user consumption.
    /// </summary>
    public sealed class ApplicationType : IIntegrationType
    {
        // In case we ever need a mapping from guid or name to type without reflection.
        private ApplicationType(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }

        // Create all the integration types that can currently be sent

        public static readonly ApplicationType LormeNixProduction = new ApplicationType(new Guid("246ae1ee-93d0-4b9f-b3f5-bf6d59f3144c"), "LormeNix Production");
        public static readonly ApplicationType SapphireSuite = new ApplicationType(new Guid("5e5f320e-a274-4144-a75d-e5a2dc25a2a9"), "Sapphire Suite");

        /// <summary>
        /// Returns the shared instance for a known Id and null for any other Guid. A new
        /// application entry needs its own check here as well.
        /// </summary>
        public static ApplicationType Parse(Guid id)
        {
            if (LormeNixProduction.Id == id) { return LormeNixProduction; }
            if (SapphireSuite.Id == id) { return SapphireSuite; }
            return null;
        }

        /// <summary>
        /// Only Id is compared; Name plays no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as ApplicationType;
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

        public static bool operator ==(ApplicationType lhs, ApplicationType rhs)
        {
            // ReferenceEquals avoids re-entering this operator. With a non-null lhs and a null
            // rhs, the call falls through to Equals, which returns false.
            if (ReferenceEquals(lhs, null))
            {
                if (ReferenceEquals(rhs, null)) { return true; }
                return false;
            }
            return lhs.Equals(rhs);
        }

        public static bool operator !=(ApplicationType lhs, ApplicationType rhs)
        {
            return !(lhs == rhs);
        }
    }
}
