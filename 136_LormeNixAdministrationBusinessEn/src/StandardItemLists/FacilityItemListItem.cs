using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.Administration.BusinessEntities.StandardItemLists
{
    /// <summary>
    /// Represents an item in a Facility Item List.
    /// </summary>
    [Serializable,PersistentlySerializable]
    public class FacilityItemListItem : BaseEntity, IOrderable, IParentId
    {
        private Guid                            _facilityItemListId;
        private int                             _itemOrder;
        private Guid							_materialId; 
        [NonSerialized, Associate("_materialId")]
        private MaterialModel					_material;
        private Guid?							_materialCategoryId;  
        private Guid?							_applicationCategoryId;
        private Guid?							_formulaId; 
        [NonSerialized, Associate("_formulaId")]
        private Formula							_formula;
        private float?                          _calculatedQuantity;
        private int?							_quantity;
        private UserInputModeTypes				_inputType;
        private float							_length;
        private bool							_isRoundedToStock;
        private bool							_isAlternateLength;
        private Guid?							_itemGroupsId;
        private string                          _label;
        private string                          _note;

        /// <summary>
        /// Gets or sets the Id of the Facility Item List the Item belongs to.
        /// </summary>
        public Guid FacilityItemListId
		{
            get
            {
                return _facilityItemListId;
            }
            set
			{
                if (_facilityItemListId != value)
				{
                    _facilityItemListId = value;
                    OnPropertyChanged("FacilityItemListId");
                }
            }
        }
        /// <summary>
        /// Gets or sets the Number (1,2,3...) of this item.
        /// </summary>
        public int ItemOrder
		{
            get
            {
                return _itemOrder;
            }
            set
			{
                if (_itemOrder != value)
				{
                    _itemOrder = value;
                    OnPropertyChanged("ItemOrder");
                }
            }
        }
        /// <summary>
        /// Gets or sets the Id of the material the Item is based upon.
        /// </summary>
        public Guid MaterialId
		{
            get
            {
                return _materialId;
            }
            set
			{
                if (_materialId != value)
				{
                    _materialId = value;
                    OnPropertyChanged("MaterialId");
                }
            }
        }
        /// <summary>
        /// Gets the material the Item is based upon.
        /// </summary>
        public MaterialModel Material
		{
            get
            {
                return _material;
            }
            set
			{
                if (_material != value)
				{
                    _material = value;
                    // Assigning the material keeps MaterialId in step, and null gives Guid.Empty.
                    // Only a Material change is raised, with no separate MaterialId event.
                    _materialId = _material == null ? Guid.Empty : _material.Id;
                    OnPropertyChanged("Material");
                }
            }
        }
        /// <summary>
        /// Gets or sets the Id of the material category of a previously joined Item.
        /// </summary>
        public Guid? MaterialCategoryId
		{
            get
            {
                return _materialCategoryId;
            }
            set
			{
                if (_materialCategoryId != value)
				{
                    _materialCategoryId = value;
                    OnPropertyChanged("MaterialCategoryId");
                }
            }
        }
        /// <summary>
        /// Gets or sets the Id of the category this was added from in an facility product list.
        /// </summary>
        public Guid? ApplicationCategoryId
		{
            get
            {
                return _applicationCategoryId;
            }
            set
			{
                if (_applicationCategoryId != value)
				{
                    _applicationCategoryId = value;
                    OnPropertyChanged("ApplicationCategoryId");
                }
            }
        }
        /// <summary>
        /// Gets or sets the Id of a selected formula to calculate the quantity of this Material.
        /// </summary>
        public Guid? FormulaId
		{
            get
            {
                return _formulaId;
            }
            set
			{
                if (_formulaId != value)
				{
                    _formulaId = value;
                    OnPropertyChanged("FormulaId");
                }
            }
        }
        /// <summary>
        /// <para>Gets or sets the value of Quantity calculated by the counting formula. This value should be null if the item only has a Quantity.
        /// Once you've set the value you need to set the Quantity to the desired amount rounded up (or not).
        /// </para> </summary>
        public float? CalculatedQuantity
		{
            get
            {
                return _calculatedQuantity;
            }
            set
			{
                if (_calculatedQuantity != value)
				{
                    _calculatedQuantity = value;
                    OnPropertyChanged("CalculatedQuantity");
                }
            }
        }
        /// <summary>
        /// Gets or sets the amount of this piece of Material used on the Production List terms of individual pieces. This value will only be
        /// for material that cannot be counted by formula.
        /// </summary>
        public int? Quantity
		{
            get
            {
                return _quantity;
            }
            set
			{
                if (_quantity != value)
				{
                    _quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }
        /// <summary>
        /// Gets or sets the input type that Quantity should be represented in (Lineal Feet, Feet per Square, Square Feet, etc…).
        /// Used when the Quantity is input in relation to the length or area of the material.
        /// </summary>
        /// <remarks>Doesn't apply to items with Formulas.</remarks>
        public UserInputModeTypes InputType
		{
            get
            {
                return _inputType;
            }
            set
			{
                if (_inputType != value)
				{
                    _inputType = value;
                    OnPropertyChanged("InputType");
                }
            }
        }
        /// <summary>
        /// Gets or sets the length or area of this Material used.
        /// </summary>
        /// <remarks>Doesn't apply to items with Formulas.</remarks>
        public float Length
		{
            get
            {
                return _length;
            }
            set
			{
                if (_length != value)
				{
                    _length = value;
                    OnPropertyChanged("Length");
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating if the ItemLength should be rounded up to the material stock length for counting.
        /// </summary>
        /// <remarks>Doesn't apply to items with Formulas.</remarks>
        public bool IsRoundedToStock
		{
            get
            {
                return _isRoundedToStock;
            }
            set
			{
                if (_isRoundedToStock != value)
				{
                    _isRoundedToStock = value;
                    OnPropertyChanged("IsRoundedToStock");
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use the item length instead of the material stock lenigh when counting this item.
        /// </summary>
        /// <remarks>Doesn't apply to items with Formulas.</remarks>
        public bool IsAlternateLength
		{
            get
            {
                return _isAlternateLength;
            }
            set
			{
                if (_isAlternateLength != value)
				{
                    _isAlternateLength = value;
                    OnPropertyChanged("IsAlternateLength");
                }
            }
        }
        
		/// <summary>
        /// Gets or sets the id of the item group associated with the facility item list item.
        /// </summary>
        public Guid? ItemGroupsId
		{
            get
            {
                return _itemGroupsId;
            }
            set
			{
                // Guid.Empty is normalised to null, so "no group" always has one representation.
                // Setting Guid.Empty over an existing null raises no change.
                if (value.HasValue && value.Value == Guid.Empty) { value = null; }
                if (_itemGroupsId != value)
				{
                    _itemGroupsId = value;
                    OnPropertyChanged("ItemGroupsId");
                }
            }
        }
        /// <summary>
        /// Gets or sets the string to appear before the listed quantity.
        /// </summary>
        public string Label
		{
            get
            {
                return _label;
            }
            set
			{
                if (_label != value)
				{
                    _label = value;
                    OnPropertyChanged("Label");
                }
            }
        }
        /// <summary>
        /// Gets or sets a note on this item.
        /// </summary>
        public string Note
		{
            get
            {
                return _note;
            }
            set
			{
                if (_note != value)
				{
                    _note = value;
                    OnPropertyChanged("Note");
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether this item was selected from an application category.
        /// </summary>
        public bool SelectedFromAnApplicationCategory
		{
			// This is true whenever an application category Id is present, including Guid.Empty,
			// since only null counts as absent.
			get { return ApplicationCategoryId != null; }
		}
        /// <summary>
        /// Creates a new Facility Item List Item.
        /// </summary>
        public FacilityItemListItem() {}
        /// <summary>
        /// Creates a new Facility Item List Item.
        /// </summary>
        public FacilityItemListItem(Guid id, Guid facilityItemListId, int itemOrder, Guid materialId, Guid? materialCatId, Guid? appCatId, Guid? formulaId, float? calculatedQuantity, int? quantity, UserInputModeTypes inputType, float length, bool isRoundedToStock, bool isAlternateLength, Guid? itemGroupsId, string label, string note, SqlBinary timeStamp) : base (id)
        {
            _facilityItemListId = facilityItemListId;
            _itemOrder = itemOrder;
            _materialId = materialId;
            _materialCategoryId = materialCatId;
            _applicationCategoryId = appCatId;
            _formulaId = formulaId;
            _calculatedQuantity = calculatedQuantity;
            _quantity = quantity;
            _inputType = inputType;
            _length = length;
            _isRoundedToStock = isRoundedToStock;
            _isAlternateLength = isAlternateLength;
            _itemGroupsId = itemGroupsId;
            _label = label;
            _note = note;
            TimeStamp = timeStamp;
        }
        /// <summary>
        /// Clones a Facility Item List Item.
        /// </summary>
        public FacilityItemListItem(FacilityItemListItem source)
        {
            // The copy keeps the source's list Id and order, but the base constructor gives it no
            // explicit id and no TimeStamp is copied. The material and formula objects are shared
            // references, not copies.
            _facilityItemListId = source.FacilityItemListId;
            _itemOrder = source.ItemOrder;
            _materialId = source.MaterialId;
            _material = source.Material;
            _materialCategoryId = source.MaterialCategoryId;
            _applicationCategoryId = source.ApplicationCategoryId;
            _formulaId = source.FormulaId;
            _formula = source.Formula;
            _calculatedQuantity = source.CalculatedQuantity;
            _quantity = source.Quantity;
            _inputType = source.InputType;
            _length = source.Length;
            _isRoundedToStock = source.IsRoundedToStock;
            _isAlternateLength = source.IsAlternateLength;
            _itemGroupsId = source.ItemGroupsId;
            _label = source.Label;
            _note = source.Note;
        }

        #region IParentId Members

        /// <summary>
        /// Gets the id of the parent facility.
        /// </summary>
        public Guid ParentId { get { return _facilityItemListId; } }

        #endregion


        /// <summary>
        /// Gets or sets a selected formula to calculate the quantity of this Material.
        /// </summary>
        public Formula Formula
        {
            get
            {
                return _formula;
            }
            set
            {
                if (_formula != value)
                {
                    _formula = value;
                    // Unlike Material, clearing the formula gives a null Id rather than
                    // Guid.Empty. Only a Formula change is raised.
                    _formulaId = _formula == null ? default(Guid?) : _formula.Id;
                    OnPropertyChanged("Formula");
                }
            }
        }
    }
}
