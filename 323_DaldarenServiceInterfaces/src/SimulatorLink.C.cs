namespace Daldaren.ServiceInterfaces
{
    public partial class SimulatorLink
    {
        /// <summary>
        /// How far the linked side of the member stands off the line the link follows (none: the
        /// member sits on the line, e.g. a cripple on top of its plate).
        /// </summary>
        public float Offset { get; set; }

        /// <summary>
        /// Whether the other link ties the same way: to the same entity, by the same kind of line,
        /// along the same lines and at the same offset.
        /// </summary>
        public bool EquivalentLink(SimulatorLink other)
        {
            if (other == null)
                return false;
            if (!Equals(LinkType, other.LinkType))
                return false;
            if (System.Math.Abs(Offset - other.Offset) > Daldaren.Shared.Units.ToleranceDistance)
                return false;
            return EquivalentLines(other);
        }
    }
}
