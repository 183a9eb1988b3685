using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Converters;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A class to represent general hardware
    /// </summary>
    [IncludeInOutputGroup("material")]
    public sealed class GeneralHardware : ProprietaryMaterial, IGeneralHardware
    {
        /// <summary>
        /// parameterless constructor
        /// </summary>
        public GeneralHardware()
        {
        }

        /// <summary>
        /// Create an instance for database
        /// </summary>
        /// <param name="materialsId">Material id</param>
        /// <param name="materialCategoriesId">Material Category id for this material</param>
        /// <param name="manufacturersId">Manufacturer id for this material</param>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="alias">alias</param>
        /// <param name="imagesId">image id</param>
        /// <param name="image">image</param>
        /// <param name="weight">weight of material</param>
        /// <param name="series">series of material</param>
        /// <param name="generalHardwareType">General Hardware type of material</param>
        /// <param name="isObsolete">Obsolete bit</param>
        /// <param name="timeStamp">TimeStamp</param>
        internal GeneralHardware
            (Guid materialsId, Guid materialCategoriesId, Guid manufacturersId, string name, string description, string alias, Guid? imagesId, object image, bool isObsolete, SqlBinary timeStamp,
             float weight, string series, GeneralHardwareTypeEnum generalHardwareType)
            : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, string.Empty, imagesId, image, false, false, isObsolete, timeStamp)
        {
            // The type, series and weight exist only in these fields; the base receives an empty
            // extension, so nothing here is read from XML.
            _generalHardwareType = generalHardwareType;
            _series = series;
            _weight = weight;
        }

        /// <summary>
        /// Gets the material class type. This is used when saving and when building names
        /// </summary>
        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
            // Name building and saving branch on this value, so it must stay GeneralHardware for
            // this class.
            get { return MaterialClassType.GeneralHardware; }
        }


        /// <summary>
        /// Gets the general hardware type
        /// </summary>
        public GeneralHardwareTypeEnum GeneralHardwareType
        {
            get { return _generalHardwareType; }
        }

        /// <summary>
        /// Gets the series
        /// </summary>
        public string Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Gets the Weight
        /// </summary>
        public float Weight
        {
            get { return _weight; }
        }

        /// <summary>
        /// Gets the name of the GeneralHardwareType
        /// </summary>
        [ExcludeFromOutput]
        public string GeneralHardwareTypeName
        {
            // The display text comes from the enum converter, so renaming an enum member or its
            // display attribute changes this string; it is excluded from output because it is
            // derived.
            get { return EnumToDisplayConverter.ToDisplayString(_generalHardwareType); }
        }

        #region Private Area
        /// <summary>
        /// All three fields are readonly and set only by the database constructor; the
        /// parameterless constructor leaves type at its default, series null and weight 0.
        /// </summary>
        private readonly GeneralHardwareTypeEnum _generalHardwareType;
        private readonly string _series;
        private readonly float _weight;
        #endregion
    }
}
