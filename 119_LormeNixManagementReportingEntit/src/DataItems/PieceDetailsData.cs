/*
 * Mutable set of per-piece cost and quantity figures filled through setters after the empty
 * constructor; all four are float and read 0 until set.
 */
namespace LormeNix.Management.Reporting.Entities.DataItems
{
    public class PieceDetailsData
    {
        private float _lumberCost;
        private float _plateCost;
        private float _posiStrutQuantity;
        private float _posiStrutCost;

        public PieceDetailsData() { }

        public float LumberCost { get => _lumberCost; set => _lumberCost = value; }
        public float PlateCost { get => _plateCost; set => _plateCost = value; }
        public float PosiStrutQuantity { get => _posiStrutQuantity; set => _posiStrutQuantity = value; }
        public float PosiStrutCost { get => _posiStrutCost; set => _posiStrutCost = value; }
    }
}
