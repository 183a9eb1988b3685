using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Maps one material to an alternative name; the alias is stored untrimmed and may be null.
	/// </summary>
	[PersistentlySerializable]
	public sealed class AliasMaterialItem
	{
		private Guid _materialId;

		private string _alias;

		[System.Xml.Serialization.XmlAttribute]
		public Guid MaterialId
		{
			get
			{
				return _materialId;
			}
			set
			{
				_materialId = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public string Alias
		{
			get
			{
				return _alias;
			}
			set
			{
				_alias = value;
			}
		}
	}
}
