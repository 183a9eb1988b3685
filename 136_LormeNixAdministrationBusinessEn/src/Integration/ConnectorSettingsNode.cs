using System;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// The settings of the connectors (hangers) of an import template: whether only attached
	/// hangers are imported, and whether those of parent sets are included.
	/// </summary>
	[Serializable]
	public class ConnectorSettingsNode : ApplicationCategoryNode
	{
		public ConnectorSettingsNode()
		{
		}

		public ConnectorSettingsNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}

		[XmlAttribute]
		public bool ImportAttachedHangersOnly { get; set; }

		[XmlAttribute]
		public bool IncludeAttachedHangersFromParentSets { get; set; }

		// Read by the projects shell's model import (part 182): whether custom (user-defined)
		// hangers are imported, and whether nailed connections come in as their fasteners.
		[XmlAttribute]
		public bool ImportCustomUserDefinedHangers { get; set; }

		[XmlAttribute]
		public bool ImportNailedConnectionsAsFasteners { get; set; }
	}
}
