/*
 * Holds a logical program record (name, description and an optional block id) as a cacheable
 * entity that raises property-change notifications and offers localized display text. Values come
 * in through the full constructor, the property setters or LoadXml, and go out through SaveToXml,
 * whose element names LoadXml reads back. The Ui values are kept apart from the stored name and
 * description and are marked NonSerialized, so neither binary serialization nor SaveToXml carries
 * them.
 */
using System;
using System.Data.SqlTypes;
using System.Xml;

using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    [Serializable]
    public class OutputLogicalProgram : CacheableDataMoverEntity, ILocalizableEntity
    {
        private string _name;
        private string _description;
        private Guid? _blockId;

        /// <summary>
        /// Localized override for the name; UiName reads it through LocalizableEntityHelper with
        /// _name passed as the fallback.
        /// </summary>
        [NonSerialized]
        private string _uiName;

        [NonSerialized]
        private string _uiDescription;

        public string Name
        {
            get { return _name; }
            set
            {
                // A notification is raised only when the text differs by string equality, so
                // assigning the same value again is silent.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public Guid? BlockId
        {
            get { return _blockId; }
            // This setter has no equality check, unlike Name and Description, so every assignment
            // raises a BlockId notification, including one with the current value.
            set
            {
                _blockId = value;
                OnPropertyChanged("BlockId");
            }
        }

        /// <summary>
        /// Localization is keyed on the entity's own Id, so the entity and its localized texts
        /// share one identifier.
        /// </summary>
        public Guid LocalizationId
        {
            get { return Id; }
        }

        public string UiName
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, _name); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); }
        }

        public string UiDescription
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, _description); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); }
        }

        public OutputLogicalProgram()
        {
        }

        /// <summary>
        /// The fields are assigned directly, so building an entity this way raises no
        /// property-change notifications.
        /// </summary>
        public OutputLogicalProgram(
            Guid id,
            string name,
            string description,
            Guid? blockId,
            SqlBinary timestamp) : base(id)
        {
            _name = name;
            _description = description;
            _blockId = blockId;
            TimeStamp = timestamp;
        }

        /// <summary>
        /// The display name is Name itself, so setting it goes through Name's equality check and
        /// notification.
        /// </summary>
        public override string EntityDisplayName
        {
            get { return Name; }
            set { Name = value; }
        }

        #region Serialisation

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("LogicalProgram");

            writer.WriteElementString("Id", Id.ToString());
            writer.WriteElementString("Name", Name);
            writer.WriteElementString("Description", Description);
            // A null BlockId gives an empty string, so the element is written with no content;
            // LoadXml skips empty elements, which leaves _blockId null on the way back.
            writer.WriteElementString("BlockId", BlockId.ToString());

            writer.WriteEndElement();
        }

        public override bool LoadXml(XmlNode node)
        {
            // The fields are cleared before the node is checked, so a call that returns false
            // still leaves the name and description empty and the block id null instead of keeping
            // earlier values.
            _description = String.Empty;
            _name = String.Empty;
            _blockId = null;

            if (node != null)
            {
                var element = node as XmlElement;
                if (element != null && element.LocalName == "LogicalProgram")
                {
                    Guid gotId = Guid.Empty;
                    // Children may come in any order and unknown names are ignored; the Id is held
                    // in gotId until the loop ends.
                    for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                    {
                        var childNode = child as XmlElement;
                        // Empty elements are skipped, so a self-closing Name element keeps the
                        // String.Empty set above.
                        if (childNode != null && !childNode.IsEmpty)
                        {
                            switch (childNode.LocalName)
                            {
                                case "Id":
                                    // A malformed Id leaves gotId as Guid.Empty, which makes the
                                    // method return false after the loop.
                                    Guid.TryParse(childNode.InnerText, out gotId);
                                    break;
                                case "Name":
                                    _name = childNode.InnerText;
                                    break;
                                case "Description":
                                    _description = childNode.InnerText;
                                    break;
                                case "BlockId":
                                    // The block id is parsed with the Guid constructor, which
                                    // throws FormatException on text that is not a GUID, whereas a
                                    // bad Id is only ignored.
                                    _blockId = new Guid(childNode.InnerText);
                                    break;
                            }
                        }
                    }

                    // Only a non-empty Id makes the load succeed; values already read stay in
                    // place even when false is returned.
                    if (gotId != Guid.Empty)
                    {
                        _id = gotId;
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion Serialisation
    }
}
