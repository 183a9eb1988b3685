using System.Collections.Generic;
using LormeNix.Foundation.Units;
using LormeNix.Support;

// The design support that a member connection of a solid member stands for (what the design engines
// read of it), which no part holds: written from the member problem's callers.
namespace Daldaren.Engineering
{
    /// <summary>
    /// A support from Begin to End along the member (internal units), with, when made for the
    /// analysis, one node at its middle held as the connection is.
    /// </summary>
    public class MemberConnectionSupport : ISupport
    {
        private readonly List<INode> _nodes = new List<INode>();

        public MemberConnectionSupport(IMemberConnection connection, float begin, float end, bool withAnalysisNodes)
        {
            Connection = connection;
            Begin = begin;
            End = end;
            Fixity = connection is UnlinkedSolidMemberConnection unlinked && unlinked.Fixity != BearingFixity.Pinned ? SupportFixity.NoneXFree : SupportFixity.Pinned;
            Condition = connection.HangerCondition ? SupportCondition.Connector : SupportCondition.None;
            Configuration = connection.HangerCondition ? SupportConfigurationType.Side : SupportConfigurationType.Bottom;
            if (withAnalysisNodes)
                _nodes.Add(new Node(0.5f * (begin + end), Fixity));
        }

        public IMemberConnection Connection { get; }

        public float Begin { get; }

        public float End { get; }

        public IEnumerable<INode> DefaultNodes
        {
            get { return _nodes; }
        }

        public float Start(LengthMeasurementUnit lengthUnit)
        {
            return Begin.ConvertToExternal(lengthUnit);
        }

        float ISupport.End(LengthMeasurementUnit lengthUnit)
        {
            return End.ConvertToExternal(lengthUnit);
        }

        public SupportType Type
        {
            get { return SupportType.Wall; }
        }

        public SupportCondition Condition { get; }

        public SupportConfigurationType Configuration { get; }

        public SupportFixity Fixity { get; }

        public BearingLengthCondition BearingCondition
        {
            get { return BearingLengthCondition.Expected; }
        }

        public CompressiveStrengthType CompressiveStrength
        {
            get { return CompressiveStrengthType.DF_SW_SP_Per; }
        }

        public SupportMaterialType MaterialType
        {
            get { return SupportMaterialType.Unknown; }
        }

        public string MaterialTypeDescription
        {
            get { return string.Empty; }
        }

        public bool MaterialStrengthParallel
        {
            get { return false; }
        }

        public bool SupportStrengthFromMaterial
        {
            get { return false; }
        }

        public bool DesignOnSupporting
        {
            get { return false; }
        }

        public bool SeatLengthIsUserDefined
        {
            get { return false; }
        }

        public string ConnectorManuf
        {
            get { return string.Empty; }
        }

        public string ConnectorName
        {
            get { return string.Empty; }
        }

        public Lormenix.Design.ConnectorInformation Connector
        {
            get { return null; }
        }

        public float NotchingHeight(LengthMeasurementUnit lengthUnit)
        {
            return 0f;
        }

        public float WallWidth(LengthMeasurementUnit lengthUnit)
        {
            return (End - Begin).ConvertToExternal(lengthUnit);
        }

        public float Strength(PressureMeasurementUnit pressureUnit)
        {
            return 0f;
        }

        private sealed class Node : INode
        {
            private readonly float _location;

            public Node(float location, SupportFixity fixity)
            {
                _location = location;
                Fixity = fixity;
            }

            public float Location(LengthMeasurementUnit lengthUnit)
            {
                return _location.ConvertToExternal(lengthUnit);
            }

            public SupportFixity Fixity { get; }

            public bool VerticalRestraint
            {
                get { return Fixity == SupportFixity.Pinned; }
            }

            public SupportReleaseState ReleaseState
            {
                get { return SupportReleaseState.None; }
            }
        }
    }
}
