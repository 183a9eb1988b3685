using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace LormeNix.Engineering.DisplayProperties
{
    /// <summary>
    /// A job settings display over one settings block (EntityData), as the job settings container
    /// hands it to part 077's job defaults; each display in JobSettingsDisplays.cs names its block.
    /// </summary>
    [Serializable]
    public abstract class DisplayJobSettingsData<T> : CompositeDisplayProperties, ICommonJobSettings
    {
        protected DisplayJobSettingsData(T entityData)
        {
            EntityData = entityData;
        }

        [Browsable(false)]
        public T EntityData { get; }
    }
}
