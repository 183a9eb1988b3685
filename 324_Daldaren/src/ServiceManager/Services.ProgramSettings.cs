using System.Collections.Generic;
using System.Linq;
using Daldaren.EntityManager;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        public void ProgramSettingsPropertyGrid(CommandStep step, bool applyResults)
        {
            if (!applyResults)
            {
                PropertyGridListContainer settings = ProgramSettingsList();
                PropertyGridComplexListStyle style = SettingsGridStyle(settings);
                // Each setting of the list offers to go back to its defaults.
                DefaultAction defaults = new DefaultAction(typeof(DisplayPropertiesBase));
                defaults.Actions.Add(settings.Actions[0]);
                style.DefaultActions.Add(defaults);
                step.ModalGridStyle = style;
                return;
            }
            if (!Accepted(step))
                return;
            ApplyProgramSettings(step.ModalGridStyle.Properties);
        }

        public void ManageFacilitySettingsPropertyGrid(CommandStep step, bool applyResults)
        {
            if (!applyResults)
            {
                step.ModalGridStyle = SettingsGridStyle(FacilitySettingsList());
                return;
            }
            if (!Accepted(step))
                return;
            SaveFacilitySettings(step.ModalGridStyle.Properties);
        }

        public void ManageAllSettingsPropertyGrid(CommandStep step, bool applyResults)
        {
            if (!applyResults)
            {
                PropertyGridListContainer all = new PropertyGridListContainer(Strings.Text(Strings.ID.PREFERENCE_AND_OPTION_PANEL));
                all.Add(ProgramSettingsList());
                PropertyGridListContainer library = new PropertyGridListContainer(Strings.Text(Strings.ID.SETTINGS_LIBRARY_MANAGER));
                foreach (IDisplayProperties setting in LibraryManager.LoadLibrarySettings(null))
                    library.Add(setting);
                all.Add(library);
                all.Add(FacilitySettingsList());
                step.ModalGridStyle = SettingsGridStyle(all);
                return;
            }
            if (!Accepted(step))
                return;
            foreach (PropertyGridListContainer category in step.ModalGridStyle.Properties.OfType<PropertyGridListContainer>())
            {
                if (category.ContainerName == Strings.Text(Strings.ID.SETTINGS_PROGRAM_SETTINGS))
                    ApplyProgramSettings(category);
                else if (category.ContainerName == Strings.Text(Strings.ID.SETTINGS_LIBRARY_MANAGER))
                    LibraryManager.SaveLibrarySettings(category.Cast<IDisplayProperties>());
                else if (category.ContainerName == Strings.Text(Strings.ID.SETTINGS_FACILITY_SETTINGS))
                    SaveFacilitySettings(category);
            }
        }

        /// <summary>
        /// The step's grid was accepted (not cancelled) and has settings.
        /// </summary>
        private static bool Accepted(CommandStep step)
        {
            return step.UserMessage.Buttons != CommandStep.MessageSettings.MessageButtons.Cancel && step.ModalGridStyle?.Properties != null;
        }

        /// <summary>
        /// A settings grid of the list, asking OK or Cancel.
        /// </summary>
        private static PropertyGridComplexListStyle SettingsGridStyle(PropertyGridListContainer settings)
        {
            return new PropertyGridComplexListStyle(settings.ContainerName, settings, settings.ContainerName);
        }

        /// <summary>
        /// The program's settings, as a list named as the settings menu names them, whose action
        /// takes a setting back to its defaults.
        /// </summary>
        private static PropertyGridListContainer ProgramSettingsList()
        {
            PropertyGridListContainer settings = new PropertyGridListContainer(Strings.Text(Strings.ID.SETTINGS_PROGRAM_SETTINGS));
            foreach (DisplayPropertiesBase setting in ProgramSettings.CreateDisplaySettings())
                settings.Add(setting);
            settings.Actions.Add(new ObjectAction("Restore Defaults", ActionType.Button, new ObjectActionTriggeredEventHandler(RestoreDefaults)));
            return settings;
        }

        /// <summary>
        /// Makes the list's settings the program's own.
        /// </summary>
        private static void ApplyProgramSettings(IEnumerable<IDisplayProperties> settings)
        {
            foreach (IDisplayProperties item in settings)
            {
                DisplayPropertiesBase setting = item as DisplayPropertiesBase;
                PropertiesBase properties = setting?.GetBaseProperties();
                if (properties != null)
                    ProgramSettings.AddProgramSetting(setting.GetType(), properties, true);
            }
        }

        /// <summary>
        /// The current facility's settings (the root organization's when none is current), one
        /// per facility settings type.
        /// </summary>
        private PropertyGridListContainer FacilitySettingsList()
        {
            PropertyGridListContainer settings = new PropertyGridListContainer(Strings.Text(Strings.ID.SETTINGS_FACILITY_SETTINGS));
            FacilitySettingsFactory factory = new FacilitySettingsFactory(CurrentFacility);
            foreach (System.Type type in RuntimeSettingTypes.FacilitySettingsTypes)
            {
                if (factory.GetDisplayFacilitySetting(type) is IDisplayProperties setting)
                    settings.Add(setting);
            }
            return settings;
        }

        /// <summary>
        /// Keeps the list's facility settings as the current facility's.
        /// </summary>
        private void SaveFacilitySettings(IEnumerable<IDisplayProperties> settings)
        {
            new FacilitySettingsFactory(CurrentFacility).SetFacilitySettings(settings.OfType<ICommonFacilitySettings>().ToList());
        }

        private LormeNix.Common.IOrganization CurrentFacility
        {
            get
            {
                return CurrentFacilityID == System.Guid.Empty
                    ? Daldaren.SuiteHelpers.Facilities.RootOrganization
                    : Daldaren.SuiteHelpers.Facilities.GetOrganizationByID(CurrentFacilityID);
            }
        }

        private static void RestoreDefaults(IDisplayProperties context, IDisplayPropertiesTree container)
        {
            (context as DisplayPropertiesBase)?.GetBaseProperties()?.InitializeDefaultValues();
        }
    }
}
