using System.Drawing;

namespace LormeNix.EntityTypes.Utility
{
    /// <summary>
    /// The ResourceHelper class is a helper class that returns strings and images from the
    /// resources.
    /// </summary>
    internal static class ResourceHelper
    {
        #region Public Static Members

        /// <summary>
        /// This method makes it easier to retrieve strings (or text messages) from the
        /// Resources file.
        /// </summary>
        /// <param name="stringName">The name of the string to locate in the Resources file.</param>
        /// <returns>Returns the actual string, if it exists, else null.</returns>
        public static string GetString(string stringName)
        {
            string retValue = LormeNix.EntityTypes.Resources.Properties.Resources.ResourceManager.GetString
                (stringName);

            // A missing name gives null from the ResourceManager, and that null goes back to the
            // caller unchanged.
            if (string.IsNullOrWhiteSpace(retValue))
            {
                string.Format("ResourceHelper could not find a string for ID {0}", stringName);
            }

            return retValue;
        }

        /// <summary>
        /// This method makes it easier to retrieve images from the Resources file.
        /// </summary>
        /// <param name="imageName">The name of the image to locate in the Resources file.</param>
        /// <returns>The actual image, if it exists, else null.</returns>
        public static Image GetImage(string imageName)
        {
            // The cast throws InvalidCastException if the resource exists but is not an Image.
            Image retValue = (Image)LormeNix.EntityTypes.Resources.Properties.Resources.ResourceManager.GetObject(imageName);

            if (retValue == null)
            {
                string.Format("ResourceHelper could not find an image for ID {0}", imageName);
            }

            // Null is returned when no object with this name exists.
            return retValue;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Static constructor for the ResourceHelper.
        /// </summary>
        static ResourceHelper()
        {
        }

        #endregion
    }
}
