using System;
using System.Runtime.Serialization;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;

// The base of the floor's load supports, which no part holds: written from its caller
// (FloorAreaLoadSupport) and the load support contracts, as parts 087 and 127 write theirs.
namespace Daldaren.Entity
{
    /// <summary>
    /// The top of a floor structural (a floor truss) as a load support: its plan outline, loads
    /// sitting on its top chord, straight down.
    /// </summary>
    [Serializable]
    internal abstract class FloorStructuralLoadSupport : ILoadSupport, IPersist, ISerializable
    {
        private IStructural structural;

        protected FloorStructuralLoadSupport(IStructural floorStructural)
        {
            structural = floorStructural;
        }

        protected FloorStructuralLoadSupport(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Supports at one height merge; the height given out is the structural's top.
        /// </summary>
        public bool CanBeMerged(out float lowerHeightResult)
        {
            lowerHeightResult = structural.TopHeight;
            return true;
        }

        /// <summary>
        /// A load sits on the structural's top; with checkBoundary, a place off its plan outline
        /// gets 0.
        /// </summary>
        public float GetLoadZValue(FPoint location2D, bool checkBoundary)
        {
            if (checkBoundary && !Polygon.IsPointInside(location2D))
                return 0f;
            return structural.TopHeight;
        }

        public SupportingObjectCategories GetSupportingObjectCategory
        {
            get { return SupportingObjectCategories.HorizontalFraming; }
        }

        public string SupportName
        {
            get { return structural.EntityName; }
        }

        public PolygonN Polygon
        {
            get { return structural.PlanPolygon; }
        }

        public IAllowLoad SupportingEntity
        {
            get { return structural as IAllowLoad; }
        }

        public int ID
        {
            get { return 0; }
        }

        public float DisplayOrderValue
        {
            get { return structural.TopHeight; }
        }

        public ChordTypes ApplicationLocation
        {
            get { return ChordTypes.TopChord; }
        }

        public bool SupportsLoadOrientation(LoadOrientations loadOrientation)
        {
            return loadOrientation == LoadOrientations.Vertical;
        }
    }
}
