using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A class to model OSMOSE hydraulic tensioners
    /// </summary>
    [Serializable]
    public sealed class Tensioner : Fastener
    {
        /// <summary>
        /// Create an empty instance
        /// </summary>
        public Tensioner()
            : base(FastenerTypesEnum.Tensioner)
        {
        }

        /// <summary>
        /// Create an instance
        /// </summary>
        /// <param name="materialsId">Id of the material</param>
        /// <param name="materialCategoriesId">Id of the material category</param>
        /// <param name="name">the name of the material</param>
        /// <param name="description">the description of the material</param>
        /// <param name="alias">the alias of the material</param>
        /// <param name="imagesID">the id of the image in the database</param>
        /// <param name="image">the image belongs to the screw</param>
        /// <param name="diameter">the diameter</param>
        /// <param name="length">the length</param>
        /// <param name="extension">the xmlextension</param>
        /// <param name="manuId">Manufacturer id</param>
        /// <param name="weight">the weight</param>
        /// <param name="isObsolete">a flag to check obsolete status</param>
        /// <param name="timeStamp">the version in database</param>
        internal Tensioner(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesID, object image, float diameter, float length, string extension, Guid manuId, float weight, bool isObsolete, SqlBinary timeStamp)
            : base(materialsId, materialCategoriesId, name, description, alias, imagesID, image, FastenerTypesEnum.Tensioner, diameter, length, extension, manuId, weight, isObsolete, timeStamp)
        {
        }
    }
}
