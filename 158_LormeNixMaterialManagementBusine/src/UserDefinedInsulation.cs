/*
 * Models a user-defined insulation product kept as five standard material properties in the base
 * UserDefinedMaterial: width, length, thickness, weight and coverage. Typed properties read and
 * write those entries through GetPropertyValue and SetPropertyValue. The length, area, width and
 * depth interfaces are met by exposing Thickness as Depth and by computing Area from length and
 * width. CopyPropertiesFrom fills the five values from an Insulation instance and leaves any other
 * source to the base class.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class UserDefinedInsulation : UserDefinedMaterial, IHasLength, IHasArea, IHasWidth, IHasDepth
    {
        public UserDefinedInsulation() : base() { }

        /// <summary>
        /// Registers the five properties without values.
        /// </summary>
        public UserDefinedInsulation(Guid newId, string name, Guid materialCategoriesId, IEnumerable<Guid> materialPropertyIds=null)
            : base(newId, name, materialCategoriesId, materialPropertyIds)
        {
            this.AddStandardProperty(MaterialProperty.Width);
            this.AddStandardProperty(MaterialProperty.Length);
            this.AddStandardProperty(MaterialProperty.Thickness);
            this.AddStandardProperty(MaterialProperty.Weight);
            this.AddStandardProperty(MaterialProperty.Coverage);
        }

        public UserDefinedInsulation(Guid materialsId, string name, string description, Guid? imagesID, Object image
                         , Guid materialCategoriesId, bool isObsolete, SqlBinary timeStamp, float width, float length
                         , float thickness, float weight, float coverage)
            : base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp)
        {
            this.AddStandardProperty(MaterialProperty.Width, width);
            this.AddStandardProperty(MaterialProperty.Length, length);
            this.AddStandardProperty(MaterialProperty.Thickness, thickness);
            this.AddStandardProperty(MaterialProperty.Weight, weight);
            this.AddStandardProperty(MaterialProperty.Coverage, coverage);
        }


        public override MaterialClassType MaterialClassType
        {
            get { return MaterialClassType.UserDefinedInsulation; }
        }

        public Single Width
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Width); }
            set { SetPropertyValue<Single>(MaterialProperty.Width, "Width", value); }
        }

        public Single Length
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Length); }
            set { SetPropertyValue<Single>(MaterialProperty.Length, "Length", value); }
        }

        /// <summary>
        /// Stored under the Weight property, and the change name passed is "Weight", not
        /// MassPerUnitArea.
        /// </summary>
        public Single MassPerUnitArea
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Weight); }
            set { SetPropertyValue<Single>(MaterialProperty.Weight, "Weight", value); }
        }

        public Single Thickness
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Thickness); }
            set { SetPropertyValue<Single>(MaterialProperty.Thickness, "Thickness", value); }
        }

        public Single Depth
        {
            // For IHasDepth, depth is the thickness, with nothing stored separately.
            get { return Thickness; }
        }

        public Single Area
        {
            get
            {
                // Computed on each read, so no value is stored. For example, Length 1.2 and Width
                // 0.6 give about 0.72, and a zero in either dimension gives 0.
                return Length * Width;
            }
        }

        public Single Coverage
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Coverage); }
            set { SetPropertyValue<Single>(MaterialProperty.Coverage, "Coverage", value); }
        }
        
        public override bool CopyPropertiesFrom(IMaterial material)
        {
            switch (material.MaterialClassType)
            {
                // Only an Insulation instance is copied. The description and all five values are
                // taken over, with its MassPerUnitArea written back under Weight.
                case MaterialClassType.Insulation:
                    Insulation proInsulation = material as Insulation;
                    if (proInsulation != null)
                    {
                        this.Description = proInsulation.Description;
                        this.Coverage = proInsulation.Coverage;
                        this.Length = proInsulation.Length;
                        this.MassPerUnitArea = proInsulation.MassPerUnitArea;
                        this.Thickness = proInsulation.Thickness;
                        this.Width = proInsulation.Width;
                        return true;
                    }
                    break;
            }

            // A failed cast or any other material class type falls through to the base class.
            return base.CopyPropertiesFrom(material);
        }


    }
}
