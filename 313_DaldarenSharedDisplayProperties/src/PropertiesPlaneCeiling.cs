using System;
using System.Runtime.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Utilities;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Settings;
using Daldaren.Units.UnitDisplayTypes;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable()]
    public class PropertiesPlaneCeiling : PropertiesPlane
    {
        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PropertiesPlaneCeiling()
        {
            // The base constructor runs first, so this assignment overrides whatever plane type it
            // set.
            Type = PlaneType.Ceiling;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public PropertiesPlaneCeiling(PropertiesPlane p)
            : base(p)
        {
            // The copy keeps every value from the source except the type, which is forced to
            // Ceiling even when copying a roof plane.
            Type = PlaneType.Ceiling;
        }

        #endregion

        #region CreateCopy

        /// <summary>
        /// Duplicate the properties so that we can make changes
        /// </summary>
        public override PropertiesPlane CreateCopy()
        {
            // Returns a ceiling copy so callers editing the duplicate never touch this instance.
            return new PropertiesPlaneCeiling(this);
        }

        #endregion

        #region InitializeDefaultValues

        /// <summary>
        /// Set initial values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Base defaults run first; the type is set again afterwards so a reset can't leave a
            // non-ceiling type.
            base.InitializeDefaultValues();

            Type = PlaneType.Ceiling;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Holds the serialization data</param>
        /// <param name="context">The serialization stream's destination context.</param>
        private PropertiesPlaneCeiling(SerializationInfo info, StreamingContext context)
        {
            // All field values come from the serialized data; the type is not forced here, so it
            // is whatever was stored.
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
