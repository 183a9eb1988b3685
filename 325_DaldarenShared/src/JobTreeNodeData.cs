using System;

// What the job tree tells a sorter of its nodes (entities give their comparer of these in a
// primitive's "JobTreeParentComparer" entry) (written from part 020's job tree; no part declares it).
namespace Daldaren.Shared
{
    public class JobTreeNodeData
    {
        public JobTreeNodeData(Guid entityID, string text)
        {
            EntityID = entityID;
            Text = text;
        }

        /// <summary>
        /// The entity the node shows (empty for a group node).
        /// </summary>
        public Guid EntityID { get; private set; }

        /// <summary>
        /// The node's text.
        /// </summary>
        public string Text { get; private set; }
    }
}
