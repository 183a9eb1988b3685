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

namespace Daldaren.EntityManager
{
    public static partial class LibraryManager
    {
        /// <summary>
        /// The settings stored in the library of the job's facility (of the current organization
        /// without a job), as the library manager grid shows them.
        /// </summary>
        public static IDisplayProperties[] LoadLibrarySettings(Daldaren.ServiceInterfaces.IJobPortal jobPortal)
        {
            if (jobPortal?.Job != null)
                currentOrganization = Daldaren.SuiteHelpers.Facilities.GetOrganizationByID(jobPortal.Job.FacilityID);
            return System.Linq.Enumerable.ToArray(LibrarySettings.LoadAll());
        }

        /// <summary>
        /// Keeps each of the settings in the library the library manager grid shows.
        /// </summary>
        public static void SaveLibrarySettings(System.Collections.Generic.IEnumerable<IDisplayProperties> settings)
        {
            LibrarySettingsAccessor accessor = new LibrarySettingsAccessor(LibrarySettings);
            foreach (IDisplayProperties setting in settings)
            {
                if (setting is DisplayPropertiesBase display)
                    accessor.SaveLibrarySetting(display);
            }
        }
    }
}
