using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// A member connection that bears on no entity of the model (part 204's wall headers and truss
// headers build their supports so), which no part holds: written from its callers.
namespace Daldaren.Engineering
{
    /// <summary>
    /// A connection of a member problem from its begin to its end point along the member, over a
    /// contact area, with no supporting entity: its role, the kind of member problem it joins and
    /// the name the caller gives it.
    /// </summary>
    public class NoBearingMemberConnection : IMemberConnection
    {
        private FPoint _begPoint;
        private FPoint _endPoint;

        public NoBearingMemberConnection(FPoint begPoint, FPoint endPoint, float connectionArea, MemberRole role, MemberProblemType problemType, string connectingEntityName)
        {
            _begPoint = begPoint;
            _endPoint = endPoint;
            ConnectionArea = connectionArea;
            Role = role;
            ProblemType = problemType;
            ConnectingEntityName = connectingEntityName ?? string.Empty;
            ConnectingEntityGuid = Guid.NewGuid();
        }

        public MemberRole Role { get; }

        /// <summary>The kind of member problem the connection joins.</summary>
        public MemberProblemType ProblemType { get; }

        /// <summary>The kind of member problem the connection joins, as the entity at its other end.</summary>
        public MemberProblemType ConnectingEntityType
        {
            get { return ProblemType; }
        }

        public bool Active { get; set; } = true;

        /// <summary>What the connection stands for (the callers name it after the member it rests on).</summary>
        public string ConnectingEntityName { get; set; }

        /// <summary>No entity stands behind the connection, so it has an id of its own.</summary>
        public Guid ConnectingEntityGuid { get; }

        public Guid SupporterGUID
        {
            get { return ConnectingEntityGuid; }
        }

        public IStructural Supporter
        {
            get { return null; }
        }

        public IStructural Supported
        {
            get { return null; }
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

        /// <summary>A header's members rest on each other's bottom faces.</summary>
        public ContactFaceType ConnectingFaceType
        {
            get { return ContactFaceType.Bottom; }
        }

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

        /// <summary>True when the member hangs from the support (a header hung from a king stud); none does at first.</summary>
        public bool HangerCondition { get; set; }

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
