using System;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using SerializationInfo = System.Runtime.Serialization.SerializationInfo;
using StreamingContext = System.Runtime.Serialization.StreamingContext;
using Daldaren.Serialization;
using Daldaren.Shared.DisplayProperties;


namespace Daldaren.ServiceInterfaces
{
    #region NailingRegionComponent class

    [Serializable]
    public sealed partial class NailingRegionComponent : IPersist, System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IDeserializationCallback
    {
        #region private member variables

        private readonly Guid _regionID;
        private bool _isMirrored;
        private NailingRegionProperties _regionProperties;
        private NailingRegionPolygonComponents _nailingSupportRegions;
        private bool _isUserEdited;

        #endregion // private member variables

        #region class constructor

        /// <summary>
        /// The region properties are interned on the way in, so the instance kept may not be the
        /// one passed. _isUserEdited starts false with this overload.
        /// </summary>
        public NailingRegionComponent(Guid regionID, NailingRegionPolygonComponents nailingRegionPolygonComponents, NailingRegionProperties regionProperties, bool isMirrored)
        {
            _regionID = regionID;
            _nailingSupportRegions = nailingRegionPolygonComponents;
            _regionProperties = NailingRegionProperties.Intern(regionProperties);
            _isMirrored = isMirrored;
        }
        public NailingRegionComponent(Guid regionID, NailingRegionPolygonComponents nailingRegionPolygonComponents,
            NailingRegionProperties regionProperties, bool isMirrored, bool isUserEdited)
        {
            _regionID = regionID;
            _nailingSupportRegions = nailingRegionPolygonComponents;
            _regionProperties = NailingRegionProperties.Intern(regionProperties);
            _isMirrored = isMirrored;
            _isUserEdited = isUserEdited;
        }
        #endregion // class constructor

        #region Serialization

