/*
 * Carries a user's id and name through a data transfer as a minimal IDataMoverIntegration and
 * round-trips them as a small XML element. The interface's settable properties discard writes, the
 * timestamp is null, the item reports itself as user defined, and it has no relations. SaveToXml
 * writes Id and Name child elements. LoadXml reads them back and accepts the element only when it
 * yields a non-empty id.
 */
using LormeNix.Reporting.BusinessEntities;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    public class DataTransferUserItem : IDataMoverIntegration, ICloneable
    {
        private const string _dataTransferUserItemTag = "DataTransferUserItem";
        private const string _nameTag = "Name";
        private const string _idTag = "Id";

        private Guid _id;
        private string _name;

        public Guid Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public DataTransferUserItem(Guid id, string name)
        {
            _id = id;
            _name = name;
        }

        #region IDataMoverIntegration Members

        public virtual string EntityDisplayName
        {
            get { return _name; }
            // The value is discarded; the name changes only through the constructor or LoadXml.
            set { }
        }

        public Guid EntityId
        {
            get { return _id; }
        }

        public SqlBinary EntityTimeStamp
        {
            get { return null; }
            set { }
        }

        public bool IsUserDefined
        {
            get { return true; }
            set { }
        }

        #endregion IDataMoverIntegration Members

        public void SaveToXml(XmlWriter writer)
        {
            if (writer != null)
            {
                // <DataTransferUserItem>
                writer.WriteStartElement(_dataTransferUserItemTag);

                // Guid.ToString uses the default hyphenated format, which Guid.TryParse in LoadXml
                // reads back.
                writer.WriteElementString(_idTag, _id.ToString());
                writer.WriteElementString(_nameTag, _name);

                // </DataTransferUserItem>
                writer.WriteEndElement();
            }
        }

        public bool LoadXml(XmlNode node)
        {
            if (node != null)
            {
                XmlElement dataTransferUserItemNode = node as XmlElement;
                if (dataTransferUserItemNode != null && (dataTransferUserItemNode.LocalName == _dataTransferUserItemTag))
                {
                    Guid id = Guid.Empty;
                    // Children can come in any order; unknown tags are skipped, and a repeated tag
                    // lets the last one win.
                    for (XmlNode childNode = dataTransferUserItemNode.FirstChild; childNode != null; childNode = childNode.NextSibling)
                    {
                        XmlElement childElement = childNode as XmlElement;
                        // A self-closing element such as an empty Name is skipped, so the existing
                        // value is kept.
                        if (childElement != null && !childElement.IsEmpty)
                        {
                            switch (childElement.LocalName)
                            {
                                case _idTag:
                                    Guid.TryParse(childElement.InnerText, out id);
                                    break;

                                case _nameTag:
                                    // The name is assigned even when the id later proves missing,
                                    // so a load that returns false can still change Name.
                                    _name = childElement.InnerText;
                                    break;
                            }
                        }
                    }

                    // A missing or unparsable id leaves _id unchanged and returns false.
                    if (id != Guid.Empty)
                    {
                        _id = id;
                        return true;
                    }
                }
            }
            return false;
        }

        public IList<Guid> GetSortedRelationIds()
        {
            // Returns null, not an empty list, because the item has no relations.
            return null;
        }

        public void LoadRelations(IList<IDataMoverIntegration> relations) { }

        #region ICloneable Members

        public object Clone()
        {
            // Builds a fresh item from the same id and name.
            return new DataTransferUserItem(_id, _name);
        }

        #endregion ICloneable Members
    }
}
