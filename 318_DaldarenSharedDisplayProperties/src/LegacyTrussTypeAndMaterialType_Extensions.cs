/*
 * Maps legacy truss material and member enums onto the newer entity-type model.
 * GetSimilarEntityTypeID walks the roof entity types in collection order. It classifies each one
 * by the first matching property in a fixed priority chain and keeps the first whose class fits
 * the legacy truss type. If none fits, it falls back to the special roof entity type.
 * ToEntityTypeMember is a fixed one-way table in which several legacy member kinds collapse onto
 * one entity member.
 */
namespace Daldaren.Shared.DisplayProperties
{
  using LormeNix.EntityTypes;
  using LormeNix.MI;
  using LormeNix.Persistence.Members;
  using Daldaren.Shared;
  using System;
  using System.Collections.Generic;

  public static class LegacyTrussTypeAndMaterialType_Extensions
  {
    /// <summary>
    /// Returns the first roof entity type whose included properties fit the legacy type, or the
    /// special roof entity type when the scan finds nothing, so the special type doubles as the
    /// catch-all.
    /// </summary>
    internal static Guid GetSimilarEntityTypeID(this TrussMaterialTypes legacyTrussType)
    {
      Guid entityTypeID = Guid.Empty;

      // The collection order decides the winner: when two entity types both fit, say two hip
      // girders for DiagonalHipGirder, the one listed first is returned.
      foreach (LormeNix.EntityTypes.EntityType type in (System.Collections.ObjectModel.Collection<LormeNix.EntityTypes.EntityType>)EntityTypingUtility.RoofEntityTypes)
      {
        Guid currentEntityTypeID = type.ID;

        List<EntityTypeProperty> includedProps = EntityTypingUtility.GetEntityTypeIncludedProperties(currentEntityTypeID);

        // The else-if chain gives each entity type exactly one category, picked by the first
        // property present. For example, a type carrying both IsAttic and IsValley is only ever
        // treated as an attic, so a Valley legacy type can never map to it.
        if (includedProps.Contains(EntityTypeProperty.IsParapetAttachment))
        {
          if (legacyTrussType == TrussMaterialTypes.ParapetAttachment)
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.IsAttic))
        {
          if (legacyTrussType == TrussMaterialTypes.Attic)
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.IsHangingBeam))
        {
          if (legacyTrussType == TrussMaterialTypes.HangingBeam)
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.IsBlocking))
        {
          if (legacyTrussType == TrussMaterialTypes.BlockingTruss)
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.IsVergeSprocket))
        {
          if (legacyTrussType == TrussMaterialTypes.VergeSprocket)
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.IsValley))
        {
          if (legacyTrussType == TrussMaterialTypes.Valley)
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.IsGableMono))
        {
          if (legacyTrussType == TrussMaterialTypes.LayinGable)
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.IsPiggyback) || includedProps.Contains(EntityTypeProperty.IsPiggybackAttachment))
        {
          if (legacyTrussType == TrussMaterialTypes.PiggyBack)
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.HasTopChord))
        {
          // Among top-chord types, a girder fits only when it is also a hip, and then only
          // DiagonalHipGirder or HipBoard. A non-hip girder matches nothing here. Any top-chord
          // type that is neither girder nor rafter is taken as a match for Jack.
          if (includedProps.Contains(EntityTypeProperty.IsGirder))
          {
            if (includedProps.Contains(EntityTypeProperty.IsHip) && (legacyTrussType == TrussMaterialTypes.DiagonalHipGirder || legacyTrussType == TrussMaterialTypes.HipBoard))
            {
              entityTypeID = currentEntityTypeID;
            }
          }
          else if (includedProps.Contains(EntityTypeProperty.IsRafter))
          {
            if (legacyTrussType == TrussMaterialTypes.Rafter)
            {
              entityTypeID = currentEntityTypeID;
            }
          }
          else if (legacyTrussType == TrussMaterialTypes.Jack)
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.HasBottomChord))
        {
          // PosiStruts is tested before IsGirder, so a posi-strut girder type can only match
          // PosiStrutRoof. California matches a girder only if it also carries IsTruncGirder,
          // while Girder matches any bottom-chord girder.
          if (includedProps.Contains(EntityTypeProperty.IsPosiStruts))
          {
            if (legacyTrussType == TrussMaterialTypes.PosiStrutRoof)
            {
              entityTypeID = currentEntityTypeID;
            }
          }
          else if (includedProps.Contains(EntityTypeProperty.IsGirder))
          {
            if (legacyTrussType == TrussMaterialTypes.Girder || (legacyTrussType == TrussMaterialTypes.California && includedProps.Contains(EntityTypeProperty.IsTruncGirder)))
            {
              entityTypeID = currentEntityTypeID;
            }
          }
          else if (legacyTrussType == TrussMaterialTypes.Common && includedProps.Contains(EntityTypeProperty.IsCommon))
          {
            entityTypeID = currentEntityTypeID;
          }
        }
        else if (includedProps.Contains(EntityTypeProperty.HasAnyCeilingJoists))
        {
          // A Rafter legacy type can land here only through a non-hip ceiling-rafter type, and
          // only if no earlier top-chord type in the collection already matched it.
          if (includedProps.Contains(EntityTypeProperty.IsCeilingJoist))
          {
            if (legacyTrussType == TrussMaterialTypes.CeilingJoist)
            {
              entityTypeID = currentEntityTypeID;
            }
          }
          else if (includedProps.Contains(EntityTypeProperty.IsCeilingRafter) && legacyTrussType == TrussMaterialTypes.Rafter && !includedProps.Contains(EntityTypeProperty.IsHip))
          {
            entityTypeID = currentEntityTypeID;
          }
        }

        // Stops at the first match so later entity types cannot overwrite it.
        if (entityTypeID != Guid.Empty)
        {
          break;
        }
      }
      // Reached both when the collection is empty and when no type fit.
      if (entityTypeID == Guid.Empty)
      {
        entityTypeID = EntityTypingUtility.GetSpecialRoofEntityTypeID();
      }

      return entityTypeID;
    }

    /// <summary>
    /// One-way conversion: distinct legacy kinds share targets, for example TopChord, Rafter and
    /// VergeSprocketOverhang all give TopChord, so the legacy value cannot be recovered from the
    /// result.
    /// </summary>
    public static EntityTypeMember ToEntityTypeMember(this TrussMemberTypes legacyMemberType)
    {
      switch (legacyMemberType)
      {
        case TrussMemberTypes.TopChordHeel:
          return EntityTypeMember.TopChordHeel;
        // TailEndTC is spelled out but gives None, the same as any unlisted legacy member.
        case TrussMemberTypes.TailEndTC:
          return EntityTypeMember.None;
        case TrussMemberTypes.TopChord:
        case TrussMemberTypes.Rafter:
        case TrussMemberTypes.VergeSprocketOverhang:
          return EntityTypeMember.TopChord;
        case TrussMemberTypes.TailEndBC:
          return EntityTypeMember.BottomChordTailEnd;
        case TrussMemberTypes.BottomChord:
        case TrussMemberTypes.CeilingJoist:
        case TrussMemberTypes.VergeSprocketSpan:
          return EntityTypeMember.BottomChord;
        case TrussMemberTypes.TrucGirderInterTC:
          return EntityTypeMember.TopChordSplice;
        case TrussMemberTypes.Web:
          return EntityTypeMember.WebChord;
        case TrussMemberTypes.GableStud:
          return EntityTypeMember.GableStud;
        case TrussMemberTypes.Block:
          return EntityTypeMember.Block;
        case TrussMemberTypes.FillerChord:
          return EntityTypeMember.FillerChord;
        case TrussMemberTypes.FillerWeb:
          return EntityTypeMember.FillerWeb;
        case TrussMemberTypes.LowerRafter:
          return EntityTypeMember.LowerRafter;
        case TrussMemberTypes.UpperRafter:
          return EntityTypeMember.UpperRafter;
        case TrussMemberTypes.TurbOWeb:
          return EntityTypeMember.TurboWeb;
        case TrussMemberTypes.LeftSlider:
          return EntityTypeMember.LeftSlider;
        case TrussMemberTypes.RightSlider:
          return EntityTypeMember.RightSlider;
        case TrussMemberTypes.LeftWedge:
          return EntityTypeMember.LeftWedge;
        case TrussMemberTypes.RightWedge:
          return EntityTypeMember.RightWedge;
        // A legacy Wall member becomes a ledger cut-in rather than a wall member.
        case TrussMemberTypes.Wall:
          return EntityTypeMember.LedgerCutIn;
        case TrussMemberTypes.CollarTie:
          return EntityTypeMember.CollarTie;
        case TrussMemberTypes.Ledger:
          return EntityTypeMember.Ledger;
        case TrussMemberTypes.PosiStrut:
          return EntityTypeMember.PosiStrut;
        default:
          return EntityTypeMember.None;
      }
    }
  }
}
