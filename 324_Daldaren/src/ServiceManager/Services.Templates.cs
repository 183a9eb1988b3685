using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

// The job templates a facility offers (part 020's new job from a template lists them): like the
// choice of the current template (setCurrentTemplate), the list is the program's, handed to the
// services when they are made.
namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        private readonly Func<Guid, IEnumerable<string>> getAvailableTemplates;

        public Services(IUIServices uiServices, string autoSaveFolder, Func<string, string, OpenJobOptions, IViewRouter> openJob,
            Func<NewJobOptions, IViewRouter> newJob, Action<string, string, CloseJobOptions> closeJob,
            Func<Guid, string, bool> setCurrentTemplate, Func<Guid, IEnumerable<string>> getAvailableTemplates)
            : this(uiServices, autoSaveFolder, openJob, newJob, closeJob, setCurrentTemplate)
        {
            this.getAvailableTemplates = getAvailableTemplates;
        }

        /// <summary>
        /// The names of the facility's job templates as the program lists them, without blanks or
        /// repeats; empty when the program lists none.
        /// </summary>
        public List<string> GetAvailableTemplates(Guid facilityID)
        {
            IEnumerable<string> templates = getAvailableTemplates?.Invoke(facilityID) ?? Enumerable.Empty<string>();
            return templates.Where(name => !string.IsNullOrWhiteSpace(name)).Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
        }
    }
}
