using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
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

        public int Count => _frames.Count;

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
    }
}
