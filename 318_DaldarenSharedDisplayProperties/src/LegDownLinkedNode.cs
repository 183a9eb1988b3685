using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// represents the connections between the LegDown joints and the mating web nodes
    /// </summary>
    [Serializable]
    public class LegDownLinkedNode
    {
        /// <summary>
        /// Links a leg-down joint to a mating web node by entity id and link kind; both are fixed
        /// at construction.
        /// </summary>
        Guid linkedEntityID;
        LinkType linkType;

        public LegDownLinkedNode(Guid entityID, LinkType linkTyp)
        {
            linkedEntityID = entityID;
            linkType = linkTyp;
        }

        public Guid LinkedEntityID
        {
            get { return linkedEntityID; }
        }

        public LinkType LinkType
        {
            get { return linkType; }
        }
    }
}
