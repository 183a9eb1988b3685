using System;
using System.Collections.Generic;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// Marks that change how an entity's icon is shown in a list (an entity manager puts them in a
    /// group primitive's PrimitiveInfo["IconOverlay"]; the image list tracker makes the specialised
    /// icon "icon_mark1_mark2" from the base icon and the marks' images).
    /// </summary>
    [Flags]
    public enum IconModifiers
    {
        None = 0,
        Locked = 1,
        Modified = 2,
        Warning = 4,
        Error = 8
    }

    /// <summary>
    /// How a mark changes the icon: drawn into a specialised copy of it, or over it.
    /// </summary>
    public enum IconModifierType
    {
        Specialization,
        Overlay
    }

    public static class IconModifiersUtilities
    {
        // Each mark's image name and how it is applied.
        private static readonly Dictionary<IconModifiers, Tuple<string, IconModifierType>> _images =
            new Dictionary<IconModifiers, Tuple<string, IconModifierType>>
            {
                { IconModifiers.Locked, Tuple.Create("locked", IconModifierType.Specialization) },
                { IconModifiers.Modified, Tuple.Create("modified", IconModifierType.Specialization) },
                { IconModifiers.Warning, Tuple.Create("warning", IconModifierType.Overlay) },
                { IconModifiers.Error, Tuple.Create("error", IconModifierType.Overlay) },
            };

        /// <summary>
        /// The image names of the marks set that are applied the given way, in the marks' order
        /// (none for IconModifiers.None).
        /// </summary>
        public static string[] GetImageNames(IconModifiers modifiers, IconModifierType type)
        {
            List<string> names = new List<string>();
            foreach (IconModifiers value in Enum.GetValues(typeof(IconModifiers)))
            {
                Tuple<string, IconModifierType> image;
                if (value != IconModifiers.None && (modifiers & value) == value
                    && _images.TryGetValue(value, out image) && image.Item2 == type)
                {
                    names.Add(image.Item1);
                }
            }
            return names.ToArray();
        }
    }
}
