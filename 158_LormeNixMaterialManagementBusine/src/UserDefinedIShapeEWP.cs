#region

using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Data.SqlTypes;

#endregion

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Engineered-wood I-joist that adds a series and always starts with internal-only design
    /// usage.
    /// </summary>
    [Serializable]
    public class UserDefinedIShapeEWP : UserDefinedIShape, IIShapeEWP
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedIShapeEWP"/> class.
        /// </summary>
        public UserDefinedIShapeEWP()
        {            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedIShapeEWP"/> class.
        /// </summary>
        /// <param name="newId">The new id.</param>
        /// <param name="name">The name.</param>
        /// <param name="materialCategoriesId">The materialCategoriesId.</param>
        /// <param name="materialPropertyIds">The materialPropertyIds.</param>
        public UserDefinedIShapeEWP(Guid newId, string name, Guid materialCategoriesId, System.Collections.Generic.IEnumerable<Guid> materialPropertyIds = null)
            : base(newId, name, materialCategoriesId, materialPropertyIds)
        {            
            this.AddStandardProperty(MaterialProperty.Series);
            // Runs after the base constructor has set DefaultUsage, so InternalOnly is the value
            // the object ends up with.
            DesignUsage = DesignUsage.InternalOnly;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedIShapeEWP"/> class.
        /// </summary>
        /// <param name="materialsId">The materials id.</param>
        /// <param name="name">The name.</param>
        /// <param name="isObsolete">if set to <c>true</c> [is obsolete].</param>
        /// <param name="timeStamp">The time stamp.</param>
        /// <param name="width">The width.</param>
        /// <param name="depth">The depth.</param>
        /// <param name="grade">The grade.</param>
        /// <param name="weight">The weight.</param>
        /// <param name="treatment">The treatment.</param>
        /// <param name="flangeDepth">The flange depth.</param>
        /// <param name="webThickness">The web thickness.</param>
        /// <param name="series">The series.</param>
        /// <param name="materialCategoriesId">The materialCategoriesId.</param>
        public UserDefinedIShapeEWP(Guid materialsId, string name, string description, Guid? imagesID, object image, Guid materialCategoriesId, 
                                bool isObsolete, SqlBinary timeStamp, float width, float depth, string grade, float weight, string treatment, 
                                float flangeDepth, float webThickness, string series, float maxLength)
            : base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp, width, depth, grade, weight, treatment, flangeDepth, webThickness, maxLength)
        {
            this.AddStandardProperty(MaterialProperty.Series, series);
            // Same override as the other constructor; any stored usage is replaced with
            // InternalOnly here.
            DesignUsage = DesignUsage.InternalOnly;
        }

        /// <summary>
        /// Gets the type of the material.
        /// </summary>
        /// <value>The type of the material.</value>
        public override MaterialClassType MaterialClassType
        {
            get
            {
                return MaterialClassType.IShapeEWP;
            }
        }

        /// <summary>
        /// Gets or sets the series.
        /// </summary>
        public string Series
        {
            get { return this.GetPropertyValue<string>(MaterialProperty.Series); }
            set { this.SetPropertyValue(MaterialProperty.Series, "Series", value); }
        }

        /// <summary>
        /// A user-defined I-joist has no parent materials, so this returns null and not an empty
        /// list; callers must check for null.
        /// </summary>
        System.Collections.Generic.IList<IMaterial> IMemberMaterial.ParentMaterials
        {
            get { return null; }
        }

        /// <summary>
        /// The material is its own base, unlike lumber, which can point back to the library entry
        /// it was copied from.
        /// </summary>
        IMaterial IMemberMaterial.BaseMaterial()
        {
            return this;
        }

        /// <summary>
        /// Gets the width for manufacturing.
        /// </summary>
        /// <value>The width for manufacturing.</value>
        public float ManufactureWidth
        {
            get { return Width; }
        }

        /// <summary>
        /// Gets the depth for manufacturing.
        /// </summary>
        /// <value>The depth for manufacturing.</value>
        public float ManufactureDepth
        {
            get { return Depth; }
        }

        /// <summary>
        /// Gets the design width.
        /// </summary>
        /// <value>The design width.</value>
        float IHasDesignDimensions.DesignWidth
        {
            // Design dimensions are the same as the stored width and depth; no separate design
            // values are kept for this type.
            get { return Width; }
        }

        /// <summary>
        /// Gets the design depth.
        /// </summary>
        /// <value>The design depth.</value>
        float IHasDesignDimensions.DesignDepth
        {
            get { return Depth; }

        }

        /// <summary>
        /// Copies from a library I-shape field by field. Anything else falls back to the base copy,
        /// which needs a matching class type.
        /// </summary>
        public override bool CopyPropertiesFrom(IMaterial material)
        {
            // Tests for IShape, not IShapeEWP, and then also needs the IShapeEWP interface; both
            // must hold for the field-by-field copy.
            if (material.MaterialClassType == MaterialClassType.IShape)
            {
                IShapeEWP eWP = material as IShapeEWP;

                if (eWP != null)
                {
                    this.Depth = eWP.Depth;
                    this.Description = eWP.Description;
                    // Design usage is reset to DefaultUsage instead of copied, which undoes the
                    // InternalOnly value set by the constructors.
                    this.DesignUsage = LormeNix.MaterialManagement.BusinessInterfaces.DesignUsage.DefaultUsage;
                    this.Grade = eWP.Grade;
                    this.FlangeDepth = eWP.FlangeDepth;
                    this.MassPerUnitLength = eWP.MassPerUnitLength;
                    this.Series = eWP.Series;
                    this.Treatment = eWP.Treatment;
                    this.WebThickness = eWP.WebThickness;
                    this.Width = eWP.Width;
                    this.Depth = eWP.Depth;
                    this.MaxLength = eWP.MaxLength;
                    return true;
                }
            }
            return base.CopyPropertiesFrom(material);
        }
    }
}
