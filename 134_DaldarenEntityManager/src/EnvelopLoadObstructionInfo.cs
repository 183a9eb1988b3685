/*
 * Stores one load obstruction for an envelope: its type, polygon, related entities, segment,
 * height, direction line and a drift-only flag. The constructor sets every field once and the
 * interface members read them back; only MaxHeight and DirectionLine can be changed afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Members are implemented explicitly, so they can be reached only through an
    /// IEnvelopeLoadObstructionInfo reference, not through this class type.
    /// </summary>
    class EnvelopLoadObstructionInfo : IEnvelopeLoadObstructionInfo
    {
        public EnvelopLoadObstructionInfo(LoadObstructionType loadObstructionType, PolygonN obstructionPolygon, IEnumerable<IEntity> obstructionEntities,LineSeg obstructionSegment,float maxHeight,LineSeg directionLine, bool applicableForDriftOnly)
        {
            _loadObstructionType = loadObstructionType;
            _obstructionPolygon = obstructionPolygon;
            // The list is created by its field initializer before this body runs; AddRange copies
            // the entity references in, and a null sequence throws ArgumentNullException.
            _obstructionEntities.AddRange(obstructionEntities);
            _obstructionSegment = obstructionSegment;
            _maxHeight = maxHeight;
            _directionLine = directionLine;
            _applicableForDriftOnly = applicableForDriftOnly;
        }

        LoadObstructionType IEnvelopeLoadObstructionInfo.ObstructionType
        {
            get { return _loadObstructionType; }
        }

        PolygonN IEnvelopeLoadObstructionInfo.Polygon
        {
            get { return _obstructionPolygon; }
        }

        IEnumerable<IEntity> IEnvelopeLoadObstructionInfo.Entities
        {
            // Returns the internal list itself, not a copy.
            get { return _obstructionEntities; }
        }

        LineSeg IEnvelopeLoadObstructionInfo.Segment
        {
            get { return _obstructionSegment; }
        }
        
        float IEnvelopeLoadObstructionInfo.MaxHeight
        {
            get { return _maxHeight; }
            set { _maxHeight = value; }
        }

        bool IEnvelopeLoadObstructionInfo.ForDriftOnly
        {
            get { return _applicableForDriftOnly; }
        }

        LineSeg IEnvelopeLoadObstructionInfo.DirectionLine
        {
            get { return _directionLine; }
            set { _directionLine = value; }
        }
        private LoadObstructionType _loadObstructionType;
        private PolygonN _obstructionPolygon;
        private List<IEntity> _obstructionEntities = new List<IEntity>();
        private LineSeg _obstructionSegment;
        private float _maxHeight;
        private bool _applicableForDriftOnly;
        private LineSeg _directionLine;
    }
}
