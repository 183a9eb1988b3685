using System;
using System.Reflection;
using Daldaren.EntityManager;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        public void ManageSettingsPropertyGrid(CommandStep step, bool applyResults)
        {
            if (!applyResults)
            {
                PropertyGridListContainer settings = new PropertyGridListContainer(currentTemplateName ?? string.Empty);
                foreach (Scheme scheme in SchemeTemplateManager.GetTemplateSchemes(currentTemplateName, new TemplateFacility(CurrentFacility).FacilityID))
                {
                    DisplayPropertiesBase setting = CreateDisplaySetting(scheme.SchemeType, scheme.Properties);
                    if (setting != null)
                        settings.Add(setting);
                }
                step.ModalGridStyle = SettingsGridStyle(settings);
                return;
            }
            if (!Accepted(step) || currentTemplateName == null)
                return;
            TemplateFacility facility = new TemplateFacility(CurrentFacility);
            foreach (IDisplayProperties item in step.ModalGridStyle.Properties as PropertyGridListContainer ?? new PropertyGridListContainer(string.Empty))
            {
                if (item is DisplayPropertiesBase setting)
                    SchemeTemplateManager.SavePropertiesAsScheme(setting, currentTemplateName, true, facility);
            }
        }

        public DisplayPropertiesBase GetDisplayPropertiesFromCurrentTemplate(Type displayPropertiesType)
        {
            foreach (Scheme scheme in SchemeTemplateManager.GetTemplateSchemes(currentTemplateName, new TemplateFacility(CurrentFacility).FacilityID))
            {
                if (scheme.SchemeType == displayPropertiesType)
                    return CreateDisplaySetting(displayPropertiesType, scheme.Properties);
            }
            return null;
        }

        public void InitializeJobTemplate(IJobPortal jobPortal, string templateName)
        {
            IJob job = jobPortal?.Job;
            ISettingsContainer<ICommonJobSettings> template = job?.TemplateInstance;
            if (template == null)
                return;
            MethodInfo setSettings = typeof(ISettingsContainer<ICommonJobSettings>).GetMethod("SetSettings");
            foreach (Scheme scheme in SchemeTemplateManager.GetTemplateSchemes(templateName ?? currentTemplateName, job.FacilityID))
            {
                if (scheme.SchemeType == null || !typeof(ICommonJobSettings).IsAssignableFrom(scheme.SchemeType))
                    continue;
                DisplayPropertiesBase setting = CreateDisplaySetting(scheme.SchemeType, scheme.Properties);
                if (setting != null)
                    setSettings.MakeGenericMethod(scheme.SchemeType).Invoke(template, new object[] { setting });
            }
        }

        /// <summary>
        /// The facility a template's schemes are kept for.
        /// </summary>
        private class TemplateFacility : LormeNix.Utilities.IFacilityAccessor
        {
            public TemplateFacility(LormeNix.Common.IOrganization organization)
            {
                Organization = organization;
            }

            public Guid FacilityID => Organization?.Id ?? Guid.Empty;

            public string FacilityName => Organization?.Name;

            public LormeNix.Common.IOrganization Organization { get; }
        }

        /// <summary>
        /// Display settings of the type showing a copy of the properties (the type takes them in
        /// its constructor), or null when the type takes no such properties.
        /// </summary>
        private static DisplayPropertiesBase CreateDisplaySetting(Type displayType, PropertiesBase properties)
        {
            if (displayType == null || properties == null)
                return null;
            ConstructorInfo constructor = displayType.GetConstructor(new[] { properties.GetType() });
            return constructor?.Invoke(new object[] { properties.Clone() }) as DisplayPropertiesBase;
        }
    }
}
