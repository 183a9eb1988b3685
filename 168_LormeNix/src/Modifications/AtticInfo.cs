/*
 * Holds an attic's geometry as five arrays of 2D points, along with a collar-tie butt cut value
 * and two materials, and supports cloning, field copying and custom serialization. Each material
 * is kept both as an object and as its Guid. Only the Guid is serialized, and the getter resolves
 * the object again from it after load. Initialize sets the defaults and is also run by the
 * deserialization constructor before the stored data is applied. Clone and Copy give the target
 * its own point arrays but share the material objects.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Utilities;

namespace LormeNix.Modifications
{
    /// <summary>
    /// InforAbout an attic
    /// </summary>
    [Serializable]
    public class AtticInfo : ICloneable, ISerializable
    {
        private Point2D[] outerTop;
        private Point2D[] outerBottom;
        private Point2D[] roomTop;
        private Point2D[] roomBottom;
        private Point2D[] accidents;

        /// <summary>
        /// Excluded from serialization, so after deserialization it is null and TopMaterial
        /// rebuilds it from topMaterialID on first read; bottomMaterial works the same way.
        /// </summary>
        [NonSerialized]
        private IMaterial topMaterial;
        private Guid topMaterialID;

        private float collarTieButtCut;

        [NonSerialized]
        private IMaterial bottomMaterial;
        private Guid bottomMaterialID;

        public Point2D[] OuterTop
        {
            set { outerTop = value; }
            get { return outerTop; }
        }
        public Point2D[] OuterBottom
        {
            set { outerBottom = value; }
            get { return outerBottom; }
        }
        public Point2D[] RoomTop
        {
            set { roomTop = value; }
            get { return roomTop; }
        }
        public Point2D[] RoomBottom
        {
            set { roomBottom = value; }
            get { return roomBottom; }
        }
        public Point2D[] Accidents
        {
            set { accidents = value; }
            get { return accidents; }
        }
        public float CollarTieButtCut
        {
            set { collarTieButtCut = value; }
            get { return collarTieButtCut; }
        }
        public IMaterial TopMaterial
        {
            get
            {
                // The material is looked up by its stored id only when no object is cached; if the
                // lookup gives null, the next get tries again.
                if (topMaterial == null)
                {
                    topMaterial = MaterialDeserializeUtils.GetSerializedMaterial(topMaterial, topMaterialID, null);
                }
                return topMaterial;
            }
            set
            {
                topMaterial = value;
                // Keeps the id in step with the object, because the id is what gets serialized;
                // clearing the material stores Guid.Empty.
                if (topMaterial != null)
                {
                    topMaterialID = topMaterial.Id;
                }
                else
                {
                    topMaterialID = Guid.Empty;
                }
            }
        }

        public Guid TopMaterialID
        {
            get { return topMaterialID; }
        }
        public IMaterial BottomMaterial
        {
            get
            {
                if (bottomMaterial == null)
                {
                    bottomMaterial = MaterialDeserializeUtils.GetSerializedMaterial(bottomMaterial, bottomMaterialID, null);
                }
                return bottomMaterial;
            }
            set
            {
                bottomMaterial = value;
                if (bottomMaterial != null)
                {
                    bottomMaterialID = bottomMaterial.Id;
                }
                else
                {
                    bottomMaterialID = Guid.Empty;
                }
            }
        }

        public Guid BottomMaterialID
        {
            get { return bottomMaterialID; }
        }

        public AtticInfo()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            OuterTop = null;
            OuterBottom = null;
            RoomTop = null;
            RoomBottom = null;
            Accidents = null;
            // Going through the setters also resets both material ids to Guid.Empty.
            TopMaterial = null;
            BottomMaterial = null;
            collarTieButtCut = (float)0.25;
        }

        public AtticInfo(SerializationInfo info, StreamingContext context)
        {
            // Initialize runs first so every field starts at its default before
            // SerializationHelper.SetFields applies the stored data.
            Initialize();
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// This copy constructor effectively mimics a true value copy
        /// as compared to a shallow copy.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // MemberwiseClone copies the scalars, ids and material references. Each non-null point
            // array is then replaced by its own Array.Clone, a new array holding the same
            // elements, so replacing an element in one copy's array leaves the other unchanged.
            // Null arrays stay null.
            AtticInfo retObj = (AtticInfo)this.MemberwiseClone();

            retObj.outerTop = outerTop == null ? null : (Point2D[])outerTop.Clone();
            retObj.outerBottom = outerBottom == null ? null : (Point2D[])outerBottom.Clone();
            retObj.roomBottom = roomBottom == null ? null : (Point2D[])roomBottom.Clone();
            retObj.roomTop = roomTop == null ? null : (Point2D[])roomTop.Clone();
            retObj.accidents = accidents == null ? null : (Point2D[])accidents.Clone();
            retObj.collarTieButtCut = collarTieButtCut;

            return retObj;
        }
        public virtual void Copy(AtticInfo from)
        {
            if (from == null || this == from)
                return;

            // Arrays are copied the same way as in Clone. Reading from.TopMaterial and
            // from.BottomMaterial may trigger their lazy lookup on the source, and the setters
            // then update this object's ids.
            OuterTop = (from.OuterTop == null) ? null : (Point2D[])from.OuterTop.Clone();
            OuterBottom = (from.OuterBottom == null) ? null : (Point2D[])from.OuterBottom.Clone();
            RoomBottom = (from.RoomBottom == null) ? null : (Point2D[])from.RoomBottom.Clone();
            RoomTop = (from.RoomTop == null) ? null : (Point2D[])from.RoomTop.Clone();
            Accidents = (from.Accidents == null) ? null : (Point2D[])from.Accidents.Clone();
            TopMaterial = from.TopMaterial;
            BottomMaterial = from.BottomMaterial;
            collarTieButtCut = from.CollarTieButtCut;
        }

        /// <summary>
        /// Explicit interface member, callable only through ISerializable; writing the fields is
        /// handed to SerializationHelper.GetFieldData.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
