/*
 * Describes a subfloor layer: whether it exists, its material, its thickness, a spring constant,
 * the REIPerp, REAPerp, REIPara and REAPara values, and a nailed flag. Its numbers are double,
 * unlike the float used by the other classes shown.
 */
namespace LormeNix.Serialization.Truss

{
    public sealed class SubFloor
    {
        public double? SpringConstant { get; set; }
        public bool? Exists { get; set; }
        public string Material { get; set; }
        /// <summary>
        /// Thickness is held twice, as StringThick and DoubleThick. The constructor sets each from
        /// its own argument, so the two can disagree.
        /// </summary>
        public string StringThick { get; set; }
        public double? DoubleThick { get; set; }
        public double? REIPerp { get; set; }
        public double? REAPerp { get; set; }
        public double? REIPara { get; set; }
        public double? REAPara { get; set; }
        public bool? Nailed { get; set; }
        
              public SubFloor() { }

        public SubFloor(double? springConstant, bool? exists, string material, string stringThick, double? doubleThick, double? rEIPerp, double? rEAPerp, double? rEIPara, double? rEAPara, bool? nailed) {
            SpringConstant = springConstant;
            Exists = exists;
            Material = material;
            StringThick = stringThick;
            DoubleThick = doubleThick;
            REIPerp = rEIPerp;
            REAPerp = rEAPerp;
            REIPara = rEIPara;
            REAPara = rEAPara;
            Nailed = nailed;
        }
    }
}
