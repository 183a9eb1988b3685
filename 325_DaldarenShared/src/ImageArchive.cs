using System;
using System.Drawing;
using System.Reflection;

namespace Daldaren.Shared
{
    /// <summary>
    /// Names the common image (see <see cref="ImageArchiveCustom"/>) that stands for an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ImageArchiveAttribute : Attribute
    {
        public ImageArchiveAttribute(string imageName)
        {
            ImageName = imageName;
        }

        public string ImageName { get; }
    }

    /// <summary>
    /// The images of enum values, by their <see cref="ImageArchiveAttribute"/>.
    /// </summary>
    public static partial class ImageArchive
    {
        /// <summary>
        /// The image that the value's ImageArchive attribute names; null for a value without one.
        /// </summary>
        public static Image GetImage(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            ImageArchiveAttribute attribute = field?.GetCustomAttribute<ImageArchiveAttribute>(false);
            return attribute == null ? null : ImageArchiveCustom.GetCommonImage(attribute.ImageName);
        }

        /// <summary>
        /// A common image by its name (part 033's job information pane).
        /// </summary>
        public static Image GetImage(string imageName)
        {
            return ImageArchiveCustom.GetCommonImage(imageName);
        }

        /// <summary>
        /// A common icon by its file name, with all its sizes (part 020's backstage, ribbon icons
        /// and runtime resources).
        /// </summary>
        public static Icon GetIcon(string iconName)
        {
            return ImageArchiveCustom.GetMultiSizeIcon(iconName);
        }

        /// <summary>
        /// Every common icon by its file name (part 020's ribbon icon picker).
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, Icon>> GetAllIcons()
        {
            return ImageArchiveCustom.GetAllCommonIcons();
        }
    }
}
