using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The job's options manager, as part 185 uses it: it hands the job's options data to the
    /// option manager control and takes back what the control changed.
    /// </summary>
    public interface IOptionsManager : IEntityManager
    {
        /// <summary>The job's options (container, options, names and the active option).</summary>
        DisplayOptionsJobData GetOptionsJobData();

        /// <summary>Takes the options data the option manager control edited into the job.</summary>
        void ReceiveOptionsJobData(DisplayOptionsJobData optionsJobData);
    }

    public partial class EntityManagers
    {
        /// <summary>
        /// The options manager among the registered ones, or null.
        /// </summary>
        public IOptionsManager ManagerOptions
        {
            get { return FindManager(typeof(IOptionsManager)) as IOptionsManager; }
        }
    }
}
