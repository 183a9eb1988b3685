using System;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	/// <summary>
	/// Represents a viewport definition, which captures some/all of the settings
	/// that apply to a report image.
	/// </summary>
	public class ViewportDefinitionObject : TopXmlEntity
	{
		/// <summary>
		/// Keyed by this identifier; the name is kept unique separately by the dac profile.
		/// </summary>
		private Guid _id;
		private string _name;
		private string _description;
		private bool _isUserDefined;
		private Guid _diagramStyleId;
		/// <summary>
		/// Holds the viewport element itself with its extra child elements; the fixed fields are
		/// kept out of it and written back on export.
		/// </summary>
		private string _definitionBodyXml;

		public Guid Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public Guid DiagramStyleId
		{
			get { return _diagramStyleId; }
			set { _diagramStyleId = value; }
		}

		/// <inheritdoc/>
		public override bool IsUserDefined
		{
			get { return _isUserDefined; }
			set { _isUserDefined = value; }
		}

		public string DefinitionBodyXml
		{
			get { return _definitionBodyXml; }
			set { _definitionBodyXml = value; }
		}

		/// <inheritdoc/>
		public override object EntityId
		{
			get { return _id; }
		}

		/// <inheritdoc/>
		public override string DisplayName
		{
			get { return _name; }
		}

		/// <inheritdoc/>
		public override string DisplayDescription
		{
			get { return _description; }
		}

		/// <inheritdoc/>
		internal override object[] AsRow
		{
			get { return ViewportDefinitionObjectDac.RowFromObject(this); }
		}

		/// <summary>
		/// The public constructor makes a user-defined viewport with empty text and an empty style
		/// identifier.
		/// </summary>
		public ViewportDefinitionObject(Guid id)
		{
			_id = id;
			_name = String.Empty;
			_description = String.Empty;
			_diagramStyleId = Guid.Empty;
			// New viewports made in code count as user-defined, not built in.
			_isUserDefined = true;
			// An empty body can't be written to XML, since export reads its first element to find
			// the element name.
			_definitionBodyXml = string.Empty;
		}

		internal ViewportDefinitionObject(Guid id, string name, string description, Guid diagramStyleId, bool isUserDefined, string definitionBodyXml)
		{
			_id = id;
			_name = name;
			_description = description;
			_diagramStyleId = diagramStyleId;
			_isUserDefined = isUserDefined;
			_definitionBodyXml = definitionBodyXml;
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return string.Format("{0} ({1})", _name, _id);
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			// Strings and Guids are immutable, so this shallow copy shares nothing that can be
			// changed.
			return new ViewportDefinitionObject(_id, _name, _description, _diagramStyleId, _isUserDefined, _definitionBodyXml);
		}

		/// <summary>
		/// Write the viewport definition as an XML object to the current position of an XML writer
		/// </summary>
		/// <param name="writer">An xml writer at the correct position for writing the object element.</param>
		/// <param name="context">The current <see cref="FrameImageSettingsContext"/>.</param>
		public void WriteXml(XmlWriter writer, FrameImageSettingsContext context)
		{
			XmlObjectDac dac;
			// Writes nothing if the context has no dac for this type.
			if (context.XmlContext.TryGetDacByTypeId(ViewportDefinitionObjectDac.Descriptor.Id, out dac))
			{
				ViewportDefinitionObjectDac layoutDac = dac as ViewportDefinitionObjectDac;
				if (layoutDac != null)
				{
					layoutDac.WriteXml(writer, this.AsRow, false);
				}
			}
		}

		/// <summary>
		/// Constructs a new viewport definition from an xml node.
		/// </summary>
		/// <param name="node">The node containing the xml for the viewport definition.</param>
		/// <param name="context">An <see cref="FrameImageSettingsContext"/> for access to the additonal state data structures.</param>
		/// <param name="viewportDefinition">The <see cref="ViewportDefinitionObject"/> parsed from <paramref name="node"/>.</param>
		/// <returns>True, on success, else false.</returns>
		public static bool TryCreateFromXml(XmlNode node, FrameImageSettingsContext context, out ViewportDefinitionObject viewportDefinition)
		{
			viewportDefinition = null;
			if (node != null)
			{
				XmlObjectDac dac;
				if (context.XmlContext.TryGetDacByTypeId(ViewportDefinitionObjectDac.Descriptor.Id, out dac))
				{
					using (System.IO.StringReader reader = new System.IO.StringReader(node.OuterXml))
					{
						using (XmlReader xmlReader = XmlReader.Create(reader))
						{
							if (XmlHelper.ReadToFirstElement(xmlReader))
							{
								// Passing a null ownership lets an IsUserDefined element in the
								// XML decide; it is taken as user-defined when absent.
								object[] row = dac.ParseXml(xmlReader, null, null);
								context.XmlContext.AddItemData(dac.Id, row);
								viewportDefinition = ViewportDefinitionObjectDac.ObjectFromRow(row);
							}
						}
					}
				}
			}
			// False when the node is null, no dac is registered, or no element is found.
			return viewportDefinition != null;
		}
	}
}
