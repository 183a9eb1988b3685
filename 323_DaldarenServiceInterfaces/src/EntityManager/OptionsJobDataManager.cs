using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Options;

// The job's options as the option manager control edits them (part 185 hands them to the control
// and takes its changes back): no part held the manager; written from those calls.
namespace Daldaren.EntityManager
{
    /// <summary>
    /// The manager of the job's options: gives the option manager control the job's option data
    /// and takes its changes back into the job.
    /// </summary>
    public class OptionsJobDataManager : EntityManagerBase
    {
        public OptionsJobDataManager(IJobPortalEx jobPortal) : base(jobPortal)
        {
        }

        /// <summary>
        /// The job's option data: its option container's settings, its top-level options'
        /// settings, every option's name (at any depth) and the active option; null for a job
        /// without an option container.
        /// </summary>
        public DisplayOptionsJobData GetOptionsJobData()
        {
            IOptionContainer container = JobPortal?.Job?.OptionContainer;
            if (container == null)
                return null;

            IEnumerable<DisplayOptionProperties> options = container.Entities.OfType<IOption>()
                .Select(option => new DisplayOptionProperties(option.Properties)).ToList();
            IEnumerable<OptionNameItem> names = AllOptions(container)
                .Select(option => new OptionNameItem { ID = option.ID, Name = option.EntityName }).ToList();
            return new DisplayOptionsJobData(new DisplayOptionContainerProperties(container.Properties), options, names, container.ActiveOptionID);
        }

        /// <summary>
        /// Puts the control's option data back into the job: the container's settings, each
        /// option's settings (matched by ID) and the active option when it changed.
        /// </summary>
        public void ReceiveOptionsJobData(DisplayOptionsJobData optionsJobData)
        {
            IOptionContainer container = JobPortal?.Job?.OptionContainer;
            if (container == null || optionsJobData == null)
                return;

            if (optionsJobData.OptionContainerProperties != null)
                container.Properties = optionsJobData.OptionContainerProperties.ContainedProperties;

            List<IOption> allOptions = AllOptions(container).ToList();
            foreach (DisplayOptionProperties properties in optionsJobData.ElevationPropertiesList ?? Enumerable.Empty<DisplayOptionProperties>())
            {
                IOption option = allOptions.FirstOrDefault(o => o.ID == properties.ID);
                if (option != null)
                    option.Properties = properties.ContainedProperties;
            }

            if (optionsJobData.ActiveOptionID != container.ActiveOptionID)
            {
                IOption active = allOptions.FirstOrDefault(o => o.ID == optionsJobData.ActiveOptionID);
                if (active != null)
                    container.ActiveOption = active;
            }
        }

        private static IEnumerable<IOption> AllOptions(IEntityParent parent)
        {
            foreach (IOption option in parent.Entities.OfType<IOption>())
            {
                yield return option;
                foreach (IOption child in AllOptions(option))
                    yield return child;
            }
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class EntityManagers
    {
        /// <summary>
        /// The options manager among the registered ones, or null.
        /// </summary>
        public Daldaren.EntityManager.OptionsJobDataManager ManagerOptions
        {
            get { return FindManager(typeof(Daldaren.EntityManager.OptionsJobDataManager)) as Daldaren.EntityManager.OptionsJobDataManager; }
        }
    }
}
