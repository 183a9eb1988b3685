/*
 * Models a user-defined fastener whose diameter, length and weight are kept as standard material
 * properties in the base UserDefinedMaterial, read and written through GetPropertyValue and
 * SetPropertyValue. It reports no manufacturer, an empty manufacturer id and a fixed nail type.
 * CopyPropertiesFrom takes its values from a connector that implements IFastener and hands every
 * other source to the base implementation.
 */
using LormeNix.Foundation.UI.Converters;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class UserDefinedFastener : UserDefinedMaterial, IUserdefinedFastener
    {
        public UserDefinedFastener() : base() { }

        /// <summary>
        /// Registers the three properties without values.
        /// </summary>
        public UserDefinedFastener(Guid newId, string name, Guid materialCategoriesId, IEnumerable<Guid> materialPropertyIds = null)
            : base(newId, name, materialCategoriesId, materialPropertyIds)
        {
            this.AddStandardProperty(MaterialProperty.Diameter);
            this.AddStandardProperty(MaterialProperty.Length);
            this.AddStandardProperty(MaterialProperty.Weight);
        }

        /// <summary>
        /// Seeds Diameter, Length and Weight from the arguments.
        /// </summary>
        public UserDefinedFastener(Guid materialsId, string name, string description, Guid? imagesID, Object image
                         , Guid materialCategoriesId, bool isObsolete, SqlBinary timeStamp, float diameter
                         , float length, float weight)
            : base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp)
        {
            this.AddStandardProperty(MaterialProperty.Diameter, diameter);
            this.AddStandardProperty(MaterialProperty.Length, length);
            this.AddStandardProperty(MaterialProperty.Weight, weight);
        }

        public override MaterialClassType MaterialClassType
        {
            get { return MaterialClassType.UserDefinedFastener; }
        }

        IManufacturer IProprietaryMaterial.Manufacturer
        {
            // A user-defined fastener carries no manufacturer, so the interface sees null here and
            // Guid.Empty for ManufacturersId.
            get { return null;  }
        }

        public Guid ManufacturersId
        {
            get { return Guid.Empty; }
        }

        public Single Diameter
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Diameter); }
            set { SetPropertyValue<Single>(MaterialProperty.Diameter, "Diameter", value); }
        }

        public Single Length
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Length); }
            set { SetPropertyValue<Single>(MaterialProperty.Length, "Length", value); }
        }

        public Single Weight
        {
            get { return GetPropertyValue<Single>(MaterialProperty.Weight); }
            set { SetPropertyValue<Single>(MaterialProperty.Weight, "Weight", value); }
        }

        public FastenerTypesEnum FastenerType
        {
            // Always Nail: there is no setter and nothing is stored.
            get { return FastenerTypesEnum.Nail; }
        }

        public string FastenerTypeName
        {
            get
            {
                return EnumToDisplayConverter.ToDisplayString(this.FastenerType);
            }
        }

        public override bool CopyPropertiesFrom(IMaterial material)
        {
            switch (material.MaterialClassType)
            {
                // Only a Connector that also implements IFastener is copied here: first its
                // description, then the three dimensions through the setters. A Connector of any
                // other type breaks out to the base call.
                case MaterialClassType.Connector:
                    IFastener fastener = material as IFastener;
                    if (fastener != null)
                    {
                        this.Description = fastener.Description;
                        this.Diameter = fastener.Diameter;
                        this.Length = fastener.Length;
                        this.Weight = fastener.Weight;
                        return true;
                    }
                    break;
            }

            // Any other material class type, or a failed cast, leaves the result to the base
            // class.
            return base.CopyPropertiesFrom(material);
        }
    }
}
