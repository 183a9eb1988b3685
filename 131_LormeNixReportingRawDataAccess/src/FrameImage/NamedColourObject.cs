using System;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	/// <summary>
	/// A colour referred to by name, keyed by that name, with a flag separating user-defined
	/// colours from built-in ones.
	/// </summary>
	public class NamedColourObject : TopXmlEntity
	{
		private string _name;
		private string _definition;
		private bool _isUserDefined;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Definition
		{
			get { return _definition; }
			set { _definition = value; }
		}

		public override bool IsUserDefined
		{
			get { return _isUserDefined; }
			set { _isUserDefined = value; }
		}

		/// <inheritdoc/>
		public override object EntityId
		{
			// The name is the key, so renaming a colour changes its identity and any colour
			// definitions that refer to it by name.
			get { return _name; }
		}

		/// <inheritdoc/>
		public override string DisplayName
		{
			get { return _name; }
		}

		/// <inheritdoc/>
		public override string DisplayDescription
		{
			get { return String.Empty; }
		}

		/// <inheritdoc/>
		internal override object[] AsRow
		{
			get { return NamedColourObjectDac.RowFromObject(this); }
		}

		/// <summary>
		/// Internal so that instances are made by the dac or by TryCreateFromXml.
		/// </summary>
		internal NamedColourObject(string name, string definition, bool isUserDefined)
		{
			_name = name;
			_definition = definition;
			_isUserDefined = isUserDefined;
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return string.Format("{0} = {1}", _name, _definition);
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return new NamedColourObject(_name, _definition, _isUserDefined);
		}

		/// <summary>
		/// Write the named colour as an XML object to the current position of an XML writer
		/// </summary>
		/// <param name="writer">An xml writer at the correct position for writing the object element.</param>
		/// <param name="context">The current <see cref="FrameImageSettingsContext"/>.</param>
		public void WriteXml(XmlWriter writer, FrameImageSettingsContext context)
		{
			XmlObjectDac dac;
			// Writes nothing if the context has no dac for this type or the dac found is of
			// another type.
			if (context.XmlContext.TryGetDacByTypeId(NamedColourObjectDac.Descriptor.Id, out dac))
			{
				NamedColourObjectDac namedColourDac = dac as NamedColourObjectDac;
				if (namedColourDac != null)
				{
					// Ownership is not suppressed here, so a single colour always carries its
					// IsUserDefined element.
					namedColourDac.WriteXml(writer, this.AsRow, false);
				}
			}
		}

		/// <summary>
		/// Constructs a new named colour from an xml node.
		/// </summary>
		/// <param name="node">The node containing the xml for the named colour.</param>
		/// <param name="context">An <see cref="FrameImageSettingsContext"/> for access to the additonal state data structures.</param>
		/// <param name="namedColour">The <see cref="NamedColourObject"/> parsed from <paramref name="node"/>.</param>
		/// <returns>True, on success, else false.</returns>
		public static bool TryCreateFromXml(XmlNode node, FrameImageSettingsContext context, out NamedColourObject namedColour)
		{
			namedColour = null;
			if (node != null)
			{
				XmlObjectDac dac;
				if (context.XmlContext.TryGetDacByTypeId(NamedColourObjectDac.Descriptor.Id, out dac))
				{
					// The node is re-read through its own reader so the dac sees a reader placed
					// on just this element.
					using (System.IO.StringReader reader = new System.IO.StringReader(node.OuterXml))
					{
						using (XmlReader xmlReader = XmlReader.Create(reader))
						{
							if (XmlHelper.ReadToFirstElement(xmlReader))
							{
								object[] row = dac.ParseXml(xmlReader, null, null);
								// The row is also registered with the context, so parsing has a
								// side effect even though the caller gets an object back.
								context.XmlContext.AddItemData(dac.Id, row);
								namedColour = NamedColourObjectDac.ObjectFromRow(row);
							}
						}
					}
				}
			}
			// False when the node is null, no dac is registered, or the XML holds no element.
			return namedColour != null;
		}

	}
}
