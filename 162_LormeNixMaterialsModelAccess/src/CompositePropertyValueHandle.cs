using System;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Editable handle over the value a composite material gives one composite property type: the
    /// value, an optional formula, and whether a consumer may change it.
    /// </summary>
    public sealed class CompositePropertyValueHandle : HandleBase<ICompositePropertyValueProvider>, ICompositePropertyValue
    {
        private readonly Guid _compositePropertyTypeId;
        private string _value;
        private bool _isModifiable;
        private Guid _formulaId;

        public Guid CompositePropertyTypeId => _compositePropertyTypeId;

        /// <summary>
        /// The field name of the property type the value is for.
        /// </summary>
        public string FieldName => CompositePropertyTypeHandle.BuildFieldName(_compositePropertyTypeId);

        public string Value
        {
            get { return _value; }
            set { if (value == _value) return; _value = value; OnPropertyChanged(); }
        }

        public bool IsModifiable
        {
            get { return _isModifiable; }
            set { if (value == _isModifiable) return; _isModifiable = value; OnPropertyChanged(); }
        }

        public Guid FormulaId
        {
            get { return _formulaId; }
            set { if (value == _formulaId) return; _formulaId = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// A new, empty value for the property type.
        /// </summary>
        public CompositePropertyValueHandle(Guid compositePropertyTypeId, bool isModifiable)
        {
            _compositePropertyTypeId = compositePropertyTypeId;
            _value = string.Empty;
            _isModifiable = isModifiable;
            _formulaId = Guid.Empty;
            Altered = true;
        }

        internal CompositePropertyValueHandle(ICompositePropertyValueProvider provider)
            : base(provider)
        {
            CompositePropertyValue value = provider.CompositePropertyValue;
            Id = value.Id;
            _compositePropertyTypeId = value.CompositePropertyTypeId;
            _value = value.Value;
            _isModifiable = value.IsModifiable;
            _formulaId = value.FormulaId;
        }

        /// <summary>
        /// A copy with a new id.
        /// </summary>
        internal CompositePropertyValueHandle(CompositePropertyValueHandle source)
            : this(Guid.NewGuid(), source)
        {
        }

        internal CompositePropertyValueHandle(Guid id, CompositePropertyValueHandle source)
        {
            Id = id;
            _compositePropertyTypeId = source._compositePropertyTypeId;
            _value = source._value;
            _isModifiable = source._isModifiable;
            _formulaId = source._formulaId;
            Altered = true;
        }

        public void Set(CompositePropertyValueHandle source)
        {
            Value = source._value;
            IsModifiable = source._isModifiable;
            FormulaId = source._formulaId;
        }

        internal ICompositePropertyValueProvider Commit(Transaction transaction, ICompositeMaterialProvider parentProvider, DataSyncInfo syncInfo)
        {
            if (!Altered && Provider != null)
                return Provider;
            var value = new CompositePropertyValue(Id, _compositePropertyTypeId, _value, _isModifiable, _formulaId);
            ICompositePropertyValueProvider provider = Provider != null
                ? Provider.Update(transaction.Provider, value)
                : parentProvider.InsertCompositePropertyValue(transaction.Provider, value);
            syncInfo.SetHasChanges();
            transaction.AddCallback(OnCommitComplete, provider);
            return provider;
        }
    }
}
