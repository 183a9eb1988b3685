/*
 * Abstract base for roof-solid input settings: run type, offset direction, first-member spacing
 * and spacing, plus a RoofSolidProperties object for the entity itself that is created on first
 * use. Subclasses supply the entity object, copies and display wrappers through the abstract
 * factory methods. Spacing has no field of its own; it is read from and written to the entity's
 * material, so replacing EntityProps also changes Spacing. Serialization goes through
 * SerializeHelper, and no setting dependencies are reported.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Categories;
using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.Serialization;
using Daldaren.Shared.Init;
using Daldaren.Shared.Arguments;
using static Daldaren.Shared.Units;
using Daldaren.Shared.Engineering;
using Daldaren.Shared.Analysis.GridDesign;
using Daldaren.Utility.Dimension;
using Daldaren.Materials;
using System.Linq;
using System.Collections.Generic;


namespace Daldaren.Shared.DisplayProperties
{
  /// <summary>
  /// Serializable object representing InputRoofSolidProperties
  /// </summary>
  [Serializable()]
  public abstract class InputRoofSolidProperties : 
    PropertiesBase, ISerializable, ISettingDependency
  {
    #region data members

    /// <summary>
    /// Null until the first read through EntityProps or until a constructor or the setter assigns
    /// it.
    /// </summary>
    private RoofSolidProperties entityProps;

    private InputRunType runType;
    private InputDirection offsetDir;
    private bool useFirstMemberSpacing;
    private float firstMemberSpacing;

    #endregion

    #region Methods


    /// <summary>
    /// Called by the EntityProps getter whenever entityProps is null.
    /// </summary>
    protected abstract RoofSolidProperties CreateEntityProps();


    #endregion

    #region Methods

    public abstract InputRoofSolidProperties CreateCopy();

    public abstract DisplayInputRoofSolidProperties CreateDisplayProps();

    #endregion

    #region Properties


    public RoofSolidProperties EntityProps
    {
      get
      {
        // Creates the entity object on first access through the subclass's CreateEntityProps;
        // assigning null through the setter makes the next read create a new one.
        if ( entityProps == null )
        {
          entityProps = CreateEntityProps();
        }

        return entityProps;
      }
      set
      {
        entityProps = value;
      }
    }

    public InputRunType RunType
    {
      get
      {
        return runType;
      }
      set
      {
        runType = value;
      }
    }

    public InputDirection OffsetDir
    {
      get
      {
        return offsetDir;
      }
      set
      {
        offsetDir = value;
      }
    }

    public bool UseFirstMemberSpacing
    {
      get
      {
        return useFirstMemberSpacing;
      }
      set
      {
        useFirstMemberSpacing = value;
      }
    }

    public float FirstMemberSpacing
    {
      get
      {
        return firstMemberSpacing;
      }
      set
      {
        firstMemberSpacing = value;
      }
    }

    public float Spacing
    {
      get
      {
        // Spacing lives on the entity's material, so reading it also creates EntityProps if
        // needed.
        return EntityProps.Material.SelectedMaterialSpacing;
      }
      set
      {
        // The material is replaced by a copy with the new spacing rather than changed in place; if
        // that copy is not a DesignMaterialSelection, the as-cast stores null.
        EntityProps.Material = (EntityProps.Material.Copy_SetSpacing( value ) as DesignMaterialSelection);
      }
    }

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public InputRoofSolidProperties()
    {
    }


    /// <summary>
    /// Clone constructor
    /// </summary>
    /// <param name="props"></param>
    public InputRoofSolidProperties( InputRoofSolidProperties src )
    {
      if ( src != null )
      {
        // Writing Spacing goes through EntityProps, so this calls the abstract CreateEntityProps
        // from inside the base constructor, before any derived constructor body has run.
        this.Spacing = src.Spacing;
        this.UseFirstMemberSpacing = src.UseFirstMemberSpacing;
        this.FirstMemberSpacing = src.FirstMemberSpacing;
        this.OffsetDir = src.OffsetDir;
        this.RunType = src.RunType;
        // The entity object is then replaced by a copy of the source's, so from here on Spacing
        // reads the material of that copy.
        this.entityProps = src.EntityProps.CreateCopy();
      }
    }

    /// <summary>
    /// Comparison constructor
    /// </summary>
    /// <param name="props"></param>
    public InputRoofSolidProperties( RoofSolidProperties srcEntityProps )
    {
      if ( srcEntityProps != null )
      {
        // Only the entity object is copied; run type, offset direction and the first-member
        // settings keep the C# default values of their types.
        this.entityProps = srcEntityProps.CreateCopy();
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initialize Contained Properties
    /// </summary>
    public override void InitializeDefaultValues()
    {
      // The entity defaults are set first, so the Spacing written below replaces whatever spacing
      // the entity's default material had.
      EntityProps.InitializeDefaultValues();

      UseFirstMemberSpacing = false;
      // Both spacings default to 2 feet converted to internal units.
      FirstMemberSpacing = UnitsFactory.DefaultInstance.DistanceToInternal( 2, LengthUnits.Feet );
      Spacing = UnitsFactory.DefaultInstance.DistanceToInternal( 2, LengthUnits.Feet );
      OffsetDir = InputDirection.Positive;
      RunType = InputRunType.Single;
    }
    #endregion

    #region Serialization

    /// <summary>
    /// Protected constructor to support deserialization.
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    [System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand,
                                                              SerializationFormatter = true )]
    private InputRoofSolidProperties( SerializationInfo info, StreamingContext context )
    {
      // Restores the fields through SerializeHelper.DataIn, the counterpart of DataOut in
      // GetObjectData below.
      SerializeHelper.DataIn( this, info, context );
    }


    /// <summary>
    /// Serializes this object into the provided SerializationInfo.
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
    {
      SerializeHelper.DataOut( this, info, context );
    }
    #endregion



    public IEnumerable<SettingDependencyData> GetSettingDependencies()
    {
      // Reports no setting dependencies.
      return Enumerable.Empty<SettingDependencyData>();
    }

    public bool ContainConsiderLists
    {
      // Returns true unconditionally.
      get { return true; }
    }
  }
}
