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
        private int _order;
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

        /// <summary>
        /// A new line item of the material at the given place of the list (part 079).
        /// </summary>
        public ConsiderMaterial(ConsiderList considerList, IMaterial material, int order)
            : this(Guid.NewGuid(), order, material.Id, considerList.Id, material.MaterialCategoriesId, SqlBinary.Null)
        {
            ConsiderList = considerList;
            Material = material;
        }

        public int Order => _order;

        /// <summary>
        /// The place in the list under the older materials API's name (part 079), which renumbers it.
        /// </summary>
        public int ItemOrder
        {
            get { return _order; }
            set { _order = value; }
        }

        public Guid MaterialsID => _materialsId;

        public Guid MaterialsId => _materialsId;

        public Guid ConsiderListsId => _considerListsId;

        public Guid MaterialCategoriesId => _materialCategoriesId;

        public ConsiderList ConsiderList { get; set; }

        public IMaterial Material { get; set; }
    }
}
