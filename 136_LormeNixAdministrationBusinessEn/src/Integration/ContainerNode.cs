using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// A container of an import template's tree (a set type, such as the bill of materials): how the
	/// items found under it are consolidated.
	/// </summary>
	[Serializable]
	public class ContainerNode : ImportTemplateNode, IConsolidationNode
	{
		private readonly List<AccumulationGroupSetting> _accumulationGroupSettings = new List<AccumulationGroupSetting>();

		public ContainerNode()
		{
		}

		public ContainerNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}

		[XmlAttribute]
		public bool Aggregate { get; set; }

		[XmlAttribute]
		public Guid AccumulationSchemeId { get; set; }

		[XmlAttribute]
		public Guid AccumulationGroupSchemeId { get; set; }

		public List<AccumulationGroupSetting> AccumulationGroupSettings
		{
			get { return _accumulationGroupSettings; }
		}
	}

	/// <summary>
	/// The bill of materials (shopping cart) container of an import template.
	/// </summary>
	[Serializable]
	public class BillOfMaterialsContainerNode : ContainerNode
	{
		public BillOfMaterialsContainerNode()
		{
		}

		public BillOfMaterialsContainerNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}

		/// <summary>
		/// Whether the bill of materials' notes are imported with its items (the model import, part
		/// 182, reads it; the data upgrader, part 151, writes false into older patterns).
		/// </summary>
		[XmlAttribute]
		public bool ImportNotes { get; set; }
	}
}
