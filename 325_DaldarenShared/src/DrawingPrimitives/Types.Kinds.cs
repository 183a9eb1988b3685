using System;
using System.Collections.Generic;
using System.Drawing;

// What the entity kinds (part 199's material lists, 195, 197) register with the mask registry.
namespace Daldaren.ServiceInterfaces
{
    public static partial class Types
    {
        private static readonly List<Type> familyEnums = new List<Type>();

        /// <summary>
        /// Records an enumeration of entity families (once).
        /// </summary>
        public static void RegisterFamilyEnum(Type familyEnum)
        {
            lock (familyEnums)
            {
                if (!familyEnums.Contains(familyEnum))
                    familyEnums.Add(familyEnum);
            }
        }

        /// <summary>
        /// Records the default colour of a line that has no fill.
        /// </summary>
        public static void RegisterDefaultColorStyle(Enum family, Enum lineID, Color lineColor, object lineStyle = null)
        {
            RegisterDefaultColorStyle(family, lineID, lineColor, Color.Empty, lineStyle);
        }
    }
}
