using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A variable of a truss mod file: its name, with the description, kind and value the file
    /// gives it (328's type map puts it in Shared; planes and trusses keep lists of them).
    /// </summary>
    [Serializable]
    public class ModVariable
    {
        public ModVariable(string name, string description, string valueType, string value)
        {
            Name = name;
            Description = description;
            ValueType = valueType;
            Value = value;
        }

        public ModVariable(ModVariable source)
            : this(source.Name, source.Description, source.ValueType, source.Value)
        {
        }

        public string Name { get; }

        public string Description { get; }

        public string ValueType { get; }

        /// <summary>
        /// The value, as the user may change it.
        /// </summary>
        public string Value { get; set; }
    }
}
