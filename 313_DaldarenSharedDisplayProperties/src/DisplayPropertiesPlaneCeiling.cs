/*
 * Wraps a plane's properties as the ceiling variant of a displayable plane and exposes it as job
 * settings. Every constructor and GetBaseProperties set the wrapped properties' Type to Ceiling,
 * so the plane type stays Ceiling whichever path created or read the object. The display names are
 * fixed text, the settings fall under the Planes default category, and a fixed settings identifier
 * is reported.
 */
using System;
using System.ComponentModel;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Utilities;
using LormeNix.Engineering.BuildingCode;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Settings;
using Daldaren.Units.UnitDisplayTypes;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Interfaces.Properties;
using Daldaren.Shared.Properties;
using Daldaren.Shared.Forms.DisplayPropertiesForms;
using Daldaren.Shared.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable()]
    public class DisplayPropertiesPlaneCeiling : DisplayPropertiesPlane, IJobSettings
    {
        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DisplayPropertiesPlaneCeiling()
        {
            properties.Type = PlaneType.Ceiling;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public DisplayPropertiesPlaneCeiling(PropertiesPlane p) : this(p, null) { }

        /// <summary>
        /// The base constructor runs first with the properties and building code, and the type is
        /// forced afterwards. The one-argument overload calls this constructor with a null building
        /// code.
        /// </summary>
        public DisplayPropertiesPlaneCeiling(PropertiesPlane p, IBuildingCode buildingCode)
            : base(p, buildingCode)
        {
            properties.Type = PlaneType.Ceiling;
        }

        #endregion

        #region TextualProperties

        /// <summary>
        /// DisplayPropertyName
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return "Ceiling";
            }
        }

        /// <summary>
        /// DisplayPropertyTypeName
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return "Ceiling";
            }
        }
        #endregion

        #region GetBaseProperties

        /// <summary>
        /// Type is set again on every call, so the wrapped properties object is returned marked as
        /// Ceiling even if its type was changed after construction.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            properties.Type = PlaneType.Ceiling;

            return properties;
        }

        #endregion

        #region SettingDefaultCategory

        public override SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.Planes; }
        }

        #endregion

        #region SettingsID

        [Browsable(false)]
        public Guid SettingsID
        {
            // A new Guid is parsed from the same constant on each read, so every instance reports
            // the same identifier.
            get { return new Guid("7AE524F2-7DE4-48e0-800F-5B25A332CE4C"); }
        }
        #endregion
    }
}
