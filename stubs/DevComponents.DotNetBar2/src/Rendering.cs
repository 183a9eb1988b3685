// Stand-in for DevComponents.DotNetBar's global style and renderer (DevComponents.DotNetBar2): StyleManager, GlobalManager,
// Rendering.Office2007Renderer and its colour tables, and Metro.ColorTables.MetroColorGeneratorParameters. The colour
// tables hold the colours the suite reads and patches.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevComponents.DotNetBar.Metro.ColorTables;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar.Metro.ColorTables
{
    /// <summary>The two colours a Metro colour scheme is generated from.</summary>
    public struct MetroColorGeneratorParameters
    {
        public MetroColorGeneratorParameters(Color canvasColor, Color baseColor)
        {
            CanvasColor = canvasColor;
            BaseColor = baseColor;
        }

        public Color CanvasColor { get; set; }
        public Color BaseColor { get; set; }

        public static readonly MetroColorGeneratorParameters Default = new MetroColorGeneratorParameters(Color.White, Color.FromArgb(43, 87, 154));
    }
}

namespace DevComponents.DotNetBar.Rendering
{
    /// <summary>A renderer of the DotNetBar controls.</summary>
    public class BaseRenderer
    {
    }

    /// <summary>A two-colour gradient.</summary>
    public class LinearGradientColorTable
    {
        public LinearGradientColorTable() { }

        public LinearGradientColorTable(Color start, Color end)
        {
            Start = start;
            End = end;
        }

        public LinearGradientColorTable(Color start, Color end, int gradientAngle) : this(start, end)
        {
            GradientAngle = gradientAngle;
        }

        public Color Start { get; set; } = Color.Empty;
        public Color End { get; set; } = Color.Empty;
        public int GradientAngle { get; set; } = 90;
    }

    /// <summary>The colours of a form's caption in one state (active or inactive).</summary>
    public class Office2007FormStateColorTable
    {
        public LinearGradientColorTable CaptionTopBackground { get; set; } = new LinearGradientColorTable();
        public LinearGradientColorTable CaptionBottomBackground { get; set; } = new LinearGradientColorTable();
        public Color CaptionText { get; set; } = Color.Empty;
    }

    public class Office2007FormColorTable
    {
        public Office2007FormStateColorTable Active { get; set; } = new Office2007FormStateColorTable();
        public Office2007FormStateColorTable Inactive { get; set; } = new Office2007FormStateColorTable();
    }

    /// <summary>The colours of a ribbon tab in one state.</summary>
    public class Office2007RibbonTabItemStateColorTable
    {
        public LinearGradientColorTable Background { get; set; } = new LinearGradientColorTable();
        public Color Text { get; set; } = Color.Empty;
        public Color OuterBorder { get; set; } = Color.Empty;
    }

    /// <summary>The colours of ribbon tabs, by state.</summary>
    public class Office2007RibbonTabItemColorTable
    {
        public string Name { get; set; } = "";
        public Office2007RibbonTabItemStateColorTable Default { get; set; } = new Office2007RibbonTabItemStateColorTable();
        public Office2007RibbonTabItemStateColorTable MouseOver { get; set; } = new Office2007RibbonTabItemStateColorTable();
        public Office2007RibbonTabItemStateColorTable Selected { get; set; } = new Office2007RibbonTabItemStateColorTable();
        public Office2007RibbonTabItemStateColorTable SelectedMouseOver { get; set; } = new Office2007RibbonTabItemStateColorTable();
    }

    /// <summary>The ribbon tab colour tables, by index or by name.</summary>
    public class Office2007RibbonTabItemColorTableCollection : List<Office2007RibbonTabItemColorTable>
    {
        public Office2007RibbonTabItemColorTable this[string name]
        {
            get { return Find(t => t.Name == name); }
            set
            {
                int index = FindIndex(t => t.Name == name);
                if (index >= 0)
                    this[index] = value;
                else
                    Add(value);
            }
        }

        /// <summary>The table of an eRibbonTabColor-like index given as an enum value.</summary>
        public Office2007RibbonTabItemColorTable this[Enum color]
        {
            get { return this[color.ToString()] ?? this[Convert.ToInt32(color) % Math.Max(1, Count)]; }
            set { this[color.ToString()] = value; }
        }
    }

    public class Office2007ColorTable
    {
        public Office2007ColorTable()
        {
            foreach (string name in new[] { "Default", "Green", "Magenta", "Orange" })
                RibbonTabItemColors.Add(new Office2007RibbonTabItemColorTable { Name = name });
        }

        public Office2007FormColorTable Form { get; set; } = new Office2007FormColorTable();
        public Office2007RibbonTabItemColorTableCollection RibbonTabItemColors { get; } = new Office2007RibbonTabItemColorTableCollection();
    }

    public class Office2007Renderer : BaseRenderer
    {
        public Office2007ColorTable ColorTable { get; set; } = new Office2007ColorTable();
    }
}

namespace DevComponents.DotNetBar
{
    /// <summary>The renderer every control paints with.</summary>
    public static class GlobalManager
    {
        public static BaseRenderer Renderer { get; set; } = new Office2007Renderer();
    }

    /// <summary>The application-wide style: changing it gives the global renderer a fresh colour table.</summary>
    public static class StyleManager
    {
        public static eStyle Style { get; private set; } = eStyle.Office2007Blue;
        public static Color ColorTint { get; private set; } = Color.Empty;
        public static MetroColorGeneratorParameters MetroColorGeneratorParameters { get; set; } = MetroColorGeneratorParameters.Default;

        public static event EventHandler StyleChanged;

        public static void ChangeStyle(eStyle newStyle, Color colorTint)
        {
            Style = newStyle;
            ColorTint = colorTint;
            if (GlobalManager.Renderer is Office2007Renderer renderer)
                renderer.ColorTable = new Office2007ColorTable();
            StyleChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
