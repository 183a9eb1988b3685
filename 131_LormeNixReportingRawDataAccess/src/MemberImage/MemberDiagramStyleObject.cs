using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;
using System;
using System.Linq;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.MemberImage
{
    /// <summary>
    /// Represents a Diagram Style object.  Maps to the web UI Diagram Style Definition entity.
    /// </summary>
    public class MemberDiagramStyleObject : TopXmlEntity
    {
        private Guid _id;
        private string _name;
        private string _description;
        private string _definitionXml;
        private bool _isUserDefined;

        /// <summary>
        /// Gets and sets the ID for this Diagram Style
        /// </summary>
        public Guid Id 
        { 
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets and sets the name of the Diagram Style.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets and sets the description of the Diagram Style.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Gets and sets the XML definition for this Diagram Style.  The XML comes from
        /// the web service in the Diagram Style Definition entity's definition field
        /// directly, and is undifferentiated.  
        /// </summary>
        public string DefinitionXml
        {
            get { return _definitionXml; }
            set { _definitionXml = value; }
        }

        /// <summary>
        /// Gets and sets this item is user defined or not.
        /// </summary>
        public override bool IsUserDefined
        {
            get { return _isUserDefined; }
            set { _isUserDefined = value; }
        }

        public override Object EntityId
        {
            get { return _id; }
        }

        public override String DisplayName
        {
            get { return  _name; }
        }

        public override String DisplayDescription
        {
            get { return _description; }
        }

        internal override object[] AsRow
        {
            get
            {
                // The row layout is the one defined by MemberDiagramStyleObjectDac.
                return MemberDiagramStyleObjectDac.RowFromObject(this);
            }
        }


        /// <summary>
        /// Creates an string to hold a Diagram Style by ID
        /// </summary>
        /// <param name="id"></param>
        public MemberDiagramStyleObject(Guid id) :
            this(id, String.Empty, String.Empty, true, String.Empty)
        {
        }

        /// <summary>
        /// Creates an string to hold a member diagram style.
        /// </summary>
        internal MemberDiagramStyleObject(Guid id,
            string name,
            string desc,
            bool isUserDefined,
            string definitionXml)
        {
            _id = id;
            _name = name;
            _description = desc;
            _isUserDefined = isUserDefined;
            _definitionXml = definitionXml;
        }

        /// <summary>
        /// Gets an readable style string.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return String.Format("{0} ({1})", _name, _id);
        }

        /// <summary>
        /// Dups this entity.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new MemberDiagramStyleObject(_id, _name, _description, _isUserDefined, _definitionXml);
        }

        /// <summary>
        /// Writes the Member Image Style as XML, including its ownership field.
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer, MemberImageSettingsContext context)
        {
            XmlObjectDac dac;
            // Nothing is written if no diagram style DAC is registered in the XML context.
            if (context.XmlContext.TryGetDacByTypeId(MemberDiagramStyleObjectDac.Descriptor.Id, out dac))
            {
                MemberDiagramStyleObjectDac diagramStyleDac = dac as MemberDiagramStyleObjectDac;
                if (diagramStyleDac != null)
                {
                    // Passing false keeps the IsUserDefined element in the output.
                    diagramStyleDac.WriteXml(writer, this.AsRow, false);
                }
            }
        }

        public static Boolean TryCreateFromXml(System.Xml.XmlNode node, MemberImageSettingsContext context, out MemberDiagramStyleObject diagramStyle)
        {
            diagramStyle = null;
            XmlObjectDac dac;
            if (node != null && context.XmlContext.TryGetDacByTypeId(MemberDiagramStyleObjectDac.Descriptor.Id, out dac))
            {
                // The node is parsed again from its OuterXml because the DAC parses through an
                // XmlReader positioned on the element.
                using (System.IO.StringReader srdr = new System.IO.StringReader(node.OuterXml))
                using (System.Xml.XmlReader rdr = System.Xml.XmlReader.Create(srdr))
                {
                    if (XmlHelper.ReadToFirstElement(rdr))
                    {
                        object[] row = dac.ParseXml(rdr, null, null);
                        // The parsed row is recorded in the XML context as well as turned into an
                        // object, so the context holds the imported style data.
                        context.XmlContext.AddItemData(dac.Id, row);

                        diagramStyle = MemberDiagramStyleObjectDac.ObjectFromRow(row);
                    }
                }
            }

            // Returns false when the node is null, no DAC is registered, or the XML has no
            // element. In those cases diagramStyle stays null.
            return diagramStyle != null;
        }

    }
}
