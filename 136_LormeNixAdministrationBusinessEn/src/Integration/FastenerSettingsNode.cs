using System;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// The settings of the fasteners of an import template: which attached fasteners (of hangers,
	/// of multi-ply members) are imported, and whether those of parent sets are included.
	/// </summary>
	[Serializable]
	public class FastenerSettingsNode : ApplicationCategoryNode
	{
		public FastenerSettingsNode()
		{
		}

		public FastenerSettingsNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}

		[XmlAttribute]
		public bool IncludeHangerFasteners { get; set; }

		[XmlAttribute]
		public bool IncludeMultiPlyFasteners { get; set; }

		[XmlAttribute]
		public bool ImportAttachedFastenersOnly { get; set; }

		[XmlAttribute]
		public bool ImportAttachedMultiPlyFastenersOnly { get; set; }

		[XmlAttribute]
		public bool IncludeAttachedFastenersFromParentSets { get; set; }

		[XmlAttribute]
		public bool IncludeAttachedMultiPlyFastenersFromParentSets { get; set; }

		// Read by the projects shell's model import (part 182): fasteners that attach a supported
		// member go into the hanger's set.
		[XmlAttribute]
		public bool PlaceSupportedFastenersWithHanger { get; set; }
	}
}
