/*
 * Models a user-defined C-shaped section whose dimensions and attributes live as standard material
 * properties held by the base UserDefinedMaterial, not in fields of this class. Each typed
 * property reads and writes its entry through GetPropertyValue and SetPropertyValue, passing the
 * name under which the change is raised. Both constructors register the same nine properties and
 * fix DesignUsage to DesignUsage.None. The second constructor also seeds the other eight from its
 * arguments.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.CommonResources;
using LormeNix.Foundation.UI.Converters;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class UserDefinedCShape : UserDefinedMaterial, IUserdefinedCShape
    {
        private const string _designUsageResourceFormat = "DesignUsage_{0}";

        public UserDefinedCShape() : base() { }

        /// <summary>
        /// Registers the nine standard properties without values, apart from DesignUsage, which
        /// starts at None. materialPropertyIds is handed to the base constructor unchanged.
        /// </summary>
        public UserDefinedCShape(Guid newId, string name, Guid materialCategoriesId, IEnumerable<Guid> materialPropertyIds = null)
            : base(newId, name, materialCategoriesId, materialPropertyIds)
        {
            this.AddStandardProperty(MaterialProperty.Width);
            this.AddStandardProperty(MaterialProperty.Depth);
            this.AddStandardProperty(MaterialProperty.Grade);
            this.AddStandardProperty(MaterialProperty.Weight);
            this.AddStandardProperty(MaterialProperty.Treatment);
            this.AddStandardProperty(MaterialProperty.FlangeDepth);
            this.AddStandardProperty(MaterialProperty.WebThickness);
            this.AddStandardProperty(MaterialProperty.DesignUsage, DesignUsage.None);
            this.AddStandardProperty(MaterialProperty.MaxLength);
        }

        /// <summary>
        /// Takes stored values for every property except DesignUsage, which is registered as None.
        /// The weight argument lands under Weight and is read back as MassPerUnitLength.
        /// </summary>
        public UserDefinedCShape(Guid materialsId, string name, string description, Guid? imagesID, Object image
                          , Guid materialCategoriesId, bool isObsolete, SqlBinary timeStamp, float width, float depth, string grade, float weight
                          , string treatment, float flangeDepth, float webThickness, float maxLength)
            : base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp)
        {
            this.AddStandardProperty(MaterialProperty.Width, width);
            this.AddStandardProperty(MaterialProperty.Depth, depth);
            this.AddStandardProperty(MaterialProperty.Grade, grade);
            this.AddStandardProperty(MaterialProperty.Weight, weight);
            this.AddStandardProperty(MaterialProperty.Treatment, treatment);
            this.AddStandardProperty(MaterialProperty.FlangeDepth, flangeDepth);
            this.AddStandardProperty(MaterialProperty.WebThickness, webThickness);
            this.AddStandardProperty(MaterialProperty.DesignUsage, DesignUsage.None);
            this.AddStandardProperty(MaterialProperty.MaxLength, maxLength);
        }

        public override MaterialClassType MaterialClassType
        {
            // A fixed type tag that sets this class apart from the other material class types.
            get { return MaterialClassType.UserDefinedCShape; }
        }

        public Single Width
        {
            // Reads the Width entry held by the base material; nothing is cached in this class, so
            // each read goes through GetPropertyValue.
            get { return GetPropertyValue<Single>(MaterialProperty.Width); }
            set { SetPropertyValue<Single>(MaterialProperty.Width, "Width", value); }
        }

        public Single Depth
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Depth); }
            set { SetPropertyValue<Single>(MaterialProperty.Depth, "Depth", value); }
        }

        /// <summary>
        /// Stored under the Weight property and raised with the change name "MassPerUnitLength".
        /// </summary>
        public Single MassPerUnitLength
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Weight); }
            set { SetPropertyValue<Single>(MaterialProperty.Weight, "MassPerUnitLength", value); }
        }

        public String Grade
        {
            get { return GetPropertyValue<String>(MaterialProperty.Grade); }
            // Grade and Treatment are the two text entries; every other dimension here is stored
            // as a Single.
            set { SetPropertyValue<String>(MaterialProperty.Grade, "Grade", value); }
        }

        public Single FlangeDepth
        {
            get { return GetPropertyValue<Single>(MaterialProperty.FlangeDepth); }
            set { SetPropertyValue<Single>(MaterialProperty.FlangeDepth, "FlangeDepth", value); }
        }

        public Single WebThickness
        {
            get { return GetPropertyValue<Single>(MaterialProperty.WebThickness); }
            set { SetPropertyValue<Single>(MaterialProperty.WebThickness, "WebThickness", value); }
        }

        public String Treatment
        {
            get { return GetPropertyValue<String>(MaterialProperty.Treatment); }
            set { SetPropertyValue<String>(MaterialProperty.Treatment, "Treatment", value); }
        }

        public Single MaxLength
        {
            get { return GetPropertyValue<Single>(MaterialProperty.MaxLength); }
            // MaxLength is registered last in both constructors, after DesignUsage.
            set { SetPropertyValue<Single>(MaterialProperty.MaxLength, "MaxLength", value); }
        }

        public Single NominalWidth
        {
            // Returned straight from Width with no separate storage, so changing Width also
            // changes NominalWidth.
            get { return Width; }
        }

        public Single NominalDepth
        {
            // Mirrors Depth, with no stored value of its own.
            get { return Depth; }
        }

        public DesignUsage DesignUsage
        {
            get { return this.GetPropertyValue<DesignUsage>(MaterialProperty.DesignUsage); }
            // The setter is protected, so outside code sees DesignUsage as read-only. Only derived
            // classes can move it away from the None set by the constructors.
            protected set { this.SetPropertyValue<DesignUsage>(MaterialProperty.DesignUsage, "DesignUsage", value); }
        }

        public string DesignUsageName
        {
            get
            {
                // The display text is produced from the current DesignUsage on each read, so it
                // follows any change to that value.
                return EnumToDisplayConverter.ToDisplayString(this.DesignUsage);
            }
        }
    }
}
