/*
 * A plain tree node for report group relationships. Each node holds an id, a name and a
 * relationship type, plus a list of child nodes of the same type, so a whole tree can be built
 * from one root node.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    internal class ReportGroupRelationshipTreeNode
    {
        private LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.ReportGroupRelationshipType _relationshipType;

        public LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.ReportGroupRelationshipType RelationshipType
        {
            get { return _relationshipType; }
            set { _relationshipType = value; }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private Guid _id;

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private List<ReportGroupRelationshipTreeNode> _children;

        public List<ReportGroupRelationshipTreeNode> Children
        {
            get { return _children; }
            set { _children = value; }
        }

        public ReportGroupRelationshipTreeNode(Guid id, string name, ReportGroupRelationshipType relationshipType)
        {
            _id = id;
            _name = name;
            // Children always starts as an empty list, so callers can add to it right away. The
            // public setter can still replace it, including with null.
            _children = new List<ReportGroupRelationshipTreeNode>();
            _relationshipType = relationshipType;
        }
    }
}
