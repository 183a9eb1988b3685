using System;
using System.Collections;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a layout sheet (a printed page of views): its name and the render quality
    /// of the views on it.
    /// </summary>
    [Serializable]
    public partial class PropertiesLayoutSheet : PropertiesBase
    {
        /// <summary>
        /// What a change of settings asks of the sheet's drawing.
        /// </summary>
        public enum PropertiesUpdateType
        {
            None,
            RePaint,
            Invalidate
        }

        public PropertiesLayoutSheet()
        {
            InitializeDefaultValues();
        }

        public PropertiesLayoutSheet(PropertiesLayoutSheet source)
        {
            SheetName = source.SheetName;
            RenderQuality = source.RenderQuality;
            SheetWidth = source.SheetWidth;
            SheetHeight = source.SheetHeight;
            BorderMargin = source.BorderMargin;
            CopyPrintSettings(source);
        }

        public string SheetName { get; set; }

        /// <summary>
        /// Pixels per world unit of the views' pictures.
        /// </summary>
        public int RenderQuality { get; set; }

        /// <summary>
        /// The page's width, height and border margin, in internal units.
        /// </summary>
        public float SheetWidth { get; set; }

        public float SheetHeight { get; set; }

        public float BorderMargin { get; set; }

        public override void InitializeDefaultValues()
        {
            SheetName = string.Empty;
            RenderQuality = 1;
        }

        /// <summary>
        /// Invalidate when the views must be pictured anew (another render quality), RePaint when
        /// only the sheet's text changes, else None.
        /// </summary>
        public PropertiesUpdateType GetPropertiesUpdateType(PropertiesLayoutSheet other)
        {
            if (other.RenderQuality != RenderQuality)
                return PropertiesUpdateType.Invalidate;
            if (other.SheetName != SheetName)
                return PropertiesUpdateType.RePaint;
            return PropertiesUpdateType.None;
        }
    }

    /// <summary>
    /// A layout sheet's settings in the property grid.
    /// </summary>
    public partial class DisplayPropertiesLayoutSheet : DisplayPropertiesBase
    {
        public DisplayPropertiesLayoutSheet(PropertiesLayoutSheet properties)
        {
            ContainedProperties = new PropertiesLayoutSheet(properties);
        }

        [Browsable(false)]
        public PropertiesLayoutSheet ContainedProperties { get; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return ContainedProperties.SheetName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return "Layout Sheet"; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }

    /// <summary>
    /// The color and line style sets that layout sheets print with.
    /// </summary>
    [Serializable]
    public partial class ColorLineStyleSetCollection : CollectionBase
    {
    }

    /// <summary>
    /// The plot (printer and paper) configurations of layout sheets.
    /// </summary>
    [Serializable]
    public class PlotConfigurationCollection : CollectionBase
    {
    }
}
