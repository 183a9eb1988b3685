using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
    public static partial class RuntimeDrawingDataManager
    {
        /// <summary>
        /// The drawing data of one kind of drawing (none until the program gives them).
        /// </summary>
        public static RuntimeDrawingData[] GetRuntimeDrawingDataOfType(DrawingColorType colorType)
        {
            return colorData.TryGetValue(colorType, out RuntimeDrawingData[] data) ? data : new RuntimeDrawingData[0];
        }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The program settings' colour choices (part 020's settings dialog): which feature colour
    /// members are drawn in, textures, where the colours come from and how lines are drawn.
    /// </summary>
    [Serializable]
    public class ColorLineStyleCategoryProperties : PropertiesBase
    {
        public ColorLineStyleCategoryProperties()
        {
        }

        public ColorLineStyleCategoryProperties(MemberColorBy colorMemberBy, bool enableTextures, ColorOptionType colorOptions, LineOptionType lineOptions)
        {
            ColorMemberBy = colorMemberBy;
            EnableTextures = enableTextures;
            ColorOptions = colorOptions;
            LineOptions = lineOptions;
        }

        public MemberColorBy ColorMemberBy { get; set; }

        public bool EnableTextures { get; set; }

        public ColorOptionType ColorOptions { get; set; }

        public LineOptionType LineOptions { get; set; }

        public override void InitializeDefaultValues()
        {
            ColorMemberBy = MemberColorBy.PrimaryFeature;
            EnableTextures = false;
            ColorOptions = ColorOptionType.FeatureColors;
            LineOptions = LineOptionType.ByLineStyle;
        }
    }

    /// <summary>
    /// An edited copy of the colours and line styles of one kind of drawing: one entry per colour
    /// mask, written back to the program's drawing data by UpdateRuntimeDrawingData.
    /// </summary>
    [Serializable]
    public class ColorLineStyleSettings : PropertiesBase
    {
        private readonly List<RuntimeDrawingData> _entries = new List<RuntimeDrawingData>();

        public ColorLineStyleSettings()
        {
        }

        /// <summary>
        /// Copies the drawing data of the kind of drawing.
        /// </summary>
        public ColorLineStyleSettings(RuntimeDrawingDataManager.DrawingColorType colorType, IEnumerable<RuntimeDrawingData> data)
        {
            ColorType = colorType;
            if (data != null)
            {
                foreach (RuntimeDrawingData entry in data)
                {
                    if (entry != null)
                    {
                        _entries.Add(new RuntimeDrawingData
                        {
                            InvariantName = entry.InvariantName,
                            Mask = entry.Mask,
                            Color = entry.Color,
                            FillColor = entry.FillColor,
                            DashPattern = entry.DashPattern == null ? null : (float[])entry.DashPattern.Clone()
                        });
                    }
                }
            }
        }

        /// <summary>The kind of drawing the colours are of.</summary>
        public RuntimeDrawingDataManager.DrawingColorType ColorType { get; set; }

        /// <summary>The edited entries, one per colour mask.</summary>
        public IList<RuntimeDrawingData> Entries
        {
            get { return _entries; }
        }

        /// <summary>
        /// Writes the edited colours, fill colours and dash patterns into the entries of the same
        /// colour mask (entries with no edited copy stay as they are).
        /// </summary>
        public void UpdateRuntimeDrawingData(RuntimeDrawingData[] target)
        {
            if (target == null)
            {
                return;
            }
            foreach (RuntimeDrawingData data in target)
            {
                if (data == null)
                {
                    continue;
                }
                RuntimeDrawingData edited = _entries.FirstOrDefault(e => e.Mask == data.Mask);
                if (edited != null)
                {
                    data.Color = edited.Color;
                    data.FillColor = edited.FillColor;
                    data.DashPattern = edited.DashPattern == null ? null : (float[])edited.DashPattern.Clone();
                }
            }
        }

        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// One colour of a kind of drawing in the grid: its line and fill colours.
    /// </summary>
    [Serializable]
    public class DisplayDrawingColorEntry : DisplayPropertiesBase
    {
        private readonly RuntimeDrawingData _entry;

        public DisplayDrawingColorEntry(RuntimeDrawingData entry)
        {
            _entry = entry;
        }

        public Color LineColor
        {
            get { return _entry.Color; }
            set { _entry.Color = value; }
        }

        public Color FillColor
        {
            get { return _entry.FillColor; }
            set { _entry.FillColor = value; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return _entry.InvariantName ?? string.Empty; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>
    /// The colours and line styles of one kind of drawing in the program settings: a row per
    /// colour.
    /// </summary>
    [Serializable]
    public class DisplayColorLineStyleSettings : CompositeDisplayProperties
    {
        private readonly ColorLineStyleSettings _settings;

        public DisplayColorLineStyleSettings(ColorLineStyleSettings settings)
        {
            _settings = settings ?? new ColorLineStyleSettings();
            SortOn = false;
            foreach (RuntimeDrawingData entry in _settings.Entries)
            {
                Add(new DisplayDrawingColorEntry(entry));
            }
        }

        /// <summary>The kind of drawing the colours are of.</summary>
        public RuntimeDrawingDataManager.DrawingColorType GetColorType()
        {
            return _settings.ColorType;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _settings;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return _settings.ColorType.ToString(); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>
    /// The program settings' colour category: the colour choices, and the colours and line styles
    /// of each kind of drawing the program holds (a DisplayColorLineStyleSettings each).
    /// </summary>
    [Serializable]
    public class DisplayColorLineStyleCategory : CompositeDisplayProperties, IProgramSettings
    {
        public DisplayColorLineStyleCategory(ColorLineStyleCategoryProperties properties)
        {
            Properties = properties ?? new ColorLineStyleCategoryProperties();
            SortOn = false;
            foreach (RuntimeDrawingDataManager.DrawingColorType colorType in Enum.GetValues(typeof(RuntimeDrawingDataManager.DrawingColorType)))
            {
                RuntimeDrawingData[] data = RuntimeDrawingDataManager.GetRuntimeDrawingDataOfType(colorType);
                if (data.Length > 0)
                {
                    Add(new DisplayColorLineStyleSettings(new ColorLineStyleSettings(colorType, data)));
                }
            }
        }

        /// <summary>The colour choices edited.</summary>
        [Browsable(false)]
        public ColorLineStyleCategoryProperties Properties { get; private set; }

        public MemberColorBy ColorMemberBy
        {
            get { return Properties.ColorMemberBy; }
            set { Properties.ColorMemberBy = value; }
        }

        public bool EnableTextures
        {
            get { return Properties.EnableTextures; }
            set { Properties.EnableTextures = value; }
        }

        public ColorOptionType ColorOptions
        {
            get { return Properties.ColorOptions; }
            set { Properties.ColorOptions = value; }
        }

        public LineOptionType LineOptions
        {
            get { return Properties.LineOptions; }
            set { Properties.LineOptions = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.DisplayColorLineStyle); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
