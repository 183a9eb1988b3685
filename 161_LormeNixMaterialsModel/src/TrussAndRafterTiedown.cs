/*
 * Models a catalog connector of MaterialType.TrussAndRafterTiedown as a flat, read-only record.
 * Identity and classification go to SystemMaterial. The connector group enum and its display name,
 * the container quantity, gauge and base gauge, the size measurements (including second height and
 * width values), series and weight are copied into readonly fields. Getters return them unchanged,
 * and nothing is derived or checked.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public class TrussAndRafterTiedown : SystemMaterial
    {
        public override MaterialType MaterialType => MaterialType.TrussAndRafterTiedown;

        private readonly Guid _manufacturerId;
        /// <summary>
        /// The enum group and ConnectorGroupName are stored separately and never checked against
        /// each other, so the name is whatever the caller supplied.
        /// </summary>
        private readonly TrussAndRafterTiedownGroupType _connectorGroup;
        private readonly string _connectorGroupName;
        /// <summary>
        /// Stored as an int, unlike the float measurements, so it holds whole numbers only. Any
        /// fraction must be resolved by the caller before construction.
        /// </summary>
        private readonly int _containerQuantity;
        private readonly float _depth;
        private readonly float _embedmentLength;
        private readonly float _gauge;
        private readonly float _gaugeBase;
        private readonly float _height;
        private readonly float _height2;
        private readonly float _length;
        private readonly string _series;
        private readonly float _weight;
        private readonly float _width;
        private readonly float _width2;

        public Guid ManufacturerId => _manufacturerId;
        public TrussAndRafterTiedownGroupType ConnectorGroup => _connectorGroup;
        public string ConnectorGroupName => _connectorGroupName;
        public int ContainerQuantity => _containerQuantity;
        public float Depth => _depth;
        public float EmbedmentLength => _embedmentLength;
        public float Gauge => _gauge;
        public float GaugeBase => _gaugeBase;
        public float Height => _height;
        public float Height2 => _height2;
        public float Length => _length;
        public string Series => _series;
        public float Weight => _weight;
        public float Width => _width;
        public float Width2 => _width2;

        /// <summary>
        /// Arguments are copied one-to-one with no defaults, checks or derived values. Height2 and
        /// Width2 are independent of Height and Width, so a zero second value stays zero rather
        /// than falling back to the first.
        /// </summary>
        public TrussAndRafterTiedown(
              MaterialKey key
            , string name
            , string description
            , string alias
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , Guid manufacturerId
            , TrussAndRafterTiedownGroupType connectorGroup
            , string connectorGroupName
            , int containerQuantity
            , float depth
            , float embedmentLength
            , float gauge
            , float gaugeBase
            , float height
            , float height2
            , float length
            , string series
            , float weight
            , float width
            , float width2
            ) : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _connectorGroup = connectorGroup;
            _connectorGroupName = connectorGroupName;
            _containerQuantity = containerQuantity;
            _depth = depth;
            _embedmentLength = embedmentLength;
            _gauge = gauge;
            _gaugeBase = gaugeBase;
            _height = height;
            _height2 = height2;
            _length = length;
            _series = series;
            _weight = weight;
            _width = width;
            _width2 = width2;
        }
    }
}
