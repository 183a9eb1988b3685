using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable()]
    public class PropertiesPlaneRoof : PropertiesPlane
    {
        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PropertiesPlaneRoof()
        {
            // The base constructor runs first, so this assignment overrides whatever plane type it
            // set.
            Type = PlaneType.Roof;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public PropertiesPlaneRoof(PropertiesPlane p)
            : base(p)
        {
            // The copy keeps every value from the source except the type, which is forced to Roof.
            Type = PlaneType.Roof;
        }

        #endregion

        #region CreateCopy

        /// <summary>
        /// Duplicate the properties so that we can make changes
        /// </summary>
        public override PropertiesPlane CreateCopy()
        {
            // Returns a roof copy so callers editing the duplicate never touch this instance.
            return new PropertiesPlaneRoof(this);
        }

        #endregion

        #region InitializeDefaultValues

        /// <summary>
        /// Set initial values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Base defaults run first; the type is set again afterwards so a reset can't leave a
            // non-roof type.
            base.InitializeDefaultValues();

            Type = PlaneType.Roof;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Holds the serialization data</param>
        /// <param name="context">The serialization stream's destination context.</param>
        private PropertiesPlaneRoof(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
