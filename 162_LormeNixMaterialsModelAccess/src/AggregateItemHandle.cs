/*
 * Presents a material either on its own or paired with one aggregate product of that material.
 * Without an aggregate product, the reads fall back to the material or to neutral values (empty
 * unit, zero quantities), and every setter returns without effect. With one, the edits go to the
 * aggregate product, and each raises change notifications for the property and for any display
 * value that depends on it. The constructor enforces that the aggregate product belongs to the
 * wrapped material.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public abstract class AggregateItemHandle : MaterialWrapperHandle, IComparable<AggregateItemHandle>
    {
        #region Properties
        /// <summary>
        /// Corresponds to <see cref="AggregateProductHandle"/>.
        /// If null then only valid one instance of the material <see cref="MaterialClasses.MaterialDataClass.Aggregate"/> 
        /// is allowed in a group, otherwise multiple aggregates of the <see cref="MaterialClasses.MaterialDataClass.Aggregate"/> 
        /// type are allowed in a group.
        /// </summary>
        public AggregateProductHandle AggregateProduct => _aggregateProduct;

        /// <summary>
        /// Identifies the row: the material id for a plain material, or the aggregate product id
        /// when one is attached.
        /// </summary>
        public Guid UniqueId => _aggregateProduct == null ? Material.Id : _aggregateProduct.Id;

        /// <summary>
        /// Guid.Empty for a plain material; otherwise the id of the material that owns the
        /// aggregate.
        /// </summary>
        public Guid ParentMaterialId => _aggregateProduct == null ? Guid.Empty : Material.Id;

        public bool InInventory
        {
            get => _inInventory;

            set
            {
                // For a plain material the flag keeps its constructor value and can never be
                // changed.
                if (value == _inInventory || _aggregateProduct == null)
                    return;

                _inInventory = value;
                OnPropertyChanged(nameof(InInventory));
            }
        }

        public override string Description => _aggregateProduct == null ? Material.Description : _aggregateProduct.Description;

        public string UnitOfMeasure
        {
            get => _aggregateProduct == null ? string.Empty : _aggregateProduct.UnitOfMeasure;

            set
            {
                if (_aggregateProduct == null || value == _aggregateProduct.UnitOfMeasure)
                    return;

                _aggregateProduct.UnitOfMeasure = value;
                // The name cell is rebuilt from the aggregate's name, keeping the existing Order,
                // and Name and Description are announced along with the unit.
                Name = new NameCell(Name.Order, _aggregateProduct.Name);
                OnPropertyChanged(nameof(UnitOfMeasure));
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged(nameof(Description));
            }
        }
        /// <summary>
        /// Only valid for aggregates.
        /// </summary>
        /// <seealso cref="AggregateProductHandle.Quantity"/>
        public int Quantity
        {
            // Reads 0 without an aggregate product. A change also announces Description.
            get => _aggregateProduct == null ? 0 : _aggregateProduct.Quantity;

            set
            {
                if (_aggregateProduct == null || value == _aggregateProduct.Quantity)
                    return;

                _aggregateProduct.Quantity = value;
                OnPropertyChanged(nameof(Quantity));
                OnPropertyChanged(nameof(Description));
            }
        }
        /// <summary>
        /// Only valid for aggregates.
        /// </summary>
        /// <seealso cref="AggregateProductHandle.ActivationQuantity"/>
        public int ActivationQuantity
        {
            get => _aggregateProduct == null ? 0 : _aggregateProduct.ActivationQuantity;

            set
            {
                if (_aggregateProduct == null || value == _aggregateProduct.ActivationQuantity)
                    return;

                _aggregateProduct.ActivationQuantity = value;
                OnPropertyChanged(nameof(ActivationQuantity));
            }
        }
        /// <seealso cref="AggregateProductHandle.IsObsolete"/>
        public bool IsObsolete
        {
            // Reads the material's flag for a plain material, but writes only reach an aggregate
            // product.
            get => _aggregateProduct == null ? Material.IsObsolete : _aggregateProduct.IsObsolete;

            set
            {
                if (_aggregateProduct == null || value == _aggregateProduct.IsObsolete)
                    return;
                _aggregateProduct.IsObsolete = value;
                OnPropertyChanged(nameof(IsObsolete));
            }
        }
        #endregion

        #region Constructor
        public AggregateItemHandle(MaterialHandle material, AggregateProductHandle aggregateProduct, bool inInventory)
            : base(material)
        {
            _inInventory = inInventory;
            if (aggregateProduct == null)
            {
                _aggregateProduct = null;
                Name = new NameCell(Material.Name);
            }
            else
            {
                // Throws ArgumentException when the aggregate product names a different material
                // than the one being wrapped.
                if (material.Id != aggregateProduct.MaterialId)
                    throw new ArgumentException($"Aggregate {aggregateProduct.Id} material id {aggregateProduct.MaterialId} " +
                                                $"does not match passed in material {material.Id}");
                _aggregateProduct = aggregateProduct;
                // The name cell is built from the aggregate product's name rather than the
                // material's.
                Name = new NameCell(_aggregateProduct.Name);
            }
        }

        private readonly AggregateProductHandle _aggregateProduct;
        private bool _inInventory;
        /// <summary>
        /// True exactly when the setters above can take effect.
        /// </summary>
        public bool IsEditable => _aggregateProduct != null;
        #endregion

        public virtual int CompareTo(AggregateItemHandle other)
        {
            // The cast calls this object's IComparable<MaterialPropertyWrapperHandle>
            // implementation, so the order is whatever that base comparison defines.
            return ((IComparable<MaterialPropertyWrapperHandle>)this).CompareTo(other);
        }
    }
}
