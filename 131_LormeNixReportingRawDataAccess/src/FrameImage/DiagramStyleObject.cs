using System;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	/// <summary>
	/// A lightweight representation of a collection/grouping of display style settings used
	/// to configure output for an entity in a Frame Image.
	/// </summary>
	/// <remarks>A style may consist of one or zero parent styles.</remarks>
	public class DiagramStyleObject : TopXmlEntity
	{
		/// <summary>
		/// The identifier for the current style.
		/// </summary>
		private Guid _id;
		
		/// <summary>
		/// A friendly name assigned to this style.
		/// </summary>
		private string _name;

		/// <summary>
		/// A friendly description for this style.
		/// </summary>
		private string _description;

		/// <summary>
		/// The unique identifier of the parent style from which to inherit the parent's definition.
		/// </summary>
		private Guid? _parentStyleId;

		/// <summary>
		/// Not set by any constructor; copied by Clone.
		/// </summary>
		private Guid? _memberTextStyleId;

		private Guid? _colourSchemeId;

		/// <summary>
		/// The XML body of the style's settings, stored as a string.
		/// </summary>
		private string _definitionXml;

		private bool _isUserDefined;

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

		public Guid? ParentStyleId
		{
			get { return _parentStyleId; }
			set { _parentStyleId = value; }
		}

		public Guid? MemberTextStyleId
		{
			get { return _memberTextStyleId; }
			set { _memberTextStyleId = value; }
		}

		public Guid? ColourSchemeId
		{
			get { return _colourSchemeId; }
			set { _colourSchemeId = value; }
		}

		/// <summary>
		/// Gets or sets the definition for a diagram style.
		/// </summary>
		public string DefinitionXml
		{
			get { return _definitionXml; }
			set { _definitionXml = value; }
		}

		/// <inheritdoc />
		public override bool IsUserDefined
		{
			get { return _isUserDefined; }
			set { _isUserDefined = value; }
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
			get { return DiagramStyleObjectDac.RowFromObject(this); }
		}

		/// <summary>
		/// Constructs a new diagram style with default parameters.
		/// </summary>
		/// <param name="id">The unique identifier of the style.</param>
		public DiagramStyleObject(Guid id)
			: this(id, null, String.Empty, String.Empty, true, String.Empty)
		{ }

		/// <summary>
		/// Member text style and colour scheme are not parameters, so objects built here leave them
		/// null.
		/// </summary>
		internal DiagramStyleObject(Guid id, Guid? parent, string name, string desc, bool isUserDefined, string definitionXml)
		{
			_id = id;
			_parentStyleId = parent;
			_name = name;
			_description = desc;
			_isUserDefined = isUserDefined;
			_definitionXml = definitionXml;
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return string.Format("{0} ({1})", _name, _id);
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			// Copies what the constructor takes, then MemberTextStyleId and ColourSchemeId.
			DiagramStyleObject clone = new DiagramStyleObject(_id, _parentStyleId, _name, _description, _isUserDefined, _definitionXml);
			clone._memberTextStyleId = _memberTextStyleId;
			clone._colourSchemeId = _colourSchemeId;
			return clone;
		}

		/// <summary>
		/// Write the style as an XML object to the current position of an XML writer
		/// </summary>
		/// <param name="writer">An xml writer at the correct position for writing the object element.</param>
		/// <param name="context">The current <see cref="FrameImageSettingsContext"/>.</param>
		public void WriteXml(XmlWriter writer, FrameImageSettingsContext context)
		{
			XmlObjectDac dac;
			// Writes nothing if the context has no dac for this type or the dac found is of
			// another type.
			if (context.XmlContext.TryGetDacByTypeId(DiagramStyleObjectDac.Descriptor.Id, out dac))
			{
				DiagramStyleObjectDac styleDac = dac as DiagramStyleObjectDac;
				if (styleDac != null)
				{
					// Ownership is always written for a single style.
					styleDac.WriteXml(writer, this.AsRow, false);
				}
			}
		}

		/// <summary>
		/// Constructs a new diagram style from an xml node.
		/// </summary>
		/// <param name="node">The node containing the xml for the diagram style.</param>
		/// <param name="context">An <see cref="FrameImageSettingsContext"/> for access to the additonal state data structures.</param>
		/// <param name="diagramStyle">The <see cref="DiagramStyleObject"/> parsed from <paramref name="node"/>.</param>
		/// <returns>True, on success, else false.</returns>
		public static bool TryCreateFromXml(XmlNode node, FrameImageSettingsContext context, out DiagramStyleObject diagramStyle)
		{
			diagramStyle = null;
			if (node != null)
			{
				XmlObjectDac dac;
				if (context.XmlContext.TryGetDacByTypeId(DiagramStyleObjectDac.Descriptor.Id, out dac))
				{
					// The node is re-read through its own reader so the dac sees a reader placed
					// on just this element.
					using (System.IO.StringReader reader = new System.IO.StringReader(node.OuterXml))
					{
						using (XmlReader xmlReader = XmlReader.Create(reader))
						{
							if (XmlHelper.ReadToFirstElement(xmlReader))
							{
								// A null ownership lets the XML decide whether the style is
								// user-defined.
								object[] row = dac.ParseXml(xmlReader, null, null);
								// The row is also registered with the context as a side effect of
								// parsing.
								context.XmlContext.AddItemData(dac.Id, row);
								diagramStyle = DiagramStyleObjectDac.ObjectFromRow(row);
							}
						}
					}
				}
			}
			// False when the node is null, no dac is registered, or no element is found.
			return diagramStyle != null;
		}
	}
}
