#region

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Data.SqlTypes;

#endregion

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// User-defined lumber with separate design dimensions, a species code and long name, and links
    /// to the library materials it came from.
    /// </summary>
    [Serializable]
    public sealed class UserDefinedLumber : UserDefinedRectangular, IUserDefinedLumber
    {
        /// <summary>
        /// The Associate attribute marks the parent list for the entity framework's relationship
        /// handling; it holds the library material this was copied from.
        /// </summary>
        [Associate(true)]
        private readonly IList<IMaterial> _parentMaterials = new EntityCollection<IMaterial>();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedLumber"/> class.
        /// </summary>
        public UserDefinedLumber()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedLumber"/> class.
        /// </summary>
        /// <param name="newId">The new id.</param>
        /// <param name="name">The name.</param>
        /// <param name="materialCategoriesId">The materialCategoriesId.</param>
        /// <param name="materialPropertyIds">The materialPropertyIds.</param>
        public UserDefinedLumber(Guid newId, string name, Guid materialCategoriesId, System.Collections.Generic.IEnumerable<Guid> materialPropertyIds = null)
            : base(newId, name, materialCategoriesId, materialPropertyIds)
        {            
            this.AddStandardProperty(MaterialProperty.DesignWidth);
            this.AddStandardProperty(MaterialProperty.DesignDepth);
            this.AddStandardProperty(MaterialProperty.Series);
            this.AddStandardProperty(MaterialProperty.Species);
            // New lumber defaults to truss-and-frame use, unlike the EWP class, which forces
            // internal-only.
            this.DesignUsage = DesignUsage.TrussAndFrameUse;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedLumber"/> class.
        /// </summary>
        public UserDefinedLumber(Guid materialsId, Guid materialCategoriesId, string name, string description, Guid? imagesID, object image, string speciesLongName,
            string species, string grade, string size, string condition, string treatment, float nominalWidth,
            float nominalDepth, float actualWidth, float actualDepth, float designWidth, float designDepth,
            float weight, bool isObsolete, DesignUsage designUsage, SqlBinary timestamp, float maxLength, bool canBeRotated)
            : base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timestamp, nominalWidth, nominalDepth, actualWidth, actualDepth, weight, grade, treatment, condition, size, maxLength, canBeRotated)
        {
            this.AddStandardProperty(MaterialProperty.DesignWidth, designWidth);
            this.AddStandardProperty(MaterialProperty.DesignDepth, designDepth);
            // The species long name is stored under the Series property, so SpeciesLongName and
            // IHasSeries.Series read the same value.
            this.AddStandardProperty(MaterialProperty.Series, speciesLongName);
            this.AddStandardProperty(MaterialProperty.Species, species);
            DesignUsage = designUsage;
        }

        /// <summary>
        /// Gets the type of the material.
        /// </summary>
        /// <value>The type of the material.</value>
        public override MaterialClassType MaterialClassType { get { return MaterialClassType.UserDefinedLumber; } }

        /// <summary>
        /// Gets the parent materials.
        /// </summary>
        /// <value>The parent materials.</value>
        public IList<IMaterial> ParentMaterials
        {
            get { return _parentMaterials; }
        }


        /// <summary>
        /// Returns the material from which we copied.
        /// </summary>
        public IMaterial BaseMaterial()
        {
            // Gives the first parent if there is one, otherwise this material, so it never returns
            // null.
            return _parentMaterials.FirstOrDefault() ?? (IMaterial)this;
        }

        /// <summary>
        /// Gets or sets the design width.
        /// </summary>
        /// <value>The design width.</value>
        public float DesignWidth
        {
            get { return this.GetPropertyValue<float>(MaterialProperty.DesignWidth); }
            set { this.SetPropertyValue(MaterialProperty.DesignWidth, "DesignWidth", value); }
        }

        /// <summary>
        /// Gets or sets the design depth.
        /// </summary>
        /// <value>The design depth.</value>
        public float DesignDepth
        {
            get { return this.GetPropertyValue<float>(MaterialProperty.DesignDepth); }
            set { this.SetPropertyValue(MaterialProperty.DesignDepth, "DesignDepth", value); }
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
        /// Gets or sets the species long name.
        /// </summary>
        /// <value>The species long name.</value>
        public string SpeciesLongName
        {
            get { return this.GetPropertyValue<string>(MaterialProperty.Series); }
            // Writes the Series property, but the change event is raised as "SpeciesLongName".
            set { this.SetPropertyValue(MaterialProperty.Series, "SpeciesLongName", value); }
        }

        string IHasSeries.Series
        {
            get { return SpeciesLongName; }
        }

        /// <summary>
        /// Gets the Species (abbreviated name)
        /// </summary>
        public string Species
        {
            get { return this.GetPropertyValue<string>(MaterialProperty.Species); }
            set { this.SetPropertyValue(MaterialProperty.Species, "Species", value); }
        }

        public override object Clone()
        {
            // The cast makes a clone of the wrong type fail here, at the point of cloning.
            return (UserDefinedLumber)base.Clone();
        }

        public override bool CopyPropertiesFrom(IMaterial material)
        {
            // Copies only from library lumber; anything else goes to the base copy, which needs
            // the same class type.
            if (material.MaterialClassType == MaterialClassType.Lumber)
            {
                ILumber lumber = material as ILumber;
                if (lumber != null)
                {
                    this.Condition = lumber.Condition;
                    this.Description = lumber.Description;
                    this.DesignUsage = lumber.DesignUsage;
                    this.Grade = lumber.Grade;
                    this.Size = lumber.Size;
                    this.Species = lumber.Species;
                    this.SpeciesLongName = lumber.SpeciesLongName;
                    this.Treatment = lumber.Treatment;
                    // The weight is worked out, not copied: density times width times depth. For
                    // example, 0.02 × 1.5 × 3.5 = 0.105. The units follow whatever the library
                    // values use.
                    this.Weight = lumber.Density * lumber.Width * lumber.Depth;
                    this.Width = lumber.Width;
                    this.Depth = lumber.Depth;
                    this.DesignWidth = lumber.DesignWidth;
                    this.DesignDepth = lumber.DesignDepth;
                    this.NominalWidth = lumber.NominalWidth;
                    this.NominalDepth = lumber.NominalDepth;
                    this.MaxLength = lumber.MaxLength;
                    this.CanBeRotated = lumber.CanBeRotated;
                    return true;
                }
            }
            return base.CopyPropertiesFrom(material);
        }
    }
}
