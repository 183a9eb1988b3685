/*
 * Immutable record of one bearing: an item id, a reference, maximum and minimum vertical
 * reactions, an input width, an X/Y location and a support entity string. Every value comes in
 * through the single constructor and is exposed only through getters, so changing any of them
 * means building a new instance.
 */
namespace LormeNix.Management.Reporting.Entities.DataItems
{
    public class BearingData
    {
        private long _itemsId;
        private string _reference;
        private double _maxVerticalReaction;
        private double _minVerticalReaction;
        private double _inputWidth;
        private double _locationX;
        private double _locationY;
        private string _supportEntity;

        /// <summary>
        /// Arguments are stored exactly as given with no checks: the minimum reaction is not
        /// compared with the maximum, and null strings stay null.
        /// </summary>
        public BearingData(long itemsId, string reference, double maxVerticalReaction, double minVerticalReaction, double inputWidth, double locationX, double locationY, string supportEntity)
        {
            _itemsId = itemsId;
            _reference = reference;
            _maxVerticalReaction = maxVerticalReaction;
            _minVerticalReaction = minVerticalReaction;
            _inputWidth = inputWidth;
            _locationX = locationX;
            _locationY = locationY;
            _supportEntity = supportEntity;
        }

        public long ItemsId
        {
            get { return _itemsId; }
        }

        public string Reference
        {
            get { return _reference; }
        }

        public double MaxVerticalReaction
        {
            get { return _maxVerticalReaction; }
        }

        public double MinVerticalReaction
        {
            get { return _minVerticalReaction; }
        }

        public double InputWidth
        {
            get { return _inputWidth; }
        }

        public double LocationX
        {
            get { return _locationX; }
        }

        public double LocationY
        {
            get { return _locationY; }
        }

        public string SupportEntity
        {
            get { return _supportEntity; }
        }
    }
}
