using System;
using LormeNix.Foundation.Units;

namespace LormeNix.SortEngine.Shared
{
    /// <summary>
    /// What a sort key is used for: grouping the items, ordering them, or both.
    /// </summary>
    [Flags]
    public enum KeyUsage
    {
        None = 0,
        Group = 1,
        Sequence = 2,
        GroupAndSequence = Group | Sequence
    }

    /// <summary>
    /// A key the items of a product type are grouped or sequenced by (a component detail, the
    /// material category, the location, the model level name), as the management sort provider
    /// (part 153) makes them and its sortable items hold their values under them.
    /// </summary>
    public class OrderFilterKey
    {
        public OrderFilterKey(Guid productTypeId, Guid id, string name, string displayName, Type type, string description,
            KeyUsage keyUsage, bool isFeature, MeasurementType? unitType, Type customKeyOrFeatureType, bool sequenceSpecific,
            Guid? customKeyType = null, float sequenceFuzziness = 0f)
        {
            ProductTypeId = productTypeId;
            Id = id;
            Name = name;
            DisplayName = displayName;
            Type = type;
            Description = description;
            KeyUsage = keyUsage;
            IsFeature = isFeature;
            UnitType = unitType;
            CustomKeyOrFeatureType = customKeyOrFeatureType;
            SequenceSpecific = sequenceSpecific;
            CustomKeyType = customKeyType;
            SequenceFuzziness = sequenceFuzziness;
        }

        /// <summary>The product type (sort product category) whose items the key applies to.</summary>
        public Guid ProductTypeId { get; }

        public Guid Id { get; }

        public string Name { get; }

        public string DisplayName { get; }

        /// <summary>The type of the values held under the key.</summary>
        public Type Type { get; }

        public string Description { get; }

        public KeyUsage KeyUsage { get; }

        /// <summary>Whether the key is a feature whose condition attributes are keys of their own.</summary>
        public bool IsFeature { get; }

        /// <summary>The kind of unit of the values (a length, ...), where they have one.</summary>
        public MeasurementType? UnitType { get; }

        /// <summary>The enum or entity type whose members the key's values are, where they are.</summary>
        public Type CustomKeyOrFeatureType { get; }

        /// <summary>Whether an order of the values must be given for the key to sequence by it.</summary>
        public bool SequenceSpecific { get; }

        public Guid? CustomKeyType { get; }

        /// <summary>The difference under which two values sequence as equal.</summary>
        public float SequenceFuzziness { get; }
    }
}
