using Daldaren.Shared;
using LormeNix.Settings;

namespace Daldaren.Entity
{
    public abstract partial class WoodWallComponentEntity
    {
        /// <summary>
        /// The job that holds the component, as the holder of the job's settings (null while the
        /// component is in no job).
        /// </summary>
        protected IPropertiesContainer<ICommonJobSettings> ContainingJobSettingsContainer
        {
            get { return ContainingJob as IPropertiesContainer<ICommonJobSettings>; }
        }
    }
}
