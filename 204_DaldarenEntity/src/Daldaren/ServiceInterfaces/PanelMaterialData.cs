using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What a wall panel's information report shows of it (the wood wall fills it): its label and
    /// size, whether it is raked, field framed or load bearing, its stud and sheathing materials, and
    /// the bundle it is stacked in with its place there.
    /// </summary>
    public class PanelMaterialData
    {
        public string PanelLabel { get; set; }

        public float PanelLength { get; set; }

        public float PanelHeight { get; set; }

        public float PanelThickness { get; set; }

        public bool IsRaked { get; set; }

        public string StudSize { get; set; }

        public string SheathingType { get; set; }

        public bool IsFieldFramed { get; set; }

        /// <summary>Yes or no, as the report prints it.</summary>
        public string IsPanelLoadBearing { get; set; }

        public string BundleAssoc { get; set; }

        public Polygon4 BundleElevationLocation { get; set; }
    }
}
