using System;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// A node of an import template's tree, kept in a scheme's XML: its id, name and whether it is
	/// the one selected.
	/// </summary>
	[Serializable]
	public abstract class ImportTemplateNode : Notifiable
	{
		private Guid _id;
		private string _name;
		private bool _isSelected;

		protected ImportTemplateNode()
		{
		}

		protected ImportTemplateNode(Guid id, string name, bool isSelected)
		{
			_id = id;
			_name = name;
			_isSelected = isSelected;
		}

		[XmlAttribute]
		public Guid Id
		{
			get { return _id; }
			set { _id = value; }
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
	}
}
