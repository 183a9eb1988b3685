using System;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// A material category that an application category node is filtered by, where it is ticked.
	/// </summary>
	[Serializable]
	public class MaterialCategoryFilter
	{
		[XmlAttribute]
		public Guid CategoryID { get; set; }

		[XmlAttribute]
		public bool IsChecked { get; set; }
	}
}
