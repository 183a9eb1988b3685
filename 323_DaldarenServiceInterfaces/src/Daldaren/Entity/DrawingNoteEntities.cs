using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// A drawing note as the panel elevation report (part 186) draws it: the note entity placed in a
// wall's elevation (its border, leaders and settings) and the block of rich text it holds (cells
// of formatted text runs). Written from that caller, with only the members it reads.
namespace Daldaren.Entity
{
    /// <summary>
    /// A block of text: its cells (TextBlockCell entities) are its Entities, in reading order.
    /// </summary>
    public partial interface ITextBlock : IEntityParent
    {
    }

    /// <summary>
    /// One cell of a text block: its text as a run of tokens (HTMLTextFormatDetail, each text with
    /// its font), a token whose text is Environment.NewLine ending a line.
    /// </summary>
    [Serializable]
    public partial class TextBlockCell : EntityBase
    {
        private readonly ArrayList textTokens = new ArrayList();

        public ArrayList TextTokens
        {
            get { return textTokens; }
        }

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "Text Block Cell";
    }

    /// <summary>
    /// A run of text with its font: name, size (a distance, in internal units), colour and style.
    /// </summary>
    [Serializable]
    public class HTMLTextFormatDetail
    {
        public HTMLTextFormatDetail(string text, string fontName, float fontSize, System.Drawing.Color color, System.Drawing.FontStyle style)
        {
            Text = text ?? string.Empty;
            FontName = fontName;
            FontSize = fontSize;
            Color = color;
            Style = style;
        }

        public string Text { get; set; }

        public string FontName { get; set; }

        public float FontSize { get; set; }

        public System.Drawing.Color Color { get; set; }

        public System.Drawing.FontStyle Style { get; set; }
    }

    /// <summary>
    /// The settings of a drawing note: which sides of its border are drawn (bits 1, 2, 4 and 8:
    /// top, left, right and bottom, as the report's border drawing reads them), how its text is
    /// justified along the border's first edge, and the angle it is turned by (radians).
    /// </summary>
    [Serializable]
    public class DrawingNoteProperties
    {
        public int BorderSegments { get; set; }

        public TextJustificationStyles Justification { get; set; }

        public float Rotation { get; set; }
    }

    /// <summary>
    /// A drawing note placed in a view (a wall's elevation): its border (its first edge, corners 0
    /// to 1, is the one its text is justified along), its settings, the leaders drawn from it and
    /// the block of text it shows, both held among its entities.
    /// </summary>
    [Serializable]
    public class DrawingNoteWrapper : EntityParentBase
    {
        [NonSerialized]
        private EntityCollection internalEntities = new EntityCollection();

        public DrawingNoteWrapper(Polygon4 border, DrawingNoteProperties properties)
        {
            Border = border;
            Properties = properties ?? new DrawingNoteProperties();
        }

        public override EntityCollection InternalEntities
        {
            get { return internalEntities ?? (internalEntities = new EntityCollection()); }
        }

        public Polygon4 Border { get; set; }

        public DrawingNoteProperties Properties { get; set; }

        /// <summary>The note's text: the first text block among its entities; null when it has none.</summary>
        public ITextBlock DataBlock
        {
            get { return InternalEntities.OfType<ITextBlock>().FirstOrDefault(); }
        }

        /// <summary>The leaders drawn from the note (its leader entities).</summary>
        public IEnumerable<ILeader> Leaders
        {
            get { return InternalEntities.OfType<ILeader>(); }
        }

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "Drawing Note";
    }
}
