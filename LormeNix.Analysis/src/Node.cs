using LormeNix.Foundation.Units;
using LormeNix.Support;

namespace LormeNix.Analysis
{
    /// <summary>
    /// A node of a member analog, its location held in internal length units.
    /// </summary>
    public sealed class Node : INode
    {
        private readonly float location;

        private Node(float location, SupportFixity fixity, bool verticalRestraint)
        {
            this.location = location;
            Fixity = fixity;
            VerticalRestraint = verticalRestraint;
        }

        public static Node NewInstance(float location, SupportFixity fixity, bool verticalRestraint, LengthMeasurementUnit lengthUnit)
        {
            return new Node(location.ConvertToInternal(lengthUnit), fixity, verticalRestraint);
        }

        public float Location(LengthMeasurementUnit lengthUnit)
        {
            return location.ConvertToExternal(lengthUnit);
        }

        public SupportFixity Fixity { get; private set; }

        public bool VerticalRestraint { get; private set; }

        /// <summary>A node made here is never released laterally.</summary>
        public SupportReleaseState ReleaseState
        {
            get { return SupportReleaseState.None; }
        }
    }
}
