using System;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Globalization;

namespace LormeNix.Reporting.BusinessEntities.SelectionLists
{
    /// <summary>
    /// Represents a selectable Reporting Unit Set entity.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Naming", "CA1720", Justification = "Demand of iRising Interface")]
    public class ReportingUnitSet : BaseLormeNixOwnedListEntity
    {
        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingUnitSet"/> class.
        /// Default state: IsUserDefined = True, IsActive = True 
        /// </summary>
        public ReportingUnitSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingUnitSet"/> class.
        /// </summary>
        /// <param name="id">Entity Id.</param>
        /// <param name="displayName">Entity Display Name.</param>
        /// <param name="description">Entity Description.</param>
        /// <param name="timestamp">Entity time stamp.</param>
        /// <param name="isUserDefined">Entity User Defined Flag.</param>
        /// <param name="isActive">Entity Active Flag.</param>
        public ReportingUnitSet(Guid id, string displayName, string description, SqlBinary timestamp, bool isUserDefined, bool isActive)
            : base(id, displayName, description, timestamp, isUserDefined, isActive)
        {
        }
        #endregion

        #region Methods for DataMoverIntegration
        /// <summary>
        /// Overridden method for saving a XML.
        /// </summary>
        /// <param name="writer">Xml writer.</param>
        public override void SaveToXml(XmlWriter writer)
        {
            // Only the id, the two keys and the two flags are written. Names come from nameof and
            // must match the case labels in LoadXml.
            writer.WriteStartElement(nameof(ReportingUnitSet));
            writer.WriteElementString(nameof(this.Id), this.Id.ToString());
            writer.WriteElementString(nameof(DisplayNameKey), this.DisplayNameKey);
            writer.WriteElementString(nameof(DescriptionKey), this.DescriptionKey);
            writer.WriteElementString(nameof(IsUserDefined), this.IsUserDefined.ToString());
            writer.WriteElementString(nameof(IsActive), this.IsActive.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Asks this instance to retrieve its unique identifier from the given XML node.
        /// </summary>
        /// <param name="node">The XML node to read from.</param>
        /// <returns>True if the entity was loaded.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1739", Justification = "Demand of iRising Interface")]
        public override bool LoadXml(XmlNode node)
        {
            // Every load resets keys and flags first, so missing elements give empty keys and true
            // flags, not earlier values. Id is not reset.
            this.Initialise();
            if (node != null)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.LocalName == nameof(ReportingUnitSet))
                {
                    Guid entityId = Guid.Empty;

                    for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                    {
                        XmlElement childElement = child as XmlElement;
                        // Only the short empty form, such as <DisplayNameKey/>, has IsEmpty set.
                        // Such elements are skipped and keep their defaults. Unknown names are
                        // ignored, and if a name repeats, the last one wins.
                        if (childElement != null && !childElement.IsEmpty)
                        {
                            switch (childElement.LocalName)
                            {
                                case nameof(this.Id):
                                    // On failure TryParse leaves entityId as Guid.Empty, and the
                                    // method then returns false.
                                    Guid.TryParse(childElement.InnerText, out entityId);
                                    break;
                                case nameof(DisplayNameKey):
                                    DisplayNameKey = childElement.InnerText;
                                    break;
                                case nameof(DescriptionKey):
                                    DescriptionKey = childElement.InnerText;
                                    break;
                                case nameof(IsUserDefined):
                                    // Text that is not a valid boolean leaves the default of true.
                                    if (bool.TryParse(childElement.InnerText, out var isUserDefined))
                                    {
                                        IsUserDefined = isUserDefined;
                                    }

                                    break;
                                case nameof(IsActive):
                                    if (bool.TryParse(childElement.InnerText, out var isActive))
                                    {
                                        IsActive = isActive;
                                    }

                                    break;
                            }
                        }
                    }

                    // Without a valid Id the method returns false and _id stays unchanged. The
                    // keys and flags have still been reset and loaded by then.
                    if (entityId != Guid.Empty)
                    {
                        _id = entityId;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Initialise state.
        /// </summary>
        private void Initialise()
        {
            // Initialise the instance variables.
            DisplayNameKey = string.Empty;
            // Setting the keys through their properties also re-resolves DisplayName and
            // Description and raises PropertyChanged for them.
            DescriptionKey = string.Empty;

            IsUserDefined = true;
            IsActive = true;
        }
        #endregion
    }
}
