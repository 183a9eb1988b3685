using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Materials;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

// The opening load charts of a library, as part 204's custom component reads them: a chart (named
// by the wall's opening settings, CurrentLoadChart) gives, for an opening's width, the plies and
// materials of its king studs and trimmers and the style and materials of its header.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// One width range of a load chart: the openings up to its maximum width (and wider than the
    /// interval before it) take its stud plies and materials and its header.
    /// </summary>
    [Serializable]
    public class OpeningWidthIntervalProperties : PropertiesBase
    {
        public OpeningWidthIntervalProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>The widest opening the interval is for.</summary>
        public float MaximumWidth { get; set; }

        public int PlyKingStud { get; set; }

        public int PlyTrimmer { get; set; }

        /// <summary>Whether the studs take the interval's materials or the wall's.</summary>
        public OpeningStudMatMethod StudMatMethod { get; set; }

        public NonDesignMaterialSelection KingStudMaterial { get; set; }

        public NonDesignMaterialSelection JackMaterial { get; set; }

        /// <summary>The id of the header's style in the library's header styles.</summary>
        public Guid HeaderStyleID { get; set; }

        public DesignMaterialSelection HeaderMaterial { get; set; }

        public NonDesignMaterialSelection FillerMaterial { get; set; }

        /// <summary>One king stud and one trimmer of the wall's materials, the framed header style.</summary>
        public override void InitializeDefaultValues()
        {
            MaximumWidth = 0f;
            PlyKingStud = 1;
            PlyTrimmer = 1;
            StudMatMethod = OpeningStudMatMethod.WallMaterial;
            HeaderStyleID = HeaderStyleLibraryAccessor.DefaultHeaderStyleIdentifier(DefaultHeaderStyle.FramedHeader);
        }
    }

    /// <summary>
    /// A named load chart: its width intervals.
    /// </summary>
    [Serializable]
    public class LoadChartProperties : PropertiesBase
    {
        public LoadChartProperties()
        {
            InitializeDefaultValues();
        }

        public string Name { get; set; }

        public List<OpeningWidthIntervalProperties> WidthIntervals { get; set; }

        public override void InitializeDefaultValues()
        {
            Name = string.Empty;
            WidthIntervals = new List<OpeningWidthIntervalProperties>();
        }
    }

    /// <summary>
    /// A library's load charts.
    /// </summary>
    [Serializable]
    public class LoadChartCollectionProperties : PropertiesBase
    {
        public LoadChartCollectionProperties()
        {
            InitializeDefaultValues();
        }

        public List<LoadChartProperties> LoadCharts { get; set; }

        public override void InitializeDefaultValues()
        {
            LoadCharts = new List<LoadChartProperties>();
        }

        /// <summary>
        /// The interval of the named chart for an opening of the width: the narrowest whose maximum
        /// width reaches it. An opening wider than every interval takes the widest one, and one no
        /// chart of that name (or an empty chart) covers takes the default interval; both set
        /// ranIntoEdge.
        /// </summary>
        public OpeningWidthIntervalProperties GetWidthInterval(string loadChartName, float width, ref bool ranIntoEdge)
        {
            LoadChartProperties chart = LoadCharts.FirstOrDefault(c => string.Equals(c.Name, loadChartName, StringComparison.OrdinalIgnoreCase));
            List<OpeningWidthIntervalProperties> intervals = chart == null
                ? new List<OpeningWidthIntervalProperties>()
                : chart.WidthIntervals.Where(i => i != null).OrderBy(i => i.MaximumWidth).ToList();
            if (intervals.Count == 0)
            {
                ranIntoEdge = true;
                return new OpeningWidthIntervalProperties();
            }
            OpeningWidthIntervalProperties match = intervals.FirstOrDefault(i => width <= i.MaximumWidth + Units.ToleranceDistance);
            if (match == null)
            {
                ranIntoEdge = true;
                return intervals[intervals.Count - 1];
            }
            return match;
        }
    }

    /// <summary>
    /// A library's load charts in the property grid (the key the library stores them under).
    /// </summary>
    public class DisplayLoadChartCollectionProperties : DisplayPropertiesBase
    {
        private readonly LoadChartCollectionProperties properties;

        public DisplayLoadChartCollectionProperties()
            : this(new LoadChartCollectionProperties())
        {
        }

        public DisplayLoadChartCollectionProperties(LoadChartCollectionProperties properties)
        {
            this.properties = properties;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => "Load Charts";

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// Reads a library's load charts.
    /// </summary>
    public static class LoadChartContainer
    {
        /// <summary>The library's load charts; none where it holds none.</summary>
        public static LoadChartCollectionProperties GetLoadCharts(ILibrarySettingsAccessor libraryAccessor)
        {
            LoadChartCollectionProperties charts = libraryAccessor == null ? null : libraryAccessor.GetLibrarySetting(typeof(DisplayLoadChartCollectionProperties)) as LoadChartCollectionProperties;
            return charts ?? new LoadChartCollectionProperties();
        }
    }
}
