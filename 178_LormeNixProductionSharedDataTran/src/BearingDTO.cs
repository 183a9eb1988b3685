using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    /// <summary>
    /// One bearing of a truss: where it sits, its symbol and size.
    /// </summary>
    public class BearingDTO
    {
        public BearingLocation Location { get; set; }
        public BearingSymbol Symbol { get; set; }
        public float SizeX { get; set; }
        public float SizeY { get; set; }
        public bool IsTopChordBearing { get; set; }
        public PointF Point { get; set; }
    }

    public enum BearingLocation
    {
        Undefined,
        Center,
        TopChord,
        BottomChord
    }

    public enum BearingSymbol
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T
    }
}
