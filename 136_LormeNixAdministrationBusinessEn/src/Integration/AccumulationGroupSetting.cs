using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// A setting of an accumulation group, as a consolidation node lists them: the group's name,
	/// the application categories accumulated in it, and the report group and its item settings
	/// (Guid.Empty where none is assigned).
	/// </summary>
	[Serializable]
	public class AccumulationGroupSetting
	{
		public AccumulationGroupSetting()
		{
		}

		public AccumulationGroupSetting(string name)
		{
			Name = name;
		}

		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public Guid ReportGroupId { get; set; }

		[XmlAttribute]
		public Guid ReportGroupItemSettingsId { get; set; }

		public List<Guid> ApplicationCategoryIds { get; } = new List<Guid>();
	}
}
