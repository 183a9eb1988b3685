using System;

namespace Daldaren.Utilities
{
    /// <summary>
    /// One member of an enumeration built at run time: its name and id.
    /// </summary>
    [Serializable]
    public class BitFieldEnumMember
    {
        public BitFieldEnumMember(string name, Guid id)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; private set; }

        public Guid Id { get; private set; }
    }
}
