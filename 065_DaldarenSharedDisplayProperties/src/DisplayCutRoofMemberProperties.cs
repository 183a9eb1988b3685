/*
 * Wraps a CutRoofMemberProperties for editing in a property grid, showing its cut method, offset
 * direction and center gap as picker and distance rows with localized names and sort hints. Each
 * display row reads from and writes straight through to the contained object, which is a private
 * copy made by the clone constructor. Two hidden boolean properties report the current cut method,
 * and the DynamicBrowsable attributes of the offset direction and gap rows name them. The cut
 * method row refreshes the whole grid when it changes, so those checks are evaluated again.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using System.Drawing;
using Daldaren.Shared.Arguments;
using static Daldaren.Shared.Units;
using Daldaren.Shared;
using Daldaren.Shared.Init;
using Daldaren.Utility;
using Daldaren.LocalizedStrings;
using Daldaren.Utility.Dimension;

namespace Daldaren.Shared.DisplayProperties
{
  /// <summary>
  /// Serializable object representing DisplayCutRoofMemberProperties
  /// </summary>
  [Serializable]
  public class DisplayCutRoofMemberProperties : 
                 DisplayPropertiesBase,
                 IJobSettings
  {
    #region data members

    CutRoofMemberProperties containedProperties;

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public DisplayCutRoofMemberProperties()
    {
      this.containedProperties = new CutRoofMemberProperties();
    }

    /// <summary>
    /// Clone constructor
    /// </summary>
    /// <param name="props"></param>
    public DisplayCutRoofMemberProperties( CutRoofMemberProperties props )
    {
      // A null source leaves containedProperties null, and every display row dereferences
      // ContainedProperties, so reading any of those rows on such an instance throws a
      // NullReferenceException.
      if ( props == null )
      {
        this.containedProperties = null;
        return;
      }
      // Copies props through the CutRoofMemberProperties clone constructor, so grid edits change
      // the copy and not the caller's object.
      this.containedProperties = new CutRoofMemberProperties( props );
    }
    #endregion

    #region Methods

    /// <summary>
    /// Looks up a shared icon by its resource name for this properties type.
    /// </summary>
    public override Image GetDisplayImage()
    {
      return ImageArchiveCustom.GetCommonImage( "floorContainer.cutMember.ico" );
    }

    #endregion

    #region Properties

    /// <summary>
    /// Display user name of the properties object.
    /// </summary>
    [Browsable( false )]
    public override string DisplayPropertyName
    {
      get
      {
        return Strings.Text( Strings.ID.CutRoofMember );
      }
    }

    /// <summary>
    /// Display user name of the properties object.
    /// </summary>
    [Browsable( false )]
    public override string DisplayPropertyTypeName
    {
      get
      {
        return Strings.Text( Strings.ID.CutMemberProperty );
      }
    }


    /// <summary>
    /// Default settings chain setting category for setting classes.
    /// </summary>
    public override SettingCategory SettingDefaultCategory
    {
      get
      {
        // Places these settings in the roof default-settings category.
        return DefaultSettingCategories.Roof;
      }
    }


    /// <summary>
    /// Unique ID of the settings class.
    /// </summary>
    [Browsable( false )]
    public Guid SettingsID
    {
      get 
      { 
        // Builds a new Guid from the same literal on every call, so the ID is the same for every
        // instance and every run.
        return new Guid("E7D72666-9A77-4f3b-AE1C-C16D61979C79");
      }
    }

    /// <summary>
    /// Read-only access to the wrapped object, which is also what GetBaseProperties returns.
    /// </summary>
    [Browsable( false )]
    public CutRoofMemberProperties ContainedProperties
    {
      get
      {
        return containedProperties;
      }
    }


    /// <summary>
    /// RefreshProperties.All makes the grid read every row again after a change. This is needed
    /// because CutMethodIsOverlap and CutMethodIsCutAtCenter, named by the other rows'
    /// DynamicBrowsable attributes, depend on the cut method.
    /// </summary>
    [RefreshProperties( RefreshProperties.All )]
    [LocDisplayName( Strings.ID.CategoryCutMemberCutMethod )]
    [LocDescription( Strings.ID.CategoryCutMemberCutMethodDesc )]
    [CategorySortHint( Strings.ID.GridFloorPlaneCategoryCata, 1 )]
    [SortHint( 10 )]
    public EnumPicker DisplayCutMethod
    {
      get
      {
        // The picker is built from the current cut method value.
        EnumPicker sp = new EnumPicker( ContainedProperties.CutMethod );
        for ( int i = sp.Contents.Count - 1; i >= 0; i-- )
        {
          CutMethodType checkObject = (CutMethodType)sp.Contents[i].data;
        }
        return sp;
      }
      set
      {
        // The picker's CurrentData is cast back to CutMethodType; a value of any other type throws
        // InvalidCastException.
        ContainedProperties.CutMethod = (CutMethodType)value.CurrentData;
      }
    }



    [DynamicBrowsable( "CutMethodIsOverlap" )]
    [LocDisplayName( Strings.ID.CategoryCutMemberOffsetDir )]
    [LocDescription( Strings.ID.CategoryCutMemberOffsetDirDesc )]
    [CategorySortHint( Strings.ID.GridFloorPlaneCategoryCata, 1 )]
    [SortHint( 20 )]
    public EnumPicker DisplayOffsetDirection
    {
      get
      {
        return new EnumPicker( ContainedProperties.OffsetDirection );
      }
      set
      {
        ContainedProperties.OffsetDirection = (OffsetDirectionType)value.CurrentData;
      }
    }

    [Browsable( false )]
    public bool CutMethodIsOverlap
    {
      get
      {
        // True only for CutAndOverlap; the DynamicBrowsable attribute on DisplayOffsetDirection
        // names this property.
        return ContainedProperties.CutMethod == CutMethodType.CutAndOverlap;
      }
    }

    [Browsable( false )]
    public bool CutMethodIsCutAtCenter
    {
      get
      {
        // True only for CutAtCenter; the DynamicBrowsable attribute on DisplayCutAtCenterGap names
        // this property.
        return ContainedProperties.CutMethod == CutMethodType.CutAtCenter;
      }
    }


    [DynamicBrowsable( "CutMethodIsCutAtCenter" )]
    [LocDisplayName( Strings.ID.CategoryCutMemberCutAtCenterGap )]
    [LocDescription( Strings.ID.CategoryCutMemberCutAtCenterGapDesc )]
    [CategorySortHint( Strings.ID.GridFloorPlaneCategoryCata, 1 )]
    [SortHint( 30 )]
    public Distance DisplayCutAtCenterGap
    {
      get
      {
        // The stored float gap is passed to Distance together with 0 and the length of one inch in
        // internal units.
        return new Distance( ContainedProperties.CutAtCenterGap, 0,
                             UnitsFactory.DefaultInstance.DistanceToInternal( 1, LengthUnits.Inches ));
      }
      set
      {
        // Only value.Value is kept; any other state carried by the Distance is discarded.
        ContainedProperties.CutAtCenterGap = value.Value;
      }
    }





    /// <summary>
    /// Get the base CutRoofMemberProperties contained in this object
    /// </summary>
    /// <returns>PropertiesBase - containedProperties</returns>
    [Browsable( false )]
    public override PropertiesBase GetBaseProperties()
    {
      // Returns the wrapped object itself, not a copy; this is null when the clone constructor
      // received null.
      return containedProperties;
    }

    #endregion
  }
}
