/*
 * Adapts a WoodWallHeader to the load-support interfaces so that loads can rest on the header. Its
 * heights, name, outline and supporting entity are read from the wrapped header each time they are
 * asked for, and none are stored here. Every height-related value resolves to the header's
 * TopHeight, and loads are accepted only as vertical loads on the top chord. Serialization in both
 * directions is handed to SerializeHelper.
 */
using System;
using Daldaren.Serialization;
using Daldaren.Interfaces;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Engineering;

namespace Daldaren.Entity
{
    ///<summary>
    /// Class provides load support and base shape for a header in a wood wall.
    ///</summary>	
    [Serializable]
    class HeaderLoadSupport : ILoadSupport, ILineLoadSupport, IPointLoadSupport, IPersist, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// The header this support describes. Changes to the header's height or outline show up
        /// here without any update to this object.
        /// </summary>
        private WoodWallHeader _header;

        /// <summary>
        /// Ctor of the header load support.
        /// </summary>
        internal HeaderLoadSupport(WoodWallHeader header)
        {
            _header = header;
        }

        #region ILoadSupport methods
        bool
        ILoadSupport.
        CanBeMerged(out float z)
        {
            // Merging is always allowed, and the header's top height is reported as the merge
            // level.
            z = DefaultHeight;
            return true;
        }

        float
        ILoadSupport.
        GetLoadZValue(FPoint location2D, bool checkBoundary)
        {
            // The location and boundary flag are ignored, so every point gets the same height and
            // the support acts as a flat top at TopHeight.
            return _header.TopHeight;
        }

        SupportingObjectCategories
        ILoadSupport.
        GetSupportingObjectCategory { get { return SupportingObjectCategories.Header; } }

        string
        ILoadSupport.
        SupportName { get { return _header.EntityName; } }

        /// <summary>
        /// A new PolygonN is built from HeaderPoly on every read.
        /// </summary>
        PolygonN 
        ILoadSupport.
        Polygon { get { return new PolygonN(_header.HeaderPoly); } }

        IAllowLoad
        ILoadSupport.
        SupportingEntity { get { return _header; } }

        int 
        ILoadSupport.
        ID { get { return 0; } }
        #endregion

        #region public properties
        public float DefaultHeight { get { return _header.TopHeight; } }

        #endregion

        #region ILoadSupport
        float ILoadSupport.DisplayOrderValue { get { return DefaultHeight; } }
        ChordTypes ILoadSupport.ApplicationLocation { get { return ChordTypes.TopChord; } }
        bool ILoadSupport.SupportsLoadOrientation(LoadOrientations loadOrientation)
        {
            // Any orientation other than Vertical returns false.
            return loadOrientation == LoadOrientations.Vertical;
        }
        #endregion

        #region Serialization

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// This private constructor is the restoring half of the ISerializable pattern. Field
        /// values come from SerializeHelper.DataIn, which pairs with DataOut in GetObjectData.
        /// </summary>
        private HeaderLoadSupport(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion

    }//class HeaderLoadSupport

}//namespace Daldaren.Entity
