using System.Xml.Linq;
using Daldaren.Shared;

namespace LormeNix.Production.Output.ProductionItemObjects
{
    /// <summary>
    /// A machining feature on an output member: its size and its place on the member, in suite
    /// units. The drivers tell the kinds apart by their type.
    /// </summary>
    public class ItemFeature
    {
        public float Width { get; set; }

        public float Height { get; set; }

        public float XLocation { get; set; }

        public float YLocation { get; set; }

        public float ZLocation { get; set; }

        /// <summary>
        /// The feature as one element named after its kind, one child per value, as
        /// <see cref="ItemObjects.ToXml"/> writes the features of an item (part 283's beams).
        /// </summary>
        public XElement ToXml(Units units, string precision, int truncate)
        {
            return ItemObjects.ValuesToXml(this, GetType().Name, precision, truncate);
        }
    }

    /// <summary>A hole through a member; its marking and angles.</summary>
    public class HoleFeature : ItemFeature, IHoleFeature
    {
        public float Slope { get; set; }

        public float Skew { get; set; }

        public string Attachment { get; set; }
    }

    /// <summary>
    /// A plain hole, round or rectangular (part 283's export widens such holes by the gang box's
    /// routing tolerance).
    /// </summary>
    public abstract class SimpleHoleFeature : HoleFeature
    {
        /// <summary>Whether the hole is round (a kind, not a value: not written).</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsCircular
        {
            get { return this is CircularHoleFeature; }
        }
    }

    public class CircularHoleFeature : SimpleHoleFeature
    {
        /// <summary>Drilled across the member rather than through its face.</summary>
        public bool IsHorizontal { get; set; }
    }

    public class RectangularHoleFeature : SimpleHoleFeature
    {
    }

    public class EllipticalHoleFeature : HoleFeature
    {
    }

    public class RoundedRectangularHoleFeature : HoleFeature
    {
        public float Radius { get; set; }
    }

    public enum enumFeatureSide
    {
        Top
    }

    /// <summary>Text written on a member.</summary>
    public class TextOutputFeature : ItemFeature
    {
        public string Text { get; set; }

        public enumFeatureSide Side { get; set; }
    }

    /// <summary>A saw cut at the member's "Start" or end (Description), at Offset along it.</summary>
    public class CutPlaneFeature : ItemFeature
    {
        public string Description { get; set; }

        public float Offset { get; set; }

        public float Miter { get; set; }

        public float Bevel { get; set; }
    }

    /// <summary>A connection mark between StartPoint and EndPoint along the member.</summary>
    public class ConnectionPointFeature : ItemFeature
    {
        public float StartPoint { get; set; }

        public float EndPoint { get; set; }

        public int Direction { get; set; }

        public int FrameId { get; set; }

        public int TranslationY { get; set; }

        public string LayoutTypeV1 { get; set; }

        public string LayoutTypeV2 { get; set; }

        public int ReferenceSide { get; set; }

        public string Underscore { get; set; }

        public string ReferenceEdge { get; set; }
    }

    /// <summary>
    /// A hole as part 283's writer places it (circular and rectangular holes alike): its size,
    /// slope and place on the member.
    /// </summary>
    public interface IHoleFeature
    {
        float Width { get; set; }

        float Height { get; set; }

        float Slope { get; set; }

        float XLocation { get; set; }

        float YLocation { get; set; }

        float ZLocation { get; set; }
    }
}