        /// <summary>
        /// All fields are filled by SerializeHelper.DataIn. The properties are interned later in
        /// OnDeserialization, once the whole object graph has been read.
        /// </summary>
        private NailingRegionComponent(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// This copy keeps the _isUserEdited value the source holds. The properties and
        /// polygon components are copied through their own Copy and copy constructor, not shared by
        /// reference.
        /// </summary>
        public NailingRegionComponent(NailingRegionComponent source)
        {
            _regionID = source._regionID;
            _isMirrored = source._isMirrored;
            _isUserEdited = source._isUserEdited;
            // Unlike the other paths, this one stores the result of Copy without passing it
            // through Intern.
            _regionProperties = NailingRegionProperties.Copy(source._regionProperties);
            _nailingSupportRegions = new NailingRegionPolygonComponents(source._nailingSupportRegions);
        }

        /// <summary>
        /// Gets the unique identifier for the nailing region polygon.
        /// </summary>
        public Guid RegionID
        {
            get { return _regionID; }
        }

        /// <summary>
        /// Gets the polygon components of the NailingRegionComponent
        /// </summary>
        public NailingRegionPolygonComponents PolygonComponents
        {
            get { return _nailingSupportRegions; }
            // The setter stores the given components as they are, with no copy and no null check.
            // The other members use them directly, so a null here makes them throw.
            set { _nailingSupportRegions = value; }
        }

        /// <summary>
        /// Gets or sets the nailing region properties.
        /// </summary>
        /// <value>
        /// The region properties.
        /// </value>
        public NailingRegionProperties Properties
        {
            get { return _regionProperties; }
            // Setting these properties interns them, so reading them back may give a different
            // instance from the one assigned.
            set { _regionProperties = NailingRegionProperties.Intern(value); }
        }

        /// <summary>
        /// Gets or sets a property indicating whether to mirror the nailing regions.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if nailing regions should be mirrored; otherwise, <c>false</c>.
        /// </value>
        public bool IsMirrored
        {
            get { return _isMirrored; }
            set { _isMirrored = value; }
        }

        /// <summary>
        /// Allows the user to manually reassign field nailing.
        /// </summary>
        public bool IsUserEdited
        {
            get { return _isUserEdited; }
            set { _isUserEdited = value; }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public void OnDeserialization(object sender)
        {
            // Interning again after deserialization keeps the rule the constructors and the
            // Properties setter follow: the stored properties always come from
            // NailingRegionProperties.Intern, never straight from the caller or the stream.
            _regionProperties = NailingRegionProperties.Intern(_regionProperties);
        }
        #endregion // Serialization

        /// <summary>
        /// Assigns table properties to nailing support regions
        /// </summary>
        /// <param name="nailingLines"></param>
        public void UpdateNailingLineProperties(NailingLineCollection nailingLines)
        {
            foreach (NailingLine nailingLine in nailingLines)
            {
                PolygonN polygonComponentSupportRegion;
                NailingSupportRegionType supportingRegionType;
                // Temporary sheathing nailers are skipped, so their properties are never taken
                // from the region table.
                if (nailingLine.IsTemporarySheathingNailer == false
                    && TryGetComponentNailingSupportRegion(nailingLine, out polygonComponentSupportRegion,
                        out supportingRegionType))
                {
                    // Lines that fall in no support polygon keep their current properties. Only
                    // matched lines are overwritten with the setting for their support type.
                    nailingLine.Properties.SetPropertiesFromRegionProps(supportingRegionType, _regionProperties);
                }
            }
        }

        /// <summary>
        /// Returns the support region of the nailing line component
        /// </summary>
        /// <param name="nailingLine"></param>
        /// <param name="polygonComponentSupportRegion"></param>
        /// <param name="supportingRegionType"></param>
        /// <returns></returns>
        private bool TryGetComponentNailingSupportRegion(NailingLine nailingLine, out PolygonN polygonComponentSupportRegion, out NailingSupportRegionType supportingRegionType)
        {
            // On a false return the outputs stay DEFAULT and null, so callers must check the
            // result before using them.
            supportingRegionType = NailingSupportRegionType.DEFAULT;

            polygonComponentSupportRegion = null;
                                                          
            // A line whose support region is not fully inside the region polygon gets no match,
            // even if it lies inside one of the support polygons. Lines that straddle the boundary
            // are left as they were.
            if (PolygonComponents.RegionPolygon.CompletelyContains(nailingLine.NailingSupportRegion))
            {
                // The order of the checks decides ties. A support region inside both a field
                // polygon and an edge polygon is classed FIELD, and top wins over bottom, then
                // left, then right.
                foreach (PolygonN polygon in PolygonComponents.FieldNailingSupportPolygons)
                {
                    if (polygon.CompletelyContains(nailingLine.NailingSupportRegion))
                    {
                        polygonComponentSupportRegion = polygon;
                        supportingRegionType = NailingSupportRegionType.FIELD;
                        return true;
                    }
                }
                foreach (PolygonN polygon in PolygonComponents.TopEdgeNailingSupportPolygons)
                {
                    if (polygon.CompletelyContains(nailingLine.NailingSupportRegion))
                    {
                        polygonComponentSupportRegion = polygon;
                        supportingRegionType = NailingSupportRegionType.TOP;
                        return true;
                    }
                }
                foreach (PolygonN polygon in PolygonComponents.BottomEdgeNailingSupportPolygons)
                {
                    if (polygon.CompletelyContains(nailingLine.NailingSupportRegion))
                    {
                        polygonComponentSupportRegion = polygon;
                        supportingRegionType = NailingSupportRegionType.BOTTOM;
                        return true;
                    }
                }
                foreach (PolygonN polygon in PolygonComponents.LeftEdgeNailingSupportPolygons)
                {
                    if (polygon.CompletelyContains(nailingLine.NailingSupportRegion))
                    {
                        polygonComponentSupportRegion = polygon;
                        supportingRegionType = NailingSupportRegionType.LEFT_VERT;
                        return true;
                    }
                }
                foreach (PolygonN polygon in PolygonComponents.RightEdgeNailingSupportPolygons)
                {
                    if (polygon.CompletelyContains(nailingLine.NailingSupportRegion))
                    {
                        polygonComponentSupportRegion = polygon;
                        supportingRegionType = NailingSupportRegionType.RIGHT_VERT;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Split a nailing line at the boundaries of the polygon.  NOTE: this only takes the first split.  Anything
        /// else in the collection is ignored.  Returns the nailing line that fits keeps the CN/FN attributes of the original
        /// </summary>
        /// <param name="sourceNailingLine"></param>
        /// <param name="splitNailingLine"></param>
        /// <returns></returns>
        public bool TrySplitNailingLineToRegionPolygon(NailingLine sourceNailingLine, out NailingLine splitNailingLine)
        {
            // The result comes only from the polygon components. Success means a non-null line
            // came back, so a true result with a null line from them still gives false here.
            splitNailingLine = null;
            NailingLine splitNailingLineStored;
            if (_nailingSupportRegions.TrySplitNailingLineToRegionPolygon(sourceNailingLine, out splitNailingLineStored))
            {
                splitNailingLine = splitNailingLineStored;
            }

            return splitNailingLine != null;
        }

        /// <summary>
        /// Clips the nailing line support regions so that the union of all nailing support regions equals the region polygon.
        /// </summary>
        public void ClipComponentSupportPolygons()
        {
            // This changes the shared polygon components in place. Anything that holds the same
            // PolygonComponents instance sees the trimmed polygons, and later support lookups use
            // them.
            _nailingSupportRegions.ClipNailingSupportPolygons();
        }

    }

    #endregion // NailingRegionComponent class
}
