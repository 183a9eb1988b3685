/*
 * Maps a logical output program, optionally narrowed to a user and a facility, onto a physical
 * program string, as a cacheable entity with change notifications. The logical program is held
 * both as an id and as an associated OutputLogicalProgram object, and setting the object rewrites
 * the id to match. SaveToXml writes the id, facility, user, logical program id and physical
 * program under one element. LoadXml clears every field through Initialise before reading them
 * back and succeeds only when a usable Id is found.
 */
using System;
using System.Data.SqlTypes;
using System.Xml;

using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    [Serializable]
    public class OutputProgramMapping : CacheableDataMoverEntity
    {
        private Guid? _userId;
        private Guid? _facilityId;
        private Guid _outputLogicalProgramId;

        [Associate("_outputLogicalProgramId", true)]
        private OutputLogicalProgram _outputLogicalProgram;

        private string _physicalProgram;

        public Guid? UserId
        {
            get { return _userId; }
            set
            {
                if (_userId != value)
                {
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        public Guid? FacilityId
        {
            get { return _facilityId; }
            set
            {
                if (_facilityId != value)
                {
                    _facilityId = value;
                    OnPropertyChanged("FacilityId");
                }
            }
        }

        public Guid OutputLogicalProgramId
        {
            get { return _outputLogicalProgramId; }
            set
            {
                if (_outputLogicalProgramId != value)
                {
                    _outputLogicalProgramId = value;
                    OnPropertyChanged("OutputLogicalProgramId");
                }
            }
        }

        [Parent]
        public OutputLogicalProgram OutputLogicalProgram
        {
            get { return _outputLogicalProgram; }
            set
            {
                if (_outputLogicalProgram != value)
                {
                    _outputLogicalProgram = value;
                    // The id field is written directly rather than through OutputLogicalProgramId,
                    // so only an OutputLogicalProgram notification is raised; clearing the object
                    // resets the id to Guid.Empty.
                    if (value != null)
                    {
                        _outputLogicalProgramId = value.Id;
                    }
                    else
                    {
                        _outputLogicalProgramId = System.Guid.Empty;
                    }
                    OnPropertyChanged("OutputLogicalProgram");
                }
            }
        }

        public string PhysicalProgram
        {
            get { return _physicalProgram; }
            set
            {
                if (_physicalProgram != value)
                {
                    _physicalProgram = value;
                    OnPropertyChanged("PhysicalProgram");
                }
            }
        }

        public OutputProgramMapping()
        {
        }

        /// <summary>
        /// The fields are assigned directly, so no notifications are raised, and the associated
        /// OutputLogicalProgram object stays null until it is set separately.
        /// </summary>
        public OutputProgramMapping(
            Guid id,
            Guid? facilityId,
            Guid outputLogicalProgramId,
            string physicalProgram,
            SqlBinary timestamp,
            Guid? userId) : base(id)
        {
            _userId = userId;
            _facilityId = facilityId;
            _outputLogicalProgramId = outputLogicalProgramId;
            _physicalProgram = physicalProgram;
            TimeStamp = timestamp;
        }

        #region Serialisation

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("OutputProgramMapping");

            writer.WriteElementString("Id", Id.ToString());
            XmlHelper.WriteNullableGuidElement(writer, "FacilityId", _facilityId);
            XmlHelper.WriteNullableGuidElement(writer, "UserId", _userId);
            writer.WriteElementString("OutputLogicalProgramId", OutputLogicalProgramId.ToString());
            // A null PhysicalProgram becomes an element with no content, which LoadXml skips, so
            // it loads back as the empty string that Initialise sets.
            writer.WriteElementString("PhysicalProgram", PhysicalProgram);

            writer.WriteEndElement();
        }

        public override bool LoadXml(XmlNode node)
        {
            // Clearing first means a child missing from the node leaves its member at the reset
            // value rather than at what the instance held before, and the associated logical
            // program object is always dropped.
            Initialise();

            if (node != null)
            {
                var element = node as XmlElement;
                if (element != null && element.LocalName == "OutputProgramMapping")
                {
                    Guid gotId = Guid.Empty;
                    for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                    {
                        var childNode = child as XmlElement;
                        if (childNode != null && !childNode.IsEmpty)
                        {
                            switch (childNode.LocalName)
                            {
                                case "Id":
                                    Guid.TryParse(childNode.InnerText, out gotId);
                                    break;
                                case "FacilityId":
                                    // FacilityId and UserId are written to their fields directly
                                    // and parsed with the Guid constructor, which throws
                                    // FormatException on text that is not a GUID.
                                    _facilityId = new Guid(childNode.InnerText);
                                    break;
                                case "UserId":
                                    _userId = new Guid(childNode.InnerText);
                                    break;
                                case "OutputLogicalProgramId":
                                    // These two go through their property setters, so they raise
                                    // change notifications whenever the loaded value differs from
                                    // the reset value written by Initialise.
                                    OutputLogicalProgramId = new Guid(childNode.InnerText);
                                    break;
                                case "PhysicalProgram":
                                    PhysicalProgram = childNode.InnerText;
                                    break;
                            }
                        }
                    }

                    // The load counts only when a non-empty Id was parsed; a malformed or missing
                    // Id returns false but leaves the other values read in place.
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

        #region Helpers

        /// <summary>
        /// Resets every field except the id to its empty state for LoadXml, writing fields directly
        /// so no notifications are raised.
        /// </summary>
        private void Initialise()
        {
            _userId = null;
            _facilityId = null;
            _physicalProgram = string.Empty;
            _outputLogicalProgramId = System.Guid.Empty;
            _outputLogicalProgram = null;
        }

        #endregion Helpers
    }
}
