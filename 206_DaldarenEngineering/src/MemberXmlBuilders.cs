using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Engineering
{
    /// <summary>
    /// Writes a job's designable members to an XML file: the job, each member, the masters (the
    /// primary members that stand for the others) and the material lengths.
    /// </summary>
    public abstract class MemberXmlBuilder
    {
        public IList<EntityMember> MastersList { get; set; } = new List<EntityMember>();

        protected abstract string RootElementName { get; }

        protected virtual void WriteJobAttributes(XmlWriter writer, JobEntityData data)
        {
            writer.WriteAttributeString("Name", data.JobName ?? string.Empty);
        }

        protected virtual bool Indent
        {
            get { return true; }
        }

        public void WriteData(JobEntityData data, string fileName)
        {
            var settings = new XmlWriterSettings { Indent = Indent, Encoding = Encoding.UTF8 };
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(RootElementName);
                WriteJobAttributes(writer, data);
                writer.WriteStartElement("Members");
                foreach (EntityMember member in data.Members)
                    WriteMember(writer, "Member", member);
                writer.WriteEndElement();
                writer.WriteStartElement("Masters");
                foreach (EntityMember member in MastersList)
                    writer.WriteElementString("Master", member.ID.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("Materials");
                foreach (IMaterialData material in data.MaterialData)
                {
                    writer.WriteStartElement("Material");
                    writer.WriteAttributeString("Length", material.Length.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Count", (material.Entities?.Length ?? 0).ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        private static void WriteMember(XmlWriter writer, string elementName, EntityMember member)
        {
            writer.WriteStartElement(elementName);
            writer.WriteAttributeString("ID", member.ID.ToString());
            writer.WriteAttributeString("Label", member.Label ?? string.Empty);
            writer.WriteAttributeString("Type", member.EntityType ?? string.Empty);
            writer.WriteAttributeString("MemberType", member.MemberType.ToString());
            writer.WriteAttributeString("Length", member.Length.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Ply", member.Ply.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("ProductID", member.ProductID ?? string.Empty);
            writer.WriteAttributeString("ProductName", member.ProductName ?? string.Empty);
            writer.WriteAttributeString("Supports", member.SupportCount.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Loads", member.LoadCount.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("BuildingCode", member.BuildingCode ?? string.Empty);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// The universal member export.
    /// </summary>
    public class UniversalXmlBuilder : MemberXmlBuilder
    {
        private readonly bool indent;

        public UniversalXmlBuilder(bool indent)
        {
            this.indent = indent;
        }

        protected override string RootElementName
        {
            get { return "UniversalMemberExport"; }
        }

        protected override bool Indent
        {
            get { return indent; }
        }
    }

    /// <summary>
    /// The member export for WoodWorks: the job's name and its building code.
    /// </summary>
    public class WoodWorksXmlBuilder : MemberXmlBuilder
    {
        private readonly IJobPortalEx jobPortal;

        public WoodWorksXmlBuilder(IJobPortalEx jobPortal)
        {
            this.jobPortal = jobPortal;
        }

        protected override string RootElementName
        {
            get { return "WoodWorksMemberExport"; }
        }

        protected override void WriteJobAttributes(XmlWriter writer, JobEntityData data)
        {
            base.WriteJobAttributes(writer, data);
            writer.WriteAttributeString("BuildingCode", jobPortal.Job.EngineeringSetup.BuildingCode?.Name ?? string.Empty);
        }
    }
}
