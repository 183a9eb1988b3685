/*
 * Collects sorted members under one workstation's id, name and type. Members come either from a
 * list passed to the four-argument constructor or from AddMember calls, and are read back through
 * Members in the list's order.
 */
using LormeNix.FabricatedItems;
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.Production
{
    public class ProductionSortedMemberGroup : IProductionSortedMemberGroup
    {
        private Guid _workstationId;
        public Guid WorkstationId
        {
            get { return _workstationId; }
            set { _workstationId = value; }
        }

        private string _workstationName;
        public string WorkstationName
        {
            get { return _workstationName; }
            set { _workstationName = value; }
        }

        private string _workstationType;
        public string WorkstationType
        {
            get { return _workstationType; }
            set { _workstationType = value; }
        }

        /// <summary>
        /// The list is created here so that a group made with the parameterless constructor can
        /// accept AddMember calls straight away.
        /// </summary>
        private List<IProductionSortedMember> _members = new List<IProductionSortedMember>();

        public IEnumerable<IProductionSortedMember> Members
        {
            get { return _members; }
        }

        public ProductionSortedMemberGroup()
        {
        }

        /// <summary>
        /// The caller's list itself is kept, not a copy, so later changes to it appear in Members.
        /// A null list makes AddMember throw NullReferenceException.
        /// </summary>
        public ProductionSortedMemberGroup(Guid workstationId, string workstationName, string workstationType, List<IProductionSortedMember> members)
        {
            _workstationId = workstationId;
            _workstationName = workstationName;
            _workstationType = workstationType;
            _members = members;
        }

        public void AddMember(IProductionSortedMember member)
        {
            _members.Add(member);
        }
    }
}
