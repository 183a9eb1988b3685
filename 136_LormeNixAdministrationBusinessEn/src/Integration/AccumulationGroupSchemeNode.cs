using System;
using System.Collections.Generic;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// The node of an accumulation group scheme's template: the accumulation group settings that the
	/// scheme holds.
	/// </summary>
	[Serializable]
	public class AccumulationGroupSchemeNode : ImportTemplateNode
	{
		private readonly List<AccumulationGroupSetting> _accumulationGroupSettings = new List<AccumulationGroupSetting>();

		public AccumulationGroupSchemeNode()
		{
		}

		public AccumulationGroupSchemeNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}

		public List<AccumulationGroupSetting> AccumulationGroupSettings
		{
			get { return _accumulationGroupSettings; }
		}
	}
}
