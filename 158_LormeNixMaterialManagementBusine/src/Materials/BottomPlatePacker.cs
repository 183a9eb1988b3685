using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities.Materials
{
    /// <summary>
    /// Represents a BottomPlatePacker entity.
    /// </summary>
    [Serializable]
  public class BottomPlatePacker : ProprietaryMaterial, IBottomPlatePacker
  {
    #region Member Variables

    private float _length;
    private float _width;
    private float _thickness;

    #endregion Member Variables

    #region Constructors

    /// <summary>
    /// Constructor for no args
    /// </summary>
    public BottomPlatePacker() :
      base()
    {
    }

    /// <summary>
    /// Constructor that initializes the packer from stored values.
    /// </summary>
    internal BottomPlatePacker(Guid materialsID,
                               Guid materialCategoriesID,
                               string name,
                               string description,
                               string alias,
                               float length,
                               string extension,
                               Guid? imagesID,
                               object image,
                               float width,
                               float thickness,
                               Guid manufacturersId,
                               bool isObsolete,
                               SqlBinary timeStamp)
    : base(materialsID,
           materialCategoriesID,
           manufacturersId,
           name,
           description,
           alias,
           extension,
           imagesID,
           image,
           false,
           false,
           isObsolete,
           timeStamp)
    {
      // These fields are set only here, and the properties have no setters. A packer made with the
      // no-argument constructor therefore keeps zero length, width and thickness.
      _length = length;
      _width = width;
      _thickness = thickness;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the material's class type.
    /// </summary>
    /// <value>The material's class type.</value>
    public override MaterialClassType MaterialClassType
    {
      // The class type is fixed by the class itself and never comes from stored data.
      get { return MaterialClassType.BottomPlatePacker; }
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    public float Length
    {
      get { return _length; }
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <value>The width.</value>
    public float Width
    {
      get { return _width; }
    }

    /// <summary>
    /// Gets the thickness.
    /// </summary>
    public float Thickness
    {
      get { return _thickness; }
    }

    #endregion Properties
  }
}
