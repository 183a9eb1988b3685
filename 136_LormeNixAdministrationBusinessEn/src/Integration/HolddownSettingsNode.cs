using System;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// The settings of the hold-downs of an import template: whether only attached hold-downs are
	/// imported, and whether those of parent sets are included.
	/// </summary>
	[Serializable]
	public class HolddownSettingsNode : ApplicationCategoryNode
	{
		public HolddownSettingsNode()
		{
		}

		public HolddownSettingsNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}

		[XmlAttribute]
		public bool ImportAttachedHolddownsOnly { get; set; }

		[XmlAttribute]
		public bool IncludeAttachedHolddownsFromParentSets { get; set; }

		// Read by the projects shell's model import (part 182): whether custom (user-defined)
		// hold-downs are imported, and whether nailed connections come in as their fasteners.
		[XmlAttribute]
		public bool ImportCustomUserDefinedHolddowns { get; set; }

		[XmlAttribute]
		public bool ImportNailedConnectionsAsFasteners { get; set; }
	}
}
