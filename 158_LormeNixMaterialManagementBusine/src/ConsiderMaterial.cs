using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A line item of a consider list: one material at its place in the list.
    /// </summary>
    [Serializable]
    public class ConsiderMaterial : CacheableEntity
    {
        private readonly int _order;
        private readonly Guid _materialsId;
        private readonly Guid _considerListsId;
        private readonly Guid _materialCategoriesId;

        public ConsiderMaterial(Guid id, int order, Guid materialsId, Guid considerListsId, Guid materialCategoriesId, SqlBinary timestamp)
            : base(id)
        {
            _order = order;
            _materialsId = materialsId;
            _considerListsId = considerListsId;
            _materialCategoriesId = materialCategoriesId;
            TimeStamp = timestamp;
        }

        public int Order => _order;

        public Guid MaterialsId => _materialsId;

        public Guid ConsiderListsId => _considerListsId;

        public Guid MaterialCategoriesId => _materialCategoriesId;

        public ConsiderList ConsiderList { get; set; }

        public IMaterial Material { get; set; }
    }
}
