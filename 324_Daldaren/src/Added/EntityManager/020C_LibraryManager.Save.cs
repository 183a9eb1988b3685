using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    public static partial class LibraryManager
    {
        /// <summary>
        /// Keeps each setting of the library manager grid (DoLibraryManagerDialog's) in the library
        /// the grid shows; nothing for a step without that grid.
        /// </summary>
        public static void SaveLibraryManagerDialog(CommandStep step)
        {
            CompositeDisplayProperties settings = step?.ModalGridStyle?.Properties as CompositeDisplayProperties;
            if (settings == null)
                return;
            LibrarySettingsAccessor accessor = new LibrarySettingsAccessor(LibrarySettings);
            foreach (IDisplayProperties setting in settings.CompositeProperties)
            {
                if (setting is DisplayPropertiesBase display)
                    accessor.SaveLibrarySetting(display);
            }
        }
    }
}
