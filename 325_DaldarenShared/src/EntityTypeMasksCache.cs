using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

// The display switch masks kept for each entity type of a family, which no part holds: written
// from part 004's outlooker truss (its engineering switch masks), with only what it reads.
namespace Daldaren.Shared
{
    public static class EntityTypeMasksCache
    {
        /// <summary>
        /// The masks of the engineering (analyzer guide) lines, by family and entity type.
        /// </summary>
        public static EntityTypeMaskCache EngineeringSwitchMasks { get; } = new EntityTypeMaskCache();

        /// <summary>
        /// The masks of the labels, and of labels not yet designed (initial labels): switch and colour.
        /// </summary>
        public static EntityTypeMaskCache LabelSwitchMasks { get; } = new EntityTypeMaskCache();
        public static EntityTypeMaskCache LabelColorMasks { get; } = new EntityTypeMaskCache();
        public static EntityTypeMaskCache InitialLabelSwitchMasks { get; } = new EntityTypeMaskCache();
        public static EntityTypeMaskCache InitialLabelColorMasks { get; } = new EntityTypeMaskCache();

        /// <summary>
        /// The masks of the design tags and of the condition tags.
        /// </summary>
        public static EntityTypeMaskCache DesignTagSwitchMasks { get; } = new EntityTypeMaskCache();
        public static EntityTypeMaskCache ConditionTagSwitchMasks { get; } = new EntityTypeMaskCache();

        /// <summary>
        /// The masks of the entities themselves, by family and entity type: the switch that shows
        /// them and the colour they are drawn in (a wood wall's, a truss header's).
        /// </summary>
        public static EntityTypeMaskCache SwitchMasks { get; } = new EntityTypeMaskCache();
        public static EntityTypeMaskCache ColorMasks { get; } = new EntityTypeMaskCache();

        /// <summary>
        /// The masks of the frame dimensions (the truss report's dimension lines), by family and
        /// entity type.
        /// </summary>
        public static EntityTypeMaskCache FrameDimensionSwitchMasks { get; } = new EntityTypeMaskCache();
    }

    /// <summary>
    /// Masks kept by family and entity type.
    /// </summary>
    public class EntityTypeMaskCache
    {
        private readonly Dictionary<Tuple<Enum, Guid>, Mask> masks = new Dictionary<Tuple<Enum, Guid>, Mask>();

        /// <summary>
        /// The mask kept for the entity type of the family; where none is kept, the family's whole
        /// mask when asked for the default, else no mask (0).
        /// </summary>
        public Mask GetMask(Enum family, Guid entityTypeID, bool useFamilyDefault)
        {
            lock (masks)
            {
                if (masks.TryGetValue(Tuple.Create(family, entityTypeID), out Mask mask))
                    return mask;
            }
            return useFamilyDefault ? Types.Mask(family) : Mask.None;
        }

        public void SetMask(Enum family, Guid entityTypeID, Mask mask)
        {
            lock (masks)
                masks[Tuple.Create(family, entityTypeID)] = mask;
        }

        /// <summary>
        /// The masks kept for the family, over all its entity types (none where none is kept).
        /// </summary>
        public List<Mask> AllMasks(Enum family)
        {
            var result = new List<Mask>();
            lock (masks)
            {
                foreach (KeyValuePair<Tuple<Enum, Guid>, Mask> pair in masks)
                {
                    if (Equals(pair.Key.Item1, family))
                        result.Add(pair.Value);
                }
            }
            return result;
        }
    }
}
