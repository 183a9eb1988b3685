using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// Frames gathered for a frame file, each with the units set it is measured in, written as XML:
    /// a Frames element (its units set) with a Frame element for each frame (job, truss name,
    /// units set) holding its members (part id, labels, type, size, grade and outline points).
    /// </summary>
    public class FrameInfoCollection
    {
        private readonly Guid _unitsSetId;
        private readonly List<KeyValuePair<IFrameDimensionInfo, Guid>> _frames = new List<KeyValuePair<IFrameDimensionInfo, Guid>>();

        public FrameInfoCollection(UnitsSet unitsSet)
        {
            _unitsSetId = unitsSet?.Id ?? Guid.Empty;
        }

        /// <summary>
        /// Reads the frames back from the XML that ToXml writes: each frame with its units set, job,
        /// truss name and members.
        /// </summary>
        public FrameInfoCollection(XmlReader reader)
        {
            XElement frames = XElement.Load(reader);
            _unitsSetId = ReadGuid(frames, "UnitsSetId");
            foreach (XElement frame in frames.Elements("Frame"))
            {
                _frames.Add(new KeyValuePair<IFrameDimensionInfo, Guid>(new FrameRead(frame), ReadGuid(frame, "UnitsSetId")));
            }
        }

        public int Count => _frames.Count;

        /// <summary>The frames, each with the id of the units set it is measured in.</summary>
        public IEnumerable<KeyValuePair<IFrameDimensionInfo, Guid>> Frames => _frames;

        /// <summary>Adds the frame, measured in the units set of the given id.</summary>
        public void Add(IFrameDimensionInfo frame, Guid unitsSetId)
        {
            _frames.Add(new KeyValuePair<IFrameDimensionInfo, Guid>(frame, unitsSetId));
        }

        private static Guid ReadGuid(XElement element, string name)
        {
            return Guid.TryParse((string)element.Attribute(name), out Guid id) ? id : Guid.Empty;
        }

        /// <summary>Adds the frame, measured in the collection's units set.</summary>
        public void Add(IFrameDimensionInfo frame)
        {
            _frames.Add(new KeyValuePair<IFrameDimensionInfo, Guid>(frame, _unitsSetId));
        }

        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Frames");
            writer.WriteAttributeString("UnitsSetId", _unitsSetId.ToString());
            foreach (KeyValuePair<IFrameDimensionInfo, Guid> frame in _frames)
            {
                writer.WriteStartElement("Frame");
                writer.WriteAttributeString("UnitsSetId", frame.Value.ToString());
                writer.WriteAttributeString("JobReference", frame.Key.JobReference ?? string.Empty);
                writer.WriteAttributeString("TrussName", frame.Key.TrussName ?? string.Empty);
                foreach (IMember member in frame.Key.Members)
                {
                    writer.WriteStartElement("Member");
                    writer.WriteAttributeString("PartId", member.PartId.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("InternalLabel", member.InternalLabel ?? string.Empty);
                    writer.WriteAttributeString("ExternalLabel", member.ExternalLabel ?? string.Empty);
                    writer.WriteAttributeString("MemberType", member.MemberType.ToString());
                    writer.WriteAttributeString("Size", member.Size ?? string.Empty);
                    writer.WriteAttributeString("MaterialGrade", member.MaterialGrade ?? string.Empty);
                    foreach (Vector2 point in (IEnumerable<Vector2>)member.Points ?? new Vector2[0])
                    {
                        writer.WriteStartElement("Point");
                        writer.WriteAttributeString("X", point.X.ToString("R", CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Y", point.Y.ToString("R", CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    
        /// <summary>A frame read back from its Frame element.</summary>
        private sealed class FrameRead : BaseFrameDimensionInfo
        {
            private readonly string _jobReference;
            private readonly string _trussName;
            private readonly List<IMember> _members;

            public FrameRead(XElement frame)
            {
                _jobReference = (string)frame.Attribute("JobReference") ?? string.Empty;
                _trussName = (string)frame.Attribute("TrussName") ?? string.Empty;
                _members = frame.Elements("Member").Select(member => (IMember)new MemberRead(member)).ToList();
            }

            public override string JobReference => _jobReference;

            public override string TrussName => _trussName;

            public override IEnumerable<IMember> Members => _members;
        }

        /// <summary>A member read back from its Member element.</summary>
        private sealed class MemberRead : BaseMember
        {
            private readonly XElement _member;
            private readonly Vector2Collection _points = new Vector2Collection();

            public MemberRead(XElement member)
            {
                _member = member;
                foreach (XElement point in member.Elements("Point"))
                {
                    _points.Add(double.Parse((string)point.Attribute("X"), CultureInfo.InvariantCulture), double.Parse((string)point.Attribute("Y"), CultureInfo.InvariantCulture));
                }
            }

            public override int PartId => int.Parse((string)_member.Attribute("PartId") ?? "0", CultureInfo.InvariantCulture);

            public override string InternalLabel => (string)_member.Attribute("InternalLabel") ?? string.Empty;

            public override string ExternalLabel => (string)_member.Attribute("ExternalLabel") ?? string.Empty;

            public override CutMemberType MemberType => (CutMemberType)Enum.Parse(typeof(CutMemberType), (string)_member.Attribute("MemberType"));

            public override string Size => (string)_member.Attribute("Size") ?? string.Empty;

            public override string MaterialGrade => (string)_member.Attribute("MaterialGrade") ?? string.Empty;

            public override Vector2Collection Points => _points;
        }
    }
}
