using System;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceManager.Options;

namespace Daldaren.ServiceManager
{
    public partial class JobBase
    {
        // Held with the job while it is open, as its option container is.
        [NonSerialized]
        private OptionReviewGridContainer optionReviewContainer;

        /// <summary>
        /// The job's grid of option pictures (the option review grid command fills and clears it);
        /// the job is its parent, told when it changes.
        /// </summary>
        public IOptionReviewGridContainer OptionReviewContainer
            => optionReviewContainer ?? (optionReviewContainer = new OptionReviewGridContainer { Parent = this });
    }
}
