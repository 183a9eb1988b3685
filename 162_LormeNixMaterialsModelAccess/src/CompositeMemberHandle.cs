/*
 * Holds the editable state of one member of a composite: a category id, a material key, and an
 * optional quantity and length. Quantity and length are null when not set, and each change
 * replaces the whole object. The public value and formula properties read defaults when the object
 * is absent and build a new object when written. Commit writes the member to storage when it was
 * edited or is new, and Rollback goes back to the stored model or to empty defaults.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class CompositeMemberHandle : HandleBase<ICompositeMemberProvider>, ICompositeMemberItem
    {
        private Guid _categoryId;
        private MaterialKey _materialKey;
        /// <summary>
        /// Null means the member has no quantity; IsQuantityValid reports exactly this.
        /// </summary>
        private CompositeQuantity _quantity;
        /// <summary>
        /// Null means the member has no length; IsLengthValid reports exactly this.
        /// </summary>
        private CompositeLength _length;

        //*************************************************************************
        public Guid CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (value == _categoryId)
                {
                    return;
                }

                _categoryId = value;
                OnPropertyChanged( "CategoryId" );
            }
        }

        //*************************************************************************
        public MaterialKey MaterialKey
        {
            get { return _materialKey; }
            set
            {
                if (value == _materialKey)
                {
                    return;
                }

                _materialKey = value;
                OnPropertyChanged( "MaterialKey" );
            }
        }

        //*****************************************************************
        private CompositeQuantity Quantity
        {
            get { return _quantity; }
            set
            {
                if (value == _quantity)
                {
                    return;
                }

                _quantity = value;
                OnPropertyChanged( "Quantity" );
            }
        }

        /// <summary>
        /// Turning this on creates a quantity of 1 with no formula; turning it off drops the value
        /// and formula together.
        /// </summary>
        public bool IsQuantityValid
        {
            get { return _quantity != null; }
            set
            {
                if (value == IsQuantityValid)
                {
                    return;
                }

                Quantity = value ? new CompositeQuantity( 1, Guid.Empty ) : null;
                OnPropertyChanged( "IsQuantityValid" );
            }
        }

        public short QuantityValue
        {
            // An absent quantity reads as 1, the same value IsQuantityValid creates.
            get { return _quantity != null ? _quantity.Value : (short)1; }
            set
            {
                if (value == QuantityValue)
                {
                    return;
                }

                // On an absent quantity this creates one, so IsQuantityValid turns true without
                // its own notification. Example: quantity null, writing 3 gives
                // CompositeQuantity(3, Guid.Empty). Writing 1 returns early because it equals the
                // default, and the quantity stays null.
                Quantity = new CompositeQuantity( value, QuantityFormulaId );
                OnPropertyChanged( "QuantityValue" );
            }
        }

        public Guid QuantityFormulaId
        {
            get { return _quantity != null ? _quantity.FormulaId : Guid.Empty; }
            set
            {
                if (value == QuantityFormulaId)
                {
                    return;
                }

                // Keeps the current value, or the default 1, and replaces only the formula id;
                // writing Guid.Empty on an absent quantity returns early.
                Quantity = new CompositeQuantity( QuantityValue, value );
                OnPropertyChanged( "QuantityFormulaId" );
            }
        }

        //*****************************************************************
        private CompositeLength Length
        {
            get { return _length; }
            set
            {
                if (value == _length)
                {
                    return;
                }

                _length = value;
                OnPropertyChanged( "Length" );
            }
        }

        public bool IsLengthValid
        {
            get { return _length != null; }
            set
            {
                if (value == IsLengthValid)
                {
                    return;
                }

                // Turning this on creates a length of 0 with no formula.
                Length = value ? new CompositeLength(0, Guid.Empty) : null;
                OnPropertyChanged("IsLengthValid");
            }
        }

        public float LengthValue
        {
            // An absent length reads as 0.
            get { return _length != null ? _length.Value : 0; }
            set
            {
                // The float comparison is exact, so writing 0 on an absent length returns early
                // and creates no length.
                if (value == LengthValue)
                {
                    return;
                }

                Length = new CompositeLength(value, LengthFormulaId);
                OnPropertyChanged("LengthValue");
            }
        }

        public Guid LengthFormulaId
        {
            get { return _length != null ? _length.FormulaId : Guid.Empty; }
            set
            {
                if (value == LengthFormulaId)
                {
                    return;
                }

                // Keeps the current length value, or the default 0, and replaces only the formula
                // id.
                Length = new CompositeLength(LengthValue, value);
                OnPropertyChanged("LengthFormulaId");
            }
        }

        //*************************************************************************
        public CompositeMemberHandle()
        {
            _categoryId = Guid.Empty;
            _materialKey = MaterialKey.Empty;
            _quantity = null;
            _length = null;
            // A new member is marked Altered so Commit inserts it.
            Altered = true;
        }

        //*************************************************************************
        internal CompositeMemberHandle(ICompositeMemberProvider provider)
            : base( provider )
        {
            // Copies every field from the stored model, the Id included, so the collection can
            // match it to its provider on commit.
            CompositeMember member = Provider.CompositeMember;
            Id = member.Id;
            _categoryId = member.CategoryId;
            _materialKey = member.MaterialKey;
            _quantity = member.Quantity;
            _length = member.Length;
        }

        //*********************************************************************
        internal CompositeMemberHandle( CompositeMemberHandle src )
        {
            // Copies the content but not the Id, so the copy keeps whatever Id the base gives it.
            // The copy shares the source's quantity and length objects.
            _categoryId = src.CategoryId;
            _materialKey = src.MaterialKey;
            _quantity = src.Quantity;
            _length = src.Length;
        }

        //*********************************************************************
        internal CompositeMemberHandle( Guid id, CompositeMemberHandle src )
        {
            // Same as the copy above but with the given Id, so it can be merged back into the
            // source collection by Id.
            Id = id;
            _categoryId = src.CategoryId;
            _materialKey = src.MaterialKey;
            _quantity = src.Quantity;
            _length = src.Length;
        }

        //*********************************************************************
        private void Initialize()
        {
            // Resets through the properties, so each change raises PropertyChanged.
            CategoryId = Guid.Empty;
            MaterialKey = MaterialKey.Empty;
            Quantity = null;
            Length = null;
        }

        //*********************************************************************
        public void Set( CompositeMember item )
        {
            // Updates the content only; the Id is left as it is.
            CategoryId = item.CategoryId;
            MaterialKey = item.MaterialKey;
            Quantity = item.Quantity;
            Length = item.Length;
        }

        //*********************************************************************
        public void Set(CompositeMemberHandle item)
        {
            CategoryId = item.CategoryId;
            MaterialKey = item.MaterialKey;
            Quantity = item.Quantity;
            Length = item.Length;
        }

        //*********************************************************************
        internal void Rollback()
        {
            if (Provider != null)
            {
                // A stored member goes back to its provider's model; an unsaved one is cleared to
                // empty defaults.
                Set( Provider.CompositeMember );
            }
            else
            {
                Initialize();
            }
        }

        //*********************************************************************
        internal ICompositeMemberProvider Commit( Transaction transaction, ICompositeMaterialProvider parentProvider, DataSyncInfo syncInfo )
        {
            ICompositeMemberProvider provider;
            // parentProvider is used only to insert a member that has no provider; an unaltered
            // stored member returns its existing provider without any write.
            if (Altered || Provider == null)
            {
                CompositeMember member = new CompositeMember( Id, _categoryId, _materialKey, _quantity, _length );
                provider = Provider != null ?
                    Provider.Update( transaction.Provider, member ) :
                    parentProvider.InsertCompositeMember( transaction.Provider, member );

                // Only an actual insert or update marks the sync info as changed.
                syncInfo.SetHasChanges();
                transaction.AddCallback( OnCommitComplete, provider );
            }
            else
            {
                provider = Provider;
            }
            return provider;
        }

        //*********************************************************************
        public bool IsSame( CompositeMemberHandle item )
        {

            // Compares content only and ignores the Id; quantity and length are compared with
            // their == operator.
            return (_categoryId == item._categoryId && _materialKey == item._materialKey && _quantity == item._quantity && _length == item._length);
        }
    }
}
