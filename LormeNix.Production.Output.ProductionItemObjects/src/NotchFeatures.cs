namespace LormeNix.Production.Output.ProductionItemObjects
{
    /// <summary>A rafter's seat cut on a bearing.</summary>
    public class BirdsmouthFeature : ItemFeature
    {
        public float LengthMeas { get; set; }

        /// <summary>"Left" or "Right".</summary>
        public string RidgeOrientation { get; set; }

        public float Depth { get; set; }

        public float RoofSlopeAngle { get; set; }

        public float PurlinWidth { get; set; }
    }

    /// <summary>A hip or valley rafter's seat cut: two sloping faces.</summary>
    public class SlopingBirdsMouthFeature : ItemFeature
    {
        public string RidgeOrientation { get; set; }

        public float Bevel { get; set; }

        public float AngleLeft { get; set; }

        public float AngleRight { get; set; }

        public float LengthMeas { get; set; }

        public float CrossMeas { get; set; }

        public float RidgeHeight { get; set; }

        public float PurlinWidthLeft { get; set; }

        public float PurlinWidthRight { get; set; }
    }

    public class ValleyRafterBirdsmouthFeature : SlopingBirdsMouthFeature
    {
    }

    /// <summary>A lap cut across the member.</summary>
    public class LapFeature : ItemFeature
    {
        public float Angle { get; set; }

        public float Bevel { get; set; }

        public float Rotation { get; set; }

        public string LengthOrientation { get; set; }

        public float LengthMeas { get; set; }

        public float CrossMeas1 { get; set; }

        public float CrossMeas2 { get; set; }

        public float Length { get; set; }
    }

    /// <summary>A housing (pocket) cut: a lap with a width across the member.</summary>
    public class HousingFeature : LapFeature
    {
        public string WidthOrientation { get; set; }
    }
}
