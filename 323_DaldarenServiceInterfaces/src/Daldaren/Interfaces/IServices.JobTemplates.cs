using System;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

// The job templates as part 020's file, settings and TalmeRa commands ask the service manager for
// them (written from their callers; no part declares them). A job template is the set of schemes
// saved under its name for the facility (SchemeTemplateManager), one for each settings type.
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// Without applyResults, fills the step's modal grid with the settings of the current job
        /// template of the current facility; with it, keeps the grid's settings in that template
        /// unless the user cancelled.
        /// </summary>
        void ManageSettingsPropertyGrid(CommandStep step, bool applyResults);

        /// <summary>
        /// The display settings of the type as the current job template keeps them (a copy), or
        /// null when the template keeps none of that type.
        /// </summary>
        DisplayPropertiesBase GetDisplayPropertiesFromCurrentTemplate(Type displayPropertiesType);

        /// <summary>
        /// Gives the job the settings of the named job template (the current one for a null name)
        /// kept for the job's facility.
        /// </summary>
        void InitializeJobTemplate(IJobPortal jobPortal, string templateName);
    }
}
