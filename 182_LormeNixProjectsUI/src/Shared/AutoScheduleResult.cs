/*
 * Carries the outcome of an auto-scheduling run as a status plus a free-text detail string. Both
 * values are fixed in the constructor and exposed only through read-only properties.
 */
namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// Summarizes results of an auto-scheduling operation
    /// </summary>
    public class AutoScheduleResult
    {
        private readonly AutoScheduleResultStatus _resultStatus;
        private readonly string _additionalInformation;

        public AutoScheduleResult(AutoScheduleResultStatus resultStatus, string additionalInformation)
        {
            _resultStatus = resultStatus;
            // The detail string is stored as given, without a null or empty check.
            _additionalInformation = additionalInformation;
        }

        public AutoScheduleResultStatus Result
        {
            get { return _resultStatus; }
        }

        public string AdditionalInformation
        {
            get { return _additionalInformation; }
        }
    }
}
