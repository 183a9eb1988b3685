/*
 * Gathers every request section, plus job name, version, description and file lists, into one root
 * object that XmlSerializer writes and reads. Each section is its own element, and XmlSerializer
 * omits a section left null, so one summary can carry just the sections that apply. XmlSerializer
 * handles only public read/write members. The get-only SubmitString on the section classes is
 * therefore not part of the XML and is computed again from the restored fields.
 */
using System.Xml.Serialization;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    /// <summary>
    /// All details for the Transfer Center request.  This is both serialized
    /// for use in plugin submission process and used within Aegis to maintain client context.
    /// </summary>
    [XmlRoot]
	public sealed class JobSummary
	{
        [XmlElement]
        public PluginInfo PluginInfo
        {
            get;
            set;
        }

        [XmlElement]
        public BracingLayout BracingLayout
        {
            get;
            set;
        }

        [XmlElement]
        public BracingLayoutRevision BracingLayoutRevision
        {
            get;
            set;
        }

        [XmlElement]
        public Other Other
        {
            get;
            set;
        }

        [XmlElement]
        public Repair Repair
        {
            get;
            set;
        }

        [XmlElement]
        public Standard Standard
        {
            get;
            set;
        }

        [XmlElement]
        public TheWorks TheWorks
        {
            get;
            set;
        }

        [XmlElement]
        public TheWorksRevision TheWorksRevision
        {
            get;
            set;
        }

        [XmlElement]
        public TrussToBearingConnection TrussToBearingConnection
        {
            get;
            set;
        }

        [XmlElement]
        public TrussToTrussConnection TrussToTrussConnection
        {
            get;
            set;
        }

        [XmlElement]
        public Seals Seals
        {
            get;
            set;
        }

        /// <summary>
        /// These job-level strings are plain auto-properties with no null handling, unlike the
        /// section classes, so they can be null and are then left out of the XML.
        /// </summary>
        [XmlElement]
        public string JobName
        {
            get;
            set;
        }

        [XmlElement]
        public string JobVersion
        {
            get;
            set;
        }

        [XmlElement]
        public string JobDescription
        {
            get;
            set;
        }

        [XmlElement]
        public string TrussFilesString
        {
            get;
            set;
        }

        [XmlElement]
        public string NonTrussFilesString
        {
            get;
            set;
        }
    }
}
