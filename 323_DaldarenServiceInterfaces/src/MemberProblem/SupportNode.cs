using System;
using System.Collections.Generic;

namespace Daldaren.Engineering
{
    /// <summary>
    /// A place along a member problem where the analysis puts a support, in member-local
    /// coordinates.
    /// </summary>
    public interface ISupportNode
    {
        string Name { get; }

        Guid SupporterGUID { get; }

        int IndexOfSupport { get; }

        float NodePosition { get; }

        /// <summary>
        /// The position the node had before it was moved; below -99 when it was never moved.
        /// </summary>
        float OriginalNodePosition { get; }

        float NodeStartX { get; }

        float NodeStartY { get; }

        float NodeEndX { get; }

        float NodeEndY { get; }

        float BearingLength { get; }

        float ParallelNodeInterval { get; }

        OriginalBearingType BearingType { get; }

        bool Combined { get; }

        /// <summary>
        /// The nodes this one stands for: those combined into it, or itself alone.
        /// </summary>
        ISupportNode[] GetConsolidatedNodes();
    }

    /// <summary>
    /// A support node: a support, or several supports close together combined into one.
    /// </summary>
    public class SupportNode : ISupportNode
    {
        private readonly List<ISupportNode> consolidated = new List<ISupportNode>();

        public SupportNode(string name, Guid supporterGuid, int indexOfSupport, float nodeStartX, float nodeStartY, float nodeEndX, float nodeEndY)
        {
            Name = name;
            SupporterGUID = supporterGuid;
            IndexOfSupport = indexOfSupport;
            NodeStartX = nodeStartX;
            NodeStartY = nodeStartY;
            NodeEndX = nodeEndX;
            NodeEndY = nodeEndY;
            NodePosition = 0.5f * (nodeStartX + nodeEndX);
            BearingLength = Math.Abs(nodeEndX - nodeStartX);
            OriginalNodePosition = -100.0f;
        }

        public string Name { get; }

        public Guid SupporterGUID { get; }

        public int IndexOfSupport { get; }

        public float NodePosition { get; set; }

        public float OriginalNodePosition { get; set; }

        public float NodeStartX { get; }

        public float NodeStartY { get; }

        public float NodeEndX { get; }

        public float NodeEndY { get; }

        public float BearingLength { get; }

        public float ParallelNodeInterval { get; set; }

        public OriginalBearingType BearingType { get; set; }

        public BearingFixity Fixity { get; set; }

        /// <summary>
        /// Whether the support also holds the member against uplift.
        /// </summary>
        public bool VertRestraint { get; set; }

        public bool Combined
        {
            get { return consolidated.Count > 0; }
        }

        /// <summary>
        /// Combines another node into this one.
        /// </summary>
        public void Consolidate(ISupportNode node)
        {
            consolidated.Add(node);
        }

        public ISupportNode[] GetConsolidatedNodes()
        {
            return Combined ? consolidated.ToArray() : new ISupportNode[] { this };
        }
    }
}
