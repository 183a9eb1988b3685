/*
 * Sets up the unfactored snow zone for roof plans: a line ID enum for its fill, a singleton zone
 * type supplying description, fill mask and drawing placement, a serializable zone entity and a
 * factory. The factory's CreateRoofZones turns each roof envelope polygon into one entity holding
 * one UnfactoredSnowPressureCase at the factory's value, so every zone from one factory carries
 * the same value. The entity registers the line ID enum and default colors with Types. The zone
 * type's mask refers to the same SnowZone family and Zone ID.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;

using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using LormeNix.DisplayProperties;

namespace Daldaren.LoadingStandards.UnfactoredSnow
{
    /// <summary>
    /// An enumeration of line id's that this pressure zone is responsible for drawing
    /// These will be logged directly to the database, so should not be moved or re-ordered without 
    /// migration across all clients.
    /// </summary>
    public enum UnfactoredSnowZoneLineID
    {
        /// <summary>
        /// The "zone pattern" hatch
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.PressureZone_UNFACTORED_SNOW_Name)]
        [Daldaren.ServiceInterfaces.ValidViewTypeAttribute(Daldaren.Shared.ViewType.FCVW_RoofPlanSimple | Daldaren.Shared.ViewType.FCVW_RoofPlanDetailed | Daldaren.Shared.ViewType.FCVW_PrintOut_RPSimple | Daldaren.Shared.ViewType.FCVW_PrintOut_RPDetailed)]
        Zone = 1,
    }

    #region UnfactoredSnowZoneType
    /// <summary>
    /// Singleton zone type; UnfactoredSnowPressureCase.PressureZoneType returns this instance.
    /// </summary>
    internal sealed class UnfactoredSnowZoneType : PressureZoneType
    {
        // Singleton reference
        private static readonly UnfactoredSnowZoneType pressureZoneType = new UnfactoredSnowZoneType();

        public static IPressureZoneType GetInstance()
        {
            return pressureZoneType;
        }

        private UnfactoredSnowZoneType()
        {
        }

        public override bool IsOverhangPressureZoneType
        {
            get { return false; }
        }

        public override string Description
        {
            get
            {
                return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.GSMenu_Snow_UnfactoredZone);
            }
        }

        public override Shared.Mask ZoneFillMask
        {
            get
            {
                // Pairs the SnowZone family with the Zone line ID, the same pair that
                // RegisterLocalMaskEnums registers with colors.
                return ServiceInterfaces.Types.MaskDetail(FamilyType.SnowZone, UnfactoredSnowZoneLineID.Zone);
            }
        }

        /// <summary>
        /// True places this zone's drawing above the roof planes.
        /// </summary>
        protected override bool ShouldDrawAboveRoofPlanes
        {
            get { return true; }
        }

    }
    #endregion UnfactoredSnowZone

    #region UnfactoredSnowZoneEntity
    [Serializable]
    internal sealed class UnfactoredSnowZoneEntity : SnowZoneEntity
    {
        #region IDesignEntity members

        public UnfactoredSnowZoneEntity(Polygon3DImmutable polygon, IPressureCase[] pressureCases, EntityCollection supporters)
            : base(polygon, pressureCases, supporters)
        {
        }

        private UnfactoredSnowZoneEntity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override DisplayPropertiesBase GetDisplayProperties()
        {
            // A new properties object is created on each call from the current polygon area.
            return (new DisplayUnfactoredSnowZoneProperties(this.Polygon.Area));
        }
        #endregion IDesignEntity

        #region IEntity Delegate Overrides

        public override bool RegisterLocalMaskEnums()
        {

            // Registers the enum for the SnowZone family so the Zone ID used in ZoneFillMask can
            // be resolved.
            Types.RegisterEntityEnum(FamilyType.SnowZone, typeof(UnfactoredSnowZoneLineID));

            // Gives the Zone line DarkBlue and Purple as its default colors, with null for the
            // last argument.
            Types.RegisterDefaultColorStyle(FamilyType.SnowZone, UnfactoredSnowZoneLineID.Zone, Color.DarkBlue, Color.Purple, null);

            return true;
        }
        #endregion
    }
    #endregion UnfactoredSnowZoneEntity

    #region UnfactoredSnowZoneFactory
    /// <summary>
    /// Creates design entities for each top plane envelope
    /// </summary>
    public class UnfactoredSnowZoneFactory : PressureZoneEntityFactory<SnowZoneEntity>
    {
        /// <summary>
        /// Fixed at construction and copied into every pressure case the factory creates.
        /// </summary>
        private float pressureValue;

        public UnfactoredSnowZoneFactory(float pressureValue)
            : base()
        {
            this.pressureValue = pressureValue;
        }

        #region public properties
        /// <summary>
        /// Unfactored snow pressure
        /// </summary>
        public float PressureValue
        {
            get { return pressureValue; }
        }
        #endregion

        protected override System.Collections.Generic.IEnumerable<SnowZoneEntity> CreateRoofZones(System.Collections.Generic.IEnumerable<IRoofEnvelopePolygon> envelopePolygons)
        {
            System.Collections.Generic.List<SnowZoneEntity> entities = new System.Collections.Generic.List<SnowZoneEntity>();

            foreach (IRoofEnvelopePolygon envelopePolygon in envelopePolygons)
            {
                // The envelope polygon is used for both the case and the entity. A null polygon
                // throws ArgumentNullException here, before any entity is built.
                UnfactoredSnowPressureCase pressureCase = new UnfactoredSnowPressureCase(envelopePolygon.Polygon, this.PressureValue);
                UnfactoredSnowZoneEntity entity = new UnfactoredSnowZoneEntity(envelopePolygon.Polygon, new UnfactoredSnowPressureCase[] { pressureCase }, envelopePolygon.Supporters);
                entities.Add(entity);
            }
            // One entity per envelope, in input order; an empty input returns an empty list.
            return entities;
        }
    }
    #endregion
}
