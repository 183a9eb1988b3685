using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A nailing region as the panel reports (part 186's production and elevation queries, the
    /// elevation graphic and its nailing legend) read it: its settings, its polygons, and whether
    /// the user drew it.
    /// </summary>
    public interface INailingRegion
    {
        NailingRegionProperties Properties { get; }

        NailingRegionPolygonComponents PolygonComponents { get; }

        /// <summary>Whether the region is one the user drew (a manual nailing region).</summary>
        bool IsManualRegion { get; }
    }

    public sealed partial class NailingRegionComponent : INailingRegion
    {
        /// <summary>A region the user drew: of the manual nailing region kind (the kind the
        /// collection's RemoveAllManualNailingRegionComponents takes away).</summary>
        public bool IsManualRegion
        {
            get { return _regionProperties != null && _regionProperties.RegionType == NailingRegionType.ManualNailRegion; }
        }
    }

    /// <summary>
    /// How one kind of region settings is hatched in a report: its label, the angles of its hatch
    /// lines (two for a crossed hatching) and, when the legend is coloured, its colour.
    /// </summary>
    public class NailingRegionHatching
    {
        public NailingRegionHatching(string label, float[] angles, Color? color)
        {
            Label = label;
            Angles = angles;
            Color = color;
        }

        public string Label { get; }

        public float[] Angles { get; }

        public Color? Color { get; }
    }

    // The reports' drawing of a panel's nailing regions: each kind of region settings gets its
    // own hatching and label (CreateUniqueHatchingPropertiesList), the panel's elevation draws the
    // manual regions with them (GetReportingDrawingBuffer), and the legend lists them
    // (GetReportingLegendDrawingBuffer).
    public partial class NailingRegionComponentCollection
    {
        // The hatchings, taken in turn: one direction, then crossed.
        private static readonly float[][] HatchAngles =
        {
            new[] { 45f }, new[] { 135f }, new[] { 0f }, new[] { 90f }, new[] { 45f, 135f }, new[] { 0f, 90f }
        };

        // The colours, taken in turn, of a coloured legend.
        private static readonly Color[] HatchColors =
        {
            System.Drawing.Color.Red, System.Drawing.Color.Blue, System.Drawing.Color.Green, System.Drawing.Color.DarkOrange,
            System.Drawing.Color.Purple, System.Drawing.Color.Brown, System.Drawing.Color.Teal, System.Drawing.Color.Magenta
        };

        [NonSerialized]
        private List<KeyValuePair<NailingRegionProperties, NailingRegionHatching>> uniqueHatchings;

        /// <summary>Adds the regions (themselves, not copies) to the collection.</summary>
        protected void AddRegions(IEnumerable<NailingRegionComponent> regions)
        {
            if (regions != null)
            {
                components.AddRange(regions.Where(r => r != null));
            }
        }

        /// <summary>
        /// Gives each kind of region settings in the collection (all its regions, so that a
        /// label and hatching stay the same whichever regions are shown) its hatching, in the
        /// order the regions come: the labels in turn after the prefix (past the last label,
        /// the label with the round's number), the hatchings in turn, and the colours when
        /// useColors. Each region's settings take the label (HatchingLabel), for the report rows.
        /// </summary>
        public void CreateUniqueHatchingPropertiesList(List<string> labels, string labelPrefix, bool useColors)
        {
            uniqueHatchings = new List<KeyValuePair<NailingRegionProperties, NailingRegionHatching>>();
            foreach (NailingRegionComponent component in components)
            {
                NailingRegionProperties shared = NailingRegionProperties.Intern(component.Properties);
                if (shared == null)
                {
                    continue;
                }
                NailingRegionHatching hatching = FindHatching(shared);
                if (hatching == null)
                {
                    int index = uniqueHatchings.Count;
                    string label;
                    if (labels != null && labels.Count > 0)
                    {
                        label = labels[index % labels.Count];
                        if (index >= labels.Count)
                        {
                            label += (index / labels.Count).ToString();
                        }
                    }
                    else
                    {
                        label = (index + 1).ToString();
                    }
                    hatching = new NailingRegionHatching((labelPrefix ?? string.Empty) + label,
                        HatchAngles[index % HatchAngles.Length],
                        useColors ? HatchColors[index % HatchColors.Length] : (Color?)null);
                    uniqueHatchings.Add(new KeyValuePair<NailingRegionProperties, NailingRegionHatching>(shared, hatching));
                    shared.HatchingLabel = hatching.Label;
                }
                // A region may hold a copy of the shared settings (a copied collection's).
                component.Properties.HatchingLabel = hatching.Label;
            }
        }

        /// <summary>
        /// The manual regions of the elevation hatched (each with its settings' hatching), with its
        /// label at its middle. With no hatching made yet, it is made with the reports' default
        /// labels (the letters after "NR-", part 186's WallUtils) and no colours, which the
        /// legend gives too unless its report sets others.
        /// </summary>
        public PrimitiveBuffer GetReportingDrawingBuffer()
        {
            if (uniqueHatchings == null)
            {
                List<string> letters = new List<string>();
                for (char c = 'A'; c <= 'Z'; c++)
                {
                    letters.Add(c.ToString());
                }
                CreateUniqueHatchingPropertiesList(letters, "NR-", false);
            }
            PrimitiveBuffer buffer = new PrimitiveBuffer();
            float spacing = HatchSpacing;
            foreach (NailingRegionComponent component in components)
            {
                PolygonN polygon = component.PolygonComponents == null ? null : component.PolygonComponents.RegionPolygon;
                if (!component.IsManualRegion || polygon == null || polygon.NumPoints < 3)
                {
                    continue;
                }
                NailingRegionHatching hatching = FindHatching(NailingRegionProperties.Intern(component.Properties));
                if (hatching == null)
                {
                    continue;
                }
                PointF[] outline = polygon.Points.Select(p => new PointF(p.X, p.Y)).ToArray();
                AddHatching(buffer, outline, hatching, spacing);

                float minX = outline.Min(p => p.X), maxX = outline.Max(p => p.X);
                float minY = outline.Min(p => p.Y), maxY = outline.Max(p => p.Y);
                float textHeight = Math.Min(spacing * 1.5f, Math.Max(maxY - minY, Units.ToleranceDistance) / 2);
                PointF middle = new PointF((minX + maxX) / 2, (minY + maxY) / 2);
                buffer.Add(new TextString(Mask.MinusOne, textHeight, middle, hatching.Label));
            }
            return buffer;
        }

        /// <summary>
        /// The legend of the manual regions' hatchings, one line per kind of settings from the top:
        /// a swatch of the hatching, then its label, the region's name and its field fastener,
        /// in text of the given size, across the given width. totalHeight grows to the height
        /// the lines take.
        /// </summary>
        public PrimitiveBuffer GetReportingLegendDrawingBuffer(float textSize, float width, bool useColor, ref float totalHeight)
        {
            if (uniqueHatchings == null)
            {
                CreateUniqueHatchingPropertiesList(null, string.Empty, useColor);
            }
            HashSet<NailingRegionProperties> manual = new HashSet<NailingRegionProperties>(
                components.Where(c => c.IsManualRegion).Select(c => NailingRegionProperties.Intern(c.Properties)));
            List<KeyValuePair<NailingRegionProperties, NailingRegionHatching>> lines = uniqueHatchings.Where(h => manual.Contains(h.Key)).ToList();

            PrimitiveBuffer buffer = new PrimitiveBuffer();
            if (lines.Count == 0)
            {
                return buffer;
            }
            float lineHeight = textSize * 2;
            float swatchWidth = Math.Min(textSize * 3, Math.Max(width / 4, textSize));
            float swatchHeight = textSize * 1.5f;
            float height = lines.Count * lineHeight;
            for (int i = 0; i < lines.Count; i++)
            {
                NailingRegionProperties properties = lines[i].Key;
                NailingRegionHatching hatching = lines[i].Value;
                // Lines from the top down; y grows up.
                float bottom = height - (i + 1) * lineHeight + (lineHeight - swatchHeight) / 2;
                PointF[] swatch =
                {
                    new PointF(0, bottom), new PointF(swatchWidth, bottom),
                    new PointF(swatchWidth, bottom + swatchHeight), new PointF(0, bottom + swatchHeight)
                };
                AddHatching(buffer, swatch, hatching, swatchHeight / 4);

                string text = hatching.Label + "  " + properties.RegionName;
                string fastener = properties.FieldFastenerMaterial == null ? null : properties.FieldFastenerMaterial.SelectedMaterialName;
                if (!string.IsNullOrEmpty(fastener))
                {
                    text += "  " + fastener;
                }
                buffer.Add(new TextString(Mask.MinusOne, textSize, new PointF(swatchWidth + textSize, bottom + (swatchHeight - textSize) / 2), text));
            }
            totalHeight = Math.Max(totalHeight, height);
            return buffer;
        }

        // The hatching of the settings, or null when they have none yet.
        private NailingRegionHatching FindHatching(NailingRegionProperties shared)
        {
            if (uniqueHatchings == null || shared == null)
            {
                return null;
            }
            foreach (KeyValuePair<NailingRegionProperties, NailingRegionHatching> pair in uniqueHatchings)
            {
                if (ReferenceEquals(pair.Key, shared))
                {
                    return pair.Value;
                }
            }
            return null;
        }

        // The outline and its hatch lines, in the hatching's colour when it has one.
        private static void AddHatching(PrimitiveBuffer buffer, PointF[] outline, NailingRegionHatching hatching, float spacing)
        {
            ColorLineStyleInfo style = hatching.Color.HasValue
                ? new ColorLineStyleInfo(System.Drawing.Color.Transparent, hatching.Color.Value)
                : null;
            buffer.Add(new PolyLine(Mask.MinusOne, outline, true) { ColorLineStyle = style });
            foreach (float angle in hatching.Angles)
            {
                buffer.Add(new Hatch(Mask.MinusOne, outline, angle, spacing) { ColorLineStyle = style });
            }
        }

        // The spacing of the elevation's hatch lines: four inches.
        private static float HatchSpacing
        {
            get { return Units.TolSixteenthInchToInternal * 64; }
        }
    }

    /// <summary>
    /// The nailing regions a panel holds now, as the panel reports draw and list them (the
    /// panel's own regions, not copies; their hatching is the collection's).
    /// </summary>
    public class NailingRegionCollection : NailingRegionComponentCollection
    {
        public NailingRegionCollection(IProvideNailingRegionComponents provider) : base(provider)
        {
            if (provider != null)
            {
                AddRegions(provider.NailingRegionComponents);
            }
        }
    }
}
