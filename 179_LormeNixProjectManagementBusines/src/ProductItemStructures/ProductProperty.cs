/*
 * A product property entity that holds a typed name, a float value, a calculation type and an
 * optional formula, and is tied to a parent by id. The full constructor fills the fields directly
 * from stored data. After construction, Value, SelectedCalcType, Formula and StructureHasItems
 * change through the base Set helper, while Name is assigned plainly.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

public class ProductProperty : BaseEntity, IParentId
{
    #region Constructors

    /// <summary>
    /// Fields are assigned directly here, not through the setters. The id goes both to the base
    /// constructor and to _id. Only FormulaID is filled, so Formula stays null until it is
    /// assigned.
    /// </summary>
    public ProductProperty( Guid parentId, long databaseId, Guid productPropertiesID, ProductPropertyType Name, Guid? FormulaID, ProductPropertyCalculationType SelectedCalcType, float value, SqlBinary timeStamp )
        : base( productPropertiesID )
    {
        _parentId = parentId;
        _databaseId = databaseId;
        _id = productPropertiesID;
        _name = Name;
        _formulaID = FormulaID;
        _selectedCalcType = SelectedCalcType;
        _value = value;
        TimeStamp = timeStamp;
    }

    public ProductProperty()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Set only by the full constructor; the parameterless constructor leaves it at its default.
    /// </summary>
    private Guid _parentId;
    public ProductPropertyType Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }
    private ProductPropertyType _name;

    public float Value
    {
        get { return _value; }
        set
        {
            Set( ref _value, value );
        }
    }
    private float _value;

    /// <summary>
    /// Gets the BaseEntity.Id of the product property entity.
    /// </summary>
    public new Guid EntityId
    {
        get { return _id; }
    }

    public Guid? FormulaID
    {
        get { return _formulaID; }
    }

    public Formula Formula
    {
        get
        {
            return _formula;
        }
        set
        {
            // _formulaID is updated only when Set reports true. Assigning null clears the id to
            // null.
            if( Set( ref _formula, value ) )
            {
                _formulaID = _formula?.Id;
            }
        }
    }

    public ProductPropertyCalculationType SelectedCalcType
    {
        get
        {
            return _selectedCalcType;
        }
        set
        {
            Set( ref _selectedCalcType, value );
        }
    }

    public bool StructureHasItems
    {
        get { return _structureHasItems; }
        set { Set( ref _structureHasItems, value ); }
    }

    #endregion

    #region Member Data

    private ProductPropertyCalculationType _selectedCalcType;
    private Guid? _formulaID = null;
    private Formula _formula = null;
    private bool _structureHasItems;

    #endregion

    #region IParentId Members

    public Guid ParentId
    {
        get { return _parentId; }
    }

    #endregion
}
