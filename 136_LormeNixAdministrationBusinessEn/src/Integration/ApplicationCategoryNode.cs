using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// An application category of an import template's tree: the report group and item settings it
	/// overrides (Guid.Empty where it does not), and the material categories that filter it where
	/// filtering by material category is allowed.
	/// </summary>
	[Serializable]
	public class ApplicationCategoryNode : ImportTemplateNode
	{
		private readonly List<MaterialCategoryFilter> _materialCategoryFilters = new List<MaterialCategoryFilter>();

		public ApplicationCategoryNode()
		{
		}

		public ApplicationCategoryNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}

		[XmlAttribute]
		public Guid ReportGroupId { get; set; }

		[XmlAttribute]
		public Guid ReportGroupItemSettingsId { get; set; }

		[XmlAttribute]
		public bool AllowFilterByMaterialCategory { get; set; }

		public List<MaterialCategoryFilter> MaterialCategoryFilters
		{
			get { return _materialCategoryFilters; }
		}
	}
}
