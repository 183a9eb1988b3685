/*
 * Wraps fascia and outlooker label settings for display in a property grid, and holds the editable
 * settings of a roof fascia solid. Each label wrapper keeps its own settings object in
 * ContainedProps, reports a label category and adds category-specific tokens to the map the base
 * class supplies, with one token added only under the Trutac configuration. The fascia properties
 * keep IsStructural in step with the fascia type and hold two material slots, one for generic and
 * one for specific materials, chosen by IsGenericMaterial on every read and write. Copies,
 * defaults and deserialization all pass through the same setters, so the routing and consistency
 * rules apply on every path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.Common.Requirements;
using LormeNix.Display.DesignEngineDisplay.Interfaces;
using Lormenix.Framing.Bim;
using DesignProperties;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Framing.Service.Interface.Enums;
using Daldaren.BuildingCode;
using Daldaren.Framing;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.SecureLicense;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using FramingApplication.IReleaseable;
using LormeNix.Framing.Service.Collections;

namespace Daldaren.Shared.DisplayProperties
{
  #region Display Fascia Properties
  /// <summary>
  /// Wrapper whose token map adds only the release group token to the base tokens, under the Fascia
  /// category.
  /// </summary>
  [Serializable]
  public class DisplayGenericRoofFasciaStructuralLabelSettings : DisplayLabelSettingsBase
  {
    /// <summary>
    /// A new wrapper starts from a default-constructed settings object.
    /// </summary>
    public DisplayGenericRoofFasciaStructuralLabelSettings()
    {
      ContainedProps = new GenericRoofFasciaStructuralLabelSettings();
    }

    /// <summary>
    /// Wraps a new settings object built from the given one rather than the passed instance itself.
    /// </summary>
    public DisplayGenericRoofFasciaStructuralLabelSettings(GenericRoofFasciaStructuralLabelSettings settings)
    {
      ContainedProps = new GenericRoofFasciaStructuralLabelSettings(settings);
    }


    [Browsable(false)]
    public override LabelSettingCategory LabelCategory
    {
      get { return LabelSettingCategory.Fascia; }
    }

    [Browsable(false)]
    public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
    {
      get
      {
        // Tokens are added to the dictionary the base returns; Dictionary.Add throws
        // ArgumentException if an equal key is already present, so each token added here must not
        // already be in the base map.
        Dictionary<LabelTemplateToken, string> tokenMap = base.ExternalTokenMap;
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, Strings.Text(Strings.ID.ReleaseGroupLabel_DisplayableName)), InternalLabelingConstants.ReleaseGroupLabel);
        return tokenMap;
      }
    }


    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      // Uses the runtime type, so a subclass reports its own full type name.
      get { return GetType().ToString(); }
    }

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.RoofFasciaStructuralLabelSettings_Displayable); }
    }

    public override Image GetDisplayImage()
    {
      // All five wrappers in this region return this same fascia icon.
      return ImageArchiveCustom.GetCommonImage("fascia.inputFascia.ico");
    }
  }

  /// <summary>
  /// Wrapper for supporting fascia labels; besides release group it exposes ply and material, and
  /// set number under one configuration.
  /// </summary>
  [Serializable]
  public class DisplayRoofFasciaSupportingLabelSettings : DisplayLabelSettingsBase
  {
    public DisplayRoofFasciaSupportingLabelSettings()
    {
      ContainedProps = new RoofFasciaSupportingLabelSettings();
    }

    public DisplayRoofFasciaSupportingLabelSettings(RoofFasciaSupportingLabelSettings settings)
    {
      ContainedProps = new RoofFasciaSupportingLabelSettings(settings);
    }


    [Browsable(false)]
    public override LabelSettingCategory LabelCategory
    {
      get { return LabelSettingCategory.Fascia; }
    }

    [Browsable(false)]
    public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
    {
      get
      {
        Dictionary<LabelTemplateToken, string> tokenMap = base.ExternalTokenMap;
        // Each token pairs the external name with a localized display text, mapped to the internal
        // constant used for substitution.
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Ply, Strings.Text(Strings.ID.PlyProperty)), InternalLabelingConstants.Ply);
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Material, Strings.Text(Strings.ID.MaterialProperty)), InternalLabelingConstants.Material);
        // The set number token exists only while the Trutac configuration is current, so the map's
        // contents can differ between configurations.
        if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Trutac))
          tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.SetNumber, Strings.Text(Strings.ID.SetNumberProperty)), InternalLabelingConstants.SetNumber);
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, Strings.Text(Strings.ID.ReleaseGroupLabel_DisplayableName)), InternalLabelingConstants.ReleaseGroupLabel);

        return tokenMap;
      }
    }


    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return this.GetType().ToString(); }
    }

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.RoofFasciaSupportingLabelSettings_Displayable); }
    }

    public override Image GetDisplayImage()
    {
      return ImageArchiveCustom.GetCommonImage("fascia.inputFascia.ico");
    }
  }

  /// <summary>
  /// Same shape as the structural generic wrapper: only the release group token is added.
  /// </summary>
  [Serializable]
  public class DisplayGenericRoofFasciaSupportingLabelSettings : DisplayLabelSettingsBase
  {
    public DisplayGenericRoofFasciaSupportingLabelSettings()
    {
      ContainedProps = new GenericRoofFasciaSupportingLabelSettings();
    }

    public DisplayGenericRoofFasciaSupportingLabelSettings(GenericRoofFasciaSupportingLabelSettings settings)
    {
      ContainedProps = new GenericRoofFasciaSupportingLabelSettings(settings);
    }


    [Browsable(false)]
    public override LabelSettingCategory LabelCategory
    {
      get { return LabelSettingCategory.Fascia; }
    }

    [Browsable(false)]
    public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
    {
      get
      {
        Dictionary<LabelTemplateToken, string> tokenMap = base.ExternalTokenMap;
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, Strings.Text(Strings.ID.ReleaseGroupLabel_DisplayableName)), InternalLabelingConstants.ReleaseGroupLabel);
        return tokenMap;
      }
    }


    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return GetType().ToString(); }
    }

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.GenericRoofFasciaSupportingLabelSettings_Displayable); }
    }

    public override Image GetDisplayImage()
    {
      return ImageArchiveCustom.GetCommonImage("fascia.inputFascia.ico");
    }
  }

  /// <summary>
  /// Outlooker wrappers report the Outlookers category and add an outlooker set token, but no
  /// release group token.
  /// </summary>
  [Serializable]
  public class DisplayOutlookersRoofFasciaStructuralLabelSettings : DisplayLabelSettingsBase
  {
    public DisplayOutlookersRoofFasciaStructuralLabelSettings()
    {
      ContainedProps = new OutlookersRoofFasciaStructuralLabelSettings();
    }

    public DisplayOutlookersRoofFasciaStructuralLabelSettings(OutlookersRoofFasciaStructuralLabelSettings settings)
    {
      ContainedProps = new OutlookersRoofFasciaStructuralLabelSettings(settings);
    }


    [Browsable(false)]
    public override LabelSettingCategory LabelCategory
    {
      get { return LabelSettingCategory.Outlookers; }
    }

    [Browsable(false)]
    public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
    {
      get
      {
        Dictionary<LabelTemplateToken, string> tokenMap = base.ExternalTokenMap;
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Ply, Strings.Text(Strings.ID.PlyProperty)), InternalLabelingConstants.Ply);
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.OutlookerSet, Strings.Text(Strings.ID.OutlookerSetProeprty)), InternalLabelingConstants.OutlookerSet);
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Material, Strings.Text(Strings.ID.MaterialProperty)), InternalLabelingConstants.Material);
        if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Trutac))
          tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.SetNumber, Strings.Text(Strings.ID.SetNumberProperty)), InternalLabelingConstants.SetNumber);
        return tokenMap;
      }
    }


    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return GetType().ToString(); }
    }

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.OutlookersRoofFasciaStructuralLabelSettings_Displayable); }
    }

    public override Image GetDisplayImage()
    {
      return ImageArchiveCustom.GetCommonImage("fascia.inputFascia.ico");
    }
  }

  /// <summary>
  /// Unlike the structural outlooker wrapper, this one carries a LicensedReadOnlyProperty attribute
  /// tied to the Outlookers license category.
  /// </summary>
  [Serializable, LicensedReadOnlyProperty(new Daldaren.Security.LicenseCategory[] { Daldaren.Security.LicenseCategory.Outlookers })]
  public class DisplayOutlookersRoofFasciaSupportingLabelSettings : DisplayLabelSettingsBase
  {
    public DisplayOutlookersRoofFasciaSupportingLabelSettings()
    {
      ContainedProps = new OutlookersRoofFasciaSupportingLabelSettings();
    }

    public DisplayOutlookersRoofFasciaSupportingLabelSettings(OutlookersRoofFasciaSupportingLabelSettings settings)
    {
      ContainedProps = new OutlookersRoofFasciaSupportingLabelSettings(settings);
    }


    [Browsable(false)]
    public override LabelSettingCategory LabelCategory
    {
      get { return LabelSettingCategory.Outlookers; }
    }

    [Browsable(false)]
    public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
    {
      get
      {
        Dictionary<LabelTemplateToken, string> tokenMap = base.ExternalTokenMap;
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Ply, Strings.Text(Strings.ID.PlyProperty)), InternalLabelingConstants.Ply);
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.OutlookerSet, Strings.Text(Strings.ID.OutlookerSetProeprty)), InternalLabelingConstants.OutlookerSet);
        tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Material, Strings.Text(Strings.ID.MaterialProperty)), InternalLabelingConstants.Material);
        if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Trutac))
          tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.SetNumber, Strings.Text(Strings.ID.SetNumberProperty)), InternalLabelingConstants.SetNumber);
        return tokenMap;
      }
    }


    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return GetType().ToString(); }
    }

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.OutlookersRoofFasciaSupportingLabelSettings_Displayable); }
    }

    public override Image GetDisplayImage()
    {
      return ImageArchiveCustom.GetCommonImage("fascia.inputFascia.ico");
    }
  }
  #endregion Display Fascia Label Settings

  #region Fascia
  /// <summary>
  /// Fascia solid settings; the type, structural flag and material slot are the coupled parts,
  /// while the remaining fields are plain stored values.
  /// </summary>
  [Serializable]
  public class RoofFasciaProperties : RoofSolidProperties, IRoofFasciaProperties, ISettingDependency
  {
    /// <summary>
    /// Computed once when the type is initialized: true only if the applicable roof member material
    /// category for RoofMembers resolves to Fascia. Every instance then shares this answer.
    /// </summary>
    [NonSerialized]
    private static bool _memberAnalysisInfoApplicable = (MaterialApplicationCategory.Fascia == GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofMembers));

    private bool automaticByFraming;
    private bool automaticFascia;
    private FasciaType fasciaType;
    private FasciaJustification fasciaJustification;
    private DesignMaterialSelection material;
    private DesignMaterialSelection genericMaterial;
    private bool trimMembers;
    private bool supplied;
    private float horizontalOffset;
    private float verticalOffset;
    private RoofBeamProperties.RoofBeamOrientation orientation;
    private RoofBeamProperties.RoofBeamAlignment alignment;


    /// <summary>
    /// Initializes a new instance of the <see cref="RoofFasciaProperties"/> class.
    /// </summary>
    public RoofFasciaProperties()
    {
      // Base defaults are applied first, inside the overridden InitializeDefaultValues.
      InitializeDefaultValues();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RoofFasciaProperties"/> class.
    /// </summary>
    /// <param name="src">The SRC.</param>
    public RoofFasciaProperties(RoofFasciaProperties src)
      : base(src)
    {
      if (src != null)
      {
        // The type goes through its setter, which may change IsStructural already copied by the
        // base constructor. The generic material slot is not copied, so a copy keeps its field
        // default.
        FasciaType = src.FasciaType;
        Orientation = src.Orientation;
        Alignment = src.Alignment;
        fasciaJustification = src.fasciaJustification;
        TrimMembers = src.TrimMembers;
        Supplied = src.Supplied;
        HorizontalOffset = src.HorizontalOffset;
        VerticalOffset = src.VerticalOffset;
        // The value read through the source's getter passes this instance's setter, so it lands in
        // whichever slot this instance's IsGenericMaterial selects, and it is dropped if its
        // generic status does not match that mode.
        Material = src.Material;
        AutomaticFascia = src.AutomaticFascia;
        AutomaticByFraming = src.AutomaticByFraming;
      }
      else
      {
        InitializeDefaultValues();
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RoofFasciaProperties" /> class.
    /// </summary>
    /// <param name="info">The info.</param>
    /// <param name="context">The context.</param>
    private RoofFasciaProperties(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Restores the rule the FasciaType setter keeps, that only a Structural fascia is
      // structural; it only ever clears the flag, never sets it.
      if (FasciaType != FasciaType.Structural && IsStructural)
        IsStructural = false;
    }

    /// <summary>
    /// On the deserialization.
    /// </summary>
    /// <param name="sender">The sender.</param>
    public override void OnDeserialization(object sender)
    {
      // Rebuilds the material with the currently applicable material category. The result goes
      // through the Material setter, so it is kept only if its generic status matches
      // IsGenericMaterial.
      Material = DesignMaterialSelection.NewInstanceSubstituteCategory(GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofMembers), Material);
    }

    /// <summary>
    /// Initializes the default values for the properties in the class.
    /// </summary>
    public override void InitializeDefaultValues()
    {
      // Base defaults run first so the fascia-specific values below override them.
      base.InitializeDefaultValues();
      FasciaType = FasciaType.Structural;
      // Set explicitly because the FasciaType setter updates IsStructural only when the type
      // changes; if the type was already Structural, the line above would leave the flag as the
      // base set it.
      IsStructural = true;
      fasciaJustification = FasciaJustification.Normal;
      TrimMembers = true;
      VerticalOffset = 0.0f;
      Supplied = true;
      HorizontalOffset = 0.0f;
      AutomaticFascia = false;
      // Clearing generic mode makes the Material getter use the specific slot, which it fills
      // lazily. Orientation and Alignment are not reset here.
      IsGenericMaterial = false;
      AutomaticByFraming = false;
    }


    public bool AutomaticByFraming
    {
      get
      {
        return this.automaticByFraming;
      }
      set
      {
        automaticByFraming = value;
      }
    }

    public bool AutomaticFascia
    {
      get
      {
        return automaticFascia;
      }

      set
      {
        automaticFascia = value;
      }
    }

    public FasciaType FasciaType
    {
      get
      {
        return fasciaType;
      }
      set
      {
        // Assigning the current value is a no-op, so IsStructural is not re-derived. For example,
        // setting Structural again after IsStructural was cleared elsewhere leaves it false.
        bool changed = (fasciaType != value);
        if (changed)
        {
          fasciaType = value;
          IsStructural = (fasciaType == FasciaType.Structural);
        }
      }
    }

    public FasciaJustification Justification
    {
      get
      {
        return fasciaJustification;
      }

      set
      {
        fasciaJustification = value;
      }
    }

    public override DesignMaterialSelection Material
    {
      get
      {
        // The category is resolved on every read, so a change in the applicable category affects
        // materials created later, though not ones already stored.
        MaterialApplicationCategory materialAppCat = GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofMembers);

        if (IsGenericMaterial)
        {
          // A generic slot that holds a non-generic material is replaced with the default generic
          // material, so the getter can change state.
          if (!GenericEntityPropertiesHelper.IsMaterialGeneric(genericMaterial))
            genericMaterial = GenericEntityPropertiesHelper.GetDefaultGenericMaterial(materialAppCat);

          return genericMaterial;
        }

        // The specific slot is filled lazily with a new selection for the root organization the
        // first time it is read.
        if (material == null)
          material = DesignMaterialSelection.NewInstance(materialAppCat, Facilities.RootOrganization.Id);

        return material;
      }

      // A value whose generic status does not match the current mode is ignored without error. For
      // example, in generic mode a specific material leaves genericMaterial unchanged, and the
      // getter keeps returning the old value.
      set
      {
        if (IsGenericMaterial)
        {
          if (GenericEntityPropertiesHelper.IsMaterialGeneric(value))
          {
            genericMaterial = value;
          }
        }
        else
        {
          if (!GenericEntityPropertiesHelper.IsMaterialGeneric(value))
          {
            material = value;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is structural analysis information applicable.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is structural analysis information applicable; otherwise, <c>false</c>.
    /// </value>
    public override bool IsMemberAnalysisInfoApplicable
    {
      // Returns the static flag, so the answer is the same for every instance and does not depend
      // on this fascia's own material.
      get
      {
        return _memberAnalysisInfoApplicable;
      }
    }

    public bool TrimMembers
    {
      get
      {
        return trimMembers;
      }

      set
      {
        trimMembers = value;
      }
    }

    public bool Supplied
    {
      get
      {
        // A generic material always reports not supplied, but the stored flag is kept, so clearing
        // IsGenericMaterial brings the earlier value back.
        if (IsGenericMaterial)
          return false;

        return supplied;
      }

      set
      {
        supplied = value;
      }
    }

    public float HorizontalOffset
    {
      get
      {
        return horizontalOffset;
      }
      set
      {
        horizontalOffset = value;
      }
    }

    public float VerticalOffset
    {
      get
      {
        return verticalOffset;
      }

      set
      {
        verticalOffset = value;
      }
    }

    /// <summary>
    /// Gets or sets the orientation of the fascia
    /// </summary>
    public RoofBeamProperties.RoofBeamOrientation Orientation
    {
      get { return orientation; }
      set { orientation = value; }
    }

    /// <summary>
    /// Gets or sets the alignment of the fascia
    /// </summary>
    public RoofBeamProperties.RoofBeamAlignment Alignment
    {
      get { return alignment; }
      set { alignment = value; }
    }

    public override RoofSolidProperties CreateCopy()
    {
      // Copying goes through the copy constructor, so the setter routing above applies to the
      // copy.
      return new RoofFasciaProperties(this);
    }

    public override DisplayRoofSolidProperties CreateDisplayProps(Lormenix.Design.IDesignStatusResults results)
    {
      // The display wrapper is given this instance and the design status results.
      return new DisplayRoofFasciaProperties(this, results);
    }

    public override DisplayRoofSolidProperties CreateDisplayPropsForCompositeDisplay(Lormenix.Design.IDesignStatusResults results)
    {
      // Composite displays use a separate factory on the display class rather than the
      // constructor.
      return DisplayRoofFasciaProperties.CreateForCompositeDisplay(this, results);
    }

    #region ISettingDependency Members

    public IEnumerable<SettingDependencyData> GetSettingDependencies()
    {
      // Declares no setting dependencies; callers get an empty sequence, never null.
      return Enumerable.Empty<SettingDependencyData>();
    }

    #endregion

    public bool ContainConsiderLists
    {
      // Always true for fascia; the value is constant and does not depend on any state.
      get
      {
        return true;
      }
    }
  }
  #endregion Fascia
}
