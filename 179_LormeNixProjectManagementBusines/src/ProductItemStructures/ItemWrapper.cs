/*
 * Adapts an Item to GenericOperationWrapper. The constructor fills the base fields (database id,
 * facility, reference text, owner type and entity) and takes one-time snapshots of the formula
 * name and actual length. The quantity, length and service-hour properties read and write through
 * to the item or one of its typed views. The views come from type tests on the item:
 * ComponentItem, IItemDataProvider and TransactionService. Each view is null when the item is not
 * of that type, and the matching properties then return 0 and drop writes.
 */
using System;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using Resource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// This class wraps an item so it can be applied to an Order Transaction or absorb a chunk of Labor Cost Breakdown.
    /// This allows us to use the existing structures for wastage and the LCB expansion from Materials Editing
    /// plus use them for items.
    /// </summary>
    public class ItemWrapper : GenericOperationWrapper
    {
        #region Fields

        /// <summary>
        /// Null after the parameterless constructor, in which case UserQuantity, TotalQuantity,
        /// NoteValue and UserDefinedValues throw NullReferenceException.
        /// </summary>
        private readonly Item _item;
        private readonly ComponentItem _componentItem;
        private readonly IItemDataProvider _itemDataProvider;
        private readonly TransactionService _transactionService; // Transaction Service needs to display Service Hours so now item wrapper has one too, NULL everywher else

        #endregion

        #region Constructors

        /// <summary>
        /// Default no-args constructor to provide a default factory for the allocate cost breakdown garbage
        /// </summary>
        public ItemWrapper()
        {            
        }

        /// <summary>
        /// A full arg constructor to allow composition of real items to be assigned a wastage or Cost Breakdown set
        /// </summary>
        /// <param name="item">the item to be applied to an OrderTransaction, or absorb a Labor Cost Breakdown</param>
        public ItemWrapper(
            Item item,
            Guid facilityId,
            string auditDescription)
        {
            // The item must not be null, because its DatabaseId is read at once.
            _item = item;
            _databaseId = _item.DatabaseId;
            FacilityId = facilityId;

            // The as casts give null instead of throwing when the item lacks that type; the
            // properties below test these fields before each use.
            _componentItem = (_item as ComponentItem);
            _itemDataProvider = (_item as IItemDataProvider);
            _transactionService = (_item as TransactionService);


            //// FOR COMPONENT ITEMS:
            //// display the product type
            //// else display the item type
            string typeDescription = String.Empty;
            if (_item.ItemType == ItemAndPieceType.Component)
            {
                EnumToDisplayConverter.ToDisplayString(_componentItem.Component.ProductType);
            }
            else
            {
                if (_item.ItemType == ItemAndPieceType.Individual ||
                    _item.ItemType == ItemAndPieceType.Composite ||
                    _item.ItemType == ItemAndPieceType.Aggregate ||
                    _item.ItemType == ItemAndPieceType.ServiceItem ||
                    _item.ItemType == ItemAndPieceType.Manufactured ||
                    _item.ItemType == ItemAndPieceType.ManufacturedComposite)
                {
                    EnumToDisplayConverter.ToDisplayString(_item.ItemType);
                }
            }


            // For example, an item named Beam with audit description 42 gives "Beam - ", then the
            // resource text, then " #42".
            Reference = String.Format("{0} - {1} #{2}", _item.Name, Resource.ReferencePropertyName, auditDescription);
            // Only ServiceItem maps to the Service owner type; every other item type, including
            // any not listed above, maps to Item.
            if (_item.ItemType == ItemAndPieceType.ServiceItem)
            {
                OwnerType = (byte)GenericOwnerType.Service;
            }
            else
            {
                OwnerType = (byte)GenericOwnerType.Item;
            }

            // Taken once, so a later change to the item's formula does not reach FormulaName, and
            // FormulaName can be overwritten without touching the item.
            if (_item.Formula != null)
            {
                _formulaName = _item.Formula.Name;
            }

            // ActualLength is a snapshot of the piece's actual measurement and stays 0 without a
            // provider or piece; setting it later does not write back to the piece, unlike
            // CostLength.
            if (_itemDataProvider != null && _itemDataProvider.Piece != null)
            {
                _actualLength = _itemDataProvider.Piece.ActualMeasurement;
            }

            _entity = _item;


        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Writes go straight to the wrapped item, so setting a quantity here changes the item
        /// itself.
        /// </summary>
        public float UserQuantity
        {
            get 
            {
                return _item.UserQuantity; 
            }

            set 
            {
                _item.UserQuantity = value; 
            }
        }

        public float TotalQuantity
        {
            get 
            { 
                return _item.TotalQuantity; 
            }

            set 
            { 
                _item.TotalQuantity = value; 
            }
        }

        private string _formulaName;
        public string FormulaName
        {
            get
            {
                return _formulaName;
            }

            set
            {
                _formulaName = value;                
            }
        }

        /// <summary>
        /// Only a ComponentItem has a setup quantity; for other items, reads give 0 and writes are
        /// dropped.
        /// </summary>
        public float SetupQuantity
        {
            get 
            {
                if (_componentItem == null)
                {
                    return 0;
                }

                return _componentItem.SetupQuantity; 
            }

            set 
            {
                if (_componentItem != null)
                {
                    _componentItem.SetupQuantity = value;
                }
            }
        }

        /// <summary>
        /// Needs an IItemDataProvider; without one, reads give 0 and writes are dropped.
        /// WastageQuantity follows the same rule.
        /// </summary>
        public float CalculatedQuantity
        {
            get 
            {
                if (_itemDataProvider == null)
                {
                    return 0;
                }

                return _itemDataProvider.CalculatedQuantity; 
            }

            set 
            {
                if (_itemDataProvider != null)
                {
                    _itemDataProvider.CalculatedQuantity = value;
                }
            }
        }

        public float WastageQuantity    
        {
            get 
            {
                if (_itemDataProvider == null)
                {
                    return 0;
                }

                return _itemDataProvider.WastageQuantity; 
            }

            set 
            {
                if (_itemDataProvider != null)
                {
                    _itemDataProvider.WastageQuantity = value;
                }
            }
        }

        private float _actualLength;
        public float ActualLength
        {
            get
            {
                return _actualLength;
            }

            set
            {
                _actualLength = value;
            }
        }

        /// <summary>
        /// Reads and writes the piece's StockLength and needs both a provider and a piece; if
        /// either is missing it gives 0 and drops writes.
        /// </summary>
        public float CostLength
        {
            get 
            {
                if (_itemDataProvider == null || _itemDataProvider.Piece == null)
                {
                    return 0;
                }

                return _itemDataProvider.Piece.StockLength; 
            }

            set 
            {
                if (_itemDataProvider != null && _itemDataProvider.Piece != null)
                {
                    _itemDataProvider.Piece.StockLength = value;
                }
            }
        }

        /// <summary>
        /// Maps to the TransactionService's ActualMeasurement, so for any item that is not a
        /// TransactionService it reads 0.
        /// </summary>
        public float ServiceHours
        {
            get 
            {
                if (_transactionService == null)
                {
                    return 0;
                }

                return _transactionService.ActualMeasurement; 
            }

            set 
            {
                if (_transactionService != null)
                {
                    _transactionService.ActualMeasurement = value;
                }
            }
        }

        // -----------------------------
        //            Wastage
        // -----------------------------
        private string _refreshFormula;
        /// <summary>
        /// RefreshFormula, ResetFormula and EditFormula are plain stored strings; apart from their
        /// own accessors, nothing in this class reads or sets them.
        /// </summary>
        public string RefreshFormula
        {
            get
            {
                return _refreshFormula;
            }

            set
            {
                _refreshFormula = value;
            }
        }
        // -----------------------------
        //           Item
        // -----------------------------
        
        private string _resetFormula;
        public string ResetFormula
        {
            get
            {
                return _resetFormula;
            }

            set
            {
                _resetFormula = value;
            }
        }

        // -----------------------------
        //           Item
        // -----------------------------

      
        private string _editFormula;
        public string EditFormula
        {
            get
            {
                return _editFormula;
            }

            set
            {
                _editFormula = value;
            }
        }

        /// <summary>
        /// Returns the note associated to this wrapper's underlying Item.
        /// </summary>
        public string NoteValue
        {
            get { return _item.NoteValue; }
        }

        /// <summary>
        /// Returns the set of user defined fields for the underlying item.
        /// </summary>
        public EntityCollection<Common.BusinessEntities.UserDefinedFields.UserDefinedValue> UserDefinedValues
        {
            get { return _item.UserDefinedValues; }
        }


        #endregion                        
    }
}
