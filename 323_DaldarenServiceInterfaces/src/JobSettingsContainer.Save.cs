using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.ServiceInterfaces
{
    public static class JobSettingsContainerExtensions
    {
        /// <summary>
        /// Keeps the edited display properties' settings as the job's (IJob.SavePropertiesType)
        /// where the job is reached as its settings container (part 020's bill of materials); a
        /// container that is no job, or properties that are no display properties, keep nothing.
        /// </summary>
        public static void SavePropertiesType(this IPropertiesContainer<ICommonJobSettings> container, IDisplayProperties properties)
        {
            IJob job = container as IJob;
            DisplayPropertiesBase displayProperties = properties as DisplayPropertiesBase;
            if (job != null && displayProperties != null)
            {
                job.SavePropertiesType(displayProperties);
            }
        }
    }
}
