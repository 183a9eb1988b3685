/*
 * Service address and name returned by discovery and stored as LastServer in the config. ==
 * compares both strings ignoring case under the invariant culture, and two null references are
 * equal. GetHashCode XORs case-insensitive hashes, with null fields hashing to 0, so values equal
 * under == get equal hashes.
 */
using System;

namespace LormeNix.Analytics.Client
{
    public sealed class ServiceDto
    {
        public string Address { get; set; }
        public string ServiceName { get; set; }

        public static bool operator ==(ServiceDto a, ServiceDto b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return string.Equals(a.Address, b.Address, StringComparison.InvariantCultureIgnoreCase)
                   && string.Equals(a.ServiceName, b.ServiceName, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool operator !=(ServiceDto a, ServiceDto b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            var service = obj as ServiceDto;
            // Returns false for null or for objects that aren't ServiceDto, then uses operator ==.
            return service != null && service == this;
        }

        public override int GetHashCode()
        {
            var addressHash = Address == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(Address);
            var serviceNameHash = ServiceName == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(ServiceName);
            return addressHash ^ serviceNameHash;
        }
    }
}
