using System;
using System.Xml;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// CostGroupInfo contains the name and number of a specific group name
	/// that us used by Lumber Lengths Pricing.  CostGroupInfo groups lumber
	/// by "pricing areas" - i.e. Ohio or Texas.
	/// </summary>
	/// <remarks>
	/// This structure is directly mirrored for serialization purposes.
	/// </remarks>
	public class CostGroupInfo
	{
		/// <summary> Empty Constructor for the CostGroupInfo structure.</summary>
		public CostGroupInfo()
		{
		}

		/// <summary>
		/// ID is a public property that stores the database ID value of the
		/// CostGroup.
		/// </summary>
		public int ID
		{
			get { return this.id; }
			set	{ this.id = value; }
		}

		/// <summary>
		/// Name is a public property that stores the designation for this
		/// pricing group (ex: Ohio).
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set	{ this.name = value; }
		}

		/// <summary>
		/// Default is a public property that stores true if this pricing group
		/// is the only and therefore the default.
		/// </summary>
		public bool Default
		{
			get { return this.defaultGroup; }
			set	{ this.defaultGroup = value; }
		}

		/// <summary>
		/// ParentOrgID is the organization ID of the owner of this pricing data.
		/// </summary>
		public Guid ParentOrgID
		{
			get { return this.parentOrgId; }
			set	{ this.parentOrgId = value; }
		}

		#region Private Member Variables

		private int id;
		private string name;
		private bool defaultGroup;
		/// <summary>
		/// Guid.Empty means no owning organization has been assigned.
		/// </summary>
		private Guid parentOrgId = Guid.Empty;

		#endregion // Private Member Variables

		#region Private Utility Functions

		/// <summary>
		/// Returns an xmlDoc Element containing the information stored within
		/// this CostGroupInfo structure.
		/// </summary>
		public XmlElement GetCostGroupInfoElement(XmlDocument xmlDoc)
		{
			// Produces, for example, <CostGroup id="3">Ohio</CostGroup>. ParentOrgID and Default
			// are not written.
			XmlElement temp = xmlDoc.CreateElement("CostGroup");
			// Create a string of the value because the parameter of the
			// XmlText method indicates a string
			XmlText temp2 = xmlDoc.CreateTextNode(this.name);
			temp.SetAttribute("id", this.id.ToString());
			temp.AppendChild(temp2);
			return (temp);
		}
		#endregion //Private Utility Functions

	} // End CostGroupInfo Class
}
