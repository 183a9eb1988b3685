/*
 * Editable entity for one member of a composite: the owning material, the member's material and
 * category, a label, and a quantity and a length, each paired with an optional formula. Every
 * setter goes through Set with the property name. The formula setters also act when Set reports a
 * change: they set the matching formula id to the formula's Id, or to null, and that assignment
 * raises its own change through the id's setter. Quantity defaults to 1 and length to 0, and the
 * id-taking constructors turn a null quantity or length into those defaults. Both formula objects
 * are JsonIgnore, so JSON keeps only their ids.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Newtonsoft.Json;

namespace LormeNix.MaterialManagement.BusinessEntities
{
  [Serializable]
  public class CompositeMemberItem : BaseEntity, ICompositeMemberItem
  {
    private Guid _ownerMaterialId;
    private Guid _materialId;
    private Guid _categoryId;
    private string _label;

    /// <summary>
    /// The initializer covers the parameterless constructor. The other constructors turn null into
    /// 1 as well, but the Quantity setter still accepts null.
    /// </summary>
    private int? _quantity = 1;
    private Guid? _quantityFormulaId;
    /// <summary>
    /// The attribute names _quantityFormulaId, the field that the QuantityFormula setter keeps in
    /// step with this object.
    /// </summary>
    [Associate("_quantityFormulaId")]
    private Formula _quantityFormula;


    private float? _length = 0;
    private Guid? _lengthFormulaId;
    [Associate("_lengthFormulaId")]
    private Formula _lengthFormula;

    /// <summary>
    /// default construtor
    /// </summary>
    public CompositeMemberItem()
    {
      // Only this constructor sets the label to empty. The four-argument constructor leaves _label
      // null.
      _label = string.Empty;
    }

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="materialId">ID of materials.</param>
    /// <param name="categoryId">ID of Category</param>
    /// <param name="quantity">The quantity.</param>
    public CompositeMemberItem(Guid ownerMaterialId, Guid materialId, Guid categoryId, int? quantity)
    {
      _ownerMaterialId = ownerMaterialId;
      _materialId = materialId;
      _categoryId = categoryId;
      // Passing null gives Quantity 1. Length keeps its initializer 0, and both formula ids stay
      // null.
      _quantity = quantity ?? 1;
    }

    /// <summary>
    /// Constructor for materials bucket read
    /// </summary>
    /// <param name="id">ID of materials.</param>
    /// <param name="materialId">ID of materials.</param>
    /// <param name="categoryId">ID of categories.</param>
    /// <param name="quantity">The quantity.</param>
    /// <param name="length">The length.</param>
    /// <param name="label">The user defined label.</param>
    /// <param name="timeStamp">The modified indicator.</param>
    public CompositeMemberItem(Guid id, Guid ownerMaterialId, Guid materialId, Guid categoryId, int? quantity, Guid? quantityFormulaId, float? length, Guid? lengthFormulaId, string label, SqlBinary timeStamp)
      : base(id, null)
    {
      _ownerMaterialId = ownerMaterialId;
      _materialId = materialId;
      _categoryId = categoryId;
      _quantity = quantity ?? 1;
      _quantityFormulaId = quantityFormulaId;
      // A null length becomes 0, the same as the field initializer.
      _length = length ?? 0;
      _lengthFormulaId = lengthFormulaId;
      _label = label;

      this.TimeStamp = timeStamp;
    }

    public Guid OwnerMaterialId
    {
      get { return _ownerMaterialId; }
      set { this.Set(ref _ownerMaterialId, value, "OwnerMaterialId"); }
    }

    public Guid MaterialId
    {
      get { return _materialId; }
      set { this.Set(ref _materialId, value, "MaterialId"); }
    }

    public Guid CategoryId
    {
      get { return _categoryId; }
      set { this.Set(ref _categoryId, value, "CategoryId"); }
    }

    public int? Quantity
    {
      get { return _quantity; }
      set 
      { 
        this.Set(ref _quantity, value, "Quantity");
      }
    }

    public Guid? QuantityFormulaId
    {
      get { return _quantityFormulaId; }
      set 
      { 
        this.Set(ref _quantityFormulaId, value, "QuantityFormulaId");
      }
    }

    [JsonIgnore]
    public Formula QuantityFormula 
    {
      get { return _quantityFormula; }
      set
      {
        // The id is updated only when Set returns true. Assigning a formula with Id X sets
        // QuantityFormulaId to X, and assigning null sets it to null. Setting QuantityFormulaId
        // directly does not touch _quantityFormula.
        if (Set(ref _quantityFormula, value, "QuantityFormula"))
        {
          QuantityFormulaId = _quantityFormula != null ? (Guid?)_quantityFormula.Id : null;
        }
      }
    }

    public float? Length
    {
      get { return _length; }
      set
      {
        this.Set(ref _length, value, "Length");
      }
    }

    public Guid? LengthFormulaId
    {
      get { return _lengthFormulaId; }
      set
      {
        this.Set(ref _lengthFormulaId, value, "LengthFormulaId");
      }
    }

    [JsonIgnore]
    public Formula LengthFormula 
    {
       get { return _lengthFormula; }
      set
      {
        if (Set(ref _lengthFormula, value, "LengthFormula"))
        {
          // Same pattern as QuantityFormula: the id follows the object only when Set reports a
          // change, and never the other way round.
          LengthFormulaId = _lengthFormula != null ? (Guid?)_lengthFormula.Id : null;
        }
      }
    }

    public string Label
    {
      get { return _label; }
      set { this.Set(ref _label, value, "Label"); }
    }
  }
}
