using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A material bought as an aggregate of another: Quantity pieces of the original material form
    /// one aggregate (a box, a bundle), and a remainder of at least ActivationQuantity pieces still
    /// takes a whole one.
    /// </summary>
    [Serializable]
    public class AggregateMaterial : Material, IAggregate
    {
        /// <summary>
        /// The category every aggregate material belongs to.
        /// </summary>
        public static readonly Guid AggregateMaterialCategoryId = new Guid("3EF7DA5E-625A-4D19-B67B-A12B3B905C7E");

        private readonly Guid _originalMaterialsId;
        private readonly Guid _originalMaterialCategoryId;
        private readonly string _unitOfMeasure;
        private readonly int _quantity;
        private readonly int _activationQuantity;

        public AggregateMaterial(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias,
            Guid? imagesID, object image, bool isObsolete, Guid originalMaterialsId, Guid originalMaterialCategoryId,
            string unitOfMeasure, int quantity, int activationQuantity, SqlBinary timeStamp)
            : base(materialsId, materialCategoriesId, name, description, alias, string.Empty, imagesID, image, false, false, isObsolete, timeStamp)
        {
            _originalMaterialsId = originalMaterialsId;
            _originalMaterialCategoryId = originalMaterialCategoryId;
            _unitOfMeasure = unitOfMeasure;
            _quantity = quantity;
            _activationQuantity = activationQuantity;
        }

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
            get { return MaterialClassType.Aggregate; }
        }

        public Guid OriginalMaterialsId => _originalMaterialsId;

        public Guid OriginalMaterialCategoryId => _originalMaterialCategoryId;

        public string UnitOfMeasure => _unitOfMeasure;

        public int Quantity => _quantity;

        public int ActivationQuantity => _activationQuantity;
    }
}
