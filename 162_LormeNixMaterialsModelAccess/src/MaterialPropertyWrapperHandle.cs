using System;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// The material property wrapper handle class.
  /// </summary>
  public abstract class MaterialPropertyWrapperHandle : HandleBase, IComparable<MaterialPropertyWrapperHandle>
  {
    #region Fields

    /// <summary>
    /// Null until a subclass sets Name; Order and CompareTo throw until then.
    /// </summary>
    private NameCell _nameCell = null;

    #endregion

    #region Constructor

    /// <summary>
    /// The material property wrapper constructor.
    /// </summary>
    protected MaterialPropertyWrapperHandle()
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// A unique identifier used for map lookups.
    /// </summary>
    public abstract Guid MaterialId { get; }

    /// <summary>
    /// Location in material category list.
    /// </summary>
    public int Order
    {
      // Order is stored on the name cell, so it shares that cell's lifetime and is not a separate
      // field.
      get { return _nameCell.Order; }
      set { _nameCell.Order = value; }
    }

    /// <summary>
    /// The material property name.
    /// </summary>
    public NameCell Name
    {
      get { return _nameCell; }
      protected set { _nameCell = value; }
    }

    /// <summary>
    /// The material property area.
    /// </summary>
    public virtual RealCell Area
    {
      // Each property below returns null or an empty string by default; subclasses override only
      // the ones their material kind has.
      get { return null; }
    }

    /// <summary>
    /// The material property assembly max height.
    /// </summary>
    public virtual RealCell AssemblyMaxHeight
    {
      get { return null; }
    }

    /// <summary>
    /// The material property assembly min height.
    /// </summary>
    public virtual RealCell AssemblyMinHeight
    {
      get { return null; }
    }

    /// <summary>
    /// The material property beam depth.
    /// </summary>
    public virtual RealCell BeamDepth
    {
      get { return null; }
    }

    /// <summary>
    /// The material property blocked property.
    /// </summary>
    public virtual BooleanCell Blocked
    {
      get { return null; }
    }

    /// <summary>
    /// The material property canBeRotated property.
    /// </summary>
    public virtual BooleanCell CanBeRotated
    {
      get { return null; }
    }

    /// <summary>
    /// The material property capacity.
    /// </summary>
    public virtual RealCell Capacity
    {
      get { return null; }
    }

    /// <summary>
    /// The material property column width.
    /// </summary>
    public virtual RealCell ColumnWidth
    {
      get { return null; }
    }

    /// <summary>
    /// The material property condition.
    /// </summary>
    public virtual string Condition
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property connector group.
    /// </summary>
    public virtual string ConnectorGroup
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property coverage.
    /// </summary>
    public virtual RealCell Coverage
    {
      get { return null; }
    }

    /// <summary>
    /// The material property description.
    /// </summary>
    public virtual string Description
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property depth.
    /// </summary>
    public virtual RealCell Depth
    {
      get { return null; }
    }

    /// <summary>
    /// The material propety design depth.
    /// </summary>
    public virtual RealCell DesignDepth
    {
      get { return null; }
    }

    /// <summary>
    /// The material property design usage.
    /// </summary>
    public virtual string DesignUsage
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property design width.
    /// </summary>
    public virtual RealCell DesignWidth
    {
      get { return null; }
    }

    /// <summary>
    /// The material property diameter.
    /// </summary>
    public virtual RealCell Diameter
    {
      get { return null; }
    }

    /// <summary>
    /// The material property diameter 1.
    /// </summary>
    public virtual RealCell Diameter1
    {
      get { return null; }
    }

    /// <summary>
    /// The material property diameter 2.
    /// </summary>
    public virtual RealCell Diameter2
    {
      get { return null; }
    }

    /// <summary>
    /// The material property diaphragm boundary nailing.
    /// </summary>
    public virtual RealCell DiaphragmBoundaryNailing
    {
      get { return null; }
    }

    /// <summary>
    /// The material property edge spacing.
    /// </summary>
    public virtual RealCell EdgeSpacing
    {
      get { return null; }
    }

    /// <summary>
    /// The material property fastener type.
    /// </summary>
    public virtual string FastenerType
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property field nail max joist spacing.
    /// </summary>
    public virtual RealCell FieldNailMaxJoistSpacing
    {
      get { return null; }
    }

    /// <summary>
    /// The material property flange depth.
    /// </summary>
    public virtual RealCell FlangeDepth
    {
      get { return null; }
    }

    /// <summary>
    /// The material property gauge.
    /// </summary>
    public virtual RealCell Gauge
    {
      get { return null; }
    }

    /// <summary>
    /// The material property grade.
    /// </summary>
    public virtual GradeCell Grade
    {
      get { return null; }
    }

    /// <summary>
    /// The material property general hardware type.
    /// </summary>
    public virtual string GeneralHardwareType
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property height.
    /// </summary>
    public virtual RealCell Height
    {
      get { return null; }
    }

    /// <summary>
    /// The material property hanger group.
    /// </summary>
    public virtual string HangerGroup
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property holddown distance.
    /// </summary>
    public virtual RealCell HoldownDistance
    {
      get { return null; }
    }

    /// <summary>
    /// The material property hole diameter.
    /// </summary>
    public virtual RealCell HoleDiameter
    {
      get { return null; }
    }

    /// <summary>
    /// The material property inside diameter.
    /// </summary>
    public virtual RealCell InsideDiameter
    {
      get { return null; }
    }

    /// <summary>
    /// The material property joist width.
    /// </summary>
    public virtual RealCell JoistWidth
    {
      get { return null; }
    }

    /// <summary>
    /// The material property kind.
    /// </summary>
    public virtual string Kind
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property length.
    /// </summary>
    public virtual RealCell Length
    {
      get { return null; }
    }

    /// <summary>
    /// The material property LSD column factored resistance.
    /// </summary>
    public virtual RealCell LSDColumnFactoredResistance
    {
      get { return null; }
    }

    /// <summary>
    /// The material property manufacturer.
    /// </summary>
    public virtual string Manufacturer
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property mass per area.
    /// </summary>
    public virtual RealCell MassPerArea
    {
      get { return null; }
    }

    /// <summary>
    /// The material property mass per length.
    /// </summary>
    public virtual RealCell MassPerLength
    {
      get { return null; }
    }

    /// <summary>
    /// The material property maximum length.
    /// </summary>
    public virtual RealCell MaxLength
    {
      get { return null; }
    }

    /// <summary>
    /// The material property minimum fastener penetration.
    /// </summary>
    public virtual RealCell MinFastenerPenetration
    {
      get { return null; }
    }

    /// <summary>
    /// The material property moment frame type.
    /// </summary>
    public virtual string MomentFrameType
    {
      // Unlike most string properties here, this default is null rather than an empty string.
      get { return null; }
    }

    /// <summary>
    /// The material property nail lines.
    /// </summary>
    public virtual IntegerCell NailLines
    {
      get { return null; }
    }

    /// <summary>
    /// The material property nail size.
    /// </summary>
    public virtual string NailSize
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property nominal depth.
    /// </summary>
    public virtual RealCell NominalDepth
    {
      get { return null; }
    }

    /// <summary>
    /// The material property nominal frame span.
    /// </summary>
    public virtual RealCell NominalFrameSpan
    {
      get { return null; }
    }

    /// <summary>
    /// The material property nominal frame height.
    /// </summary>
    public virtual RealCell NominalFrameHeight
    {
      get { return null; }
    }

    /// <summary>
    /// The material property nominal wall height.
    /// </summary>
    public virtual RealCell NominalWallHeight
    {
      get { return null; }
    }

    /// <summary>
    /// The material property nominal width.
    /// </summary>
    public virtual RealCell NominalWidth
    {
      get { return null; }
    }

    /// <summary>
    /// The material property number of holes.
    /// </summary>
    public virtual IntegerCell NumberOfHoles
    {
      get { return null; }
    }

    /// <summary>
    /// The material property other boundary nailing.
    /// </summary>
    public virtual RealCell OtherBoundaryNailing
    {
      get { return null; }
    }

    /// <summary>
    /// The material property outside diameter.
    /// </summary>
    public virtual RealCell OutsideDiameter
    {
      get { return null; }
    }

    /// <summary>
    /// The material property panel height.
    /// </summary>
    public virtual RealCell PanelHeight
    {
      get { return null; }
    }

    /// <summary>
    /// The material property panel thickness.
    /// </summary>
    public virtual RealCell PanelThickness
    {
      get { return null; }
    }

    /// <summary>
    /// The parent's FSL which drives the material.
    /// </summary>
    public virtual SizeCell ParentSize
    {
      // Null by default, like the other cell-valued properties.
      get { return null; }
    }

    /// <summary>
    /// The material property plate type.
    /// </summary>
    public virtual string PlateType
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property product type.
    /// </summary>
    public virtual string ProductType
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property series.
    /// </summary>
    public virtual string Series
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property size.
    /// </summary>
    public virtual SizeCell Size
    {
      get { return null; }
    }

    /// <summary>
    /// The material property shape.
    /// </summary>
    public virtual string Shape
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property shear wall wood type.
    /// </summary>
    public virtual string ShearWallWoodType
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property sheathing thickness.
    /// </summary>
    public virtual RealCell SheathingThickness
    {
      get { return null; }
    }

    /// <summary>
    /// The material property sheathing type.
    /// </summary>
    public virtual string SheathingType
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property species.
    /// </summary>
    public virtual string Species
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property steel shape.
    /// </summary>
    public virtual string SteelShape
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property steel thickness.
    /// </summary>
    public virtual RealCell SteelThickness
    {
      get { return null; }
    }

    /// <summary>
    /// The material property structural sheathing.
    /// </summary>
    public virtual BooleanCell StructuralSheathing
    {
      get { return null; }
    }

    /// <summary>
    /// The material property stud spacing.
    /// </summary>
    public virtual RealCell StudSpacing
    {
      get { return null; }
    }

    /// <summary>
    /// The material property threaded rod type.
    /// </summary>
    public virtual string ThreadedRodType
    {
      // This default is also null rather than an empty string, so callers must test for both.
      get { return null; }
    }

    /// <summary>
    /// The material property thickness.
    /// </summary>
    public virtual RealCell Thickness
    {
      get { return null; }
    }

    /// <summary>
    /// The material property treatment.
    /// </summary>
    public virtual string Treatment
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property type.
    /// </summary>
    public virtual string Type
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property use type.
    /// </summary>
    public virtual string UseType
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The material property web thickness.
    /// </summary>
    public virtual RealCell WebThickness
    {
      get { return null; }
    }

    /// <summary>
    /// The material property weight.
    /// </summary>
    public virtual RealCell Weight
    {
      get { return null; }
    }

    /// <summary>
    /// The material property width.
    /// </summary>
    public virtual RealCell Width
    {
      get { return null; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Compares two material names.
    /// </summary>
    /// <param name="other">The comparee.</param>
    /// <returns>-1 if the this material name is less than the other name, 0 if they are equal
    /// and 1 if the this material name is greater than the other.</returns>
    int IComparable<MaterialPropertyWrapperHandle>.CompareTo(MaterialPropertyWrapperHandle other)
    {
      // A null other sorts before this item, as IComparable expects.
      if (other == null)
      {
        return 1;
      }

      // The comparison is culture-sensitive and case-aware, and it throws if either handle has no
      // name yet.
      return string.Compare(Name.Text, other.Name.Text);
    }

    #endregion
  }
}
