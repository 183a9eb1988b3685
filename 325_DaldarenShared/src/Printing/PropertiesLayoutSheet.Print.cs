using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a layout sheet prints (part 020's print session and sheet list): the printer, paper and
    /// orientation, the number of copies, the scale and offset of the drawing on the paper, the
    /// plot configuration and the colour and line style set it prints with.
    /// </summary>
    public partial class PropertiesLayoutSheet
    {
        /// <summary>The printer's name (empty: the default printer).</summary>
        public string PrinterName { get; set; } = string.Empty;

        /// <summary>The paper's name and size (hundredths of an inch, as the printer gives them).</summary>
        public string PaperName { get; set; } = string.Empty;

        public float PaperWidth { get; set; }

        public float PaperHeight { get; set; }

        public bool Landscape { get; set; }

        /// <summary>The number of copies printed.</summary>
        public int QuantityToPrint { get; set; } = 1;

        /// <summary>The drawing's scale on the paper (1: fitted) and its offset, in world units.</summary>
        public float PlotScale { get; set; } = 1f;

        public float PlotOffsetX { get; set; }

        public float PlotOffsetY { get; set; }

        /// <summary>The name of the plot (printer and paper) configuration the sheet uses.</summary>
        public string PlotConfiguration { get; set; } = string.Empty;

        /// <summary>The name of the job's colour and line style set the sheet prints with.</summary>
        public string ColorLineStyleSetName { get; set; } = string.Empty;

        private void CopyPrintSettings(PropertiesLayoutSheet source)
        {
            PrinterName = source.PrinterName;
            PaperName = source.PaperName;
            PaperWidth = source.PaperWidth;
            PaperHeight = source.PaperHeight;
            Landscape = source.Landscape;
            QuantityToPrint = source.QuantityToPrint;
            PlotScale = source.PlotScale;
            PlotOffsetX = source.PlotOffsetX;
            PlotOffsetY = source.PlotOffsetY;
            PlotConfiguration = source.PlotConfiguration;
            ColorLineStyleSetName = source.ColorLineStyleSetName;
        }
    }

    /// <summary>
    /// A layout sheet's print settings in the property grid: the sheet's name and size, and
    /// pickers of the installed printers, of the chosen printer's papers and of the orientation.
    /// </summary>
    public partial class DisplayPropertiesLayoutSheet
    {
        private static readonly string[] Orientations = { "Portrait", "Landscape" };

        public string SheetName
        {
            get { return ContainedProperties.SheetName; }
            set { ContainedProperties.SheetName = value; }
        }

        public float SheetWidth
        {
            get { return ContainedProperties.SheetWidth; }
            set { ContainedProperties.SheetWidth = value; }
        }

        public float SheetHeight
        {
            get { return ContainedProperties.SheetHeight; }
            set { ContainedProperties.SheetHeight = value; }
        }

        public int QuantityToPrint
        {
            get { return ContainedProperties.QuantityToPrint; }
            set { ContainedProperties.QuantityToPrint = Math.Max(1, value); }
        }

        /// <summary>
        /// The installed printers, the sheet's printer chosen (the sheet's printer is listed even
        /// when it is not installed here).
        /// </summary>
        public StringPicker PrinterPicker
        {
            get
            {
                List<string> printers = new List<string>();
                try
                {
                    foreach (string printer in PrinterSettings.InstalledPrinters)
                    {
                        printers.Add(printer);
                    }
                }
                catch (InvalidPrinterException)
                {
                    // No printing system here: only the sheet's own printer is listed.
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // No printing system here: only the sheet's own printer is listed.
                }
                return Picker(printers, ContainedProperties.PrinterName);
            }
            set
            {
                if (value != null && value.CurrentIndex >= 0)
                {
                    ContainedProperties.PrinterName = value.StandardStrings[value.CurrentIndex];
                }
            }
        }

        /// <summary>
        /// The chosen printer's papers, the sheet's paper chosen; choosing one takes its size.
        /// </summary>
        public StringPicker PaperPicker
        {
            get
            {
                return Picker(PaperSizes().Select(size => size.PaperName), ContainedProperties.PaperName);
            }
            set
            {
                if (value == null || value.CurrentIndex < 0)
                {
                    return;
                }
                string name = value.StandardStrings[value.CurrentIndex];
                ContainedProperties.PaperName = name;
                PaperSize size = PaperSizes().FirstOrDefault(p => p.PaperName == name);
                if (size != null)
                {
                    ContainedProperties.PaperWidth = size.Width;
                    ContainedProperties.PaperHeight = size.Height;
                }
            }
        }

        /// <summary>Portrait or landscape.</summary>
        public StringPicker Orientation
        {
            get { return new StringPicker(Orientations, ContainedProperties.Landscape ? 1 : 0); }
            set
            {
                if (value != null && value.CurrentIndex >= 0)
                {
                    ContainedProperties.Landscape = value.CurrentIndex == 1;
                }
            }
        }

        private IEnumerable<PaperSize> PaperSizes()
        {
            List<PaperSize> sizes = new List<PaperSize>();
            try
            {
                PrinterSettings settings = new PrinterSettings();
                if (!string.IsNullOrEmpty(ContainedProperties.PrinterName))
                {
                    settings.PrinterName = ContainedProperties.PrinterName;
                }
                foreach (PaperSize size in settings.PaperSizes)
                {
                    sizes.Add(size);
                }
            }
            catch (InvalidPrinterException)
            {
                // The printer is not installed here: no papers are listed.
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // No printing system here: no papers are listed.
            }
            return sizes;
        }

        private static StringPicker Picker(IEnumerable<string> choices, string current)
        {
            List<string> list = choices.Where(c => c != null).Distinct().ToList();
            if (!string.IsNullOrEmpty(current) && !list.Contains(current))
            {
                list.Insert(0, current);
            }
            if (list.Count == 0)
            {
                // Nothing to choose from (no printing system): the sheet's own value stands alone.
                list.Add(current ?? string.Empty);
            }
            int index = string.IsNullOrEmpty(current) ? 0 : list.IndexOf(current);
            return new StringPicker(list, index);
        }
    }
}
