#region

using System;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.UI.Variables;
using LormeNix.Foundation.Units;

#endregion

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// User-defined I-shaped member whose dimensions, grade, treatment and usage are stored as
    /// named property values rather than fields, so each accessor reads and writes the shared value
    /// list.
    /// </summary>
    [Serializable]
    public class UserDefinedIShape : UserDefinedMaterial, IUserdefinedIShape
    {
        /// <summary>
        /// Format for a resource key built from a DesignUsage value; nothing in this class applies
        /// it.
        /// </summary>
        private const string _designUsageResourceFormat = "DesignUsage_{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedIShape"/> class.
        /// </summary>
        public UserDefinedIShape()
        {            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedIShape"/> class.
        /// </summary>
        /// <param name="newId">The new id.</param>
        /// <param name="name">The name.</param>
        /// <param name="materialCategoriesId">The materialCategoriesId.</param>
        /// <param name="materialPropertyIds">The materialPropertyIds.</param>
        public UserDefinedIShape(Guid newId, string name, Guid materialCategoriesId, System.Collections.Generic.IEnumerable<Guid> materialPropertyIds = null)
            : base(newId, name, materialCategoriesId, materialPropertyIds)
        {            
            // Registers each property as standard with an empty value, so later setters find an
            // entry to write; SetPropertyValue does nothing when no entry exists.
            this.AddStandardProperty(MaterialProperty.Width);
            this.AddStandardProperty(MaterialProperty.Depth);
            this.AddStandardProperty(MaterialProperty.Grade);
            this.AddStandardProperty(MaterialProperty.Weight);
            this.AddStandardProperty(MaterialProperty.Treatment);
            this.AddStandardProperty(MaterialProperty.FlangeDepth);
            this.AddStandardProperty(MaterialProperty.WebThickness);
            // Design usage starts at DefaultUsage here, and subclasses overwrite it after this
            // constructor finishes.
            this.AddStandardProperty(MaterialProperty.DesignUsage, DesignUsage.DefaultUsage);
            this.AddStandardProperty(MaterialProperty.MaxLength);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedIShape"/> class.
        /// </summary>
        /// <param name="materialsId">The materials id.</param>
        /// <param name="name">The name.</param>
        /// <param name="isObsolete">if set to <c>true</c> [is obsolete].</param>
        /// <param name="timeStamp">The time stamp.</param>
        /// <param name="width">The width.</param>
        /// <param name="depth">The depth.</param>
        /// <param name="weight">The weight.</param>
        /// <param name="grade">The grade.</param>
        /// <param name="treatment">The treatment.</param>
        /// <param name="materialCategoriesId">The materialCategoriesId.</param>
        public UserDefinedIShape(Guid materialsId, string name, string description, Guid? imagesID, object image, 
                                 Guid materialCategoriesId, bool isObsolete, SqlBinary timeStamp,
            float width, float depth, string grade, float weight, string treatment, float flangeDepth, float webThickness, float maxLength)
            : base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp)
        {
            // Numbers are stored as invariant-culture strings, so a stored value such as 3.5
            // always reads back the same whatever the current culture is.
            this.AddStandardProperty(MaterialProperty.Width, width);
            this.AddStandardProperty(MaterialProperty.Depth, depth);
            this.AddStandardProperty(MaterialProperty.Grade, grade);
            this.AddStandardProperty(MaterialProperty.Weight, weight);
            this.AddStandardProperty(MaterialProperty.Treatment, treatment);
            this.AddStandardProperty(MaterialProperty.FlangeDepth, flangeDepth);
            this.AddStandardProperty(MaterialProperty.WebThickness, webThickness);
            // The stored-record constructor takes no design usage argument, so it always starts at
            // DefaultUsage.
            this.AddStandardProperty(MaterialProperty.DesignUsage, DesignUsage.DefaultUsage);
            this.AddStandardProperty(MaterialProperty.MaxLength, maxLength);
        }

        /// <summary>
        /// Gets the type of the material.
        /// </summary>
        /// <value>The type of the material.</value>
        public override MaterialClassType MaterialClassType
        {
            get
            {
                return MaterialClassType.UserDefinedIShape;
            }
        }

        /// <summary>
        /// Gets or sets the width in Inches.
        /// </summary>
        public float Width
        {
            // Reads back 0 when the stored value is an empty string, for example on a new material
            // whose width was never set.
            get { return this.GetPropertyValue<float>(MaterialProperty.Width); }
            set { this.SetPropertyValue(MaterialProperty.Width, "Width", value); }
        }

        /// <summary>
        /// Gets or sets the depth in Inches.
        /// </summary>
        public float Depth
        {
            get { return this.GetPropertyValue<float>(MaterialProperty.Depth); }
            set { this.SetPropertyValue(MaterialProperty.Depth, "Depth", value); }
        }

        /// <summary>
        /// Gets or sets the weight in Pounds Per Foot.
        /// </summary>
        public float MassPerUnitLength
        {
            get { return this.GetPropertyValue<float>(MaterialProperty.Weight); }
            // The change notification names this property, while the value is stored under the
            // Weight property.
            set { this.SetPropertyValue(MaterialProperty.Weight, "MassPerUnitLength", value); }
        }

        /// <summary>
        /// Gets or sets the grade.
        /// </summary>
        public string Grade
        {
            get { return this.GetPropertyValue<string>(MaterialProperty.Grade); }
            set { this.SetPropertyValue(MaterialProperty.Grade, "Grade", value); }
        }

        /// <summary>
        /// Gets or sets the flange depth in Inches.
        /// </summary>
        /// <value>The flange depth.</value>
        public float FlangeDepth
        {
            get { return this.GetPropertyValue<float>(MaterialProperty.FlangeDepth); }
            set { this.SetPropertyValue(MaterialProperty.FlangeDepth, "FlangeDepth", value); }
        }

        /// <summary>
        /// Gets or sets the web thickness in Inches.
        /// </summary>
        /// <value>The web thickness.</value>
        public float WebThickness
        {
            get { return this.GetPropertyValue<float>(MaterialProperty.WebThickness); }
            set { this.SetPropertyValue(MaterialProperty.WebThickness, "WebThickness", value); }
        }

        /// <summary>
        /// Gets or sets the treatment.
        /// </summary>
        public string Treatment
        {
            get { return this.GetPropertyValue<string>(MaterialProperty.Treatment); }
            set { this.SetPropertyValue(MaterialProperty.Treatment, "Treatment", value); }
        }

        /// <summary>
        /// Gets or sets the maximum length in Inches.
        /// </summary>
        public float MaxLength
        {
            get { return this.GetPropertyValue<float>(MaterialProperty.MaxLength); }
            set { this.SetPropertyValue(MaterialProperty.MaxLength, "MaxLength", value); }
        }

        /// <summary>
        /// Gets the nominal width in inches.
        /// </summary>
        /// <value>The width in inches.</value>
        public float NominalWidth { get { return Width; } }

        /// <summary>
        /// Gets the nominal depth in inches.
        /// </summary>
        /// <value>The depth in inches.</value>
        public float NominalDepth { get { return Depth; } }

        /// <summary>
        /// Gets or sets the end usages of member.
        /// </summary>
        /// <value>The end usages.</value>
        public DesignUsage DesignUsage
        {
            // An empty stored value gives the enum's default member; a non-empty one is parsed by
            // name, ignoring case.
            get { return this.GetPropertyValue<DesignUsage>(MaterialProperty.DesignUsage); }
            // The setter is protected so that only subclasses pick the usage, as the EWP class
            // does in its constructors.
            protected set { this.SetPropertyValue(MaterialProperty.DesignUsage, "DesignUsage", value); }
        }
        /// <summary>
        /// Gets the name of the design usage display.
        /// </summary>
        /// <value>The name of the design usage display.</value>
        public string DesignUsageName
        {
            get
            {
                // Label shown to users for the current design usage value, not the raw enum name.
                return LormeNix.Foundation.UI.Converters.EnumToDisplayConverter.ToDisplayString(DesignUsage);
            }
        }

    }
}
