/*
 * Records which physical printer, with its settings text, stands for a logical output printer,
 * optionally scoped to a user and a facility. Property setters raise change notifications only
 * when a value differs, and setting the OutputLogicalPrinter object also updates its id. SaveToXml
 * writes an OutputPrinterMapping element with one child per field. LoadXml resets every field
 * through Initialise before reading those children back, and reports success only when a non-empty
 * Id was found.
 */
using System;
using System.Data.SqlTypes;
using System.Xml;

using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Printers
{
    [Serializable]
    public class OutputPrinterMapping : CacheableDataMoverEntity
    {
        private Guid? _userId;
        private Guid? _facilityId;
        private Guid _outputLogicalPrinterId;
        /// <summary>
        /// The attribute names _outputLogicalPrinterId alongside this reference; the XML methods
        /// carry only that id, never the object.
        /// </summary>
        [Associate("_outputLogicalPrinterId", true)]
        private OutputLogicalPrinter _outputLogicalPrinter;
        private string _physicalPrinter;
        private string _physicalPrinterSettings;

        public Guid? UserId
        {
            get { return _userId; }
            set
            {
                Guid? newValue = value;

                if (_userId != newValue)
                {
                    _userId = newValue;
                    OnPropertyChanged(nameof(UserId));
                }
            }
        }

        public Guid? FacilityId
        {
            get { return _facilityId; }
            set
            {
                Guid? newValue = value;

                if (_facilityId != newValue)
                {
                    _facilityId = newValue;
                    OnPropertyChanged(nameof(FacilityId));
                }
            }
        }

        public Guid OutputLogicalPrinterId
        {
            get { return _outputLogicalPrinterId; }
            set
            {
                if (_outputLogicalPrinterId != value)
                {
                    // Only the id changes here; the OutputLogicalPrinter reference is left
                    // untouched.
                    _outputLogicalPrinterId = value;
                    OnPropertyChanged(nameof(OutputLogicalPrinterId));
                }
            }
        }

        [Parent]
        public OutputLogicalPrinter OutputLogicalPrinter
        {
            get { return _outputLogicalPrinter; }
            set
            {
                if (_outputLogicalPrinter != value)
                {
                    _outputLogicalPrinter = value;

                    // Keeps the id in step with the object: a printer supplies its Id and null
                    // gives Guid.Empty. The id field is written directly, so only the
                    // OutputLogicalPrinter change is notified, not OutputLogicalPrinterId.
                    if (value != null)
                    {
                        _outputLogicalPrinterId = value.Id;
                    }
                    else
                    {
                        _outputLogicalPrinterId = Guid.Empty;
                    }

                    OnPropertyChanged(nameof(OutputLogicalPrinter));
                }
            }
        }

        public string PhysicalPrinter
        {
            get { return _physicalPrinter; }
            set
            {
                if (_physicalPrinter != value)
                {
                    _physicalPrinter = value;
                    OnPropertyChanged(nameof(PhysicalPrinter));
                }
            }
        }

        public string PhysicalPrinterSettings
        {
            get { return _physicalPrinterSettings; }
            set
            {
                if (_physicalPrinterSettings != value)
                {
                    _physicalPrinterSettings = value;
                    OnPropertyChanged(nameof(PhysicalPrinterSettings));
                }
            }
        }

        public OutputPrinterMapping()
        {
        }

        public OutputPrinterMapping(Guid id, Guid? facilityId, Guid outputLogicalPrinterId, string physicalPrinter, SqlBinary timestamp, Guid? userId, string physicalPrinterSettings)
            : base(id)
        {
            _userId = userId;
            _facilityId = facilityId;
            _outputLogicalPrinterId = outputLogicalPrinterId;
            _physicalPrinter = physicalPrinter;
            // TimeStamp belongs to the base class; this constructor sets fields directly, so no
            // change notifications are raised.
            TimeStamp = timestamp;
            _physicalPrinterSettings = physicalPrinterSettings;
        }

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("OutputPrinterMapping");
            // Elements are written in this order, but LoadXml matches them by name, so the order
            // is not relied on.
            writer.WriteElementString("Id", Id.ToString());
            XmlHelper.WriteNullableGuidElement(writer, "FacilityId", _facilityId);
            XmlHelper.WriteNullableGuidElement(writer, "UserId", _userId);
            writer.WriteElementString("OutputLogicalPrinterId", OutputLogicalPrinterId.ToString());
            // WriteElementString writes a self-closing element for a null or empty string, which
            // LoadXml skips, so such a value comes back as the string.Empty set by Initialise.
            writer.WriteElementString("PhysicalPrinter", PhysicalPrinter);
            writer.WriteElementString("PhysicalPrinterSettings", PhysicalPrinterSettings);
            writer.WriteEndElement();
        }

        public override bool LoadXml(XmlNode node)
        {
            // Resets first, so a child missing from the XML or a false return leaves default
            // values instead of earlier state; the mapping's own _id is not reset here.
            Initialise();

            if (node != null)
            {
                XmlElement nodeElement = node as XmlElement;

                if (nodeElement != null && nodeElement.LocalName == "OutputPrinterMapping")
                {
                    Guid id = Guid.Empty;

                    for (XmlNode child = nodeElement.FirstChild; child != null; child = child.NextSibling)
                    {
                        XmlElement childElement = child as XmlElement;

                        // Self-closing empty elements are skipped, leaving the value Initialise
                        // set.
                        if (childElement != null && !childElement.IsEmpty)
                        {
                            switch (childElement.LocalName)
                            {
                                case "Id":
                                    // Bad Id text only leaves id as Guid.Empty, which makes the
                                    // method return false, whereas the Guid constructor used for
                                    // the other ids throws FormatException on bad text.
                                    Guid.TryParse(childElement.InnerText, out id);
                                    break;

                                case "FacilityId":
                                    _facilityId = new Guid(childElement.InnerText);
                                    break;

                                case "UserId":
                                    _userId = new Guid(childElement.InnerText);
                                    break;

                                case "OutputLogicalPrinterId":
                                    // OutputLogicalPrinterId and PhysicalPrinter go through their
                                    // setters and can raise PropertyChanged while loading; the
                                    // other values are assigned to fields without notification.
                                    OutputLogicalPrinterId = new Guid(childElement.InnerText);
                                    break;

                                case "PhysicalPrinter":
                                    PhysicalPrinter = childElement.InnerText;
                                    break;

                                case "PhysicalPrinterSettings":
                                    _physicalPrinterSettings = childElement.InnerText;
                                    break;
                            }
                        }
                    }

                    // Only a non-empty Id counts as success; on false the fields keep whatever was
                    // reset or read, and _id is not changed.
                    if (id != Guid.Empty)
                    {
                        _id = id;
                        return true;
                    }
                }
            }

            return false;
        }

        //## Private Methods

        private void Initialise()
        {
            // Strings reset to string.Empty rather than null, and the logical printer reference is
            // cleared along with its id.
            _userId = default(Guid?);
            _facilityId = default(Guid?);
            _physicalPrinter = string.Empty;
            _outputLogicalPrinterId = Guid.Empty;
            _outputLogicalPrinter = null;
            _physicalPrinterSettings = string.Empty;
        }
    }
}
