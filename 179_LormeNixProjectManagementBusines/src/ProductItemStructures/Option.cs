using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// An option of a structure, or a sub-option of another option, in the structure's transaction.
    /// Sub-options name their parent by its option reference id, which a new option takes from its
    /// own id.
    /// </summary>
    [Serializable]
    public partial class Option : CacheableEntity
    {
        private string _name;
        private Guid _structureId;
        private long _structureDbId;
        private Guid _transactionId;
        private long _transactionDbId;
        private Guid _optionReferenceId;
        private Guid? _parentId;
        private long? _parentDbId;
        private readonly EntityCollection<Option> _subOptions = new EntityCollection<Option>();
        private readonly EntityCollection<Pricing> _pricings = new EntityCollection<Pricing>();

        public Option()
        {
            _optionReferenceId = Id;
        }

        public Option(Guid id, long databaseId, string name, Guid structureId, long structureDbId, Guid transactionId, long transactionDbId,
                      Guid optionReferenceId, Guid? parentId, long? parentDbId, SqlBinary timeStamp)
            : base(id)
        {
            DatabaseId = databaseId;
            _name = name;
            _structureId = structureId;
            _structureDbId = structureDbId;
            _transactionId = transactionId;
            _transactionDbId = transactionDbId;
            _optionReferenceId = optionReferenceId;
            _parentId = parentId;
            _parentDbId = parentDbId;
            TimeStamp = timeStamp;
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        public Guid StructureId
        {
            get { return _structureId; }
            set { Set(ref _structureId, value); }
        }

        public long StructureDbId
        {
            get { return _structureDbId; }
            set { Set(ref _structureDbId, value); }
        }

        public Guid TransactionId
        {
            get { return _transactionId; }
            set { Set(ref _transactionId, value); }
        }

        public long TransactionDbId
        {
            get { return _transactionDbId; }
            set { Set(ref _transactionDbId, value); }
        }

        public Guid OptionReferenceId
        {
            get { return _optionReferenceId; }
        }

        public Guid? ParentId
        {
            get { return _parentId; }
        }

        public long? ParentDbId
        {
            get { return _parentDbId; }
        }

        public EntityCollection<Option> SubOptions
        {
            get { return _subOptions; }
        }

        public void SetParentId(Guid parentOptionReferenceId)
        {
            Set(ref _parentId, parentOptionReferenceId, nameof(ParentId));
        }

        public void SetParentDbId(long? parentDbId)
        {
            Set(ref _parentDbId, parentDbId, nameof(ParentDbId));
        }

        internal EntityCollection<Pricing> GetPricings()
        {
            return _pricings;
        }
    }
}
