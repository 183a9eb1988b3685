/*
 * Describes a top-level colour scheme entity with an id, name, description, user-defined flag and
 * a raw definition XML string. Writing and reading both go through the ColourSchemeObjectDac
 * registered in the FrameImageSettingsContext's XML context, found by that DAC's descriptor id.
 * Writing turns the object into a row for the DAC. Reading parses the element into a row, records
 * the row in the XML context, then builds the object from it. A context used for reading therefore
 * accumulates every scheme row it has parsed.
 */
using System;
using System.IO;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
    public class ColourSchemeObject : TopXmlEntity
    {
        private Guid _id;
        private string _name;
        private string _description;
        private bool _isUserDefined;
        private string _definitionXml;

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

        public override bool IsUserDefined
        {
            get { return _isUserDefined; }
            set { _isUserDefined = value; }
        }

        public string DefinitionXml
        {
            get { return _definitionXml; }
            set { _definitionXml = value; }
        }

        public override object EntityId
        { get { return _id; } }

        public override string DisplayName
        { get { return _name; } }

        public override string DisplayDescription
        { get { return _description; } }

        /// <summary>
        /// AsRow is the row handed to the DAC by WriteXml, so its layout is decided by
        /// ColourSchemeObjectDac.RowFromObject.
        /// </summary>
        internal override object[] AsRow
        { get { return ColourSchemeObjectDac.RowFromObject(this); } }
        
        internal ColourSchemeObject(Guid id, string name, string description, bool isUserDefined, string definitionXml)
        {
            _id = id;
            _name = name;
            _description = description;
            _isUserDefined = isUserDefined;
            _definitionXml = definitionXml;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", _name, _id);
        }

        public override object Clone()
        {
            return new ColourSchemeObject(_id, _name, _description, _isUserDefined, _definitionXml);
        }
        
        /// <summary>
        /// If the context has no DAC for the colour scheme type id, or the registered DAC is not a
        /// ColourSchemeObjectDac, nothing is written and no error is raised.
        /// </summary>
        public void WriteXml(XmlWriter writer, FrameImageSettingsContext context)
        {
            XmlObjectDac dac;
            if (context.XmlContext.TryGetDacByTypeId(ColourSchemeObjectDac.Descriptor.Id, out dac))
            {
                ColourSchemeObjectDac frameImageSettingsObjectDac = dac as ColourSchemeObjectDac;
                if (frameImageSettingsObjectDac != null)
                {
                    frameImageSettingsObjectDac.WriteXml(writer, AsRow, false);
                }
            }
        }

        /// <summary>
        /// Returns false and leaves colourScheme null when node is null, when no DAC is registered
        /// for the type id, or when the node's markup has no element to read.
        /// </summary>
        public static bool TryCreateFromXml(XmlNode node, FrameImageSettingsContext context, out ColourSchemeObject colourScheme)
        {
            colourScheme = null;

            XmlObjectDac dac;
            if (node != null && context.XmlContext.TryGetDacByTypeId(ColourSchemeObjectDac.Descriptor.Id, out dac))
            {
                // Re-reading the node's OuterXml through a fresh reader lets the DAC parse the
                // node as a standalone fragment that starts at the node's own element.
                using (StringReader stringReader = new StringReader(node.OuterXml))
                {
                    using (XmlReader xmlReader = XmlReader.Create(stringReader))
                    {
                        if (XmlHelper.ReadToFirstElement(xmlReader))
                        {
                            object[] rowData = dac.ParseXml(xmlReader, null, null);
                            // The row is added to the context before the object is built, so it
                            // stays recorded even if ObjectFromRow yields null.
                            context.XmlContext.AddItemData(dac.Id, rowData);

                            colourScheme = ColourSchemeObjectDac.ObjectFromRow(rowData);
                        }
                    }
                }
            }

            // Success depends only on ObjectFromRow producing an object, not on the parse or
            // registration steps alone.
            return colourScheme != null;
        }
    }
}
