/*
 * Plain data holders for floor, ceiling and roof lookup results. Each class keeps its values in
 * public settable properties that the constructor fills from its arguments, one argument per
 * property. No class checks, converts or ties together the values it stores.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.PlateSettings.Objects;

namespace LormeNix.Defaults.Utilities
{
    public class LocationItem
    {
        public string Description { get; set; }
        public int Location { get; set; }

        public LocationItem(string description, int location)
        {
            this.Description = description;
            this.Location = location;
        }
    }

    /// <summary>
    /// Thickness (string) and Thick (double) are set separately, and nothing here keeps the two
    /// consistent.
    /// </summary>
    public class SubFloorItem
    {
        public string Material { get; set; }
        public string Thickness { get; set; }
        public double Thick { get; set; }
        public double REIPerp { get; set; }
        public double REAPerp { get; set; }
        public double REIPara { get; set; }
        public double REAPara { get; set; }

        public SubFloorItem(string material, string thickness, double thick, double rEIPerp, double rEAPerp, double rEIPara, double rEAPara)
        {
            this.Material = material;
            this.Thickness = thickness;
            this.Thick = thick;
            this.REIPerp = rEIPerp;
            this.REAPerp = rEAPerp;
            this.REIPara = rEIPara;
            this.REAPara = rEAPara;
        }
    }

    /// <summary>
    /// The constructor argument rEval is stored in the property Eval.
    /// </summary>
    public class ConcreteTopItem
    {
        public string Description { get; set; }
        public double Eval { get; set; }

        public ConcreteTopItem(string description, double rEval)
        {
            this.Description = description;
            this.Eval = rEval;
        }
    }

    public class StrappingItem
    {
        public string Description { get; set; }
        public double Thick { get; set; }
        public double Width { get; set; }
        public double E_05 { get; set; }

        public StrappingItem(string description, double thick, double width, double rE05)
        {
            this.Description = description;
            this.Thick = thick;
            this.Width = width;
            this.E_05 = rE05;
        }
    }

    public class CeilingItem
    {
        public string Thickness { get; set; }
        public double Thick { get; set; }
        public double REIPerp { get; set; }
        public double REAPerp { get; set; }
        public double REIPara { get; set; }
        
        /// <summary>
        /// The arguments run thickness, thick, REIPara, REIPerp, REAPerp, which is not the order
        /// the properties are declared in. Positional callers must follow the constructor order or
        /// the Para and Perp values end up swapped.
        /// </summary>
        public CeilingItem(string thickness, double thick, double rEIPara, double rEIPerp, double rEAPerp)
        {
            this.Thickness = thickness;
            this.Thick = thick;
            this.REAPerp = rEAPerp;
            this.REIPerp = rEIPerp;
            this.REIPara = rEIPara;
        }
    }
}
