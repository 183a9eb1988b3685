using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// A support placed by hand on a solid member (part 087's non-modelled solids), linked to no
// supporting entity, which no part holds: written from its callers.
namespace Daldaren.Engineering
{
    /// <summary>
    /// A support of a solid member from its begin to its end point (member-local), touching the
    /// given face over the given contact area.
    /// </summary>
    public class UnlinkedSolidMemberConnection : IUnlinkedSolidMemberConnection
    {
        private FPoint _begPoint;
        private FPoint _endPoint;

        public UnlinkedSolidMemberConnection(IStructural supported, IStructural supporter, FPoint begPoint, FPoint endPoint, float connectionArea,
            ContactFaceType connectingFaceType, UnlinkedSolidSupportStrengthType strengthType)
        {
            Supported = supported;
            Supporter = supporter;
            _begPoint = begPoint;
            _endPoint = endPoint;
            ConnectionArea = connectionArea;
            ConnectingFaceType = connectingFaceType;
            StrengthType = strengthType;
            Properties = new UnlinkedSolidSupportProperties();
            ConnectingEntityGuid = supporter is Daldaren.Interfaces.IEntityID id ? id.ID : Guid.NewGuid();
        }

        /// <summary>
        /// The solid the support carries.
        /// </summary>
        public IStructural Supported { get; }

        public IStructural Supporter { get; }

        public UnlinkedSolidSupportStrengthType StrengthType { get; }

        public object Properties { get; set; }

        public IConnectorGeom ConnectorGeom { get; set; }

        /// <summary>
        /// How the analysis holds the member here (the member problem sets it from the support's
        /// place among the others).
        /// </summary>
        public BearingFixity Fixity { get; set; }

        public MemberRole Role
        {
            get { return MemberRole.Supported; }
        }

        public bool Active { get; set; } = true;

        // A name given to the connection replaces its supporter's.
        private string connectingEntityName;

        public string ConnectingEntityName
        {
            get { return connectingEntityName ?? (Supporter != null ? MemberConnectionFactory.GetConnectingEntityName(Supporter) : string.Empty); }
            set { connectingEntityName = value; }
        }

        public Guid ConnectingEntityGuid { get; }

        public Guid SupporterGUID
        {
            get { return ConnectingEntityGuid; }
        }

        /// <summary>The kind of member problem of the supporter, where it carries one; a supporter
        /// that is no designed member (or none) joins as no framing.</summary>
        public MemberProblemType ConnectingEntityType
        {
            get
            {
                IMemberProblem problem = (Supporter as IExposesMemberProblem)?.MemberProblem;
                return problem != null ? problem.TypeOfMember : MemberProblemType.MemberProblemTypeNoneFraming;
            }
        }

        public FPoint GetBegPoint()
        {
            return _begPoint;
        }

        public FPoint GetEndPoint()
        {
            return _endPoint;
        }

        public void SetBegPoint(FPoint point)
        {
            _begPoint = point;
        }

        public void SetEndPoint(FPoint point)
        {
            _endPoint = point;
        }

        public ContactFaceType ConnectingFaceType { get; }

        /// <summary>
        /// An unlinked support is combined with no other, so its combined points are its own.
        /// </summary>
        public FPoint CombinedBegPoint
        {
            get { return _begPoint; }
        }

        public FPoint CombinedEndPoint
        {
            get { return _endPoint; }
        }

        public float BearingLength
        {
            get { return Math.Abs(_endPoint.X - _begPoint.X); }
        }

        /// <summary>
        /// The member hangs here when a connector is placed at the support.
        /// </summary>
        // A hanger condition set on the connection replaces the one its connector gives.
        private bool? hangerCondition;

        public bool HangerCondition
        {
            get { return hangerCondition ?? ConnectorGeom != null; }
            set { hangerCondition = value; }
        }

        public float ConnectionArea { get; set; }

        public float CombinedArea
        {
            get { return ConnectionArea; }
        }

        public IReadOnlyCollection<IStructural> CombinedSupports
        {
            get { return new IStructural[0]; }
        }

        public IBearing ActualConnection
        {
            get { return null; }
        }

        public bool SharedAssociatedConnections(IMemberConnection other)
        {
            return false;
        }
    }
}
