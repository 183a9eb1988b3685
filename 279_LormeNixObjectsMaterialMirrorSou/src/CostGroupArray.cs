using System.Xml;
using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// CostGroupArray is the storage class for all of the lumber costs from
	/// your plant to dealer partners.  It extends an ArrayList to CostGroup
	/// objects to categorize costs for each material type (sheeting,
	/// teview, woodfast, general, girder).
	/// Its purpose is to gather lumber pricing data for transmission to the
	/// price depot.
	/// </summary>
	/// <remarks>
	/// This structure is directly mirrored for serialization purposes.
	/// </remarks>
	public class CostGroupArray : System.Collections.ArrayList
	{
		/// <summary>
		/// Default empty constructor.
		/// </summary>
		public CostGroupArray()
		{
		}

		/// <summary>
		/// CostGroupInfoArray is a public access point to the private member
		/// variable, costGroupInfoArray.
		/// </summary>
		public System.Collections.ArrayList CostGroupInfoArray
		{
			get { return this.costGroupInfoArray; }
			set	{ this.costGroupInfoArray = value; }
		}

		private System.Collections.ArrayList costGroupInfoArray =
			new ArrayList();

		/// <summary>
		/// Write outputs an xmlDoc filled with the this structures contents
		/// and locates it under the DocumentElement at fileName.
		/// </summary>
		public void Write(System.Xml.XmlTextWriter xmlWrite, string fileName)
		{
			// The writer must be closed before Load so the MatPrice start element is flushed to
			// fileName. Load then parses that file as the document root that everything below is
			// appended to.
			XmlDocument xmlDoc = new XmlDocument();
			xmlWrite.WriteStartElement("MatPrice");
			xmlWrite.WriteAttributeString("version", "5.000");
			xmlWrite.WriteAttributeString("units", "Imperial");
			xmlWrite.Close();
			xmlDoc.Load(fileName);
			XmlNode root = xmlDoc.DocumentElement;

			// Add in the CostGroup names from the CostGroupInfoArray
			XmlElement cgInfoArray = xmlDoc.CreateElement("CostGroupNames");
			root.AppendChild(cgInfoArray);
			// Every entry must be a CostGroupInfo, or the cast throws InvalidCastException.
			for (int i = 0; i < this.costGroupInfoArray.Count; i++)
			{
				XmlElement temp =
					((CostGroupInfo)this.costGroupInfoArray[i])
							.GetCostGroupInfoElement(xmlDoc);
				cgInfoArray.AppendChild(temp);
			}

			// Add in the MatCosts portions based on material type (sheeting,
			// teview, woodfast, general)
			for (int i = 0; i < this.Count; i++)
			{
				// The items of this list are cast to CostGroupMaterialMap, not CostGroup, so only
				// that type may be added here.
				CostGroupMaterialMap temp = (CostGroupMaterialMap)this[i];
				// Material type 14 is left out entirely, including its MaterialType element.
				if (!temp.IJoistMatType)
				{
					// The MaterialType element is appended before any of its materials are
					// checked, so it can end up with no Material children.
					XmlElement matType = temp.GetMaterialTypeElement(xmlDoc);
					root.AppendChild(matType);
					// Hashtable enumeration order is not defined, so the order of Material
					// elements in the file can differ between runs.
					foreach (DictionaryEntry entry in temp)
					{
						CostGroup clag = (CostGroup)entry.Value;
						string id = entry.Key.ToString();
						XmlElement material = xmlDoc.CreateElement("Material");
						// A single positive cost in any group or length keeps the whole material,
						// including its zero-cost Cost elements.
						bool materialAdded = false; // Flag for price support

						// Attach the material type ID
						material.SetAttribute("id", id);

						// Add in costs for each lengths of material types
						for (int j = 0; j < clag.Count; j++)
						{
							CostLengthArray cla = (CostLengthArray)clag[j];
							XmlElement costGroup = cla.GetCostGroupElement(xmlDoc);
							material.AppendChild(costGroup);

							for (int k = 0; k < cla.Count;k++)
							{
								CostLength cl = (CostLength)cla[k];
								XmlElement temp2 = cl.GetCostLengthElement(xmlDoc);
								costGroup.AppendChild(temp2);

								// Set true because price greater than zero
								if(cl.Cost > 0)
									materialAdded = true;
							}
						}

						// Add material to the document only if price greater
						// zero (avoid including prices not supported.
						if(materialAdded)
							matType.AppendChild(material);
					}
				}
			}
			// Save our hard work!
			xmlDoc.Save(fileName);
		}

	} // End CostGroupArray Class
}
