/*
 * Holds a column cap and base connector as a read-only material. Identity fields go to
 * SystemMaterial. The manufacturer, connector group enum and name, container quantity, gauges,
 * paired heights, lengths and widths, series and weight are stored in readonly fields that the
 * properties return unchanged. MaterialType always reports ColumnCapAndBase.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public class ColumnCapAndBase : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        /// <summary>
        /// The group is kept both as a ColumnCapAndBaseGroupType value and as a separate name
        /// string. The two are not tied together, so they can disagree if the caller passes
        /// mismatched values.
        /// </summary>
        private readonly ColumnCapAndBaseGroupType _connectorGroup;
        private readonly string _connectorGroupName;
        private readonly int _containerQuantity;
        /// <summary>
        /// Gauge and GaugeBase are separate values, as is each numbered pair such as Height and
        /// Height2; none is derived from another.
        /// </summary>
        private readonly float _gauge;
        private readonly float _gaugeBase;
        private readonly float _height;
        private readonly float _height2;
        private readonly float _length;
        private readonly float _length1;
        private readonly string _series;
        private readonly float _weight;
        private readonly float _width;
        private readonly float _width2;

        /// <summary>
        /// Parameters after containerQuantity run in alphabetical order, the same order as the
        /// fields. A caller who reorders them by meaning will swap values without a compile error.
        /// </summary>
        public ColumnCapAndBase
        (
            MaterialKey key,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            Guid manufacturerId,
            ColumnCapAndBaseGroupType connectorGroup,
            string connectorGroupName,
            int containerQuantity,
            float gauge,
            float gaugeBase,
            float height,
            float height2,
            float length,
            float length1,
            string series,
            float weight,
            float width,
            float width2
        )
            :
        base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _connectorGroup = connectorGroup;
            _connectorGroupName = connectorGroupName;
            _containerQuantity = containerQuantity;
            _gauge = gauge;
            _gaugeBase = gaugeBase;
            _height = height;
            _height2 = height2;
            _length = length;
            _length1 = length1;
            _series = series;
            _weight = weight;
            _width = width;
            _width2 = width2;
        }

        public override MaterialType MaterialType => MaterialType.ColumnCapAndBase;

        public Guid ManufacturerId => _manufacturerId;
        public ColumnCapAndBaseGroupType ConnectorGroup => _connectorGroup;
        public string ConnectorGroupName => _connectorGroupName;
        public int ContainerQuantity => _containerQuantity;
        public float Gauge => _gauge;
        public float GaugeBase => _gaugeBase;
        public float Height => _height;
        public float Height2 => _height2;
        public float Length => _length;
        public float Length1 => _length1;
        public string Series => _series;
        public float Weight => _weight;
        public float Width => _width;
        public float Width2 => _width2;
    }
}
