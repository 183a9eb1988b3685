/*
 * Holds the settings for cutting a roof member: a cut method, an offset direction and a center
 * gap, plus a selection line and a 3D reference segment. Every value is set through a plain
 * pass-through property with no validation. The default constructor fills the values from
 * InitializeDefaultValues, and the clone constructor copies them from another instance.
 * Serialization goes through SerializeHelper in both directions.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Utility;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Shared;
using Daldaren.Shared.Arguments;
using static Daldaren.Shared.Units;
using System.ComponentModel;
using Daldaren.Serialization;
using Daldaren.Shared.Engineering;
using Daldaren.Utility.Dimension;

namespace Daldaren.Shared.DisplayProperties
{
  /// <summary>
  /// Serializable object representing CutRoofMemberProperties
  /// </summary>
  [Serializable]
  public class CutRoofMemberProperties: PropertiesBase
  {
    #region data members

    private LineSeg cutMemberSelectionLine;
    private CutMethodType cutMethod;
    private OffsetDirectionType offsetDirection;
    private float cutAtCenterGap;

    /// <summary>
    /// Created by its initializer in every constructor, including the deserialization one, and
    /// InitializeDefaultValues does not reset it, so a default-constructed object keeps this
    /// freshly constructed segment.
    /// </summary>
    LineSeg3D referenceLineSeg3D = new LineSeg3D();

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public CutRoofMemberProperties()
    {
      InitializeDefaultValues();
    }

    /// <summary>
    /// Clone constructor
    /// </summary>
    /// <param name="props"></param>
    public CutRoofMemberProperties( CutRoofMemberProperties props )
    {
      // The clone constructor does not call InitializeDefaultValues; every value comes from props,
      // which must be non-null.
      cutMethod = props.cutMethod;
      cutAtCenterGap = props.cutAtCenterGap;
      offsetDirection = props.offsetDirection;
      cutMemberSelectionLine = props.cutMemberSelectionLine;
      // Builds a new segment from the source's two end points, indexed 0 and 1, instead of
      // assigning the source's segment object; props.ReferenceLineSeg3D must be non-null here.
      referenceLineSeg3D = new LineSeg3D( props.ReferenceLineSeg3D[0], props.ReferenceLineSeg3D[1] );
    }

    #endregion

    #region Serialization 

				/// <summary>
				/// Protected constructor to support deserialization.
				/// </summary>
				/// <param name="info">SerializationInfo</param>
				/// <param name="context">StreamingContext</param>
    [System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true )]
    private CutRoofMemberProperties( SerializationInfo info, StreamingContext context )
    {
      // The referenceLineSeg3D initializer has already run before this line, so that field holds a
      // new segment unless DataIn overwrites it.
      SerializeHelper.DataIn( this, info, context );
    }

    /// <summary>
    /// Serializes this object into the provided SerializationInfo.
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    public void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      // Writes the state through SerializeHelper.DataOut, the counterpart of DataIn in the
      // deserialization constructor, so both see the same object layout.
      SerializeHelper.DataOut( this, info, context );
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initialize Contained Properties
    /// </summary>
    public override void InitializeDefaultValues()
    {
      // The defaults are a cut at the center with a zero gap, a below-left offset and no selection
      // line; the reference segment is left as it is.
      cutMethod = CutMethodType.CutAtCenter;
      cutAtCenterGap = 0f;
      offsetDirection = OffsetDirectionType.BelowLeft;
      cutMemberSelectionLine = null;
    }


    #endregion

    #region Properties

    /// <summary>
    /// Cut member selection line.
    /// </summary>
    public LineSeg CutMemberSelectionLine
    {
      get
      {
        return this.cutMemberSelectionLine;
      }
      set
      {
        this.cutMemberSelectionLine = value;
      }
    }


    /// <summary>
    /// Cut method.
    /// </summary>
    public CutMethodType CutMethod
    {
      get
      {
        return cutMethod;
      }
      set
      {
        cutMethod = value;
      }
    }

    /// <summary>
    /// Offset direction.
    /// </summary>
    public OffsetDirectionType OffsetDirection
    {
      get
      {
        return offsetDirection;
      }
      set
      {
        offsetDirection = value;
      }
    }

    /// <summary>
    /// Cut at center gap.
    /// </summary>
    public float CutAtCenterGap
    {
      get
      {
        return cutAtCenterGap;
      }
      set
      {
        cutAtCenterGap = value;
      }
    }

    /// <summary>
    /// Hidden from the property grid; the clone constructor reads this segment's two end points, so
    /// it should stay non-null on any instance that will be cloned.
    /// </summary>
    [Browsable( false )]
    public LineSeg3D ReferenceLineSeg3D
    {
      get
      {
        return referenceLineSeg3D;
      }
      set
      {
        referenceLineSeg3D = value;
      }
    }

    #endregion
  }
}
