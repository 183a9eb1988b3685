using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A material made available to an application category.
    /// </summary>
    [Serializable]
    public class ApplicationMaterial : CacheableEntity
    {
        private readonly Guid _materialsId;
        private readonly Guid _applicationCategoriesId;
        private readonly Guid _materialCategoriesId;

        public ApplicationMaterial(Guid id, Guid materialsId, Guid applicationCategoriesId, Guid materialCategoriesId, SqlBinary timestamp)
            : base(id)
        {
            _materialsId = materialsId;
            _applicationCategoriesId = applicationCategoriesId;
            _materialCategoriesId = materialCategoriesId;
            TimeStamp = timestamp;
        }

        public Guid MaterialsID => _materialsId;

        public Guid ApplicationCategoryId => _applicationCategoriesId;

        public Guid MaterialCategoriesID => _materialCategoriesId;

        public IMaterial Material { get; set; }

        public ApplicationCategory ApplicationCategory { get; set; }
    }
}
