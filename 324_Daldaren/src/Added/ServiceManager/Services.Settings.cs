using System;
using Daldaren.Interfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        public T GetProgramSetting<T>() where T : PropertiesBase
        {
            return ProgramSettings.GetProgramSetting<T>();
        }

        public void SetProgramSetting<T>(T setting) where T : PropertiesBase
        {
            ProgramSettings.AddProgramSetting(typeof(T), setting, true);
        }

        /// <summary>
        /// A new setting of the type the ID names, at its defaults: a display setting's own
        /// properties, or the setting itself.
        /// </summary>
        public PropertiesBase GetLormeNixDefaults(Guid settingTypeID)
        {
            Type type = RuntimeSettingTypes.GetSettingType(settingTypeID);
            if (type == null)
                return null;
            object instance = Activator.CreateInstance(type);
            PropertiesBase properties = instance is DisplayPropertiesBase display ? display.GetBaseProperties() : instance as PropertiesBase;
            properties?.InitializeDefaultValues();
            return properties;
        }

        public event JobOpenedHandler JobOpened;

        /// <summary>Tells the listeners that a job has been opened.</summary>
        protected void OnJobOpened(IViewRouter viewRouter)
        {
            JobOpened?.Invoke(viewRouter);
        }
    }
}
