/*
 * Mutable holder for one component's attributes (two item ids, an entity type and three span
 * measurements), filled through setters after the empty constructor.
 */
namespace LormeNix.Management.Reporting.Entities.DataItems
{
    public class ComponentAttributesData
    {
        private long _itemId;
        private long _componentItemId;
        private string _entityType;
        private double _leftStub;
        private double _rightStub;
        private double _span;

        public ComponentAttributesData() { }

        public long ItemId { get => _itemId; set => _itemId = value; }
        public long ComponentItemId { get => _componentItemId; set => _componentItemId = value; }
        public string EntityType { get => _entityType; set => _entityType = value; }
        /// <summary>
        /// The property is named BaseSpan but reads and writes the _span field; all three
        /// measurements are double and read 0 until set.
        /// </summary>
        public double BaseSpan { get => _span; set => _span = value; }
        public double LeftStub { get => _leftStub; set => _leftStub = value; }
        public double RightStub { get => _rightStub; set => _rightStub = value; }

    }
}
