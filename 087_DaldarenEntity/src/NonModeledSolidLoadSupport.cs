using System;
using System.Runtime.Serialization;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;

// The surface of a non-modelled solid that user loads are put on, which no part holds: written from
// its caller (NonModeledSolid.LoadSupportingObjects) and the load support contracts.
namespace Daldaren.Entity
{
    /// <summary>
    /// The top of a non-modelled solid as a load support: its elevation outline, loads sitting on
    /// its top, straight down.
    /// </summary>
    [Serializable]
    public class NonModeledSolidLoadSupport : ILoadSupport, ILineLoadSupport, IPointLoadSupport, IPersist, ISerializable
    {
        private NonModeledSolid _solid;

        public NonModeledSolidLoadSupport(NonModeledSolid solid)
        {
            _solid = solid;
        }

        private NonModeledSolidLoadSupport(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        bool ILoadSupport.CanBeMerged(out float lowerHeightResult)
        {
            lowerHeightResult = _solid.TopHeight;
            return true;
        }

        /// <summary>
        /// Every load sits on the solid's top; with checkBoundary, a place off the solid's outline
        /// gets 0.
        /// </summary>
        float ILoadSupport.GetLoadZValue(FPoint location2D, bool checkBoundary)
        {
            if (checkBoundary && !_solid.Polygon.IsPointInside(location2D, true))
                return 0f;
            return _solid.TopHeight;
        }

        SupportingObjectCategories ILoadSupport.GetSupportingObjectCategory
        {
            get { return SupportingObjectCategories.HorizontalFraming; }
        }

        string ILoadSupport.SupportName
        {
            get { return _solid.EntityName; }
        }

        PolygonN ILoadSupport.Polygon
        {
            get { return _solid.Polygon; }
        }

        IAllowLoad ILoadSupport.SupportingEntity
        {
            get { return _solid; }
        }

        int ILoadSupport.ID
        {
            get { return 0; }
        }

        float ILoadSupport.DisplayOrderValue
        {
            get { return _solid.TopHeight; }
        }

        public float DefaultHeight
        {
            get { return _solid.TopHeight; }
        }

        ChordTypes ILoadSupport.ApplicationLocation
        {
            get { return ChordTypes.TopChord; }
        }

        bool ILoadSupport.SupportsLoadOrientation(LoadOrientations loadOrientation)
        {
            return loadOrientation == LoadOrientations.Vertical;
        }
    }
}
