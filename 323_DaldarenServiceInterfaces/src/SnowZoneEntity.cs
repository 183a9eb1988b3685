/*
 * Defines an abstract snow-load zone that adds no data of its own to PressureZoneEntity and only
 * fixes how the zone identifies itself. It gives a localized display name, the SnowZone family
 * type and an icon resource name, while all geometry, pressure cases and supporters stay with the
 * base class.
 */
using System;
using Daldaren.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Material;
using Daldaren.Utility;

namespace Daldaren.ServiceInterfaces
{
    #region class SnowZoneEntity
    /// <summary>
    /// Class defines a snow zone placedEntities that
    /// contains the information about the zone.
    /// </summary>
    [Serializable]
    public abstract class SnowZoneEntity : PressureZoneEntity
    {
        #region constructors

        /// <summary>
        /// Hands the polygon, pressure cases and supporters to the base constructor unchanged.
        /// </summary>
        protected SnowZoneEntity(Polygon3DImmutable polygon, IPressureCase[] pressureCases, EntityCollection supporters)
            : base(polygon, pressureCases, supporters)
        {
        }
        #endregion //constructors

        #region serialization
        /// <summary>
        /// Deserialization constructor; it only forwards to the base, since this class holds no
        /// fields to restore.
        /// </summary>
        protected SnowZoneEntity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        #endregion serialization

        #region properties

        /// <summary>
        /// EntityName and EntityTypeName return the same localized string.
        /// </summary>
        public override string EntityName
        {
            get { return Strings.Text(Strings.ID.MRWallApplySnowArea); }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.MRWallApplySnowArea); }
        }
				
		/// <summary>
		/// Marks entities of every subclass as the SnowZone family.
		/// </summary>
		protected override FamilyType FamilyType
		{
			get { return FamilyType.SnowZone; }
		}

		protected override string FamilyTypeImageLocalName
		{
		  get { return "analysisanddesign.enterSnowZoneMode.ico"; }
		}

		#endregion // properties

	}
	#endregion //class SnowZoneEntity
}
