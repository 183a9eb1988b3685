using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Settings;

// The roof truss's details (heels, keys, bottom chord bearing supports), their kinds and their
// detection from the truss's connections, which no part declares: written from the roof truss's
// detail code (this part), with only the members it calls.
namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here

    /// <summary>
    /// A detail of a roof truss, held among its entities.
    /// </summary>
    public interface IRoofTrussDetail : IEntity
    {
        /// <summary>
        /// The entity that makes the detail what it is (the keyed truss, the supporter).
        /// </summary>
        IEntity TypeDefiningEntity { get; }

        bool IsLeftEndDetail { get; }

        IRoofTrussDetailProperty Properties { get; set; }
    }

    /// <summary>
    /// Which way a detail faces along its truss.
    /// </summary>
    public enum TrussDetailOrientation
    {
        Left,
        Right
    }

    /// <summary>
    /// A detail (heel, key, bearing support, ...) at one end of a roof truss, held among the truss's entities.
    /// </summary>
    public partial class RoofTrussDetail : EntityBase, IRoofTrussDetail
    {
        internal RoofTrussDetail(DetailTypeBase detailType, IEntity typeDefiningEntity, bool isLeftEndDetail, FPoint location)
        {
            TrussDetailType = detailType;
            TypeDefiningEntity = typeDefiningEntity;
            IsLeftEndDetail = isLeftEndDetail;
            RoofTrussDetailLocation = location;
        }

        /// <summary>
        /// A copy of the detail (its kind, defining entity, end, place and properties).
        /// </summary>
        public RoofTrussDetail(RoofTrussDetail source)
            : this(source.TrussDetailType, source.TypeDefiningEntity, source.IsLeftEndDetail, source.RoofTrussDetailLocation)
        {
            Properties = source.Properties?.Copy();
            VerticalInterferenceWidth = source.VerticalInterferenceWidth;
        }

        public override string EntityName
        {
            get { return GetType().Name; }
        }

        public override string EntityTypeName
        {
            get { return GetType().Name; }
        }

        internal DetailTypeBase TrussDetailType { get; }

        public IEntity TypeDefiningEntity { get; }

        public bool IsLeftEndDetail { get; }

        public bool IsRightEndDetail
        {
            get { return !IsLeftEndDetail; }
        }

        public TrussDetailOrientation TrussDetailOrientation
        {
            get { return IsLeftEndDetail ? TrussDetailOrientation.Left : TrussDetailOrientation.Right; }
        }

        /// <summary>
        /// Where the detail is in plan.
        /// </summary>
        public FPoint RoofTrussDetailLocation { get; }

        public IRoofTrussDetailProperty Properties { get; set; }

        /// <summary>
        /// How deep a key cuts into the keyed truss (the depth its blocks take, less the gap).
        /// </summary>
        public float VerticalInterferenceWidth { get; set; }

        /// <summary>
        /// Whether the two are the same detail: kind, defining entity and end.
        /// </summary>
        internal bool SameDetail(RoofTrussDetail other)
        {
            return other.TrussDetailType.GetType() == TrussDetailType.GetType() && Equals(other.TypeDefiningEntity, TypeDefiningEntity)
                && other.IsLeftEndDetail == IsLeftEndDetail;
        }
    }

    /// <summary>
    /// A key between two trusses: the top truss's key sits on the bottom truss's.
    /// </summary>
    [Serializable]
    internal sealed class KeyDetailType : DetailTypeBase
    {
        internal KeyDetailType(bool topKeyDetail)
        {
            TopKeyDetail = topKeyDetail;
        }

        internal bool TopKeyDetail { get; }

        internal bool BottomKeyDetail
        {
            get { return !TopKeyDetail; }
        }

        internal override string DetailTypeName
        {
            get { return Strings.Text(Strings.ID.Message_TableLabel_KeyDetail); }
        }

        internal override IRoofTrussDetailProperty CreateRoofTrussDetailProperties(IPropertiesContainer<ICommonJobSettings> settingsContainer, Guid entityTypeID)
        {
            return RoofKeyDetailProperties.New();
        }

        internal override IDisplayRoofTrussDetailProperty GetDisplayProperties(IRoofTrussDetailProperty props)
        {
            return new DisplayRoofKeyDetailProperties(props as RoofKeyDetailProperties);
        }

        internal override bool IsInvalidPropertyType(IRoofTrussDetailProperty newProps)
        {
            return !(newProps is RoofKeyDetailProperties);
        }
    }

    /// <summary>
    /// A heel: where the truss's chords meet over its end bearing.
    /// </summary>
    [Serializable]
    internal sealed class HeelDetailType : DetailTypeBase
    {
        internal override string DetailTypeName
        {
            get { return Strings.Text(Strings.ID.Message_TableLabel_HeelDetail); }
        }

        internal override IRoofTrussDetailProperty CreateRoofTrussDetailProperties(IPropertiesContainer<ICommonJobSettings> settingsContainer, Guid entityTypeID)
        {
            return (settingsContainer.CreatePropertiesFromType(typeof(DisplayRoofTrussHeelDetailSettings)) as IRoofTrussDetailSettings).DetailPropertiesType(entityTypeID).Copy();
        }

        internal override IDisplayRoofTrussDetailProperty GetDisplayProperties(IRoofTrussDetailProperty props)
        {
            return new DisplayHeelDetailProperties(props as HeelDetailProperties);
        }

        internal override bool IsInvalidPropertyType(IRoofTrussDetailProperty newProps)
        {
            return !(newProps is HeelDetailProperties);
        }
    }

    /// <summary>
    /// A support under the bottom chord, inside the truss's ends: made for one connection.
    /// </summary>
    [Serializable]
    internal sealed class BottomChordBearingSupportDetailType : DetailTypeBase
    {
        internal BottomChordBearingSupportDetailType(IConnection connection)
        {
            Connection = connection;
        }

        internal IConnection Connection { get; }

        internal override string DetailTypeName
        {
            get { return Strings.Text(Strings.ID.Message_TableLabel_BottomChordBearingSupportDetail); }
        }

        internal override IRoofTrussDetailProperty CreateRoofTrussDetailProperties(IPropertiesContainer<ICommonJobSettings> settingsContainer, Guid entityTypeID)
        {
            return (settingsContainer.CreatePropertiesFromType(typeof(DisplayRoofTrussBottomChordBearingSupportDetailSettings)) as IRoofTrussDetailSettings).DetailPropertiesType(entityTypeID).Copy();
        }

        internal override IDisplayRoofTrussDetailProperty GetDisplayProperties(IRoofTrussDetailProperty props)
        {
            return new DisplayBottomChordBearingSupportDetailProperties(props as BottomChordBearingSupportDetailProperties);
        }

        internal override bool IsInvalidPropertyType(IRoofTrussDetailProperty newProps)
        {
            return !(newProps is BottomChordBearingSupportDetailProperties);
        }
    }

    /// <summary>
    /// No detail: a connection that makes none.
    /// </summary>
    [Serializable]
    internal sealed class DetailTypeNone : DetailTypeBase
    {
        internal override string DetailTypeName
        {
            get { return string.Empty; }
        }

        internal override IRoofTrussDetailProperty CreateRoofTrussDetailProperties(IPropertiesContainer<ICommonJobSettings> settingsContainer, Guid entityTypeID)
        {
            return null;
        }

        internal override IDisplayRoofTrussDetailProperty GetDisplayProperties(IRoofTrussDetailProperty props)
        {
            return null;
        }

        internal override bool IsInvalidPropertyType(IRoofTrussDetailProperty newProps)
        {
            return newProps != null;
        }
    }

    public static class RoofTrussDetailFactory
    {
        /// <summary>
        /// A key detail that stands for the key of the truss given (its top or bottom key, its end by
        /// the orientation) until details are worked out again.
        /// </summary>
        public static IRoofTrussDetail NewKeyDetailPlaceHolder(IRoofTruss keyedTruss, bool topKeyDetail, RoofKeyDetailProperties properties, TrussDetailOrientation orientation)
        {
            RoofTrussDetail detail = new RoofTrussDetail(new KeyDetailType(topKeyDetail), keyedTruss as IEntity, orientation == TrussDetailOrientation.Left, null);
            detail.Properties = properties;
            return detail;
        }
    }

    /// <summary>
    /// Works out a roof truss's details from its connections and keeps them in line with them: a key
    /// where it bears on another roof truss, a heel where a support carries an end, a bottom chord
    /// bearing support where one carries it inside its ends.
    /// </summary>
    internal class RoofTrussDetailDetectionHandler
    {
        /// <summary>
        /// Details go on roof trusses with both chords that the design engine designs.
        /// </summary>
        internal bool ShouldAllowRoofTrussDetailCreation(RoofTrussEntity truss)
        {
            return truss.IsAllowedTC() && truss.IsAllowedBC() && !truss.IsFloor() && !truss.IsDetailRoof;
        }

        internal void RemoveAllRoofTrussDetails(RoofTrussEntity truss)
        {
            foreach (RoofTrussDetail detail in truss.GetTrussDetails().ToList())
            {
                truss.RemoveEntity(detail);
            }
        }

        /// <summary>
        /// The details the connections call for: those the truss does not hold yet (keys and heels
        /// apart from the others) and those it holds already. False when the truss has no chords to
        /// put details on.
        /// </summary>
        internal bool GatherDetailData(RoofTrussEntity truss, IConnectionList connections, out List<RoofTrussDetail> newAuto,
            out List<RoofTrussDetail> keyHeelAuto, out List<RoofTrussDetail> foundExisting)
        {
            newAuto = new List<RoofTrussDetail>();
            keyHeelAuto = new List<RoofTrussDetail>();
            foundExisting = new List<RoofTrussDetail>();
            if (truss.TCPoints.Count < 2 || truss.BCPoints.Count < 2)
            {
                return false;
            }
            List<RoofTrussDetail> existing = truss.GetTrussDetails().ToList();
            float endReach = truss.BCDepth + Units.ToleranceDistance;
            foreach (IConnection connection in connections)
            {
                if (connection.Status == ConnectionStatus.Deleted || connection.Supported != truss || connection.Supporter == null)
                {
                    continue;
                }
                List<Point3D> outline = connection.PolyThing?.ToList();
                if (outline == null || outline.Count == 0)
                {
                    continue;
                }
                FPoint location = new FPoint(outline.Average(point => point.X), outline.Average(point => point.Y));
                bool left = truss.tLineC.StartPoint.DistanceSq(location) <= truss.tLineC.EndPoint.DistanceSq(location);
                FPoint end = left ? truss.BottomLeftHeel.Point2D() : truss.BottomRightHeel.Point2D();
                bool atEnd = outline.Any(point => point.Point2D().Distance(end) <= endReach);

                RoofTrussDetail detail;
                bool keyOrHeel = true;
                if (connection.Supporter is RoofTrussEntity keyedTruss)
                {
                    detail = new RoofTrussDetail(new KeyDetailType(false), keyedTruss, left, location);
                }
                else if (atEnd)
                {
                    detail = new RoofTrussDetail(new HeelDetailType(), connection.Supporter, left, location);
                }
                else
                {
                    detail = new RoofTrussDetail(new BottomChordBearingSupportDetailType(connection), connection.Supporter, left, location);
                    keyOrHeel = false;
                }

                RoofTrussDetail held = existing.FirstOrDefault(candidate => candidate.SameDetail(detail));
                if (held != null)
                {
                    foundExisting.Add(held);
                }
                else if (keyOrHeel)
                {
                    keyHeelAuto.Add(detail);
                }
                else
                {
                    newAuto.Add(detail);
                }
            }
            return true;
        }

        /// <summary>
        /// Takes out the details the connections no longer call for and puts in the new ones with their
        /// properties from the job's settings (all of them again when forced).
        /// </summary>
        internal void MakeUpdatesForNewDetails(RoofTrussEntity truss, List<RoofTrussDetail> newAuto, List<RoofTrussDetail> keyHeelAuto,
            List<RoofTrussDetail> foundExisting, IJobPortalEx jobPortal, bool forceUpdate)
        {
            foreach (RoofTrussDetail detail in truss.GetTrussDetails().ToList())
            {
                if (!foundExisting.Contains(detail))
                {
                    truss.RemoveEntity(detail);
                }
            }
            List<RoofTrussDetail> added = newAuto.Concat(keyHeelAuto).ToList();
            CreateRoofTrussDetailProperties(truss, forceUpdate ? added.Concat(foundExisting).ToList() : added, forceUpdate);
            foreach (RoofTrussDetail detail in added)
            {
                truss.AddEntity(detail);
            }
        }

        /// <summary>
        /// Gives each detail without properties (each of them, when overwriting) the properties of its
        /// kind from the job's settings for the truss's type; a truss in no job keeps them as they are.
        /// </summary>
        internal void CreateRoofTrussDetailProperties(RoofTrussEntity truss, List<RoofTrussDetail> details, bool overwrite)
        {
            IPropertiesContainer<ICommonJobSettings> settings = truss.ContainedInJob ? truss.ContainingJob as IPropertiesContainer<ICommonJobSettings> : null;
            if (settings == null)
            {
                return;
            }
            foreach (RoofTrussDetail detail in details)
            {
                if (detail.Properties == null || overwrite)
                {
                    detail.Properties = detail.TrussDetailType.CreateRoofTrussDetailProperties(settings, truss.Properties.EntityTypeID);
                }
            }
        }
    }

    public partial class RoofTrussEntity : IEntityContainer
    {
        private readonly EntityCollection internalEntities = new EntityCollection();

        /// <summary>
        /// The entities the truss holds (its details).
        /// </summary>
        public EntityCollection InternalEntities
        {
            get { return internalEntities; }
        }

        public bool AddEntity(IEntity entity)
        {
            internalEntities.Add(entity);
            entity.Parent = this;
            EntityAdded(entity);
            return true;
        }

        public bool RemoveEntity(IEntity entity)
        {
            if (!internalEntities.Contains(entity))
            {
                return false;
            }
            internalEntities.Remove(entity);
            EntityRemoved(entity);
            return true;
        }

        public bool AddEntityWithoutSettingParentContainer(IEntity entity)
        {
            if (internalEntities.Contains(entity))
            {
                return false;
            }
            internalEntities.Add(entity);
            return true;
        }

        public IEntity FindClosestOfType(ref HitTestDetail detail)
        {
            return EntityEnumerableUtilities.FindClosestOfType(internalEntities, ref detail);
        }

        /// <summary>
        /// The truss's details.
        /// </summary>
        public IEnumerable<RoofTrussDetail> GetTrussDetails()
        {
            return internalEntities.OfType<RoofTrussDetail>();
        }

        /// <summary>
        /// The first detail at the truss's left end, or null.
        /// </summary>
        public RoofTrussDetail LeftRoofTrussDetail
        {
            get { return GetTrussDetails().FirstOrDefault(detail => detail.IsLeftEndDetail); }
        }

        /// <summary>
        /// Whether the detail is a key whose other truss is this one.
        /// </summary>
        public bool IsSiblingKeyDetail(RoofTrussDetail detail)
        {
            return detail != null && detail.TrussDetailType is KeyDetailType && ReferenceEquals(detail.TypeDefiningEntity, this);
        }

        private RoofTrussDetailDetectionHandler GetRoofTrussDetailDetectionHandler()
        {
            return new RoofTrussDetailDetectionHandler();
        }
    }
}
