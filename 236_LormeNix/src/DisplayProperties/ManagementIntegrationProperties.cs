using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The program's settings of its management integration (part 020's open of a management job):
    /// the saved search the job picker used last, so that the next pick starts from it.
    /// </summary>
    [Serializable]
    public class ManagementIntegrationProperties : PropertiesBase
    {
        /// <summary>
        /// The saved search the management job picker used last; none until a search is used.
        /// </summary>
        public Guid? LastSearchId { get; set; }

        public override void InitializeDefaultValues()
        {
            LastSearchId = null;
        }
    }
}
