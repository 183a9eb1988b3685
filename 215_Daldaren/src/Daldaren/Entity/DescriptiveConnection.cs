using System;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

// The descriptive truss's connections (DescriptiveSupported.cs derives from the connection):
// written from that file, with only what it calls and overrides.
namespace Daldaren.Entity
{
    /// <summary>
    /// A truss described by its outline only (no designed members), as one end of a connection.
    /// </summary>
    [Serializable]
    public class DescriptiveTruss
    {
    }

    /// <summary>
    /// The other entity of a descriptive truss's connection (the one it bears on or carries).
    /// </summary>
    [Serializable]
    public class DescriptiveConnectingEntity
    {
    }

    /// <summary>
    /// A connection of a descriptive truss with another entity: which side supports, where the
    /// connection runs on the truss, and how it is supported.
    /// </summary>
    [Serializable]
    public abstract class DescriptiveConnection
    {
        protected DescriptiveConnection(DescriptiveTruss truss, DescriptiveConnectingEntity otherEntity)
        {
            this.truss = truss;
            this.otherEntity = otherEntity;
        }

        protected readonly DescriptiveTruss truss;

        protected readonly DescriptiveConnectingEntity otherEntity;

        /// <summary>Whether the truss is the supporting side of the connection.</summary>
        public abstract bool IsSupporter { get; }

        public abstract Point2D StartPosition { get; }

        public abstract Point2D EndPosition { get; }

        public abstract Point2D AdjustedStartPosition { get; }

        public abstract Point2D AdjustedEndPosition { get; }

        public abstract BearingSupportType SupportedType { get; }
    }
}
