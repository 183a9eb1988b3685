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
                    DisplayPropertiesBase setting = SchemeTemplateManager.CreateDisplaySetting(scheme.SchemeType, scheme.Properties);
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
                    return SchemeTemplateManager.CreateDisplaySetting(displayPropertiesType, scheme.Properties);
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
                DisplayPropertiesBase setting = SchemeTemplateManager.CreateDisplaySetting(scheme.SchemeType, scheme.Properties);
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
    }
}
