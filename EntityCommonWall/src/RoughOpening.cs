using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The rough opening an opening assembly frames: a hole of its settings' width and height whose
    /// top stands its settings' top height above the wall's bottom, centred at a distance along the
    /// wall's reference line. Its hole is given in the wall's elevation (x along the wall from its
    /// start, y the height), its footprint in plan. Written from its callers (part 204's opening
    /// assemblies, merged openings and walls; the common wall creates opening assemblies for it).
    /// </summary>
    [Serializable]
    public partial class RoughOpening : EntityBase, IRoughOpening, ISerializable
    {
        private RoughOpeningProperties properties;

        private float centerReferenceLocation;

        public RoughOpening(RoughOpeningProperties properties, float centerReferenceLocation)
        {
            this.properties = properties ?? new RoughOpeningProperties();
            this.centerReferenceLocation = centerReferenceLocation;
        }

        /// <summary>
        /// A copy of the opening, with a copy of its settings.
        /// </summary>
        public RoughOpening(RoughOpening source)
            : this(new RoughOpeningProperties(source.Properties), source.CenterReferenceLocation)
        {
        }

        /// <summary>
        /// The opening's settings (size, top height, shape, what it is for).
        /// </summary>
        public RoughOpeningProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// The distance of the opening's centre along its wall's reference line.
        /// </summary>
        public float CenterReferenceLocation
        {
            get { return centerReferenceLocation; }
            set { centerReferenceLocation = value; }
        }

        /// <summary>
        /// The opening's label in plan (its opening assembly shows and moves it).
        /// </summary>
        public ILabel Label { get; set; }

        /// <summary>
        /// The opening's label in the wall's elevation.
        /// </summary>
        public ILabel ElevationLabel { get; set; }

        public override string EntityName
        {
            get { return Enum.GetName(typeof(RoughOpeningProperties.OpeningType), Properties.Type); }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.RoughOpening); }
        }

        /// <summary>
        /// A copy of the opening for another wall: its centre moved by the adjustment and, where
        /// the other wall runs the other way, measured from that wall's other end.
        /// </summary>
        public RoughOpening CreateCloneForDifferentParent(IWall parentWall, float referenceLocationOffsetAdjustment, bool reversed)
        {
            float center = CenterReferenceLocation + referenceLocationOffsetAdjustment;
            if (reversed && parentWall != null)
            {
                center = parentWall.Length - center;
            }
            return new RoughOpening(new RoughOpeningProperties(Properties), center);
        }

        private static float WallBottom(IWall parentWall)
        {
            CommonWall wall = parentWall as CommonWall;
            return wall == null ? 0f : wall.BottomHeightLocal();
        }

        #region IRoughOpening

        /// <summary>
        /// The opening's hole in the wall's elevation: its sides half its width either side of its
        /// centre, its top at the wall's bottom plus its top height, its bottom its height below.
        /// </summary>
        public Polygon4 CalcAbsoluteOpeningHoleExtents(IWall parentWall)
        {
            float left = CenterReferenceLocation - Properties.RoughOpeningWidth / 2f;
            float right = CenterReferenceLocation + Properties.RoughOpeningWidth / 2f;
            float top = WallBottom(parentWall) + Properties.RoughOpeningTopHeight;
            float bottom = top - Properties.RoughOpeningHeight;
            return new Polygon4(left, top, right, top, right, bottom, left, bottom);
        }

        /// <summary>
        /// The hole as a polygon (its settings hold no arch rise, so an arched opening gives its
        /// bounding rectangle too).
        /// </summary>
        public PolygonN CalcAbsoluteOpeningHolePolygon(IWall parentWall, bool accountForArch = false)
        {
            return new PolygonN(CalcAbsoluteOpeningHoleExtents(parentWall));
        }

        /// <summary>
        /// The hole, with the two pieces of a hole split in two (above and below; null, as this
        /// opening's settings hold no split) and the hole its angled or combination framing is
        /// bounded by (the whole hole here).
        /// </summary>
        public void CalcAbsoluteOpeningHolePolygon(IWall parentWall, out PolygonN hole, out PolygonN splitAbove, out PolygonN splitBelowOrFloating, bool accountForArch = false)
        {
            hole = CalcAbsoluteOpeningHolePolygon(parentWall, accountForArch);
            splitAbove = null;
            splitBelowOrFloating = new PolygonN(CalcAbsoluteOpeningHoleExtents(parentWall));
        }

        /// <summary>
        /// The opening's footprint in plan: its span along the wall's reference line, across the
        /// wall's thickness, placed by the wall's plan view transformer.
        /// </summary>
        public Polygon4 CalcOpeningPlanPolygon(IWall parentWall)
        {
            float left = CenterReferenceLocation - Properties.RoughOpeningWidth / 2f;
            float right = CenterReferenceLocation + Properties.RoughOpeningWidth / 2f;
            float thickness = parentWall == null ? 0f : parentWall.Thickness;
            Polygon4 local = new Polygon4(left, 0f, right, 0f, right, thickness, left, thickness);
            return parentWall == null || parentWall.PlanViewTransformer == null ? local : parentWall.PlanViewTransformer.Move(local);
        }

        /// <summary>
        /// The opening's span in the bottom plate view: along the wall, across its thickness,
        /// moved up by a positive offset.
        /// </summary>
        public Polygon4 CalcBottomPlateExtents(IWall parentWall, float yOffset)
        {
            float left = CenterReferenceLocation - Properties.RoughOpeningWidth / 2f;
            float right = CenterReferenceLocation + Properties.RoughOpeningWidth / 2f;
            float bottom = yOffset > 0f ? yOffset : 0f;
            float top = bottom + (parentWall == null ? 0f : parentWall.Thickness);
            return new Polygon4(left, top, right, top, right, bottom, left, bottom);
        }

        /// <summary>
        /// The hole in elevation, or, for a projection, the opening's span along the wall across
        /// its thickness.
        /// </summary>
        public Polygon4 CalcOpeningElevProjExtents(bool elevation, IWall parentWall)
        {
            return elevation ? CalcAbsoluteOpeningHoleExtents(parentWall) : CalcBottomPlateExtents(parentWall, 0f);
        }

        public PolygonN CalcOpeningElevProjPolygon(bool elevation, IWall parentWall)
        {
            return new PolygonN(CalcOpeningElevProjExtents(elevation, parentWall));
        }

        public bool SheetThroughOpening()
        {
            return Properties.SheetThroughOpening;
        }

        /// <summary>
        /// A door or a window; any other opening is a custom one.
        /// </summary>
        public OpeningType Type
        {
            get
            {
                switch (Properties.Type)
                {
                    case RoughOpeningProperties.OpeningType.Door:
                        return OpeningType.Door;
                    case RoughOpeningProperties.OpeningType.Window:
                        return OpeningType.Window;
                }
                return OpeningType.Custom;
            }
        }

        /// <summary>
        /// Framing may hold back from every side of a window; a door stands on the floor, so not
        /// from its bottom.
        /// </summary>
        public HoldbackDirection ValidHoldbacks()
        {
            return Type == OpeningType.Door ? HoldbackDirection.Left | HoldbackDirection.Top | HoldbackDirection.Right : HoldbackDirection.All;
        }

        #endregion

        #region ISerializable

        protected RoughOpening(SerializationInfo info, StreamingContext context)
        {
            ID = (Guid)info.GetValue("id", typeof(Guid));
            properties = (RoughOpeningProperties)info.GetValue("properties", typeof(RoughOpeningProperties));
            centerReferenceLocation = info.GetSingle("centerReferenceLocation");
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("id", ID);
            info.AddValue("properties", properties);
            info.AddValue("centerReferenceLocation", centerReferenceLocation);
        }

        #endregion
    }
}
