/*
 * Models an option that combines other options under one elevation, resolving them lazily from
 * GUIDs stored in its properties against the option container. Its name joins the elevation
 * abbreviation and each combined abbreviation. Activation and deactivation walk the parent option,
 * the elevation and the combined options in mirrored orders, so dependencies go on before the
 * combo and come off after it. An extended combo points at a parent combo and works only with the
 * options that parent lacks. Older files need FixupOnJobLoad, which turns stored option references
 * into IDs using the info kept by the serialization constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Text;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.Logging;

namespace Daldaren.ServiceManager.Options
{
  [Serializable]
  class OptionCombo : Option
  {
    private IList<IOption> _combinedOptions;
    private IList<IOption> _extendedCombinedOptions;
    private IOption _parentCombo;

    [NonSerialized]
    private SerializationInfo _info;
    #region Implementation

    public IList<IOption> CombinedOptions
    {
      get
      {
        // Built once: an ID with no matching child in the container is skipped, and the list, even
        // when empty, is reused on every later read.
        if (_combinedOptions == null)
        {
          _combinedOptions = new List<IOption>();
          foreach (var comboID in Properties.CombinedOptions)
          {
            if (EntityEnumerableUtilities.FindChildEntity((IEntityParent)OptionContainer, comboID, true) is IOption option)
              _combinedOptions.Add(option);
          }
        }
        return _combinedOptions;
      }
    }

    IList<IOption> ExtendedCombinedOptions
    {
      get
      {
        // Stays null for a combo that is not extended. Example: the parent combines A and B and
        // this combo combines A, B and C, so only C is kept.
        if (_extendedCombinedOptions == null && IsExtendedCombo)
        {
          _extendedCombinedOptions = new List<IOption>();
          foreach (var comboID in Properties.CombinedOptions)
          {
            if (ParentCombo == null || !ParentCombo.Properties.CombinedOptions.Contains(comboID))
              if (EntityEnumerableUtilities.FindChildEntity((IEntityParent)OptionContainer, comboID, true) is IOption option)
                _extendedCombinedOptions.Add(option);
          }
        }
        return _extendedCombinedOptions;
      }
    }

    public bool IsExtendedCombo => Properties.ParentComboID != Guid.Empty;

    public IOption ParentCombo
    {
      get
      {
        // A failed lookup leaves the field null, so the search runs again on the next read.
        if (_parentCombo == null && IsExtendedCombo)
          if (EntityEnumerableUtilities.FindChildEntity((IEntityParent)OptionContainer, Properties.ParentComboID, true) is IOption option)
            _parentCombo = option;
        return _parentCombo;
      }
    }

    public OptionCombo()
    {
    }

    public OptionCombo(OptionProperties optionProperties, IOptionContainer optionContainer)
      : base(optionProperties)
    {
      var comboProperties = optionProperties.IsOptionCombo;

      // Set initial values
      Properties.ElevationID = optionProperties.ElevationID;
      // The container is the default parent; a parent combo found through ParentComboID replaces
      // it.
      Parent = (IEntityParent)optionContainer;

      // Set the parent entity to the parent combo if it exists
      if (ParentCombo is IEntityParent parentCombo)
        Parent = parentCombo;
 
      // A combo has no abbreviation of its own; GetAbbreviationWithoutElevation builds its text
      // from the combined options instead.
      Properties.Abbreviation = string.Empty;
      UpdateComboName();
    }

    /// <summary>
    /// Example: a container elevation abbreviation "A" with combined options "G" and "P" gives the
    /// name "A-G-P"; an Elevation that is an IOption supplies its own abbreviation in place of the
    /// container's.
    /// </summary>
    public void UpdateComboName()
    {
      var sb = new StringBuilder();

      var primaryElevationAbbreviation = OptionContainer.Properties.PrimaryElevationAbbreviation;

      if (Elevation is IOption elevation)
        primaryElevationAbbreviation = elevation.Properties.Abbreviation;

      sb.Append(primaryElevationAbbreviation);

      foreach (var combinedOption in CombinedOptions)
        sb.Append("-" + combinedOption.Properties.Abbreviation);

      Properties.Name = sb.ToString();
    }
    /// <summary>
    /// Nested combos append their own text after a dash, so for options "G" and "P" the
    /// result is "G-P".
    /// </summary>
    public string GetAbbreviationWithoutElevation()
    {
      var sb = new StringBuilder();
      foreach (var combinedOption in CombinedOptions)
        if (combinedOption is OptionCombo combo)
          sb.Append("-" + combo.GetAbbreviationWithoutElevation());
        else
          sb.Append("-" + combinedOption.Properties.Abbreviation);
      // Drops the leading dash; with no combined options the builder is empty and is left as is.
      if (sb.Length > 0)
        sb.Remove(0, 1);
      return sb.ToString();
    }

    public override void AssembleActivationList( List<IOption> activationList )
    {
        // Order is parent option, then the options the combo needs, then the combo itself, so
        // everything it depends on is listed first; the Contains check keeps the combo from being
        // added twice.
        ParentOption?.AssembleActivationList(activationList);

        // An extended combo adds only ExtendedCombinedOptions and no elevation, skipping options
        // its parent combo already combines.
        if ( IsExtendedCombo )
      {
        foreach (var t in ExtendedCombinedOptions)
          t.AssembleActivationList(activationList);
      }
      else
      {
        if (Elevation is IOption)
          ((IOption)Elevation).AssembleActivationList(activationList);
        foreach (var t in CombinedOptions)
          t.AssembleActivationList(activationList);
      }

      // Add itself to the drawing
      if ( !activationList.Contains( this ) )
      {
        activationList.Add( this );
      }
    }

    /// <summary>
    /// Mirrors AssembleActivationList in reverse: the combo first, then its options in reverse
    /// order, then the elevation, and the parent option last.
    /// </summary>
    public override void AssembleDeactivationList( List<IOption> deactivationList )
    {
      // Add itself to the drawing
      if ( !deactivationList.Contains( this ) )
      {
        deactivationList.Add( this );
      }

      if ( IsExtendedCombo )
      {
        foreach (var t in ExtendedCombinedOptions.Reverse())
          t.AssembleDeactivationList(deactivationList);
      }
      else
      {
        foreach (var t in CombinedOptions.Reverse())
          t.AssembleDeactivationList(deactivationList);

        if (Elevation is IOption)
          ((IOption)Elevation).AssembleDeactivationList(deactivationList);
      }

      ParentOption?.AssembleDeactivationList(deactivationList);
    }

    public override void QueryAddRemoveEntities(out List<IEntity> addedEntities, out List<IEntity> removedEntities,
      out List<IEntity> modifiedEntities )
    {
      // Results from each combined option and the elevation are concatenated before the combo's
      // own included, excluded and modified entities. The full CombinedOptions list is used, even
      // for an extended combo, and duplicates across options are not merged.
      addedEntities = new List<IEntity>();
      removedEntities = new List<IEntity>();
      modifiedEntities = new List<IEntity>();

      // Check over our direct combines entities also there assembling
      IEnumerable<IOption> combinedOptions = CombinedOptions;
      if ( Elevation is IOption elevation )
        combinedOptions = combinedOptions.Append( elevation );
      foreach ( var option in combinedOptions )
      {
        option.QueryAddRemoveEntities( out var added, out var removed, out var modified );
        addedEntities.AddRange( added );
        removedEntities.AddRange( removed );
        modifiedEntities.AddRange( modified );
      }

      addedEntities.AddRange( IncludedEntities );
      removedEntities.AddRange( ExcludedEntities );
      modifiedEntities.AddRange( ModifiedEntities );

    }
    
    #endregion

    #region Construction & Destruction

    #region Serialization
    OptionCombo( SerializationInfo info, StreamingContext context )
    {
      SerializeHelper.DataIn( this, info, context );
      // Kept so FixupOnJobLoad can read legacy members after the job is loaded; the field itself
      // is not serialized.
      _info = info;
    }

    public void FixupOnJobLoad()
    {
      // Runs only on an instance made by the serialization constructor from a file older than
      // ChangedElevationStorage; raising fileVersion at the end makes a second call do nothing.
      if ( fileVersion < FileVersion.ChangedElevationStorage && _info != null )
      {
        // A missing or null stored elevation falls back to the container's ID.
        if ( _info.TryGetValue<IOption>( "_elevation", out var elevation ) )
          Properties.ElevationID = elevation?.ID ?? OptionContainer.ID;
        else
          Properties.ElevationID = OptionContainer.ID;

        // Stored option objects become IDs appended to Properties.CombinedOptions, which the lazy
        // getters then resolve.
        if ( _info.TryGetValue<IList<IOption>>( nameof( _combinedOptions ), out var combinedOptions ) )
          foreach ( var combinedOption in combinedOptions )
            Properties.CombinedOptions.Add( combinedOption.ID );

        fileVersion = FileVersion.ChangedElevationStorage;
      }
    }
    #endregion

    #endregion


  }
}
