using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// A node of an import template's tree, kept in a scheme's XML: the id of its node type, its
	/// name, whether it is the one selected, and its child nodes.
	/// </summary>
	[Serializable]
	public abstract class ImportTemplateNode : Notifiable
	{
		private Guid _nodeTypeId;
		private string _name;
		private bool _isSelected;
		private readonly List<ImportTemplateNode> _childImportTemplateNodes = new List<ImportTemplateNode>();

		protected ImportTemplateNode()
		{
		}

		protected ImportTemplateNode(Guid nodeTypeId, string name, bool isSelected)
		{
			_nodeTypeId = nodeTypeId;
			_name = name;
			_isSelected = isSelected;
		}

		[XmlAttribute]
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged();
				}
			}
		}

		// After the name, in the order that the data upgrader (part 151) finds a saved node by.
		[XmlAttribute]
		public Guid NodeTypeId
		{
			get { return _nodeTypeId; }
			set { _nodeTypeId = value; }
		}

		[XmlAttribute]
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					OnPropertyChanged();
				}
			}
		}

		public List<ImportTemplateNode> ChildImportTemplateNodes
		{
			get { return _childImportTemplateNodes; }
		}
	}
}
